/*
 * Drives one row of a ranking list. PlayRankSlot fills the row with a player's name, score, medal
 * or rank number, flag and send states. Update then keeps the stamina and challenge buttons in
 * step with the account settings and with the countdown to the next allowed send. The profile
 * photo is fetched only after the row has become visible and while a URL is set, and OnDisable
 * clears it so a reused row loads it again. Every click goes to OnClickFunction, which opens the
 * profile, toggles the player's own receive settings through server calls, or sends stamina or a
 * challenge to another player after a confirmation or server check.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RankListOneSlot : MonoBehaviourObject {
    /// <summary>
    /// Each value except None and Count is an index into btnFriend. UpdateChallengeButton shows
    /// only the button at that index, and OnClickFunction casts a clicked button's index back to
    /// this type.
    /// </summary>
    public enum friendBtnType{
        None = -1,
        On,
        Off,
        Request,
        Disalble,
        Count
    }

    public UIPopupPanelRank uiPopupPanelRank;
	public UISprite spriteMedal;
	public GameObject groupLabelRank;
	public UILabel labelRanks;
	public UITexture texPhoto;
	public UILabel labelName;
	public UILabel labelScore;
	public UILabel labelRemainStaminaTime;
	/// <summary>
	/// Medal sprite names for ranks 1 to 3 in order. SetRank indexes this with rank-1, so the array
	/// length decides how many top ranks get a medal instead of a number label.
	/// </summary>
	public string[] spriteRanks = new string[] {	"Medal_Gold", "Medal_Silver", "Medal_Bronze"	};
	public UISprite spriteBack;
	public string[] spriteBackNames = new string[] {	"Common_FriendListBack1", "Common_FriendListBack2"	};
	public string spriteBackMeName = "Rank_BackPlayer";
	public RankListOneSlotButton sendButton;
	/// <summary>
	/// Ordered to match friendBtnType: element 0 is On, 1 is Off, 2 is Request and 3 is Disalble.
	/// </summary>
	public GameObject[] btnFriend;

	public GameObject scoreRankObject;
	public int particleShowRank = 3;

    public AudioClip myAudioClip; // 나에게 보내기
	public AudioClip sendAudioClip; // 보내기
	public AudioClip cannotSendAudioClip; // 못보냄
	
	public UIPopupPanelProfile uiPopupPanelProfile;
	public const float profileLoadDelay = 0.0f;
	
	/// <summary>
	/// Each label's GameObject name is the key that LanguageCheck looks up in the Rank localization
	/// table.
	/// </summary>
	public UILabel[] uiLabels;
	public UITexture countrySprite;

	/// <summary>
	/// PlayRankSlot sets this to false. While it is true, Update skips the button refreshes and
	/// OnClickFunction ignores every click.
	/// </summary>
	bool m_isEventSlot;
	bool m_isMe;

	string m_uid;
	string m_fbid;
	string m_name;
	string m_profileUrl;
	string m_country;
	bool m_isStaminaReceive;
	bool m_isChallengeReceive;
	bool m_isDormantUser;
	/// <summary>
	/// UTC time, in seconds as the /60 and %60 in UpdateStaminaButton imply, at which stamina may
	/// next be sent to this player.
	/// </summary>
	int m_nextStaminaSendUtcTime;
    /// <summary>
    /// True when the row's score is zero or less. It is passed to the send button, which then shows
    /// the X2 gift badge in its send modes.
    /// </summary>
    bool m_isDoubleGift;
	
	/// <summary>
	/// Set once a photo request is issued, so UpdateProfile asks only once per enable. OnDisable
	/// resets it.
	/// </summary>
	bool m_isLoadProfile;
	bool m_isVisiable;
	/// <summary>
	/// Realtime at which the row last became visible. IsLoadProfileTime requires the clock to have
	/// moved past this moment before the photo is requested.
	/// </summary>
	float m_fVisiableTime;

	/// <summary>
	/// Remaining seconds at the last stamina button refresh, where -1 means no refresh yet. Update
	/// keeps refreshing while this is above zero. For other players' rows, UpdateStaminaButton
	/// skips when the value is unchanged, so the countdown label changes once per second rather
	/// than every frame.
	/// </summary>
	int m_lastRemainStaminaSendTime = -1;

	#region -------------Get, Set-------------
	public string UID { get { return m_uid; } }
	bool IsStaminaSendTimeOver { get { return (Utility.CurrentUtcTime() >= m_nextStaminaSendUtcTime); } }
	/// <summary>
	/// Clamped at 0. For example, with the next send time at 1000 and the current time at 910, this
	/// gives 90, which is shown as 1 minute 30 seconds.
	/// </summary>
	int RemainStaminaSendTime { get { return Mathf.Max(0, m_nextStaminaSendUtcTime - Utility.CurrentUtcTime()); } }
	bool IsLoadProfileTime { get { return m_fVisiableTime < TimeHelper.realtimeSinceStartup; } }
	#endregion

	#region ------------MonoBehaviour methods---------------
	/// <summary>
	/// The same handler serves the row itself, the send button and every friend button.
	/// OnClickFunction tells them apart by the GameObject it receives.
	/// </summary>
	void Awake() {
		UIEventListener.Get(sendButton._gameObject).onClick += OnClickFunction;
		UIEventListener.Get(_gameObject).onClick += OnClickFunction;

		foreach(GameObject obj in btnFriend) {
			UIEventListener.Get(obj).onClick += OnClickFunction;
		}

	}
	
	/// <summary>
	/// Clears the photo and flag textures so that a row reused for another player starts blank.
	/// Resetting m_isLoadProfile lets UpdateProfile request the photo again.
	/// </summary>
	void OnDisable() {
		m_isLoadProfile = false;
		m_profileUrl = string.Empty;
		texPhoto.gameObject.SetActive(false);
		texPhoto.mainTexture = null;
		countrySprite.mainTexture = null;
	}

	// Update is called once per frame
	void Update () {
		if (false == m_isEventSlot) {
			// Precedence reads this as (own row and the account setting changed elsewhere) or (a
			// countdown is still running), so other players' rows refresh only while their wait is
			// above zero.
			if(m_isMe && m_isStaminaReceive != AccountManager.Instance.IsReceiveStamina || m_lastRemainStaminaSendTime > 0)
			{
				if(m_isMe) {
					m_isStaminaReceive = AccountManager.Instance.IsReceiveStamina;
				}
				UpdateStaminaButton();
			}
		}
		if(false == m_isEventSlot) {
			// Own row only: copies the account's challenge setting and redraws the friend buttons
			// when that setting changes.
			if(m_isMe && m_isChallengeReceive != AccountManager.Instance.IsReceiveChallenge)
			{
				if(m_isMe) {
					m_isChallengeReceive = AccountManager.Instance.IsReceiveChallenge;
				}
				UpdateChallengeButton();
			}
		}
		// Runs every frame for every slot, event or not. UpdateProfile returns early until all its
		// conditions hold.
		UpdateProfile();
	}
	
	/// <summary>
	/// Unity calls this when the object becomes visible. The timestamp starts the wait checked by
	/// IsLoadProfileTime, and the labels are localized again on each call.
	/// </summary>
	void OnBecameVisible() {
		m_isVisiable = true;
		m_fVisiableTime = TimeHelper.realtimeSinceStartup;
		
		LanguageCheck();
	}
	
	void OnBecameInvisible() {
		m_isVisiable = false;
	}
	#endregion
	
	void LanguageCheck() {
		for(int count = 0; count < uiLabels.Length; count++)
			uiLabels[count].text = GalleTec.Localization.GetString("Rank", uiLabels[count].name);
	}

	/// <summary>
	/// Must run before the row is used, because Update and the click handlers depend on the fields
	/// set here. For the own row, the name and photo URL come from AccountManager instead of the
	/// arguments. rank is expected to be 1 or more because of the rank-1 index in SetRank.
	/// </summary>
	public void PlayRankSlot(int slotIdx, string uid, string fbid, string name, int rank, int score, string profileUrl, string country, int characterID,
	                         bool isStaminaReceive, int nextStaminaSendUtcTime, bool isMe, bool isChallengeReceive, bool isDormantUser) {
		_gameObject.SetActive(true);

		m_isEventSlot = false;
		m_uid = uid;
		m_fbid = fbid;
		labelName.text = (isMe) ? AccountManager.Instance.Name : name;
        // A negative score is shown as 0.
        labelScore.text = GalleTec.Localization.GetString("Original", "Number", UnityEngine.Mathf.Max(0, score)); ;

		m_isMe = isMe;
		m_name = (isMe) ? AccountManager.Instance.Name : name;
		m_profileUrl = (isMe) ? AccountManager.Instance.ProfileUrl : profileUrl;
		m_country = country;
		m_isStaminaReceive = isStaminaReceive;
		m_isChallengeReceive = isChallengeReceive;
		m_isDormantUser = isDormantUser;
		m_nextStaminaSendUtcTime = nextStaminaSendUtcTime;
		m_isDoubleGift = (score <= 0 );

		SetBackSprite(isMe, slotIdx);
		SetRank(rank);

		// Names the object by slot index padded to five digits, so name order matches slot order.
		// For example, slot 7 becomes "00007".
		_gameObject.name = string.Format("{0:00000}", slotIdx);
		// No remaining time is ever -1, so this forces the next UpdateStaminaButton call to redraw
		// even for other players whose wait is already 0.
		m_lastRemainStaminaSendTime = -1;
		UpdateStaminaButton();
		UpdateChallengeButton();

		// Runs as a coroutine on this row, so Unity stops it if the row is deactivated before the
		// flag has loaded.
		StartCoroutine( AssetBundleManager.Instance.LoadFlag(countrySprite, m_country) );

		if(null != spriteBack) {
			spriteBack.color = m_isMe ? UnityEngine.Color.yellow : UnityEngine.Color.white;
		}
	}
	
	/// <summary>
	/// Requests the photo only while the row is visible, not yet requested, past the visibility
	/// timestamp and with a URL set. The texture arrives in ProfileLoadComplete.
	/// </summary>
	void UpdateProfile() {
		if (false == m_isVisiable || m_isLoadProfile
		    || false == IsLoadProfileTime || string.IsNullOrEmpty(m_profileUrl))
			return;

		WWWManager.Instance.LoadWWWAsync(m_profileUrl, ProfileLoadComplete);
		
		m_isLoadProfile = true;
	}
	
	/// <summary>
	/// PlayRankSlot passes the slot index into the rank parameter. For other players this activates
	/// the background object.
	/// </summary>
	void SetBackSprite(bool isMe, int rank) {
		string spriteName = string.Empty;
		if(isMe) {
		} else {
			spriteBack.gameObject.SetActive(true);
			spriteName = spriteBackNames[ rank%spriteBackNames.Length ];
		}
	}
	
	/// <summary>
	/// With three medal names, ranks 1 to 3 show medals, and rank 2 uses spriteRanks[1],
	/// Medal_Silver. Rank 4 and above shows the number label.
	/// </summary>
	void SetRank(int rank) {
		int rankSpritLength = spriteRanks.Length;
		if( rank > rankSpritLength) {// 메달이 없는 등수는 라벨로 표시해 준다.
			groupLabelRank.SetActive(true);
			spriteMedal.gameObject.SetActive(false);
			labelRanks.text = rank.ToString();
		}
		else { // 메달이 있는 등수는 메달로 표시해 준다.
			spriteMedal.gameObject.SetActive(true);
			spriteMedal.spriteName = spriteRanks[rank-1];
			groupLabelRank.SetActive(false);
		}
	}
	
	/// <summary>
	/// Own row: On when receiving is enabled and platform messages are not blocked, otherwise Off.
	/// Other players: Off when they don't receive stamina, SendOk with a countdown while the wait
	/// runs, and SendPossible once the wait is over, or SendPossibleSleep for dormant users.
	/// </summary>
	void UpdateStaminaButton() {
		int remainStaminaSendTime = RemainStaminaSendTime;
		// Other players' rows redraw only when the remaining seconds change. The own row always
		// redraws.
		if(false == m_isMe && remainStaminaSendTime == m_lastRemainStaminaSendTime) {
			return;
		}

		RankListOneSlotButton.Mode mode = RankListOneSlotButton.Mode.SendPossible;
		// 나
		if(m_isMe) {
			mode = (m_isStaminaReceive && PlatformManager.Instance.IsMessageBlocked == false) ? RankListOneSlotButton.Mode.SendMeOn : RankListOneSlotButton.Mode.SendOff;
			labelRemainStaminaTime.gameObject.SetActive(false);
		}
		// 상대방
		else
		{
			if(false == m_isStaminaReceive) { // 이 유저는 스테미너를 보낼 수 없음
				mode = RankListOneSlotButton.Mode.SendOff;
				labelRemainStaminaTime.gameObject.SetActive(false);
			}
			else { // 이 유저는 스테미너 보낼 수 있어 상태
				if(false == IsStaminaSendTimeOver) { // 아직 보낼수 있는 시간이 안지남
					mode = RankListOneSlotButton.Mode.SendOk;
					// For example, 125 remaining seconds are passed to the TimeMinSec format as 2
					// and 5.
					labelRemainStaminaTime.text = GalleTec.Localization.GetString("Original", "TimeMinSec",
					                                                              remainStaminaSendTime / 60, remainStaminaSendTime % 60);
					labelRemainStaminaTime.gameObject.SetActive(true);
				}
				else { // 보낼 수 있는 시간이 지나서 지금 보낼수 있음 ( 스테미너 보낼 수 있는 시간 )

					if(m_isDormantUser)
						mode = RankListOneSlotButton.Mode.SendPossibleSleep; // 휴면유저
					else
						mode = RankListOneSlotButton.Mode.SendPossible;
					labelRemainStaminaTime.gameObject.SetActive(false);
				}
			}
		}

		// Once this is stored as 0, Update stops calling here for other players' rows until a new
		// send time is set.
		m_lastRemainStaminaSendTime = remainStaminaSendTime;

        sendButton.SetMode(mode, m_isDoubleGift);
	}

	/// <summary>
	/// Own row shows On or Off depending on the challenge setting and the platform message block.
	/// Other players show Request when they accept challenges, otherwise Disalble.
	/// </summary>
	void UpdateChallengeButton() {
		friendBtnType nType = friendBtnType.None;

		//나 
		if(m_isMe) {
			nType = (m_isChallengeReceive && PlatformManager.Instance.IsMessageBlocked == false) ? friendBtnType.On : friendBtnType.Off;
		}
		// 상대방
		else
		{
			nType = (m_isChallengeReceive) ? friendBtnType.Request : friendBtnType.Disalble;
		}

		for(int i = 0; i < btnFriend.Length; ++i) {
			btnFriend[i].SetActive(i == (int)nType);
		}
	}

	/// <summary>
	/// Plays the refusal sound when the player does not receive stamina or the wait is not over.
	/// Otherwise it asks for confirmation and continues in SendFacebookRequest when the user
	/// confirms.
	/// </summary>
	void SendStamina() {
		if(m_isMe)
            return;

		if(false == m_isStaminaReceive || false == IsStaminaSendTimeOver) {
			AudioManager.Instance.PlayAudioClip(cannotSendAudioClip);
			return;
		}

		AudioManager.Instance.PlayAudioClip(sendAudioClip);
		MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None,
		                                             GalleTec.Localization.GetString("Original", "MessageBox_SendStamina", m_name),
		                                             SendFacebookRequest);
	}

	/// <summary>
	/// When logged out of Facebook, asks the user first and then logs in with FacebookRequest as
	/// the follow-up. Otherwise it requests right away.
	/// </summary>
	void SendFacebookRequest() {
		GalleTec.FBAPI.FBLoginInfo info = GalleTec.FBAPI.GetFBLoginInfo();
		if( info.isLoggedIn == false)
		{			
			MessageBoxManager.Instance.PlayOkCancelPopup(GalleTec.Localization.GetString("Message", "fb_login"),
			                                             delegate() {
				FacebookManager.Instance().FacebookLogin(FacebookRequest);
			});
		}
		else
		{
			FacebookRequest();
		}
	}

	void FacebookRequest() {
		GalleTec.FBAPI.FBAppRequestContent content = new GalleTec.FBAPI.FBAppRequestContent();
		// The app request goes to this row's Facebook id only.
		content.to = new string[]{m_fbid};
		content.message = GalleTec.Localization.GetString("Share", "share_fb_stamina");
		content.title = GalleTec.Localization.GetString("Common", "game_name");
		
		GalleTec.FBAPI.AppRequest(content, OnFacebookRequest);
	}
	
	/// <summary>
	/// The server send happens only when the app request succeeds and reports at least one
	/// recipient. Every other outcome shows the common error popup.
	/// </summary>
	void OnFacebookRequest(bool isSuccess, object userData) {
		if(isSuccess) {
			GalleTec.FBAPI.FBAppRequestInfo appRequestInfo = GalleTec.FBAPI.GetFBAppRequestInfo();
			if(null != appRequestInfo.toIDs && appRequestInfo.toIDs.Length > 0) {
				CSApi.Instance.SendStamina(m_uid, SendStaminaCompleteCallback);
			}
			else {
				MessageBoxManager.Instance.PlayOkPopup( GalleTec.Localization.GetString("Message", "common_error"));
			}
		}
		else{
			MessageBoxManager.Instance.PlayOkPopup( GalleTec.Localization.GetString("Message", "common_error"));
		}
	}

	/// <summary>
	/// Blocked platform messages only get a notice. Turning the setting off needs confirmation
	/// through ReceiveStaminaOffOk, while turning it on goes straight to the server.
	/// </summary>
	void ChangeMyReceiveStaminaMode() {
		AudioManager.Instance.PlayAudioClip(myAudioClip);
		
		if( PlatformManager.Instance.IsMessageBlocked) {
			MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_Option_KakaoForceOff"));
		} else if( AccountManager.Instance.IsReceiveStamina) { // 카톡 메세지 끄기 확인 받기
			MessageBoxManager.Instance.PlayOkCancelPopup(GalleTec.Localization.GetString("Original", "MessageBox_Option_KakaoOff"),
			                                             ReceiveStaminaOffOk);
		}
		else { // 그냥 켜기
			CSApi.Instance.ReceiveStaminaOnOff(true, ReceiveStaminaOnOffCallback);
		}
	}

	public void ReceiveStaminaOffOk() {
		CSApi.Instance.ReceiveStaminaOnOff(false, ReceiveStaminaOnOffCallback);
	}
	/// <summary>
	/// On success, flips the stored account setting to match the one toggle that was requested,
	/// copies it into the row and redraws the button.
	/// </summary>
	void ReceiveStaminaOnOffCallback(bool isSuccess, int errorCode, string responseData) {
		if(isSuccess == false)
			return;
		
		AccountManager.Instance.SetReceiveStamina( AccountManager.Instance.IsReceiveStamina == false );
		m_isStaminaReceive = AccountManager.Instance.IsReceiveStamina;
		UpdateStaminaButton();
	}

	/// <summary>
	/// A failed load leaves the photo object as it was.
	/// </summary>
	void ProfileLoadComplete(WWWManager.WWWObject wwwObject) {
		if(false == WWWManager.IsSuccessWWWObject(wwwObject))
			return;

		texPhoto.gameObject.SetActive(true);
		texPhoto.mainTexture = wwwObject.Texture;
	}

	/// <summary>
	/// Ignored for event slots, while input defence is active, or when a popup level above 0 is
	/// open. Friend buttons are matched by their index in btnFriend: On and Off toggle the own
	/// challenge setting, Request checks the target first, and Disalble does nothing.
	/// </summary>
	void OnClickFunction(GameObject go) {
		if(m_isEventSlot)
			return;

		if(false == UIPopupPanelManager.IsActiveInputDefence &&
		   0 >= UIPopupPanelManager.CurrentLevel) {
			// Profile Click
			if(go == _gameObject) {
				uiPopupPanelProfile.InitProfileUid(m_uid, m_country);
				UIPopupPanelManager.PlayPopup(uiPopupPanelProfile);
			}
			// Stamina Click
			else if(go == sendButton._gameObject) {
				if(m_isMe) {
					ChangeMyReceiveStaminaMode();
				}
				else {
					SendStamina();
				}
			}
			//challenge Click
			for(int i = 0; i < btnFriend.Length; ++i){
				if(btnFriend[i] == go){
					friendBtnType nType = (friendBtnType)i;
					if(nType == friendBtnType.On || nType == friendBtnType.Off){
						ChangeMyChallengeMode();
					}
					else if(nType == friendBtnType.Request){
						CheckReceiveChallengeOnOff(m_uid);
					}
				}
			}
		}
	}

	/// <summary>
	/// Asks the server whether this player accepts stamina. The answer is handled in
	/// CheckReceiveStaminaOnOffCallback.
	/// </summary>
	void SendOk() {
		CSApi.Instance.CheckReceiveStaminaOnOff(m_uid, CheckReceiveStaminaOnOffCallback);
	}
	public void CheckReceiveStaminaOnOffCallback(bool isSuccess, int errorCode, string responseData) {
		if(isSuccess == false)
			return;
		
		Dictionary<string, object> jsonObject = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
		// The "v04" field is read as a boolean. True sends the stamina, and false shows the
		// refusal message.
		bool enableStaminaRecv = System.Convert.ToBoolean(jsonObject["v04"]);
		if (true == enableStaminaRecv) {
			CSApi.Instance.SendStamina(m_uid, SendStaminaCompleteCallback);
		} else {
			MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_Error_eErrorCode_Failed_DeniedReceiveStamina"));
		}
	}

	/// <summary>
	/// On success, stores "b17" as the account's gift points and "b16" as social pet experience,
	/// then records the send so that the next allowed time can be read back.
	/// </summary>
	public void SendStaminaCompleteCallback(bool isSuccess, int errorCode, string responseData) {
		if(isSuccess == false)
			return;
		
		Dictionary<string, object> jsonObject = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
		int g16_PET = System.Convert.ToInt32(jsonObject["b16"]);
		int giftPoint = System.Convert.ToInt32(jsonObject["b17"]);
		AccountManager.Instance.SetGiftPoint(giftPoint);
		SocialPetInfoManager.Instance.SetSocialPetExp(g16_PET);

		RequestFriendTime.Instance.StaminaSent(m_uid);
		// If the new send time lies ahead, UpdateStaminaButton switches to the countdown and
		// Update keeps redrawing it.
		m_nextStaminaSendUtcTime = RequestFriendTime.Instance.GetNextStaminaSendTime(m_uid);

		UpdateStaminaButton();
	}

	/// <summary>
	/// Requests the opposite of the current account challenge setting, unless the platform blocks
	/// messages.
	/// </summary>
	void ChangeMyChallengeMode() {
		if(PlatformManager.Instance.IsMessageBlocked) {
			MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_Option_KakaoForceOff"));
		} else {
			CSApi.Instance.ReceiveChallengeOnOff(!AccountManager.Instance.IsReceiveChallenge, RecieveChallengeOnOffCallback);
		}
	}
	/// <summary>
	/// On success, flips the stored challenge setting, copies it into the row and redraws the
	/// friend buttons.
	/// </summary>
	void RecieveChallengeOnOffCallback(bool isSuccess, int errorCode, string responseData) {
		if(isSuccess == false)
			return;
		
		AccountManager.Instance.SetReceiveChallenge(AccountManager.Instance.IsReceiveChallenge == false);		
		m_isChallengeReceive = AccountManager.Instance.IsReceiveChallenge;
		UpdateChallengeButton();
	}

	void CheckReceiveChallengeOnOff(string uId) {
		CSApi.Instance.CheckReceiveChallengeOnOff(uId, CheckReceiveChallengeOnOffCallback);
	}
	/// <summary>
	/// Reads "v11" as whether the target accepts challenges. True moves on to SendChallenge.
	/// </summary>
	public void CheckReceiveChallengeOnOffCallback(bool isSuccess, int errorCode, string responseData) {
		if(isSuccess == false)
			return;
		
		Dictionary<string, object> jsonObject = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;
		bool enableChallengeRecv = System.Convert.ToBoolean(jsonObject["v11"]);
		if (true == enableChallengeRecv) {
			SendChallenge();
		} else {
			MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_Error_eErrorCode_Failed_DeniedReceiveStamina"));
		}
	}

	/// <summary>
	/// Shows a notice and stops when the player's own challenge setting is off. Otherwise it
	/// registers the target uid with ChallengeManager before the rank popup starts the game.
	/// </summary>
	void SendChallenge() {
		if(m_isMe && m_isChallengeReceive == false)
            return;

		if(false == AccountManager.Instance.IsReceiveChallenge) {
			MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_SendChallenge"));
			return;
		}
		ChallengeManager.Instance.SetNewChallengeInfo(m_uid);
		StartChallenge();
	}

	void StartChallenge() {
		uiPopupPanelRank.StartChallengeGame();
	}
}
