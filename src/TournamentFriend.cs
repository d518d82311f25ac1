using UnityEngine;

/// <summary>
/// The next friend to pass in this sport's ranking: the one with the lowest score above the
/// player's current score. Hidden once the player leads.
/// </summary>
public class TournamentFriend : MonoBehaviour
{
	public GameSystemBase gameSystemBase;
	public GameObject friend_Obj;
	public UILabel labelName;
	public UILabel labelScore;

	private RankInfo m_target;

	void Update()
	{
		RankInfo target = null;
		foreach (RankInfo info in RankManager.Instance.GetSportRanks(GameData.Instance.CurrentGame))
		{
			if (info.isMe || info.score <= gameSystemBase.Score)
				continue;

			if (target == null || info.score < target.score)
			{
				target = info;
			}
		}

		friend_Obj.SetActive(target != null);
		if (target != null && target != m_target)
		{
			labelName.text = target.name;
			labelScore.text = GalleTec.Localization.GetString("Original", "Number", target.score);
		}

		m_target = target;
	}
}
