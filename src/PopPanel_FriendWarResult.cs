/*
 * A popup that shows the result of a friend match. In reads the room info from CSApi, spawns a
 * pooled ranking slot per player and records the local player's rank. It sets the confirm label
 * according to GiftType. With GiftType 0, Confirm sends FriendlyFinish straight away. Otherwise
 * Confirm plays a winner reward animation, and a click on BackBalck_btn then sends FriendlyFinish.
 * OnFriendlyFinish closes the popup only on success with requestStatus 1, and on close OnOut
 * refreshes the lobby and returns the slots, which are held in a static list shared by all
 * instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopPanel_FriendWarResult : GamePanel
{
	public UILabel LiveTitle_Label ;
	public UILabel Title1_Label ;
	public UILabel Title3_Label ;
	public UILabel Title4_Label ;
	public GameObject SlotPlayerInfo2_obj ;
	public UIGrid PlayerTournamentList_Grid ;
	public UIPanel playerlistPanel;
	
	public GameObject Confirm_btn ;
	public UILabel Confirm_Label ;
	
	public GameObject WinCenter ;
	public GameObject WinnerSprite_obj ;
	public GameObject WinnerPlayer_obj ;
	public SimplePlayerControl mPlayerControl ;
	public UILabel PlayerName_Label ;
	public GameObject Reward_obj ;
	public UISprite RewardKind_Sprite ;
	public UILabel RewardTitle_Label ;
	public UILabel WinNum_Label ;
	public GameObject BackBalck_btn ;

	/// <summary>
	/// Set only when the room carries a gift; it gates BackBalck_btn, so that button does nothing
	/// for GiftType 0.
	/// </summary>
	private bool isShowReward ;
	
	public UIPlaySound msound ;
	public UIPlaySound msoundSecond ;

	/// <summary>
	/// Rank of the player whose UID matches the account; it keeps its earlier value if no entry
	/// matches.
	/// </summary>
	private int mRank ;

	/// <summary>
	/// Repositions the grid again once the panel is in, then checks for mission toasts.
	/// </summary>
	protected override void OnIn ()
	{
		PlayerTournamentList_Grid.Reposition();
		CheckMissionToast ();
	}

	/// <summary>
	/// Refreshes the lobby, goes home and requests friendly match data with no callbacks before
	/// returning the ranking slots to the pool.
	/// </summary>
	protected override void OnOut ()
	{
		MainLobby.Instance.RightLobby.CheckInfo();
		MainLobby.Instance.ShowHome();
		CSApi.Instance.FriendlyMatchGet (null, null);
		ClearTournamentSlots();
	}

	public override void In (UnityEngine.Events.UnityAction action = null)
	{
		isShowReward = false ;
		InitialText();
		int pcount = CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo.Length;
		for(int i = 0 ; i < pcount ; i++)
		{
			// The loop index becomes both the slot's name and its index, so slots keep PlayerInfo
			// order.
			MakeFriendlySlot(CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[i],CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[i].Rank,i);
			if(CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[i].UID == AccountManager.Instance.UID)
			{
				mRank = CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[i].Rank;
			}
		}
		PlayerTournamentList_Grid.Reposition();
		// GiftType 0 means no reward, so Confirm finishes at once; any other value leads into the
		// reward display first.
		if(CSApi.Instance.GetFriendlyRoomInfo().GiftType == 0)
		{
			Confirm_Label.text = GalleTec.Localization.GetString("Common", "confirm");
		}
		else
		{
			Confirm_Label.text = GalleTec.Localization.GetString("GameMode", "touch_desc");
			isShowReward = true ;
		}
		msound.Play();
		base.In(action);
	}

	void Start ()
	{
		UIEventListener.Get( Confirm_btn ).onClick += OnClickFunction ;
		UIEventListener.Get( BackBalck_btn ).onClick += OnClickFunction ;
	}
	
	void Update () {
	
	}

	public void InitialText()
	{
		LiveTitle_Label.text = GalleTec.Localization.GetString("GameMode", "integral_over");
		Title1_Label.text = GalleTec.Localization.GetString("GameMode", "rank_title_1" );
		Title3_Label.text = GalleTec.Localization.GetString("GameMode", "rank_title_3" );
		Title4_Label.text = GalleTec.Localization.GetString("GameMode", "rank_title_4" );
	}
	
	public void OnClickFunction ( GameObject btn )
	{
		if(btn == Confirm_btn)
		{
			// Confirm re-reads GiftType, matching the choice made in In.
			if(CSApi.Instance.GetFriendlyRoomInfo().GiftType == 0)
			{
				CSApi.Instance.FriendlyFinish(OnFriendlyFinish, null);
			}
			else
			{
				InitialReward();
				ShowReward();
			}
		}
		else if(btn == BackBalck_btn && isShowReward)
		{
			msoundSecond.Play();
			CSApi.Instance.FriendlyFinish(OnFriendlyFinish,null);
		}
		// Runs after every click, including a back click ignored because no reward is shown.
		MainLobby.Instance.UpdateTopInfo ();
	}

	/// <summary>
	/// Callback for FriendlyFinish: on success, only requestStatus 1 closes the popup, and any
	/// other status is shown as a number in the message.
	/// </summary>
	public void OnFriendlyFinish(bool isSuccess, object mobj)
	{
		if(isSuccess)
		{
			if(CSApi.Instance.GetFriendlyRoomInfo().requestStatus == 1)
			{
				ClosePopup();
			}
			else
			{
				GamePanelManager.Instance.PlayMessage("警告","發生錯誤 ： " + CSApi.Instance.GetFriendlyRoomInfo().requestStatus);
			}
		}
		else
		{
			GamePanelManager.Instance.PlayMessage("警告","發生錯誤 ： 回傳失敗");
		}
	}

	/// <summary>
	/// Gift types 1 (coin) and 2 (gem) set the number colours and the cup sprite; any other type
	/// leaves both unchanged. PlayerInfo[0] is shown as the winner.
	/// </summary>
	public void InitialReward()
	{
		if(CSApi.Instance.GetFriendlyRoomInfo().GiftType == 1)
		{
			WinNum_Label.color = new Color(1.0f,0.95686275f,0.47058824f);
			WinNum_Label.gradientBottom = new Color(1.0f,0.63529414f,0.20392157f);
		}
		else if(CSApi.Instance.GetFriendlyRoomInfo().GiftType == 2)
		{
			WinNum_Label.color = new Color(0.6039216f,1.0f,0.8666667f);
			WinNum_Label.gradientBottom = new Color(0.42352942f,1.0f,0.19607843f);
		}
		if(CSApi.Instance.GetFriendlyRoomInfo().GiftType == 1)
		{
			RewardKind_Sprite.spriteName = "friendship_cup_coin";
		}
		else if(CSApi.Instance.GetFriendlyRoomInfo().GiftType == 2)
		{
			RewardKind_Sprite.spriteName = "friendship_cup_crystal";
		}
		mPlayerControl.SetPlayerInfo(CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo [0].ProfileURL);
		PlayerName_Label.text = CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo [0].Name;
		RewardTitle_Label.text = GalleTec.Localization.GetString("GameMode", "no1_show_title");
		// Shown amount = GiftAmount × 0.9 × PlayerCount, rounded; for 1000 with 4 players that is
		// 3600, printed by "N0" with group separators and no decimals.
		WinNum_Label.text = Mathf.Round(CSApi.Instance.GetFriendlyRoomInfo().GiftAmount * 0.9f * CSApi.Instance.GetFriendlyRoomInfo().PlayerCount).ToString("N0");
		WinCenter.SetActive (false);
		// Lifts the sprite 500 up and collapses the player and reward objects; ShowReward moves it
		// 500 back down, so InitialReward must run first.
		WinnerSprite_obj.transform.localPosition = new Vector3 (WinnerSprite_obj.transform.localPosition.x, WinnerSprite_obj.transform.localPosition.y + 500f , WinnerSprite_obj.transform.localPosition.z);
		WinnerPlayer_obj.transform.localScale = new Vector3(0,0,0) ;
		// Y is scaled to 0 so that the reward grows vertically when ShowReward scales it to 1.
		Reward_obj.transform.localScale = new Vector3(1,0,1) ;
	}

	public void ShowReward()
	{
		WinCenter.SetActive (true);
		// The three steps run one after another, each 0.4 s with back-out easing (1.2 s in all):
		// the sprite drops in, then the player pops up, then the reward.
		CCAction mAction = CCSequence.Create (
			CCEaseBackOut.Create(
			CCMoveTo.Create (WinnerSprite_obj,0.4f,new Vector3 (WinnerSprite_obj.transform.localPosition.x, WinnerSprite_obj.transform.localPosition.y - 500f , WinnerSprite_obj.transform.localPosition.z), CCCoordinate.Local))
			,CCEaseBackOut.Create(
				CCScaleTo.Create (WinnerPlayer_obj,0.4f,new Vector3(1,1,1)))
			,CCEaseBackOut.Create(
				CCScaleTo.Create (Reward_obj,0.4f,new Vector3(1,1,1))));
		CocosAction.RunAction (this.gameObject, mAction);
	}

	private void MakeFriendlySlot(CSApi.FriendlyPlayerInfo minfo,int rank ,int index)
	{
		GameObject mslot = PoolManager.Instance.Spawn("FriendlyReadyList", SlotPlayerInfo2_obj);
		mslot.transform.parent = PlayerTournamentList_Grid.transform;
		mslot.transform.localPosition = SlotPlayerInfo2_obj.transform.localPosition;
		mslot.transform.localScale = SlotPlayerInfo2_obj.transform.localScale;
		mslot.transform.localRotation = SlotPlayerInfo2_obj.transform.localRotation;
		mslot.name = index.ToString();
		mslot.SetActive( true ) ;
		mslot.GetComponent<TournamentListPlayer>().SetFriendlyPlayer(minfo, rank, index);
		// The static list holds these slots so that ClearTournamentSlots can return them to the
		// "FriendlyReadyList" pool.
		m_slotObjects.Add ( mslot ) ;
	}
	
	private void ClearTournamentSlots()
	{
		foreach (GameObject mobj in m_slotObjects)
		{
			PoolManager.Instance.Despawn("FriendlyReadyList",mobj);
		}
		m_slotObjects.Clear();
	}

	private string SetCostKindSpriteName(int CostKind)
	{
		if(CostKind == 1)
		{
			return "ICON_coin";
		}
		else if(CostKind == 2)
		{
			return "ICON_crystal";
		}
		else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// For daily tasks and then achievements of the four games-played mission types, a toast fires
	/// when complete_Point exceeds reach_Point by exactly 1. The DailyTasksInfo refresh is only
	/// requested afterwards, so the toasts use the data already held.
	/// </summary>
	private void CheckMissionToast()
	{
		foreach(CSApi.Task mt in CSApi.Instance.GetDailyTaskInfo().mTask)
		{
			switch(mt.missionID)
			{			
			case (int)CSApi.MissionType.GamesEverSporting: 
			case (int)CSApi.MissionType.GamesEverFact:
			case (int)CSApi.MissionType.GamesEverWebGame:
			case (int)CSApi.MissionType.GamesEverFriendly:
				if((mt.complete_Point - mt.reach_Point) == 1)
				{
					ToastManager.Instance().ToastMessageMission(1,mt.missionID);
				}
				break;
			}
		}
		foreach(CSApi.Task mt in CSApi.Instance.GetDailyTaskInfo().mAchievement)
		{
			switch(mt.missionID)
			{			
			case (int)CSApi.MissionType.GamesEverSporting: 
			case (int)CSApi.MissionType.GamesEverFact:
			case (int)CSApi.MissionType.GamesEverWebGame:
			case (int)CSApi.MissionType.GamesEverFriendly:
				if((mt.complete_Point - mt.reach_Point) == 1)
				{
					ToastManager.Instance().ToastMessageMission(1,mt.missionID);
				}
				break;
			}
		}
		CSApi.Instance.DailyTasksInfo(null, null);
	}

	/// <summary>
	/// Static, so every instance of this panel shares and clears the same slot list.
	/// </summary>
	public static List<GameObject> m_slotObjects = new List<GameObject>();
}
