/*
 * Drives one row of the challenge ranking list. A row shows a friend, a challenge with another
 * player, or a mission against an NPC. The owner calls one of the three Play methods. Each one
 * fills the cached fields from AccountManager, FriendManager or ChallengeManager, then draws
 * labels, icons and the one active button. Update keeps the button and the countdown current while
 * the deadline runs, and starts the profile photo load once the row is visible. Clicks go through
 * OnClickFunc. They toggle the player's own receive setting, ask the server whether the target
 * accepts challenges, or start, view or report a challenge through ChallengeManager and the rank
 * panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using MiniJSON;
using CodeStage.AntiCheat.ObscuredTypes;

public class RankChallengeListOneSlot : MonoBehaviourObject
{
	public UIPopupPanelRank uiPopupPanelRank = null;
	public RankChallengeList rankChallengeList = null;

	/// <summary>
	/// Medal sprites for ranks 1 to 3, indexed by rank minus one; SetRank shows a number label for
	/// any rank past the array's length.
	/// </summary>
	public string[] spriteRanks = new string[] {"Medal_Gold", "Medal_Silver", "Medal_Bronze"};
	public UITexture texPhoto = null;
	public	UISprite	spriteMedal = null;
	public GameObject groupLabelRank = null;
	public UILabel		labelRanks = null;

	public string[] strBackNames = new string[] { "Rank_EventBack", "Rank_EventBack2" };
	public string[] strMissionBackNames = new string[] { "Rank_MissionEventBack", "Rank_MissionEventBack2" };
	public string strBackMeName = "Rank_BackPlayer";
	public GameObject recordObj = null;
	public GameObject missionScoreObj = null;
	public UILabel		labelName = null;
	public UILabel		labelWinLose = null;
	public UILabel		labelWinPercent = null;
	public UILabel		labelChallengeTime = null;
	public UILabel		labelMissionScore = null;

	public UITexture spriteMissionGame = null;

	public UISprite spriteBack = null;
	public UISprite spriteMyBack = null;

	/// <summary>
	/// The button objects are indexed by friendBtnType values: element i is the button for type i.
	/// UpdateFriendInfoButton and OnClickFunc both depend on that order.
	/// </summary>
	public GameObject[]	btnFriend = null;
	/// <summary>
	/// The button objects are indexed by adminBtnType values, in the same way as btnFriend.
	/// </summary>
	public GameObject[]	btnAdmin = null;

	// Profile
	public const float profileLoadDelay = 0.0f;

	public UILabel[] uiLabels = null;
	public UITexture countrySprite = null;
	public UIPopupPanelProfile uiPopupPanelProfile = null;

	bool	m_isMe = false;
	string	m_Uid = null;
	string	m_ProfileUrl = null;
	string	m_country = null;
	string	m_Name = null;
	ObscuredInt		m_iScore = 0;
	ObscuredInt	m_iCharId = 0;
	ObscuredInt  m_iChallengeWin = 0;
	ObscuredInt	 m_iChallengeLose = 0;
	/// <summary>
	/// Stored as a deadline on the TimeHelper.realtimeSinceStartup clock, not as a duration. See
	/// RemainDeleteTime.
	/// </summary>
	ObscuredFloat m_RemainDeleteTime = 0.0f;

	ObscuredInt		m_ChallengeId = 0;
	CommonDefine.ChallengeType m_ChallengeType = CommonDefine.ChallengeType.None;
	CommonDefine.ChallengeState m_ChallengeState = CommonDefine.ChallengeState.None;
	CommonDefine.Game m_ChallengeGame = CommonDefine.Game.None;

	/// <summary>
	/// Together with m_isChallengeMissionInfo, selects the row mode. Both false means friend, this
	/// one true means challenge, and the mission flag true means mission. UpdateChallengeButton,
	/// SendChallenge and Update all branch on these flags.
	/// </summary>
	bool	m_isChallengeInfo = false;
	bool	m_isChallengeMissionInfo = false;

	bool m_isReceiveChallenge = false;

	bool m_isLoadProfile = false;
	bool m_isVisiable = false;
	public bool IsRemainDeleteTimeOver { get { return ( RemainDeleteTime <= 0 ); } }

	/// <summary>
	/// Clock time at which the row last became visible. IsLoadProfileTime compares against it, so
	/// the photo load can start only after that moment.
	/// </summary>
	ObscuredFloat 	m_fVisiableTime = 0;

	/// <summary>
	/// Seconds left until the deadline, clamped at zero. Example: a stored deadline of 500 with the
	/// clock at 380 gives 120; once the clock passes 500 it stays 0.
	/// </summary>
	public ObscuredFloat RemainDeleteTime { get { return Mathf.Max(0, m_RemainDeleteTime - TimeHelper.realtimeSinceStartup); } }
	bool	IsLoadProfileTime { get { return m_fVisiableTime < TimeHelper.realtimeSinceStartup; } }

	public enum adminBtnType
	{
		None   = -1,
		Accept = 0,
		Progress,
		Result,
		Revenge,
		Count,
	}
	public enum friendBtnType
	{
		None	= -1,
		On = 0,
		Off,
		Request,
		Disalble,
		Count,
	}

	public string UID { get { return m_Uid; } }
	public ObscuredInt ChallengeId { get { return m_ChallengeId; } }

	void Awake()
	{
		// Clicks on the row itself and on every button go to OnClickFunc, which tells them apart
		// by comparing the clicked object.
		UIEventListener eventListener = UIEventListener.Get(_gameObject);
		eventListener.onClick += OnClickFunc;

		foreach (GameObject btn in btnFriend)
		{
			eventListener = UIEventListener.Get(btn);
			eventListener.onClick += OnClickFunc;
		}

		foreach (GameObject btn in btnAdmin)
		{
			eventListener = UIEventListener.Get(btn);
			eventListener.onClick += OnClickFunc;
		}
	}

	void Destroy()
	{
		foreach (GameObject btn in btnFriend)
		{
			UIEventListener eventListener = UIEventListener.Get(btn);
			eventListener.onClick -= OnClickFunc;
		}

		foreach (GameObject btn in btnAdmin)
		{
			UIEventListener eventListener = UIEventListener.Get(btn);
			eventListener.onClick -= OnClickFunc;
		}
	}

	private void Update()
	{
		// Refreshes the buttons each frame while a deadline is still running, so the countdown
		// label ticks. It also refreshes when this is the player's own row and the account's
		// receive flag has changed elsewhere; the local copy is synced first so the check stops
		// firing.
		if ((m_isMe && m_isReceiveChallenge != AccountManager.Instance.IsReceiveChallenge) || (RemainDeleteTime > 0))
		{
			if (m_isMe)
				m_isReceiveChallenge = AccountManager.Instance.IsReceiveChallenge;
			UpdateChallengeButton();
		}

		// Mission rows show an NPC picture set in SetNpcProfile, so they never load a profile
		// photo.
		if (!m_isChallengeMissionInfo)
			UpdateProfile();
	}

	private void OnBecameVisible()
	{
		m_isVisiable = true;
		// Recording the visible time makes IsLoadProfileTime true only on a later frame, so the
		// photo request starts after the row is shown.
		m_fVisiableTime = TimeHelper.realtimeSinceStartup;

		LanguageCheck();
	}

	private void OnBecameInvisible()
	{
		m_isVisiable = false;
	}

	private void LanguageCheck()
	{
		for (int i = 0; i < uiLabels.Length; i++)
		{
			// Each label's own object name is its localization key in the "Rank" table.
			uiLabels[i].text = GalleTec.Localization.GetString("Rank", uiLabels[i].name);
		}
	}

	public void PlayChallengeFrinedSlot(int rank, string uId)
	{
		m_isChallengeInfo = false;
		m_isChallengeMissionInfo = false;

		m_Uid = uId;

		// InitPlayerInfo must run before the draw calls below, because they read m_Name, the win
		// and lose counts and m_isReceiveChallenge.
		this.InitPlayerInfo(uId);
		this.SetBackSprite(rank);
		this.SetBaseInfo(m_Name);
		this.SetWinningRate(m_iChallengeWin, m_iChallengeLose);
		this.SetRank(rank);
		this.UpdateChallengeButton();
	}

	public void PlayChallengeSlot(int slotIdx, string uId, int challengeId, CommonDefine.ChallengeType challengeType)
	{
		SetSportIconActive(false);

		m_isChallengeInfo = true;
		m_isChallengeMissionInfo = false;

		m_Uid = uId;
		// Challenge rows show both the record block and the mission-score block. SetMissionInfo is
		// called without a score, so the score label itself stays hidden.
		recordObj.SetActive(!m_isChallengeMissionInfo);
		missionScoreObj.SetActive(true);

		this.InitPlayerInfo(uId);
		// Challenge data is loaded after player data so that m_ChallengeGame is set before
		// SetMissionInfo loads the sport icon.
		this.InitChallengeInfo(uId, challengeId, challengeType);
		this.SetBackSprite(slotIdx);
		this.SetBaseInfo(m_Name);
		this.SetWinningRate(m_iChallengeWin, m_iChallengeLose);
		this.SetMissionInfo(m_ChallengeGame);

		this.UpdateChallengeButton();
	}

	public void PlayChallengeMissionSlot(int slotIdex, int missionId, CommonDefine.ChallengeType challengeType)
	{
		SetSportIconActive(false);

		m_isChallengeInfo = false;
		m_isChallengeMissionInfo = true;
		recordObj.SetActive(!m_isChallengeMissionInfo);
		missionScoreObj.SetActive(m_isChallengeMissionInfo);
		
		// Fills name, score, character, deadline and a fixed "UN" country from the mission record,
		// and clears m_isMe. No player lookup happens for missions.
		this.InitMissionInfo(missionId, challengeType);
		this.SetBackSprite(slotIdex);
		this.SetBaseInfo(m_Name);
		this.SetMissionInfo(m_ChallengeGame, m_iScore);
		this.SetNpcProfile(m_iCharId);

		this.UpdateChallengeButton();
	}

	/// <summary>
	/// Re-reads an existing challenge's state and deadline without redrawing the name, record or
	/// icon.
	/// </summary>
	public void ChangeChallengeState(string uId, int challengeId, CommonDefine.ChallengeType challengeType)
	{
		this.InitChallengeInfo(uId, challengeId, challengeType);
		this.UpdateChallengeButton();
	}

	public void SetBackSprite(int slotIndex)
	{
		if (null != spriteBack)
		{
			// The slot index is not used; the background only turns yellow for the player's own
			// row.
			spriteBack.color = m_isMe ? Color.yellow : Color.white;
		}
	}

	void SetBaseInfo(string name)
	{
		labelName.text = GalleTec.Localization.GetString("CharName", name);
	}

	void SetWinningRate(int win, int lose)
	{
		int total = win + lose;
		// Example: 3 wins and 1 loss gives 3/4*100 = 75, shown as 75. With no games, total is 0
		// and the rate is 0, which avoids dividing by zero.
		float winning = (total > 0) ? (float)win / (float)total * 100.0f : 0;

		labelWinLose.text = GalleTec.Localization.GetString("Original", "Challenge_WinLose", win, lose);
		labelWinPercent.text = GalleTec.Localization.GetString("Original", "Challenge_WinPercent", (int)winning);
	}

	void SetMissionInfo(CommonDefine.Game gameType, int score = 0)
	{
		// The icon is loaded by coroutine and made visible only in the completion callback. The
		// Play methods hide it first so no stale icon shows while loading.
		StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(spriteMissionGame, ((int)gameType).ToString()
			, () => { SetSportIconActive(true);}));

		// A score of 0 hides the score label instead of printing zero.
		if (score == 0)
		{
			labelMissionScore.gameObject.SetActive(false);
			return;
		}

		labelMissionScore.gameObject.SetActive(true);
		labelMissionScore.text = GalleTec.Localization.GetString("Original", "Challenge_MissionScore", score);
	}

	void SetSportIconActive(bool isOn)
	{
		spriteMissionGame.gameObject.SetActive(isOn);
	}

	void SetRank(int rank)
	{
		int rankSpriteCount = spriteRanks.Length;

		// Example with 3 medal sprites: rank 2 shows spriteRanks[1], rank 4 shows the label "4".
		// Ranks are expected to start at 1.
		if (rank > rankSpriteCount)
		{
			spriteMedal.gameObject.SetActive(false);
			groupLabelRank.SetActive(true);

			labelRanks.text = rank.ToString();
		}
		else
		{
			spriteMedal.gameObject.SetActive(true);
			spriteMedal.spriteName = spriteRanks[rank - 1];
			groupLabelRank.SetActive(false);
		}
	}

	void SendChallenge()
	{
		// A player's own row can start a challenge only while its receive setting is on.
		if (m_isMe && !m_isReceiveChallenge)
			return;

		if (!AccountManager.Instance.IsReceiveChallenge)
		{
			MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_SendChallenge"));
			return;
		}

		// Picks which ChallengeManager setup to run from the row mode, then opens the game through
		// the rank panel in StartChallenge.
		if (m_isChallengeMissionInfo)
		{
			ChallengeManager.Instance.SetMissionChallengeInfo(m_ChallengeType, m_ChallengeId, m_ChallengeGame);
		}
		else if (!m_isChallengeInfo)
		{
			ChallengeManager.Instance.SetNewChallengeInfo(m_Uid);
		}
		else
		{
			ChallengeManager.Instance.SetChallengeInfo(m_Uid, m_ChallengeType, m_ChallengeId, m_ChallengeGame);
		}
		StartChallenge();
	}

	void StartChallenge()
	{
		uiPopupPanelRank.StartChallengeGame();
	}

	void ResultChallenge()
	{
		// Hands the challenge id to the list, which handles showing the result.
		rankChallengeList.CheckSendChallenge(m_ChallengeId);
	}

	void UpdateChallengeButton()
	{
		if (m_isChallengeMissionInfo)
			UpdateMissionInfoButton();
		else if (!m_isChallengeInfo)
			UpdateFriendInfoButton();
		else
			UpdateAdminInfoButton();
	}

	void UpdateFriendInfoButton()
	{
		friendBtnType type = friendBtnType.None;
		if (m_isMe)
		{
			// The player's own row shows On only when receiving is enabled and platform messaging
			// is not blocked. Otherwise it shows Off.
			type = m_isReceiveChallenge && PlatformManager.Instance.IsMessageBlocked == false ? friendBtnType.On : friendBtnType.Off;
		}
		else
		{
			// Other players' rows offer Request only if that friend accepts challenges. Otherwise
			// they show the Disalble button.
			type = m_isReceiveChallenge ? friendBtnType.Request : friendBtnType.Disalble;
		}

		// Exactly one button whose index equals the chosen type is shown. A type of None (-1)
		// hides every button.
		for (int i = 0; i < btnFriend.Length; i++)
		{
			btnFriend[i].SetActive(i == (int)type);
		}
	}

	void UpdateAdminInfoButton()
	{
		adminBtnType type = adminBtnType.None;
		// Incoming (Accept) and revenge (ReChallenge) challenges show a live countdown. Progress
		// and end states hide it. Any other combination leaves the type at None, so no button
		// shows.
		if (m_ChallengeType == CommonDefine.ChallengeType.Accept)
		{
			type = adminBtnType.Accept;

			SetRemainDeleteTime(true, (int)(float)RemainDeleteTime);
		}
		else if(m_ChallengeType == CommonDefine.ChallengeType.ReChallenge)
		{
			type = adminBtnType.Revenge;

			SetRemainDeleteTime(true, (int)(float)RemainDeleteTime);
		}
		else if (m_ChallengeState == CommonDefine.ChallengeState.ChallengeProgress)
		{
			type = adminBtnType.Progress;

			SetRemainDeleteTime(false, 0);
		}
		else if (m_ChallengeState == CommonDefine.ChallengeState.ChallengeEnd)
		{
			type = adminBtnType.Result;

			SetRemainDeleteTime(false, 0);
		}

		for (int i = 0; i < btnAdmin.Length; i++)
		{
			btnAdmin[i].SetActive(i == (int)type);
		}
	}

	void UpdateMissionInfoButton()
	{
		adminBtnType type = adminBtnType.None;

		// Mission rows always show the Accept button, together with the countdown.
		type = adminBtnType.Accept;

		SetRemainDeleteTime(true, (int)(float)RemainDeleteTime);
			
		for (int i = 0; i < btnAdmin.Length; i++)
		{
			btnAdmin[i].SetActive(i == (int)type);
		}
	}

	void UpdateProfile()
	{
		// Starts at most one photo request per row setup. The flag is set right after the request
		// is queued, so Update does not repeat it while the download is pending.
		if (m_isVisiable && !m_isLoadProfile && IsLoadProfileTime && false == string.IsNullOrEmpty(m_ProfileUrl))
		{
			WWWManager.Instance.LoadWWWAsync(m_ProfileUrl, ProfileLoadComplete);
			{
				m_isLoadProfile = true;
			}
		}
	}

	 void OnDisable()
	{
		// Clears the flag and the URL, so a disabled row does not reload a photo on its own. A
		// Play call must set the URL again first.
		m_isLoadProfile = false;
		m_ProfileUrl = string.Empty;
	}

	 void SetNpcProfile(int charId)
	 {
		 GameCharacterInfo CharInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charId);

		 // An unknown character id leaves the current picture in place.
		 if (null != CharInfo)
			 texPhoto.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(CharInfo.AssetID);
	 }

	 void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
	{
		// A failed download leaves the photo unchanged and does not show the texture object.
		if (WWWManager.IsSuccessWWWObject(wwwObject) == false)
			return;
		texPhoto.gameObject.SetActive(true);
		texPhoto.mainTexture = wwwObject.Texture;
	}

	void ChangeMyChallengeMode()
	{
		if (PlatformManager.Instance.IsMessageBlocked)
		{
			MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_Option_KakaoForceOff"));
			return;
		}

		// Asks the server to flip the account's current receive setting. The local value changes
		// only in the callback, after the server reports success.
		CSApi.Instance.ReceiveChallengeOnOff(!AccountManager.Instance.IsReceiveChallenge, RecieveChallengeOnOffCallback);
	}

	void RecieveChallengeOnOffCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (isSuccess == false)
		{
			return;
		}

		// Flips the account flag to match the request that just succeeded, then syncs this row's
		// copy and redraws the buttons.
		AccountManager.Instance.SetReceiveChallenge(!AccountManager.Instance.IsReceiveChallenge);

		m_isReceiveChallenge = AccountManager.Instance.IsReceiveChallenge;
		UpdateChallengeButton();
	}

	void CheckReceiveChallengeOnOff(string uId)
	{
		// Before sending, the server is asked whether the target accepts challenges right now. The
		// cached friend flag may be out of date.
		CSApi.Instance.CheckReceiveChallengeOnOff(uId, CheckReceiveChallengeOnOffCallback);
	}

	public void CheckReceiveChallengeOnOffCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (isSuccess == false)
		{
			return;
		}

		Dictionary<string, object> dicJson = (Dictionary<string, object>)Json.Deserialize(responseData);

		// The response's boolean decides the outcome: true continues into SendChallenge with all
		// of its local checks, false shows a refusal popup.
		bool isSendChallenge = Convert.ToBoolean(dicJson["v11"]);

		if (isSendChallenge)
			SendChallenge();
		else
			MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_Error_eErrorCode_Failed_DeniedReceiveStamina"));
	}

	void InitPlayerInfo(string uId)
	{
		GameFriendInfo info = FriendManager.Instance.GetGameFriend(uId);
		
		m_Uid = uId;
		m_isMe = (AccountManager.Instance.UID == uId);
		// m_isMe chooses whether each field comes from the account or from the friend record. The
		// friend record is looked up before that choice is made.
		m_ProfileUrl = m_isMe ? AccountManager.Instance.ProfileUrl : info.ProfileURL;
		m_country = m_isMe ? AccountManager.Instance.Country : info.Country;
		m_isReceiveChallenge = m_isMe ? AccountManager.Instance.IsReceiveChallenge : info.IsReceiveChallenge;
		m_Name = m_isMe ? AccountManager.Instance.Name : info.Name;
		m_iScore = (int)(m_isMe ? AccountManager.Instance.WeeklyBestScore : info.WeeklyBestScore);
		m_iCharId = m_isMe ? GameCharacterManager.Instance.LastPlayedCharID : info.LastPlayCharID;
		m_iChallengeWin = m_isMe ? AccountManager.Instance.ChallengeWin : info.ChallengeWin;
		m_iChallengeLose = m_isMe ? AccountManager.Instance.ChallengeLose : info.ChallengeLose;

		StartCoroutine(AssetBundleManager.Instance.LoadFlag(countrySprite, m_country));
	}

	void InitChallengeInfo(string uId, int challengeId, CommonDefine.ChallengeType challengeType)
	{
		m_ChallengeType = challengeType;
		m_ChallengeId = challengeId;
		// State and deadline are reset first, so types other than the three handled below end with
		// state None and no countdown.
		m_ChallengeState = CommonDefine.ChallengeState.None;
		m_RemainDeleteTime = 0.0f;

		if (challengeType == CommonDefine.ChallengeType.NewChallenge)
		{
			SendChallengeInfo challengeInfo = ChallengeManager.Instance.GetSendChallengeInfo(challengeId, uId);
			m_ChallengeState = challengeInfo.ChallengeState;
			m_RemainDeleteTime = (float)challengeInfo.RemainDeleteTime;
			m_ChallengeGame = challengeInfo.SportType;
		}
		else if (challengeType == CommonDefine.ChallengeType.ReChallenge)
		{
			ChallengeBaseInfo revengeInfo = ChallengeManager.Instance.GetRevengeChallengeInfo(challengeId, uId);
			m_RemainDeleteTime = (float)revengeInfo.RemainDeleteTime;
			m_ChallengeGame = revengeInfo.SportType;
		}
		else if(challengeType == CommonDefine.ChallengeType.Accept)
		{	
			ReceiveChallengeInfo receiveInfo = ChallengeManager.Instance.GetReceiveChallengeInfo(challengeId, uId);
			m_RemainDeleteTime = (float)receiveInfo.RemainDeleteTime;
			m_ChallengeGame = receiveInfo.SportType;
		}
	}

	void InitMissionInfo(int missionId, CommonDefine.ChallengeType challengeType)
	{
		MissionChallengeInfo mission = ChallengeManager.Instance.GetMissionChallengeInfo(missionId);

		m_ChallengeType = challengeType;
		m_ChallengeId = missionId;
		m_ChallengeGame = mission.SportType;
		m_iScore = mission.Score;
		m_iCharId = mission.CharId;
		m_Name = mission.NpcName;
		m_RemainDeleteTime = mission.RemainDeleteTime;
		m_country = "UN";
		
		m_isMe = false;

		StartCoroutine(AssetBundleManager.Instance.LoadFlag(countrySprite, m_country));
	}

	void SetRemainDeleteTime(bool isVisible, int remainDeleteTime)
	{
		if (labelChallengeTime)
		{
			labelChallengeTime.gameObject.SetActive(isVisible);
			if (labelChallengeTime.gameObject.activeSelf)
			{
				// Example: 5000 seconds gives hour 1, so "TimeHour" shows 1. 125 seconds gives
				// hour 0, so min 2 and sec 5 are shown. The hour value wraps at 24, so 90000
				// seconds shows 1.
				int hour = (remainDeleteTime / 3600) % 24;
				int min = (remainDeleteTime / 60) % 60;
				int sec = (remainDeleteTime) % 60;

				if (hour > 0)
					labelChallengeTime.text = GalleTec.Localization.GetString("Original", "TimeHour", hour);
				else
					labelChallengeTime.text = GalleTec.Localization.GetString("Original", "TimeMinSec", min, sec);
			}
		}
	}

	void OnClickFunc(GameObject go)
	{
		for (int i = 0; i < btnFriend.Length; i++)
		{
			if (btnFriend[i] == go)
			{
				// The button's position in btnFriend gives its type. On and Off both toggle the
				// player's own setting; Disalble does nothing.
				friendBtnType type = (friendBtnType)i;
				if (type == friendBtnType.On || type == friendBtnType.Off)
				{
					ChangeMyChallengeMode();
				}
				else if(type == friendBtnType.Request)
				{
					CheckReceiveChallengeOnOff(m_Uid);
				}
			}
		}

		for (int i = 0; i < btnAdmin.Length; i++)
		{
			if (btnAdmin[i] == go)
			{
				adminBtnType type = (adminBtnType)i;
				if (type == adminBtnType.Accept || type == adminBtnType.Revenge)
				{
					// Mission challenges skip the server's receive check and go straight to
					// SendChallenge. Player challenges check the opponent first.
					if (m_ChallengeType == CommonDefine.ChallengeType.Mission)
					{
						SendChallenge();
					}
					else
					{
						CheckReceiveChallengeOnOff(m_Uid);
					}
				}
				else if (type == adminBtnType.Result)
				{
					ResultChallenge();
				}
			}
		}

		// A click on the row itself opens the profile popup for this row's uid and country.
		if (go == _gameObject)
		{
			uiPopupPanelProfile.InitProfileUid(m_Uid, m_country);
			UIPopupPanelManager.PlayPopup(uiPopupPanelProfile);
		}
	}
}

/// <summary>
/// Sets a button background sprite from a mode. The sprite is only changed when the mode differs
/// from the last one applied.
/// </summary>
public class RankChallengeListOneSlotButton : MonoBehaviourObject
{
	public UISprite spriteBack = null;

	public enum Mode
	{
		None = -1,

		ChallengeRequest = 0,
		ChallengeAccept,
		ChallengeResult,
		ChallengeProgress,
		ChallengeRevenge
	}

	/// <summary>
	/// SetMode indexes this array by the numeric Mode value.
	/// </summary>
	public string[] strModeNames = new string[] 
	{
		"btn_VSDefault",
		"btn_VSOff",
		"btn_VSConfirm",
		"btn_VSOn",
		"btn_VSOff",
		"btn_VSResult",
		"btn_VSWaiting",
		"btn_VSRevenge"
	};

	Mode m_lastMode = Mode.None;

	public void SetMode(Mode mode)
	{
		if (m_lastMode == mode)
			return;

		// Skips None and any value with no matching name, so the last sprite stays in place.
		if ((int)mode < 0 || (int)mode >= strModeNames.Length)
			return;

		spriteBack.spriteName = strModeNames[(int)mode];

		m_lastMode = mode;
	}

	public Mode lastMode { get { return m_lastMode; } }
}
