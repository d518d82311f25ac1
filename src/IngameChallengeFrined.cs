using UnityEngine;

/// <summary>
/// The challenge opponent during the game: the friend's name and photo, or the mission's NPC, and
/// the score to beat.
/// </summary>
public class IngameChallengeFrined : MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelScore;
	public UITexture texPhoto;

	void Start()
	{
		ReceiveChallengeInfo challengeInfo = ChallengeManager.Instance.PlayCahllengeInfo;
		labelScore.text = GalleTec.Localization.GetString("Original", "Number", challengeInfo.FromScore);
		texPhoto.gameObject.SetActive(false);

		if (ChallengeManager.Instance.PlayChallengeType == CommonDefine.ChallengeType.Mission)
		{
			MissionChallengeInfo missionInfo = ChallengeManager.Instance.GetMissionChallengeInfo(challengeInfo.ID);
			labelName.text = (missionInfo != null) ? GalleTec.Localization.GetString("CharName", missionInfo.NpcName) : string.Empty;
			return;
		}

		GameFriendInfo friendInfo = FriendManager.Instance.GetGameFriend(challengeInfo.PlayerUID);
		labelName.text = (friendInfo != null) ? friendInfo.Name : string.Empty;
		if (friendInfo != null)
		{
			ProfilePhoto.Load(texPhoto, friendInfo.ProfileURL);
		}
	}
}
