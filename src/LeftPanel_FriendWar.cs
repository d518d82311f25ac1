/*
 * Drives a lobby panel for friend rooms, moving between a main menu, a create form, a room search,
 * a found-room preview and a waiting room. NowStatus holds the current screen and CheckStatus
 * shows the matching UI group. Button clicks and the Escape key change NowStatus and call CSApi.
 * Each CSApi callback reads CSApi.Instance.GetFriendlyRoomInfo() for the result and may change
 * NowStatus again. While the waiting room is shown, a coroutine polls the room every few seconds,
 * and when the room reaches Starting a chain of animations hands off to the tournament-ready
 * screen, via a sport roulette when the room's sport is random.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using GalleTec;

public class LeftPanel_FriendWar : GamePanel {	
	//Main
	public GameObject Return_btn;
	public UISprite TopTitle_Sprite;
	public GameObject Center_obj;
	public GameObject Create_btn;
	public UILabel Create_Label;
	public GameObject Join_btn;
	public UILabel Join_Label;
	
	//Create
	public GameObject CreateCenter_obj;
	public UILabel SportTypeTitle_Label;
	public UILabel SproteType_Label;
	public UISprite SportType_Sprite;
	public UILabel CostTitle_Label;
	public UILabel Cost_Label;
	public UISprite CostKind_Sprite;
	public GameObject Setting_btn;
	public UILabel Setting_Label;
	public GameObject CreateGame_btn;
	public UILabel CreateGame_Label;
	public GameObject CancelCreate_btn;
	public UILabel CancelCreate_Label;
	
	//Join1
	public GameObject JoinCenter1_obj;
	public UILabel RoomNumInput_Label;
	public UIInput RoomNumInput_Input;
	public UILabel TopTitle_Label;
	public GameObject Searching_obj;
	public UILabel Searching_Label;
	public GameObject Searching_btn;
	public UILabel SearchingGame_Label;
	public GameObject CancelSearching_btn;
	public UILabel CancelSearching_Label;
	
	
	//Join2
	public GameObject JoinCenter2_obj;
	public UILabel RoomNumTitle_Label;
	public UILabel RoomNumConst_Label;
	public UILabel RoomInfoTitle_Label;
	public UILabel RoomInfoSportTypeTitle_Label;
	public UILabel RoomInfoSportType_Label;
	public UISprite RoomInfoSportType_Sprite;
	public UILabel RoomInfoCostTitle_Label;
	public UISprite RoomInfoCostKind_Sprite;
	public UILabel RoomInfoCost_Label;
	public UILabel RoomInfoPlayerTitle_Label;
	public UILabel RoomInfoNowPlayer_Label;
	public GameObject ConfirmJoin_btn;
	public UILabel ConfirmJoin_Label;
	public GameObject CancelJoin_btn;
	public UILabel CancelJoin_Label;
	
	//Wait
	public GameObject CenterWait_obj;
	public UILabel WaitTip_Label;		//waiting room start ...
	public UILabel WaitTime_Label;		//00:00 remining time label
	public UILabel TipTitle1_Label;		//people tilteled
	public UILabel TipPlayerCount_Label;//2/4 num player
	public UILabel TipTitle2_Label;		//sport tilte
	public UILabel SportType_Label;		//Sport Type
	public UILabel TipTitle3_Label;		//Bonus tilte 
	public UILabel RoomNumWaitTitle_Label;	//Room Num title
	public UILabel RoomNumWait_Label;		//room num
	public UILabel TotalWinTitle_Label;		//bonus title
	public UILabel TotalWinNum_Label;		//bonus num
	public UISprite WinKind_Sprite;		//gift type
	public GameObject PlayerGameObject;
	/// <summary>
	/// Waiting-room seat slots; SetPlayerDate fills the first MaxPlayer entries, so MaxPlayer must
	/// not exceed this array's length.
	/// </summary>
	public GameObject[] obj_PlayerList =  new GameObject[10];	//player gob
	public UIGrid BotBtn_Grid;
	public GameObject CancelWait_btn;	//cancel game / exit btn
	public UILabel CancelWait_Label;
	public GameObject StartGame_btn;	//start game btn
	public UILabel StartGame_Label;
	public UILabel CostInGame_Label;	//fee del label

	//sport selecet
	public GameObject SportSelect_obj;
	/// <summary>
	/// The two icons the sport roulette in SelectSport slides past each other in turn.
	/// </summary>
	public GameObject[] SportIcon =  new GameObject[2];
	/// <summary>
	/// Clips chosen by sport type in PlayFinishSelectSprot; only indices 0 to 4 are read.
	/// </summary>
	public AudioClip[] msoundeffect = new AudioClip[5];
	public PopPanel_FriendGameSetting mPopFriendGameSetting;

	
	//var
	public int NowStatus;
	/// <summary>
	/// Index into sporttypearray, not a sport type; 0 means random.
	/// </summary>
	public int CreateSportKindindex;
	/// <summary>
	/// Fee kind for a new room: 0 free, 1 coins, 2 gems, matching GiftType in the room info.
	/// </summary>
	public int CreateKind;
	/// <summary>
	/// Index into betcoinarray or betgemarray, picked according to CreateKind, not a fee amount.
	/// </summary>
	public int CreateAmount;
	/// <summary>
	/// Slot 0 holds -1 for random and each later slot holds a sport type parsed from the keys of
	/// AccountManager.SportsData.
	/// </summary>
	private int[] sporttypearray;
	private int[] betcoinarray;
	private int[] betgemarray;
	/// <summary>
	/// Seconds between room polls while the room is Waiting.
	/// </summary>
	private float reflashTime = 5f;
	public BGAPlayer mSport;
	public UIPlaySound mChoice;
	private double TimeCount;
	/// <summary>
	/// Handle of the polling coroutine started from OnCheckRoomInfo.
	/// </summary>
	private Coroutine CoroutineCheck;
	/// <summary>
	/// Room ID saved by SetJoin2Info and sent by the join confirmation.
	/// </summary>
	private string joinroom;
	/// <summary>
	/// Counts ChangeSprite calls during the sport roulette; SelectSport resets it to 0.
	/// </summary>
	private int SpriteIndex;
	/// <summary>
	/// Sport keys as strings, without the random entry, cycled through by the roulette.
	/// </summary>
	private string[] mSportList;
	
	public override void In(UnityAction action = null)
	{
		// Coin and gem fee tables must be loaded before any create screen indexes them with
		// CreateAmount.
		betcoinarray = CSApi.Instance.GetFriendlyCashInfo().CoinArray;
		betgemarray = CSApi.Instance.GetFriendlyCashInfo().GemArray;
		CreateSportKindindex = 0;
		CreateKind = 0;
		CreateAmount = 0;	
		Dictionary<string, bool> sport = AccountManager.Instance.SportsData;
		// The count is raised before each write, so keys go to slots 1 to n and slot 0 keeps -1;
		// for example, keys "0" and "5" give {-1, 0, 5}.
		int count = 0;
		sporttypearray = new int[sport.Count+1];
		sporttypearray[0] = -1;
		foreach(string type in sport.Keys)
		{	
			count++;
			sporttypearray[count]=int.Parse(type);	
		}

		// If a waiting room is still open, the panel returns straight to it and refetches the room
		// instead of showing the main menu.
		if (CSApi.Instance.GetFriendlyRoomInfo().GameStatus != CSApi.FriendlyRoomInfo.FriendlyGameStatus.Waiting)
		{
			NowStatus = 0;
			CheckStatus(NowStatus);
		}
		else 
		{
			NowStatus = 4;
			// No extra argument is passed here, so OnFriendlyMatchGet receives no fee flag and
			// does not charge again on re-entry.
			CSApi.Instance.FriendlyMatchGet(OnFriendlyMatchGet);
		}
		
		// The fee-deduction label starts hidden; StartGameAction shows it when the game starts.
		CostInGame_Label.gameObject.SetActive(false);
		InitialText();

		base.In(action);

	}
	/// <summary>
	/// Redraws the current screen when the panel regains focus, for example after the settings
	/// popup closes.
	/// </summary>
	public override void OnFocused()
	{
		CheckStatus(NowStatus);
	}

	protected override void OnIn()
	{
	
	}
	
	protected override void OnOut()
	{ 
		
	}
	
	void Start()
	{
		// Built once here, unlike sporttypearray, which In rebuilds each time the panel opens.
		Dictionary<string, bool> sport = AccountManager.Instance.SportsData;
		mSportList = new string[sport.Count];
		int count = 0;
		foreach(string type in sport.Keys)
		{	
			mSportList[count]=type;
			count++;
		}
		
		//Event
		UIEventListener.Get(Create_btn).onClick += OnClickFunction;
		UIEventListener.Get(Join_btn).onClick += OnClickFunction;
		UIEventListener.Get(Setting_btn).onClick += OnClickFunction;
		
		UIEventListener.Get(Searching_btn).onClick += OnClickFunction;
		UIEventListener.Get(CancelSearching_btn).onClick += OnClickFunction;
		
		UIEventListener.Get(ConfirmJoin_btn).onClick += OnClickFunction;
		UIEventListener.Get(CancelJoin_btn).onClick += OnClickFunction;
		UIEventListener.Get(CancelCreate_btn).onClick += OnClickFunction;
		UIEventListener.Get(RoomNumInput_Input.gameObject).onClick += OnClickFunction;
		
		UIEventListener.Get(Return_btn).onClick += OnClickFunction;
		UIEventListener.Get(CreateGame_btn).onClick += OnClickFunction;
		
		UIEventListener.Get(CancelWait_btn).onClick += OnClickFunction;
		UIEventListener.Get(StartGame_btn).onClick += OnClickFunction;
	}
	
	/// <summary>
	/// Fills the fixed labels with localized text; the title sprite name carries the language code
	/// as a suffix.
	/// </summary>
	private void InitialText()
	{
		//Main
		TopTitle_Sprite.spriteName = "Home_friend_word_" + Localization.GetLanguage();
		Create_Label.text = Localization.GetString("GameMode", "brn_room_open");
		Join_Label.text = Localization.GetString("GameMode", "brn_room_join");
		
		//Create
		SportTypeTitle_Label.text = Localization.GetString("GameMode","openroom_sport");
		CostTitle_Label.text = Localization.GetString("GameMode","openroom_cost");
		Setting_Label.text = Localization.GetString("GameMode","btn_setting");
		CreateGame_Label.text = Localization.GetString("GameMode", "brn_room_open");
		CancelCreate_Label.text = Localization.GetString("Common", "cancel");
		
		//Join1
		TopTitle_Label.text = Localization.GetString("GameMode", "joinroom_search");
		Searching_Label.text = Localization.GetString("GameMode", "joinroom_searching");
		SearchingGame_Label.text = Localization.GetString("GameMode", "joinroom_search");
		CancelSearching_Label.text = Localization.GetString("Common", "cancel");
		
		//Join2
		RoomNumTitle_Label.text = Localization.GetString("GameMode", "room_number");
		RoomInfoTitle_Label.text = Localization.GetString("GameMode", "joinroom_roominfo");
		RoomInfoSportTypeTitle_Label.text = Localization.GetString("GameMode", "openroom_sport");
		RoomInfoCostTitle_Label.text = Localization.GetString("GameMode", "openroom_cost");
		RoomInfoPlayerTitle_Label.text = Localization.GetString("GameMode", "room_people");
		ConfirmJoin_Label.text = Localization.GetString("GameMode", "brn_room_join");
		CancelJoin_Label.text = Localization.GetString("Common", "cancel");
		
		//wait
		WaitTip_Label.text = Localization.GetString("GameMode","room_starttime");
		TipTitle1_Label.text = Localization.GetString("GameMode","room_people");
		TipTitle2_Label.text = Localization.GetString("GameMode","openroom_sport");
		TipTitle3_Label.text = Localization.GetString("GameMode","room_bonus_tip");
		RoomNumWaitTitle_Label.text = Localization.GetString("GameMode","room_number");
		TotalWinTitle_Label.text = Localization.GetString("GameMode","room_bonus");
		CancelWait_Label.text = Localization.GetString("GameMode","btn_room_exit");
		StartGame_Label.text = Localization.GetString("GameMode","btn_room_go");
		
	}
	
	void Update() 
	{
		// Escape follows mostly the same back steps as Return_btn: main menu goes home, create and
		// search go to the main menu, preview goes to search, and the waiting room asks the server
		// to leave.
		if (Input.GetKeyDown(KeyCode.Escape) ) 
		{
			switch (NowStatus)
			{
			case 0:
				MainLobby.Instance.ShowHome();
				MainLobby.Instance.mBotpanel_Lobby.ChangeBtnStatus(0);
				break;
			case 1:
				NowStatus = 0;
				CheckStatus(NowStatus);
				break;
			case 2:
				NowStatus = 0;
				CheckStatus(NowStatus);
				break;
			case 3:
				NowStatus--;
				CheckStatus(NowStatus);
				break;
			case 4:
				CSApi.Instance.FriendlyCancel(OnFriendlyCancel);
				break;
			default:
				break;	
				
			}
		}
		
		// The countdown runs every frame whatever screen is shown; for example, 75 seconds left
		// gives "01:15". TimeSpan.Minutes drops whole hours, so 3700 seconds shows "01:40".
		TimeCount = Utilities.GetTimerInterval("FriendlyRoomInfo.LessTime");
		DateTime future = DateTime.Now.AddSeconds(TimeCount);
		TimeSpan ts = future.Subtract(DateTime.Now);
		WaitTime_Label.text = ts.Minutes.ToString("00") + ":"+ ts.Seconds.ToString("00");
	}
	
	public void OnClickFunction(GameObject btn)
	{
		if (btn == Create_btn)
		{
			NowStatus = 1;
			CheckStatus(NowStatus);
		}
		else if (btn == Join_btn)
		{
			NowStatus = 2;
			// The hint text is put into the input value; clicking the input clears it before
			// typing.
			RoomNumInput_Label.text = string.Empty;
			RoomNumInput_Input.value = Localization.GetString("GameMode", "joinroom_search_tip");
			CheckStatus(NowStatus);
		}
		else if (btn == CancelCreate_btn)
		{
			NowStatus = 0;
			CheckStatus(NowStatus);
		}
		else if (btn == CreateGame_btn)
		{
			// The fee sent is taken from the table for the chosen kind; a free room sends 0 and
			// any CreateKind outside 0 to 2 sends no request.
			if (CreateKind == 1)
			{
				
				CSApi.Instance.FriendlyMatchStart((int)CreateKind,betcoinarray[CreateAmount],sporttypearray[CreateSportKindindex],OnFriendlyMatchStart);
			}
			else if (CreateKind == 2)
			{
				
				CSApi.Instance.FriendlyMatchStart((int)CreateKind,betgemarray[CreateAmount],sporttypearray[CreateSportKindindex],OnFriendlyMatchStart);
			}
			else if (CreateKind == 0)
			{
				
				CSApi.Instance.FriendlyMatchStart((int)CreateKind,0,sporttypearray[CreateSportKindindex],OnFriendlyMatchStart);
			}
		}
		else if (btn == Searching_btn)
		{
			CSApi.Instance.FriendMatchSearch (RoomNumInput_Input.value,OnFriendMatchSearch);
		}
		else if (btn == CancelSearching_btn)
		{
			NowStatus = 0;
			CheckStatus(NowStatus);
		}
		else if (btn == RoomNumInput_Input.gameObject)
		{
			RoomNumInput_Label.text = string.Empty;
			RoomNumInput_Input.value = string.Empty;
		}
		else if (btn == Return_btn)
		{
			// Search goes straight back to the main menu, while other screens step back by one, so
			// the main menu reaches -1 and CheckStatus returns to the previous panel. From the
			// waiting room the status is left at 4 until OnFriendlyCancel sets it to 0.
			if (NowStatus == 2)
			{
				NowStatus = 0;
			}
			else if (NowStatus == 4)
			{
				CSApi.Instance.FriendlyCancel(OnFriendlyCancel);
			}
			else
			{
				NowStatus--;
			}
			CheckStatus(NowStatus);
		}
		else if (btn == Setting_btn)
		{
			mPopFriendGameSetting.SetInfo(CreateSportKindindex,CreateKind,CreateAmount);
			MainLobby.Instance.ShowFriendGameSetting();
		}
		else if (btn == CancelWait_btn)
		{
			CSApi.Instance.FriendlyCancel(OnFriendlyCancel);
		}
		else if (btn == StartGame_btn)
		{
			// A start request is sent only when more than one player is in the room.
			if (CSApi.Instance.GetFriendlyRoomInfo().PlayerCount > 1)
			{
				CSApi.Instance.FriendlyGameStart(onFriendlyGameStart);
			}
		}

		else if (btn == ConfirmJoin_btn)
		{	
			// Gem rooms are closed to accounts below level 10; the room info checked here is the
			// one stored by the last search.
			if(AccountManager.Instance.Level<10 && CSApi.Instance.GetFriendlyRoomInfo().GiftType == 2){
				GamePanelManager.Instance.PlayMessage(Localization.GetString("Common","system"),Localization.GetString("GameMode","room_lv_cannot"));
			}
			else{
				CSApi.Instance.FriendlyMatchJoin(joinroom,onFriendlyJoinGame);
			}
		}
		else if (btn == CancelJoin_btn)
		{
			// Steps back from the preview (3) to the search screen (2) and puts back the hint
			// text.
			RoomNumInput_Label.text = Localization.GetString("GameMode", "joinroom_search_tip");
			RoomNumInput_Input.value = string.Empty;
			NowStatus--;
			CheckStatus(NowStatus);
		}
	}
	
	//Friendly Function*********************************************************
	
	//Start
	public void onFriendlyGameStart(bool isSuccess,object mobj)
	{
		if (isSuccess)
		{
			// Stops the polling coroutines so that only the single fetch below handles the move to
			// Starting.
			if (CSApi.Instance.GetFriendlyRoomInfo().requestStatus == 1)
			{
				StopAllCoroutines();
				CSApi.Instance.FriendlyMatchGet(OnCheckRoomInfo);
				
			}
		}
		else
		{
			return;
		}
	}
	
	//Join
	public void onFriendlyJoinGame(bool isSuccess,object mobj)
	{
		if (isSuccess)
		{
			// On success the room is refetched with the extra true argument, which
			// OnFriendlyMatchGet takes as the signal to charge the entry fee locally.
			if (CSApi.Instance.GetFriendlyRoomInfo().requestStatus == 1)
			{
				CSApi.Instance.FriendlyMatchGet(OnFriendlyMatchGet, true);
				
			}
			else if (CSApi.Instance.GetFriendlyRoomInfo().requestStatus == -6)
			{
				GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("GameMode", "room_join_error"));
			}
			else
			{
				// Any request status other than 1 or -6 is shown as a raw error code.
				GamePanelManager.Instance.PlayMessage("error", "error code ： " + CSApi.Instance.GetFriendlyRoomInfo().requestStatus);
			}
		}
	}
	
	public void OnFriendlyCancel(bool isSuccess, object mobj)
	{
		if (isSuccess)
		{
			if (CSApi.Instance.GetFriendlyRoomInfo().requestStatus == 1)
			{
				NowStatus = 0;
				CheckStatus(NowStatus);
				// Clears every seat's avatar so a later room does not show stale faces.
				foreach(GameObject obj in obj_PlayerList)
				{
					obj.GetComponent<SimplePlayerControl>().PlayerHead_Texture.mainTexture = null;
				}
				
				//Refund
				if(CSApi.Instance.GetFriendlyRoomInfo().GiftType==1)
				{
					int mMoney = AccountManager.Instance.GameMoney;
					mMoney += CSApi.Instance.GetFriendlyRoomInfo().GiftAmount;
					AccountManager.Instance.SetGameMoney(mMoney);	
					MainLobby.Instance.UpdateTopInfo();
					
				}
				else if(CSApi.Instance.GetFriendlyRoomInfo().GiftType==2)
				{
					int mCash = AccountManager.Instance.Cash;
					mCash += CSApi.Instance.GetFriendlyRoomInfo().GiftAmount;
					AccountManager.Instance.SetCash(mCash);	
					MainLobby.Instance.UpdateTopInfo();
					
				}
				
				
				return;
			}
			else if (CSApi.Instance.GetFriendlyRoomInfo().requestStatus == -6)
			{
				GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("GameMode", "room_join_error"));
			}
			else
			{
				GamePanelManager.Instance.PlayMessage("error", "error code ： " + CSApi.Instance.GetFriendlyRoomInfo().requestStatus);
			}

		}
	}
	
	
	//Create
	public void OnFriendlyMatchStart(bool isSuccess, object mobj)
	{
		if (isSuccess)
		{
			if (CSApi.Instance.GetFriendlyRoomInfo().requestStatus == 1)
			{

				// The creator is charged the same way as a joiner, through the fee flag on this
				// fetch.
				CSApi.Instance.FriendlyMatchGet(OnFriendlyMatchGet, true);			
			}
			else if (CSApi.Instance.GetFriendlyRoomInfo().requestStatus == -6)
			{
				GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("GameMode", "room_join_error"));
			}
			else
			{
				GamePanelManager.Instance.PlayMessage("error", "error code ： " + CSApi.Instance.GetFriendlyRoomInfo().requestStatus);
			}
		}
	}
	
	//	Nobody , Host , Player Get Room Infomation
	public void OnFriendlyMatchGet(bool isSuccess, object mobj) 
	{
		// Switches to the waiting room before isSuccess or the room data are checked.
		NowStatus = 4;
		CheckStatus(NowStatus); 
		// A non-null mobj means the fee is to be charged; this mirrors the refund in
		// OnFriendlyCancel, so both must stay in step.
		bool IsPay = (mobj != null);
		
		if (IsPay)
		{
			//Pay fee
			if(CSApi.Instance.GetFriendlyRoomInfo().GiftType==1)
			{
				int mMoney = AccountManager.Instance.GameMoney;
				mMoney -= CSApi.Instance.GetFriendlyRoomInfo().GiftAmount;
				AccountManager.Instance.SetGameMoney(mMoney);		
				MainLobby.Instance.UpdateTopInfo();
				
			}
			else if(CSApi.Instance.GetFriendlyRoomInfo().GiftType==2)
			{
				int mCash = AccountManager.Instance.Cash;
				mCash -= CSApi.Instance.GetFriendlyRoomInfo().GiftAmount;
				AccountManager.Instance.SetCash(mCash);	
				MainLobby.Instance.UpdateTopInfo();
				
			}
			
		}
		SetPlayerDate();
		if (CSApi.Instance.GetFriendlyRoomInfo().GameStatus ==CSApi.FriendlyRoomInfo.FriendlyGameStatus.Waiting)
		{
			// A zero delay makes the first poll happen on the next coroutine step.
			StartCoroutine( CheckFriendlyRoomInfo(0f));
		}
	}
	
	public void SetPlayerDate()
	{
		int PlayMax = CSApi.Instance.GetFriendlyRoomInfo().MaxPlayer;
		CSApi.FriendlyPlayerInfo[]  Player = CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo;
		
		// Every slot is closed first so that seats beyond the current MaxPlayer stay hidden.
		foreach(GameObject obj in obj_PlayerList)
		{
			obj.GetComponent<SimplePlayerControl>().ClosePlayer();	
		}
		for(int count=0;count<PlayMax;count++)
		{
			// Seats up to the player count get that player's avatar, country and host mark; the
			// rest up to MaxPlayer are shown as open seats.
			if (count < Player.Length)
			{
				obj_PlayerList[count].GetComponent<SimplePlayerControl>().SetPlayerInfo(Player[count].ProfileURL,Player[count].country,null);
				obj_PlayerList[count].GetComponent<FriendPlayerControl>().SetData(true,Player[count].roomHost);
			}
			else
			{
				obj_PlayerList[count].GetComponent<FriendPlayerControl>().SetData(false,false);
			}
		}
		
		SetWaitInfo();
	}
	
	public void SetWaitInfo()
	{
		CSApi.FriendlyRoomInfo info = CSApi.Instance.GetFriendlyRoomInfo();
		RoomNumWait_Label.text = info.RoomID;
		// Shown as count over capacity, for example "2 / 4".
		TipPlayerCount_Label.text = info.PlayerCount.ToString() + " / "+ info.MaxPlayer.ToString();
		SportType_Label.text = ( info.isRandom ?  Localization.GetString("GameMode","openroom_sport_ar") : Localization.GetString("Common",((CommonDefine.Game)info.SportType).ToString()));
		

		int giftType = info.GiftType;
		// Free rooms hide the currency icon; coin and gem rooms show the icon chosen by
		// SetCostKindSpriteName.
		if (giftType == 0)
		{
			WinKind_Sprite.gameObject.SetActive (false);
		}
		else
		{
			WinKind_Sprite.gameObject.SetActive (true);
			WinKind_Sprite.spriteName = SetCostKindSpriteName (giftType);
		}

		if (giftType == 0)
		{
			TotalWinNum_Label.color = Color.white;
			TotalWinNum_Label.gradientBottom = Color.white;
			TotalWinNum_Label.text = Localization.GetString("GameMode", "openroom_cost_free");
		}
		else if (giftType == 1)
		{

			TotalWinNum_Label.color = new Color (1f / 255f * 255f, 1f / 255f * 244f, 1f / 255f * 120f);
			TotalWinNum_Label.gradientBottom = new Color (1f / 255f * 255f, 1f / 255f * 162f, 1f / 255f * 52f);

			CostInGame_Label.color = new Color (1f / 255f * 255f, 1f / 255f * 244f, 1f / 255f * 120f);
			CostInGame_Label.gradientBottom = new Color (1f / 255f * 255f, 1f / 255f * 162f, 1f / 255f * 52f);
			// The prize shown while waiting is the full fee times the player count, for example
			// 100 × 3 = "300", with thousands separators from "N0".
			TotalWinNum_Label.text = Mathf.Round(info.GiftAmount * info.PlayerCount).ToString ("N0");
		}
		else if (giftType == 2)
		{


			TotalWinNum_Label.color = new Color (1f / 255f *154f , 1f / 255f * 255f, 1f / 255f * 221f);
			TotalWinNum_Label.gradientBottom = new Color (1f/255f* 108f, 1f/255f* 255f, 1f/255f* 50f);

			CostInGame_Label.color = new Color (1f / 255f *154f , 1f / 255f * 255f, 1f / 255f * 221f);
			CostInGame_Label.gradientBottom = new Color (1f / 255f * 108f, 1f / 255f * 255f, 1f / 255f * 50f);
			TotalWinNum_Label.text = Mathf.Round(info.GiftAmount * info.PlayerCount).ToString ("N0");
		}
		
		// Re-enables the colliders that OnCheckRoomInfo disables at Starting, and only the host
		// sees the start button.
		StartGame_btn.GetComponent<BoxCollider>().enabled = true;
		CancelWait_btn.GetComponent<BoxCollider>().enabled = true;
		StartGame_btn.SetActive(info.isHost);
		CancelWait_btn.SetActive(true);
		BotBtn_Grid.Reposition();		
		
	}

	
	/// <summary>
	/// One polling step: after the delay it fetches the room only while the waiting room is still
	/// the active screen.
	/// </summary>
	public IEnumerator CheckFriendlyRoomInfo(float time)
	{
		yield return new WaitForSeconds(time);
		if (NowStatus == 4)
		{
			CSApi.Instance.FriendlyMatchGet(OnCheckRoomInfo);
		}
		else
		{
			StopCoroutine(CoroutineCheck);
		}
	}
	
	//logic
	public void OnCheckRoomInfo(bool isSuccess, object mobj) 
	{	
		CSApi.FriendlyRoomInfo info = CSApi.Instance.GetFriendlyRoomInfo();
		// Restarts the shared countdown timer that Update reads, using the server's remaining
		// time.
		Utilities.ScheduleTimer("FriendlyRoomInfo.LessTime",info.time);
		TimeCount = info.time;
		SetPlayerDate();

		switch (info.GameStatus)
		{
			// Each Waiting reply schedules the next poll, so polling continues only as long as
			// replies keep arriving.
			case CSApi.FriendlyRoomInfo.FriendlyGameStatus.Waiting:
				CoroutineCheck = StartCoroutine(CheckFriendlyRoomInfo(reflashTime));
				break;
			case CSApi.FriendlyRoomInfo.FriendlyGameStatus.Starting:
				// At start a tenth of the pot is shown as a deduction and nine tenths as the
				// prize; for 100 × 3 players this gives "-30" and "270".
				CostInGame_Label.text = "-" + Mathf.Round(CSApi.Instance.GetFriendlyRoomInfo().GiftAmount *0.1f * CSApi.Instance.GetFriendlyRoomInfo().PlayerCount).ToString("N0");
				TotalWinNum_Label.text = Mathf.Round(CSApi.Instance.GetFriendlyRoomInfo().GiftAmount *0.9f * CSApi.Instance.GetFriendlyRoomInfo().PlayerCount).ToString("N0");
				// Both buttons are disabled and hidden so that nobody can leave or restart during
				// the start animation.
				StartGame_btn.GetComponent<BoxCollider>().enabled = false;
				CancelWait_btn.GetComponent<BoxCollider>().enabled = false;
				StartGame_btn.SetActive(false);
				CancelWait_btn.SetActive(false);
				StartGameAction();
				break;
			case CSApi.FriendlyRoomInfo.FriendlyGameStatus.Started:
				
				break;
			// A finished room sends the panel back to the main menu.
			case CSApi.FriendlyRoomInfo.FriendlyGameStatus.End:
				NowStatus = 0;
				CheckStatus(NowStatus);
				break;	
		}
	}


	/// <summary>
	/// Plays the fee deduction: the label is moved down 150 first, so the move target computed
	/// afterwards is its original spot. It then rises over 0.8 s while AlphaLabel is tweened with
	/// values 1 and 0, and CheckRandomorReady is called by name at the end.
	/// </summary>
	public void StartGameAction()
	{
		
		CostInGame_Label.gameObject.transform.localPosition = new Vector3(CostInGame_Label.gameObject.transform.localPosition.x,CostInGame_Label.gameObject.transform.localPosition.y-150f,CostInGame_Label.gameObject.transform.localPosition.z);
		CocosAction.RunAction(gameObject,
		                      CCSequence.Create(
			CCSetActive.Create(CostInGame_Label.gameObject,true),
			CCSpawn.Create(
			CCMoveTo.Create(CostInGame_Label.gameObject,0.8f,new Vector3(CostInGame_Label.gameObject.transform.localPosition.x,CostInGame_Label.gameObject.transform.localPosition.y + 150f,CostInGame_Label.gameObject.transform.localPosition.z),CCCoordinate.Local),
			CCActionTween.Create(0.8f, gameObject, "AlphaLabel",CostInGame_Label.gameObject,1,0)
			),
			CCCallFunc.Create(gameObject,"CheckRandomorReady")
			)
		);
		
	}
	
	
	/// <summary>
	/// Called by name from the tween in StartGameAction with the current value in paras[0].
	/// </summary>
	private void AlphaLabel(object[] paras)
	{
		var alpha = Utilities.LoadFloat(paras[0]);
		CostInGame_Label.gameObject.GetComponent<AnimatedAlpha>().alpha = alpha;
	}
	
	public void CheckRandomorReady()
	{
		CSApi.FriendlyRoomInfo info = CSApi.Instance.GetFriendlyRoomInfo();
		// Sets the current game before branching, so both the roulette and the direct path start
		// from the room's sport.
		GameData.Instance.CurrentGame = (CommonDefine.Game)CSApi.Instance.GetFriendlyRoomInfo().SportType;
		
		if (info.isRandom)
		{
			SelectSport ();
		}
		else
		{
			GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Friend);
			MainLobby.Instance.ShowTournamentReady();
		}
	}
	
	
	
	
	//internal function*********************************************************
	
	
	public void SetCreateInfo()
	{
		SportType_Sprite.spriteName = SetSportTypeSprite(CreateSportKindindex);
		SproteType_Label.text = SetSportTypeText(CreateSportKindindex);
		
		if (CreateKind == 0)
		{
			CostKind_Sprite.gameObject.SetActive(false);
		}
		else
		{
			CostKind_Sprite.gameObject.SetActive(true);
			CostKind_Sprite.spriteName = SetCostKindSpriteName(CreateKind);
		}
		
		// This placeholder is replaced in every branch for kinds 0 to 2.
		Cost_Label.text = CreateAmount.ToString();
		
		if (CreateKind == 0)
		{
			Cost_Label.color = Color.white;
			Cost_Label.text = Localization.GetString("GameMode", "openroom_cost_free");
		}
		else if (CreateKind == 1)
		{
			// Coin and gem fees are looked up through CreateAmount as a table index, for example
			// CreateAmount 2 shows betcoinarray[2].
			Cost_Label.color = new Color(1f/255f * 255f, 1f/255f * 244f, 1f/255f * 120f);
			Cost_Label.text = betcoinarray[CreateAmount].ToString();
		}
		else if (CreateKind == 2)
		{
			Cost_Label.color = new Color(1f/255f * 86f, 1f/255f * 255f, 1f/255f * 201f);
			Cost_Label.text = betgemarray[CreateAmount].ToString();
		}
	}
	
	/// <summary>
	/// Fills the found-room preview from the search result and stores its room ID for the join
	/// button.
	/// </summary>
	public void SetJoin2Info()
	{
		CSApi.FriendlyRoomInfo mobj = CSApi.Instance.GetFriendlyRoomInfo();
		RoomNumConst_Label.text = mobj.RoomID;
		RoomInfoSportType_Label.text = mobj.isRandom ?  Localization.GetString("GameMode","openroom_sport_ar") : Localization.GetString("Common",((CommonDefine.Game)mobj.SportType).ToString());
		RoomInfoSportType_Sprite.spriteName = setSpritTypeSprite(mobj.SportType,mobj.isRandom);
		// For a free room the icon is given an empty sprite name.
		RoomInfoCostKind_Sprite.spriteName = SetCostKindSpriteName(mobj.GiftType);
		if (mobj.GiftType == 0)	
		{
			RoomInfoCost_Label.color = Color.white;
			RoomInfoCost_Label.text = Localization.GetString("GameMode", "openroom_cost_free");
		}
		else if (mobj.GiftType == 1)
		{
			RoomInfoCost_Label.color = new Color(1f /255f * 255f, 1f /255f * 244f, 1f /255f * 120f);
			RoomInfoCost_Label.text = mobj.GiftAmount.ToString("N0") ;
		}
		else if (mobj.GiftType == 2)
		{
			RoomInfoCost_Label.color = new Color(1f /255f * 86f, 1f /255f * 255f, 1f /255f * 201f);
			RoomInfoCost_Label.text = mobj.GiftAmount.ToString("N0") ;
		}
		RoomInfoNowPlayer_Label.text = mobj.PlayerCount.ToString();
		joinroom = mobj.RoomID;
	}
	
	//State Change
	public void OnFriendMatchSearch(bool isSuccess, object mobj) 
	{
		if (isSuccess)
		{
			
			// Only status 1 counts as found; any other status or a failed call shows the same
			// no-room message.
			if (CSApi.Instance.GetFriendlyRoomInfo().requestStatus == 1)
			{
				SetJoin2Info();
				NowStatus = 3;
				CheckStatus(NowStatus);
				
			}
			else
			{
				GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("GameMode", "joinroom_search_none"));
			}

		}
		else
		{
			GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("GameMode", "joinroom_search_none"));
			return;
		}
	}
	
	/// <summary>
	/// Shows one center group per status; only status 0 also hides the sport roulette, and only
	/// status 1 refreshes its content.
	/// </summary>
	public void CheckStatus(int status)
	{
		switch(status)
		{
		case -1 : GamePanelManager.Instance.PlayPreviousPanel(); break;
		case 0 :
			SportSelect_obj.SetActive(false);
			Center_obj.SetActive(true);
			CreateCenter_obj.SetActive(false);
			JoinCenter1_obj.SetActive(false);
			JoinCenter2_obj.SetActive(false);
			CenterWait_obj.SetActive(false);
			break;
		case 1 :
			Center_obj.SetActive(false);
			CreateCenter_obj.SetActive(true);
			JoinCenter1_obj.SetActive(false);
			JoinCenter2_obj.SetActive(false);
			CenterWait_obj.SetActive(false);
			SetCreateInfo();
			break;
		case 2 :
			Center_obj.SetActive(false);
			CreateCenter_obj.SetActive(false);
			JoinCenter1_obj.SetActive(true);
			JoinCenter2_obj.SetActive(false);
			CenterWait_obj.SetActive(false);
			break;
		case 3 :
			Center_obj.SetActive(false);
			CreateCenter_obj.SetActive(false);
			JoinCenter1_obj.SetActive(false);
			JoinCenter2_obj.SetActive(true);
			CenterWait_obj.SetActive(false);
			break;
		case 4 :
			Center_obj.SetActive(false);
			CreateCenter_obj.SetActive(false);
			JoinCenter1_obj.SetActive(false);
			JoinCenter2_obj.SetActive(false);
			CenterWait_obj.SetActive(true);
			break;
		}
	}
	

	
	//Set UI Function
	//string 
	private string SetSportTypeText(int sportkind)
	{
		// Takes an index into sporttypearray, not a sport type; -1 in the table means random.
		int mindex = sporttypearray[sportkind];
		if (mindex == -1)
		{
			return Localization.GetString("GameMode","openroom_sport_ar");
		} 
		else
		{
			return Localization.GetString("Common",((CommonDefine.Game)mindex).ToString());
		}
	}

	/// <summary>
	/// Takes the sport type straight from the room info, unlike SetSportTypeSprite, which goes
	/// through sporttypearray.
	/// </summary>
	private string setSpritTypeSprite(int Sporttype,bool isRandom)
	{
		if (isRandom)
		{
			return "Icon_s_Random";
		}
		else
		{
			return "Icon_s_" + ((CommonDefine.Game)Sporttype).ToString();
		}
	}
	
	/// <summary>
	/// Icon for the create form: index 0 maps to -1 and so to the random icon, for example.
	/// </summary>
	private string SetSportTypeSprite(int mindex)
	{
		
		int sporttype = sporttypearray[mindex];
		
		if (sporttype == -1)
		{
			return "Icon_s_Random";
		} 
		else
		{
			return "Icon_s_" + ((CommonDefine.Game)sporttype).ToString();
		}
	}
	//Sprite 
	private string SetCostKindSpriteName(int CostKind)
	{
		
		if (CostKind == 1)	//Coin
		{
			return "ICON_coin";
		}
		else if (CostKind == 2)	//Cash
		{
			return "ICON_crystal";
		}
		else
		{
			return string.Empty;
		}

	}
	
	/// <summary>
	/// Called by name from the SelectSport sequence, twice per pass. Earlier calls show sports from
	/// mSportList in turn, wrapping by modulo; the ninth call shows the room's real sport and
	/// starts the finish effect.
	/// </summary>
	public void ChangeSprite(GameObject mObj)
	{
		mChoice.Play();
		SpriteIndex += 1;
		if (SpriteIndex == 9){
			StartCoroutine( AssetBundleManager.Instance.LoadSportIcon(mObj.GetComponent<UITexture>(),CSApi.Instance.GetFriendlyRoomInfo().SportType.ToString()));
			mObj.GetComponent<UITexture>().MakePixelPerfect();
			PlayFinishSelectSprot();
		}
		else
		{
			StartCoroutine( AssetBundleManager.Instance.LoadSportIcon(mObj.GetComponent<UITexture>(),mSportList[SpriteIndex % mSportList.Length]));
			mObj.GetComponent<UITexture>().MakePixelPerfect();
		}
	}
	
	public void PlayFinishSelectSprot()
	{
		AudioClip mAudio = new AudioClip();
		
		// Picks a clip by sport type; types other than 0, 1, 2, 5 and 13 keep the fresh AudioClip
		// created above.
		switch (CSApi.Instance.GetFriendlyRoomInfo().SportType)
		{
		case 0:
			mAudio = msoundeffect[1];
			break;
		case 1:
			mAudio = msoundeffect[2];
			break;
		case 2:
			mAudio = msoundeffect[4];
			break;
		case 5:
			mAudio = msoundeffect[0];
			break;
		case 13:
			mAudio = msoundeffect[3];
			break;	
		}
		
		
		mSport.bgaAudioClip = mAudio;
		mSport.Play();
		
		
		// Pulses the first icon between 1.2 and 1.0 scale, 0.3 s each way, three times, then calls
		// FinishSelect by name.
		CocosAction.RunAction(base.gameObject,
		                      CCSequence.Create(
			CCRepeat.Create (
			CCSequence.Create(
			CCScaleTo.Create(SportIcon[0],0.3f,new Vector3( 1.2f, 1.2f, 1.2f)),
			CCScaleTo.Create(SportIcon[0],0.3f,new Vector3( 1f, 1f, 1f))
			),3
			),
			CCCallFunc.Create(gameObject,"FinishSelect")
			)
		);
		
	}
	
	/// <summary>
	/// Ends the roulette path the same way CheckRandomorReady ends the direct path, and also clears
	/// isBotButtonLock.
	/// </summary>
	public void FinishSelect()
	{
		GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Friend);
		GameData.Instance.CurrentGame = (CommonDefine.Game)CSApi.Instance.GetFriendlyRoomInfo().SportType;
		MainLobby.Instance.ShowTournamentReady();
		
		MainLobby.Instance.isBotButtonLock = false;
	}
	
	/// <summary>
	/// Swaps the waiting room for the roulette. Each pass slides one icon off to -800 while the
	/// other moves to the center, jumps the first one to 800 and reloads its picture, then does the
	/// same with the roles swapped.
	/// </summary>
	public void SelectSport()
	{
		CenterWait_obj.SetActive(false);
		SportSelect_obj.SetActive(true);
		SpriteIndex = 0;
		CocosAction.RunAction(base.gameObject,
		                      CCRepeat.Create (
			CCSequence.Create(
			CCSpawn.Create(
			CCMoveTo.Create(SportIcon[0],0.3f,new Vector2(-800,-25), CCCoordinate.Local),
			CCMoveTo.Create(SportIcon[1],0.3f,new Vector2(0,-25), CCCoordinate.Local)
			),
			CCSetPosition.Create(SportIcon[0],new Vector2(800,-25), CCCoordinate.Local),
			CCCallFunc.Create(gameObject,"ChangeSprite",SportIcon[0]),
			
			CCSpawn.Create(
			CCMoveTo.Create(SportIcon[1],0.3f,new Vector2(-800,-25), CCCoordinate.Local),
			CCMoveTo.Create(SportIcon[0],0.3f,new Vector2(0,-25), CCCoordinate.Local)
			),
			CCSetPosition.Create(SportIcon[1],new Vector2(800,-25), CCCoordinate.Local),
			CCCallFunc.Create(gameObject,"ChangeSprite",SportIcon[1])
			),5
			)
		);
	}

}
