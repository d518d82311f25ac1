using UnityEngine;

public class UIIngameFeverGuide : MonoBehaviourObject
{
	private bool m_isMaxFever;

	public void Play(bool isMaxFever)
	{
		if (this.m_isMaxFever != isMaxFever)
		{
			SetActive(isMaxFever);
			this.m_isMaxFever = isMaxFever;
		}
	}
}
