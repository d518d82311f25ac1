/*
 * Shows a popup with the player's and an opponent's characters for a challenge. The static fields
 * Type, Result and receiveChallengeInfo must be set before In runs. Type picks where the
 * opponent's data comes from: the last CSApi challenge info, a game friend selected by
 * ChallengeManager, or a finished match Result. Result mode also shows win, lose or draw sprites
 * from the two scores.
 */
using UnityEngine;

public class PopPanel_ChallengeInfo : GamePanel
{
	public enum InfoType
	{
		challenge,
		competition,
		result,
		ChallengeNormal,
		ChallengeFrined,
	}

	public UILabel ChallengeTitle_Label;
	public GameObject Return_btn;
	public GameObject WinParticle;
	public GameObject Win_Effect;
	public GameObject WinLose_obj;
	public GameObject OK_btn;
	public GameObject FB_btn;
	public GameObject Reward_btn;
	public CharacterControl MyCharacter;
	public CharacterControl EnemyCharacter;
	public UISprite TitleWinLose_Sprite;
	public UISprite LeftWinLose_Sprite;
	public UISprite RightWinLose_Sprite;
	public GameObject Bg_btn;

	/// <summary>
	/// Read only in result mode for the scores and the opponent uid.
	/// </summary>
	public static CompetitionResult_Data Result;
	public static InfoType Type = InfoType.challenge;
	public static ReceiveChallengeInfo receiveChallengeInfo;
	public static SendChallengeInfo sendChallengeInfo;

	private void Start()
	{
		UIEventListener.Get (Return_btn).onClick += this.OnClickFunction;
		UIEventListener.Get (OK_btn).onClick += this.OnClickFunction;
		UIEventListener.Get (Bg_btn).onClick += this.OnClickFunction;
	}

	protected override void OnOut ()
	{
		Resources.UnloadUnusedAssets ();
	}

	public override void In (UnityEngine.Events.UnityAction action = null)
	{
		InitialText ();
		switch (Type)
		{
			case InfoType.challenge:
				InitialText ();
				SetChallengeInfo(CSApi.Instance.GetGetChallengeInfo());
				SetMyselfInfo();
				break;
			case InfoType.competition:
				GetCompetitionData();
				SetMyselfInfo();
				break;
			case InfoType.result:
				// Result mode shows the outcome, the OK, FB and Reward buttons and the win/lose
				// group, and hides the return button.
				CheckWinLose(Result.myScore, Result.targetScore);
				MyCharacter.SetMyData(Result);
				GetEnemyResultData();
				Return_btn.SetActive(false);
				WinLose_obj.SetActive(true);
				OK_btn.SetActive(true);
				FB_btn.SetActive(true);
				Reward_btn.SetActive(true);
				WinLose_obj.SetActive(true);
				break;
		}
		base.In (action);
	}

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape closes the popup without checking focus.
			GamePanelManager.Instance.ClosePopup(this);
		}
	}

	public void GetCompetitionData()
	{
		CSApi.ChallengeInfo minfo = new CSApi.ChallengeInfo ();
		GameFriendInfo gfinfo = FriendManager.Instance.GetGameFriend (ChallengeManager.Instance.SelectChallengeUID);
		GameFriendInfo.SportInfo spinfo = gfinfo.GetSportInfo (GameData.Instance.CurrentGame);
		minfo.charID = spinfo.characterID;
		minfo.country = gfinfo.Country;
		minfo.equipID = spinfo.equipID;
		minfo.equipQuality = spinfo.equipQuality;
		minfo.equipSpriteID = spinfo.equipSpriteID;
		minfo.name = gfinfo.Name;
		minfo.profileURL = gfinfo.ProfileURL;
		// Only a received challenge has an opponent score to show; a new challenge starts the
		// opponent at 0.
		if (ChallengeManager.Instance.PlayChallengeType != CommonDefine.ChallengeType.NewChallenge)
		{
			minfo.score = receiveChallengeInfo.FromScore;
		}
		else
		{
			minfo.score = 0;
		}
		minfo.uid = gfinfo.UID;
		SetChallengeInfo (minfo);
	}

	public void GetEnemyResultData()
	{
		CSApi.ChallengeInfo minfo = new CSApi.ChallengeInfo ();
		GameFriendInfo gfinfo = FriendManager.Instance.GetGameFriend (Result.targetUID);
		GameFriendInfo.SportInfo spinfo = gfinfo.GetSportInfo (GameData.Instance.CurrentGame);
		minfo.charID = spinfo.characterID;
		minfo.country = gfinfo.Country;
		minfo.equipID = spinfo.equipID;
		minfo.equipQuality = spinfo.equipQuality;
		minfo.equipSpriteID = spinfo.equipSpriteID;
		minfo.name = gfinfo.Name;
		minfo.profileURL = gfinfo.ProfileURL;
		minfo.score = Result.targetScore;
		minfo.uid = gfinfo.UID;
		SetChallengeInfo (minfo);
	}

	public void CheckWinLose(int myScore, int enemyScore)
	{
		if (myScore > enemyScore)
		{
			LeftWinLose_Sprite.spriteName = "match_Winner";
			RightWinLose_Sprite.spriteName = "match_Loser";
			TitleWinLose_Sprite.spriteName = "match_Winner";
			WinParticle.SetActive(true);
			Win_Effect.SetActive(true);
		}
		else if (myScore < enemyScore)
		{
			LeftWinLose_Sprite.spriteName = "match_Loser";
			RightWinLose_Sprite.spriteName = "match_Winner";
			TitleWinLose_Sprite.spriteName = "match_Loser";
		}
		else
		{
			TitleWinLose_Sprite.spriteName = "match_Draw";
			LeftWinLose_Sprite.gameObject.SetActive(false);
			RightWinLose_Sprite.gameObject.SetActive(false);
		}
	}

	public void SetChallengeInfo(CSApi.ChallengeInfo minfo)
	{
		EnemyCharacter.SetEnemyData(minfo);
	}

	public void SetMyselfInfo()
	{
		MyCharacter.SetMyData();
	}

	public void InitialText()
	{
		ChallengeTitle_Label.text = GalleTec.Localization.GetString ("GameMode", "challenge_title_2");
	}

	public void OnClickFunction(GameObject btn)
	{
		GamePanelManager.Instance.ClosePopup(this);
	}
}
