using UnityEngine;
using GalleTec;

/// <summary>
/// Mission 創建出來的 List prefab的功能.
/// </summary>
public class MissionSlot : MonoBehaviour {
	#region Public Variables
	/// <summary>
	/// Mission popup.
	/// </summary>
	public PopPanel_Mission 	mPopPanel;
	/// <summary>
	/// Mission Icon sprite.
	/// </summary>
	public UISprite				Icon_Sprite;
	/// <summary>
	/// Mission title.
	/// </summary>
	public UILabel				Title_Label;
	/// <summary>
	/// Mission reward amount.
	/// </summary>
	public UILabel				RewardAmount_Label;
	/// <summary>
	/// Reward type sprite.
	/// </summary>
	public UISprite				RewardKind_Sprite;
	/// <summary>
	/// Mission description.
	/// </summary>
	public UILabel				MissionDesc_Label;
	/// <summary>
	/// Progress bar sprite.
	/// </summary>
	public UISprite				Progress_Sprite;
	/// <summary>
	/// Reward progress: the completed text
	/// when the mission is done,
	/// otherwise
	/// reach / complete.
	/// </summary>
	public UILabel				Reach_Label;
	/// <summary>
	/// Reward button.
	/// </summary>
	public GameObject			Reward_Btn;
	/// <summary>
	/// Reward button bg sprite,
	/// if want to get reward,
	/// otherwise it should be
	/// differant color.
	/// </summary>
	public UISprite				RewardBg_Sprite;
	/// <summary>
	/// Reward button title.
	/// </summary>
	public UILabel 				RewardTitle_Label;
	/// <summary>
	/// The complete stamp gameobject.
	/// </summary>
	public GameObject			CompleteStamp_obj;
	/// <summary>
	/// The main background sprite.
	/// Showing different color depending on 
	/// mission complete or not
	/// </summary>
	public UISprite				rewardmainBg_Sprite;
	#endregion
	#region Private Variables
	/// <summary>
	/// The m info.
	/// receive task info from server
	/// (sprite, title, reward, descript ect.)
	/// </summary>
	private CSApi.Task 									mInfo;
	/// <summary>
	/// The type of the reward.
	/// </summary>
	public int 											RewardType;
	/// <summary>
	/// The mission ID.
	/// </summary>
	public int 											m_missionID;
	/// <summary>
	/// The mission neme register.
	/// </summary>
	private static System.Collections.Generic.Dictionary<string, int>	anf = null;
	#endregion
	#region Mono Functions
	/// <summary>
	/// The listener is added on each Start; Start runs once per component instance, so a pooled
	/// slot that is reused keeps a single handler.
	/// </summary>
	void Start () {
		/// <summary>
		/// Reward_s the BTN on click function.
		/// </summary>
		UIEventListener.Get(Reward_Btn).onClick 	+= 		OnClickFunction;
	}
	
