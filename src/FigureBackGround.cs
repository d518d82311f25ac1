/*
 * Shows the fever particle effect only while the game system reports maximum fever, toggling it on
 * each change.
 */
using UnityEngine;

public class FigureBackGround : MonoBehaviour
{
	public ParticleSystem	feverParticle;
	bool	m_isFever;

	void Update()
	{
		if( m_isFever != FigureGameSystem.Instance.IsMaxFever )
		{
			m_isFever = FigureGameSystem.Instance.IsMaxFever;
			feverParticle.gameObject.SetActive( m_isFever );
		}
	}
}
