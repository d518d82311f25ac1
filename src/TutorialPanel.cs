using UnityEngine;

/// <summary>
/// Marks a lobby widget a tutorial step points at; while the step runs its highlight is shown.
/// </summary>
public class TutorialPanel : MonoBehaviour
{
	public GameObject highlight_Obj;

	public void Show(bool isShow)
	{
		if (highlight_Obj != null)
		{
			highlight_Obj.SetActive(isShow);
		}
	}
}