	void Update () {

	}
	#endregion
	#region Private Functions
	/// <summary>
	/// 設定Mission的資訊.
	/// </summary>
	/// <param name="mTaskInfo">M task info.</param>
	/// <param name="Type">Type.</param>
	public void SetMissionInfo(CSApi.Task mTaskInfo, int Type)
	{
		// The ID is kept apart from mInfo because OnMissionGiveBonus matches the refreshed server
		// list against it after mInfo has been read for the type.
		m_missionID 						= 	mTaskInfo.missionID;
		// Stamp and button are both hidden first so that a pooled slot reused for another mission
		// never keeps the state of the previous one; the branches below turn back on only what
		// applies.
		CompleteStamp_obj.SetActive(false);
		Reward_Btn.SetActive(false);
		mInfo 								= 	mTaskInfo;
		Icon_Sprite.spriteName 				= 	mTaskInfo.mission_SpriteID;
		Title_Label.text 					= 	MissionName(mTaskInfo.mission_Name);
		if (mTaskInfo.missionType != 4) {
			Title_Label.effectColor = new Color (0.0705882353f, 0.2117647059f, 0.3411764706f);
		}
		RewardAmount_Label.text				=	mTaskInfo.reward_Amount.ToString("N0");
		MissionDesc_Label.text				=	MissionDescription(mTaskInfo.mission_Desc);

		SetRewardSet(mTaskInfo.reward_Type);
		// Reaching or passing the target counts as complete, so a reach of 12 against a target of
		// 10 still shows the claim state.
		if(mTaskInfo.reach_Point >= mTaskInfo.complete_Point) { 
			Icon_Sprite.color 					= 	Color.white;
			RewardBg_Sprite.spriteName			=	"Email_reward_BTN";
			rewardmainBg_Sprite.spriteName		=	"mission_reward_bottom_complete";
			Reach_Label.text					=	GalleTec.Localization.GetString("Mission", "mission_bar_ok");
			RewardTitle_Label.text 					=	GalleTec.Localization.GetString("Mission", "btn_mission_get");
			RewardTitle_Label.effectColor = new Color(0.3843137255f, 0.2901960784f, 0.1254901961f);
			Reach_Label.color						=	new Color(0.3137254902f, 0.1843137255f, 0.08627450980f);
			// isReceive 0 means not yet claimed, so the button shows; any other value shows the
			// stamp instead.
			if(mTaskInfo.isReceive == 0)
				Reward_Btn.SetActive(true);
			else
				CompleteStamp_obj.SetActive(true);
			// RewardType 2 makes the button claim the reward; 1 makes it jump to the game area,
			// see OnClickFunction.
			RewardType = 2;
		} else { 
			if (mTaskInfo.missionType == 4) {
				rewardmainBg_Sprite.spriteName 		= 	"mission_reward_bottom_today";
			} else {
				rewardmainBg_Sprite.spriteName		=	"Email_reward_bottom";
			}

			// missionType 4 is the fixed row at the top, and while it is unfinished it never gets
			// a go button.
			if (mTaskInfo.missionType != 4) {
				Reward_Btn.SetActive(true);
			}
			// Missions 1 and 14 have no go target in OnClickFunction, so their button stays hidden
			// while unfinished.
			if (mTaskInfo.missionID == 1 || mTaskInfo.missionID == 14) {
				Reward_Btn.SetActive(false);
			}
			// Type 2 is the achievement page, where unfinished icons are greyed; daily rows keep a
			// white icon.
			if(Type == 2)
				Icon_Sprite.color 					= 	Color.gray;
			else
				Icon_Sprite.color					=	Color.white;
			RewardBg_Sprite.spriteName				=	"Email_reward_BTN2";
			CompleteStamp_obj.SetActive(false);
			Reach_Label.text						=	mTaskInfo.reach_Point+" / "+mTaskInfo.complete_Point;
			RewardTitle_Label.text					=	GalleTec.Localization.GetString("Mission", "btn_mission_go");
			RewardTitle_Label.effectColor = new Color(0.1019607843f, 0.3411764706f, 0.3098039216f);
			Reach_Label.color						=	new Color(0.1725490196f, 0.2274509804f, 0.3215686275f);
			RewardType								=	1;
		}
		// The fill is not clamped: with 3 of 10 it is 0.3, and a reach above the target gives more
		// than 1. A complete_Point of 0 divides a float by zero and gives infinity or NaN rather
		// than throwing.
		Progress_Sprite.fillAmount 					= 	(float)mTaskInfo.reach_Point / mTaskInfo.complete_Point;
	}
	/// <summary>
	/// 根據任務獎勵類型設置獎勵類型的圖片與字體顏色.
	/// </summary>
	/// <param name="Type">Type.</param>
	private void SetRewardSet(int Type)
	{
		// Reward types other than 1 and 2 leave the sprite and colour set by an earlier use of
		// this slot.
		switch (Type) {
		case 1:
			RewardKind_Sprite.spriteName 		= 	"ICON_coin";
			RewardAmount_Label.color				=	new Color(1.0f, 0.9568627451f, 0.4705882353f);
			break;
		case 2:
			RewardKind_Sprite.spriteName 		= 	"ICON_crystal";
			RewardAmount_Label.color				=	new Color(0.3372549019f, 1.0f, 0.7882352941f);
			break;
		}
	}

	/// <summary>
	/// 根據任務名稱回傳設定好的mission name.
	/// </summary>
	/// <returns>The name.</returns>
	/// <param name="m_missionname">M missionname.</param>
	private string MissionName (string m_missionname) {

		// These keys take format arguments, so they must be matched here; every other key is
		// looked up with no arguments.
		switch (m_missionname)
		{
		case "missionname_1":
			// mInfo must be set before this call, which is why SetMissionInfo assigns it before
			// filling the title.
			return GalleTec.Localization.GetString("Mission", m_missionname, checksportleague(mInfo.MissionsportLeague));
		case "missionname_2":
			return GalleTec.Localization.GetString("Mission", m_missionname, GalleTec.Localization.GetString("Common", ((CommonDefine.Game)mInfo.sportType).ToString()));
		case "missionname_62":
		case "missionname_65":
			return GalleTec.Localization.GetString("Mission", m_missionname, mInfo.complete_Point);
		default:
			return GalleTec.Localization.GetString("Mission", m_missionname);
		}
	}
	
