using UnityEngine;

/// <summary>
/// One league of a sport: its stamina cost and base score, and a lock while the league is not yet
/// unlocked. isOpen false (the league before it is still locked) hides the league's details.
/// </summary>
public class SportLeagueSlotInfo : MonoBehaviour
{
	public UILabel		labelStamina;
	public UILabel		labelDefaultScore;
	public GameObject	lock_Obj;
	public GameObject	close_Obj;

	public void Play(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague, bool isOpen)
	{
		close_Obj.SetActive(!isOpen);
		lock_Obj.SetActive(isOpen && !GameSportManager.Instance.IsUnlock(game, sportLeague));

		labelStamina.gameObject.SetActive(isOpen);
		labelDefaultScore.gameObject.SetActive(isOpen);
		if (isOpen)
		{
			labelStamina.text		= GameSportManager.Instance.GetConsumeStaminaCnt(game, sportLeague).ToString();
			labelDefaultScore.text	= GalleTec.Localization.GetString("Original", "Number", GameSportManager.Instance.GetSportDefaultScore(game, sportLeague));
		}
	}
}