	/// <summary>
	/// 根據任務描述，其中會有部分任務描述中包含數值回傳該設定的值.
	/// </summary>
	/// <returns>The description.</returns>
	/// <param name="m_missionDesc">M mission desc.</param>
	private string MissionDescription (string m_missionDesc) {

		// Each key listed here is filled with the target count; adding a new description with a
		// placeholder means adding its key to the matching case.
		switch (m_missionDesc)
		{
		case "missiondesc_2":
			return GalleTec.Localization.GetString("Mission", m_missionDesc, checksportleague(mInfo.MissionsportLeague), mInfo.complete_Point);
		case "missiondesc_3":
			return GalleTec.Localization.GetString("Mission", m_missionDesc, GalleTec.Localization.GetString("Common", ((CommonDefine.Game)mInfo.sportType).ToString()), mInfo.complete_Point);
		case "missiondesc_4":
		case "missiondesc_5":
		case "missiondesc_6":
		case "missiondesc_7":
		case "missiondesc_8":
		case "missiondesc_10":
		case "missiondesc_13":
		case "missiondesc_17":
		case "missiondesc_18":
		case "missiondesc_20":
		case "missiondesc_21":
		case "missiondesc_25":
		case "missiondesc_26":
		case "missiondesc_27":
		case "missiondesc_28":
		case "missiondesc_29":
		case "missiondesc_30":
		case "missiondesc_31":
			return GalleTec.Localization.GetString("Mission", m_missionDesc, mInfo.complete_Point);
		default:
			return GalleTec.Localization.GetString("Mission", m_missionDesc);
		}
	}

	/// <summary>
	/// Checksports the league.
	/// 檢查當前是否配對、挑戰、友誼賽局
	/// 把配對、挑戰、友誼轉成字串形態.
	/// </summary>
	/// <returns>The league.</returns>
	/// <param name="sportmode">Sportmode.</param>
	private string checksportleague(int sportmode)
	{
		// An unknown mode gives an empty string, so the text is formatted with a blank instead of
		// failing.
		switch (sportmode) {
		case 1:
			return  GalleTec.Localization.GetString("Common", "game_integral");
		case 2:
			return GalleTec.Localization.GetString("Common", "game_challenge");
		case 3:
			return GalleTec.Localization.GetString("Common", "game_friend");
		default:
			return "";
		}
	}
	
	/// <summary>
	/// Mission 中的獎勵按鈕功能
	/// 判斷是領取獎勵還是依任務前往
	/// 比賽、裝備、角色、朋友、商店、任務等頁面.
	/// </summary>
	/// <param name="mbtn">Mbtn.</param>
	private void OnClickFunction (GameObject mbtn) {
		
		if(mbtn == Reward_Btn){

			// Unfinished mission: route by mission ID to where it can be progressed. IDs not
			// listed do nothing.
			if(RewardType == 1){

				switch(mInfo.missionID) {
				case 9:
				case 28:
				case 29:
				case 30:
				case 49:
				case 50:
				case 51:
				case 52:
					// With chests still waiting, the player is sent home to open them instead of
					// into a tournament.
					if(CSApi.Instance.GetChestInfo().chests.Length != 0){
						GamePanelManager.Instance.ClosePopup(mPopPanel);
						MainLobby.Instance.ShowHome();
					}else{
						GoTournament();
					}
					break;
				case 2:
				case 11:
				case 15:
				case 16:
				case 17:
				case 34:
				case 35:
				case 36:
				case 37:
				case 38:
				case 39:
				case 43:
				case 44:
				case 45:
				case 59:
				case 60:
				case 61:
				case 62:
					GoTournament();
					break;
				case 3:
				case 5:
				case 6:
				case 7:
				case 8:
				case 18:
				case 19:
				case 20:
				case 24:
				case 25:
				case 26:
				case 27:
				case 40:
				case 41:
				case 42:
					GoChallenge();
					break;
				case 4:
				case 21:
				case 22:
				case 23:
					GoFriendly();
					break;
				case 10:
				case 53:
				case 54:
				case 55:
				case 56:
				case 57:
				case 58:
					GoCharRoom();
					break;
				case 46:
				case 47:
				case 48:
					GoEquipRoom();
					break;
				case 12:
				case 31:
				case 32:
				case 33:
				case 63:
				case 64:
					GoFriendPage();
					break;
				case 13:
					GoShop();
					break;
				case 65:
				case 66:
				case 67:
					GoMissionPage();
					break;
				}
			} else {
				// Finished and unclaimed: the server grants the reward, and the callback redraws
				// from the refreshed list.
				CSApi.Instance.MissionGiveBonus(mInfo.missionID, OnMissionGiveBonus);
			}
		}
	}

	/// <summary>
	/// Mission的獎勵領取之後，把現在的任務
	/// 跳到下一個任務等待完成之後下一個任務，這段為最重要的任務跳動.
	/// </summary>
	/// <param name="isSuccess">If set to <c>true</c> is success.</param>
	/// <param name="userdata">Userdata.</param>
	private void OnMissionGiveBonus(bool isSuccess, object userdata)
	{
		// Only the list for this missionType is searched; the slot is redrawn only if the mission
		// ID is still there, otherwise it keeps its old content.
		switch(mInfo.missionType)
		{
		case 1:
		case 4:
			for (int i = 0; i < CSApi.Instance.GetDailyTaskInfo().mTask.Count; i++) {
				if (m_missionID == CSApi.Instance.GetDailyTaskInfo().mTask[i].missionID) {
					// Daily and fixed missions redraw as page type 1, achievements as 2, which
					// keeps the grey icon on achievements.
					SetMissionInfo(CSApi.Instance.GetDailyTaskInfo().mTask[i], 1);
				}
			}
			break;
		case 2:
			for (int j = 0; j < CSApi.Instance.GetDailyTaskInfo().mAchievement.Count; j++) {
				if (m_missionID == CSApi.Instance.GetDailyTaskInfo().mAchievement[j].missionID) {
					SetMissionInfo(CSApi.Instance.GetDailyTaskInfo().mAchievement[j], 2);
				}
			}
			break;
		case 3:
			for (int k = 0; k < CSApi.Instance.GetDailyTaskInfo().mActivity.Count; k++) {
				if (m_missionID == CSApi.Instance.GetDailyTaskInfo().mActivity[k].missionID) {
					SetMissionInfo(CSApi.Instance.GetDailyTaskInfo().mActivity[k], 1);
				}
			}
			break;
		}
		// The fixed top row is redrawn too, since claiming a daily mission can move its progress.
		mPopPanel.SetDailyMissionInfo();
		if (mInfo.missionType == 1) {
			CheckMissionToast();
		}
		mPopPanel.UpdateTimer();
	}

	/// <summary>
	/// 檢查更新Mission的Toast訊息.
	/// </summary>
	private void CheckMissionToast()
	{
		foreach (CSApi.Task i in CSApi.Instance.GetDailyTaskInfo().mTask)
		{
			switch (i.missionID) {
			case 65:
			case 66:
			case 67:
			case 1:
				// Only an exact match of reach and target toasts here, unlike the >= test used to
				// draw a slot.
				if(i.isReceive == 0 && i.reach_Point == i.complete_Point)
					ToastManager.Instance().ToastMessageMission(1, i.missionID);
				break;
			}
		}
		// Toasts are checked against the cached list before it is fetched again.
		CSApi.Instance.DailyTasksInfo();
	}

	/// <summary>
	/// 於任務中的點擊 Reward Button 後前往獎勵任務當中.
	/// </summary>
	public void GoTournament()
	{
		GamePanelManager.Instance.ClosePopup (mPopPanel);
		MainLobby.Instance.RightLobby.OnClickFunction (MainLobby.Instance.RightLobby.Tournament_Btn);
	}

	/// <summary>
	/// 點擊Reward Button後 前往挑戰賽選擇模式選單。
	/// </summary>
	public void GoChallenge()
	{
		GamePanelManager.Instance.ClosePopup (mPopPanel);
		MainLobby.Instance.RightLobby.OnClickFunction (MainLobby.Instance.RightLobby.Bar2_Btn);
	}

	/// <summary>
	/// 點擊Reward Button後  前往友誼賽選擇模式選單.
	/// </summary>
	public void GoFriendly()
	{
		GamePanelManager.Instance.ClosePopup (mPopPanel);
		MainLobby.Instance.RightLobby.OnClickFunction (MainLobby.Instance.RightLobby.Bar3_Btn);
	}

	/// <summary>
	/// 點擊Reward Button後 前往角色培訓室.
	/// </summary>
	public void GoCharRoom()
	{
		GamePanelManager.Instance.ClosePopup (mPopPanel);
		MainLobby.Instance.ShowCharupgraderoom();
	}

	/// <summary>
	/// 點擊reward button 後前往裝備室.
	/// </summary>
	public void GoEquipRoom()
	{
		GamePanelManager.Instance.ClosePopup (mPopPanel);
		MainLobby.Instance.ShowEquipment();
	}

	/// <summary>
	/// 點擊reward button 後前往朋友頁面.
	/// </summary>
	public void GoFriendPage()
	{
		GamePanelManager.Instance.ClosePopup (mPopPanel);
		MainLobby.Instance.ShowFriend();
	}

	/// <summary>
	/// 點擊reward button 後前往商店.
	/// </summary>
	public void GoShop()
	{
		GamePanelManager.Instance.ClosePopup (mPopPanel);
		MainLobby.Instance.ShowShop(0);
	}

	/// <summary>
	/// 點擊Reward button 後前往 Mission 頁面.
	/// </summary>
	public void GoMissionPage()
	{
		// Setting the page before MakeList makes it rebuild the daily list instead of the
		// achievement page.
		mPopPanel.nowPage = 0;
		mPopPanel.MakeList();
	}
	#endregion
}
