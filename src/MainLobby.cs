/*
 * Drives the lobby scene as a singleton MonoBehaviour. Start requests shop data, resets the
 * panels, shows end-of-game popups after returning from the EndGame scene, and then either starts
 * first-time selection with tutorial 200 or fetches tournament state. Server callbacks turn
 * tournament and friendly-match status codes into a screen choice, the TournamentStatus value,
 * named Utilities timers and name-started coroutines that poll every five seconds; Update moves
 * status 2 to 3 when the countdown timer runs out. Most Show methods either play a PanelManager or
 * toggle a popup through GamePanelManager by its IsIn flag. StartGame sends the chosen equipment
 * to the server, and PlayGameCallback loads the response into the managers before the game scene
 * is loaded.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GalleTec;
using static CommonDefine;
using MergeStockJsonDef;

/// <summary>
/// メイン画面
/// </summary>
public class MainLobby : MonoBehaviour {
		//panel
		public PanelManager				LobbyPanelManager;
		public PanelManager				CharacterPanelManager;
		public PanelManager				EquipmentPanelManager;
		public PanelManager				FriendPanelManager;
		public PanelManager				TournamentPanelManager;
		public PanelManager				TournamentReadyPanelManager;
		public PanelManager				FirstSelectPanelManager;
		public PanelManager				LeaderboardPanelManager;
		public PanelManager				ChellangePanelManager;
		public PanelManager				ShopPanelManager;
		public PanelManager				ChallengeReadyPanelManager;
		public PanelManager				CharacterInfoPanelManager;
		public PanelManager				FriendWarPanalManager;


		//Pop Panels
		public RightPanel_Lobby			RightLobby;
		public GamePanel				PopTournamentList;
		public GamePanel				PopMsgBox;
		public ChestPanel_Lobby			Chest_Lobby;
		public PopPanel_TournamentResult PopTournamentResult;
		public PopPanel_FriendWarResult PopFriendWarResult;
		public GamePanel				PopGameResult;
		public GamePanel				PopFastSelect;
		public GamePanel				PopMailBox;
		public GamePanel				PopUserProfile;
		public GamePanel				PopOption;
		public GamePanel				PopGameSetting;
		public GamePanel				PopSelectCountry;
		public GamePanel				PopConfirmCountry;
		public GamePanel				PopSelectLanguage;
		public GamePanel				PopWebLogin;
		public GamePanel				PopLoginReward;
		public GamePanel				PopLoginRewardConfirmation;
		public PopPanel_FlyingDutchman	PopFlyingDutchman;
		public PopPanel_ShopInfo		PopShopInfo;
		public PopPanel_Certificate		PopCertificate;
		public PopPanel_ChestInfo		PopChestInfo;
		public PopPanel_ChestOpen		PopBoxShow;
		public PopPanel_ChallengeShow	PopChallengeShow;
		public PopPanel_ChallengeInfo	PopChallengeInfo;
		public LeftPanel_Lobby			LeftLobby;
		public PopPanel_SportSkill		PopSportSkill;
		public LeftPanel_FirstSelect	PanelFirstSelect;
		public PopPanel_Tutorial		PopTutorial;
		public PopPanel_MailReceive		PopMailReceive;
		public BotPanel_Lobby 			mBotpanel_Lobby;
		public LeftPanel_Shop 			mLeftPanel_shop;
		public PopPanel_GradeUpShow		mPopGradeupShow;
		public PopPanel_FriendGameSetting mPopFriendGameSetting;

		public PanelManager				CompetitionList;
		public PanelManager				CompetitionSelect;
		public PanelManager				CompetitionReady;

		public PopPanel_CharacterInfo	PopCharacterInfo;
		public TopPanel_Lobby			mTopPanel;

		// Player
		public BGAPlayer				lobby_Player;
		public BGAPlayer				ready_Player;

		public PopPanel_FbReward		mPopFbReward;
		public LeftPanel_FriendWar		mLeftPanel_FriendWar;

		public PopPanel_LevelUpShow		mPopLevelup;
		public UIPopupPanelSportRankUp	mPopSportRankUp;
		public UIPopupPanelSportUnlock	mPopSportUnlock;
		public PopPanel_Mission			mPopMission;
		public PopPanel_LoseTip			mPopLoseTip;

		public PopPanle_DailyRollBonus	mPopDailyRollBonus;

		/// <summary>
		/// Set in Start when at least one character is unlocked; while it stays false, Start opens
		/// first selection and tutorial 200 instead of fetching the tournament.
		/// </summary>
		public bool		haveChara;
		public bool 	isBotButtonLock;

		public int		FastSelectIndex;
		public int		MainSportType;
		/// <summary>
		/// Tournament button and polling state, passed to RightLobby.ChangeTournamentBtnState. In
		/// this code 1 means idle with polling stopped, 2 a countdown that Update checks every
		/// frame, and 3 the state Update sets when that countdown reaches zero.
		/// </summary>
		public int		TournamentStatus;
		public int		ChallengeSportType;
		public int		TouenamentSprotType;
		public bool		inChallenge;
		/// <summary>
		/// Delay in seconds that GetFriendWar and GetTournament wait before sending their request:
		/// 0 for an immediate check, 5 when a callback schedules the next poll.
		/// </summary>
		public float 	reflashTime;


		/// <summary>
		/// Callback that CompleteTutorial holds until the server confirms; OnTutorial passes it on
		/// to each retry and clears it after running it.
		/// </summary>
		private UnityEngine.Events.UnityAction	tutorial_Action		= null;

		public bool		isWaitUpdateTop			= false;
		/// <summary>
		/// Seconds left on the "GetTournamentInfo.time" timer, refreshed only while
		/// TournamentStatus is 2.
		/// </summary>
		public double	TournamentLessTime;
		public int 		NowMainGame;
		public bool		notTipAnymore			= false;
		public bool		tempgetmission			= false;

		public const string Key = "YOUR_BASE64_LICENSE_PUBLIC_KEY";

		/// <summary>
		/// Assigned in Awake with no check, so if more than one MainLobby wakes, the last one wins;
		/// it is null until the first Awake.
		/// </summary>
		private static MainLobby m_Instance;

		public static MainLobby Instance
		{
				get
				{
						return m_Instance;
				}
		}

		void Awake()
		{
				// Unity runs Awake on every object in the scene before any Start, so other scripts
				// can use Instance from their own Start.
				m_Instance			= this;
		}
		// Use this for initialization
		void			Start()
		{
				// The shop reply is handled on its own by OnMergeShopInfo, which builds the store
				// product query; nothing else in Start waits for it.
				CSApi.Instance.MergeShopInfo(new CSApi.OnCallback(OnMergeShopInfo));

				// The reset comes before ShowGameEnd and the screen choice below, so the popups
				// and panels they open are queued after it.
				GamePanelManager.Instance.Reset ();
				// Back from a finished game (the result leads through the EndGame scene).
				if (SceneManager.Instance.PrevScene == SceneManager.Scene.EndGame) ShowGameEnd();

				// The loop does not stop early; any unlocked character sets haveChara, and nothing
				// here sets it back to false.
				foreach (CSApi.Character chr in CSApi.Instance.GetCharacterInfo().characters)
				{
						// 如果有解鎖過角色，不進入New Player新手引導頁面
						if (chr.isUnlocked)
						{
								haveChara		= true;	
						}
				}
				// はじめてチュートリアルへ入った
				// テュートリアルへ入ったログ発送
				// 第一次進入教學


				if (!haveChara)
				{
						// The last value logged matches the tutorial index opened two lines below.
						GalleTec.API.EventLog ("MISSION", new string[] { "0", "0", "200" });
						ShowFirstSelect ();
						ShowTutorial (200);
				}
				else
				{
						NowMainGame 	= 1;
						// FirstGetTournament picks the first screen from the reply, so until it
						// arrives no lobby panel is played on this path.
						CSApi.Instance.TournamentGet (new CSApi.OnCallback (FirstGetTournament));
				}

		}
		public void startJoin()
		{
			// Sends the room info stored on FireBaseAPI; OnFriendlySearch clears it only after a
			// successful search.
			CSApi.Instance.FriendMatchSearch (FireBaseAPI.str_RoomInfo, new CSApi.OnCallback (OnFriendlySearch));
		}
		public void OnFriendlySearch(bool isSuccess, object mobj)
		{
			if (isSuccess)
			{
				ShowFriendWar ();
				mLeftPanel_FriendWar.OnFriendMatchSearch (true, null);
				// Clearing it after success keeps a later startJoin from searching the same room
				// again; after a failure it is kept.
				FireBaseAPI.str_RoomInfo = string.Empty;
			}

		}
		/// <summary>
		/// Reached from FirstGetTournament when the tournament status is 4, 5 or 7, after that
		/// method has set TournamentStatus to 1. A failed reply, or a GameStatus other than 1, 3, 6
		/// or 7, leaves the screen unchanged.
		/// </summary>
		public void OnCheckFriendMatch(bool isSuccess, object mobj)
		{
			if (isSuccess)
			{
				int gameStatus = 0;
				gameStatus 		= CSApi.Instance.GetFriendlyRoomInfo().GameStatus;
				switch (gameStatus)
				{
				case 1:		// 匹配連線中
						{
							// 大廳轉為連線後模式

							ShowFriendWar ();
						}
						break;
				// With room time 20, the "FriendlyRoomInfo.LessTime" timer is set to 15 seconds
				// and the ready screen opens; at 5 or less, the lobby goes home instead.
				case 3:		// 可進入遊戲
						{
							// 計算遊戲開始時間，未到時間，等待遊戲開始
							// 時間到後遊戲開始，進入選擇角色畫面
							if (CSApi.Instance.GetFriendlyRoomInfo().time > 5)
							{
									// 所以只从大厅进入的友谊赛要设置离游戏开始还有5秒钟，其它界面的提示友谊赛准备界面直接进入游戏，不用等待5S
									Utilities.ScheduleTimer ("FriendlyRoomInfo.LessTime", CSApi.Instance.GetFriendlyRoomInfo().time - 5);
									RightLobby.Fire_obj.SetActive (true);
									// The sport and the Friend league go into GameData before
									// ShowTournamentReady plays, so the ready screen opens with
									// the friendly match already set.
									GameData.Instance.CurrentGame = (Game)CSApi.Instance.GetFriendlyRoomInfo().SportType;
									GameData.Instance.ChangeGameSportLeague (GameSportLeague.Friend);
									ShowTournamentReady ();
							}
							else
							{
									ShowHome ();
							}
						}
						break;
				case 6:		// 比賽結束，由結算畫面統一接手
						{
								// Instance is this same object once Awake has run, so this is the
								// same as calling ShowFriendlyResult directly.
								Instance.ShowFriendlyResult();
						}
						break;
				case 7:		// 比賽中斷，雙方皆會收到這個訊息，返回首頁
						{
							ShowHome ();
						}
						break;
				}
			}
		}

		// 進入合併版商店列表，將資料進行合併
		public void	OnMergeShopInfo ( bool issuccess, object mobj ) 
		{
				if (issuccess)
				{
						int	totalcount = 0;
						// The Shop entry is read with no ContainsKey check, so shopInfos must
						// contain it; Sale is optional and counts as 0. With 5 Shop and 3 Sale
						// items the array has 9 slots: 0–4 for Shop, 5–7 for Sale and 8 for the
						// roulette product.
						int complement_totalcount = (CSApi.Instance.GetAllShopInfo ().shopInfos.ContainsKey (MergeStockJsonDef.SceneType.Sale)) ? CSApi.Instance.GetAllShopInfo ().shopInfos [MergeStockJsonDef.SceneType.Sale].Length : 0;
						string [] query_ids = new string[CSApi.Instance.GetAllShopInfo().shopInfos [MergeStockJsonDef.SceneType.Shop].Length +
						                                  complement_totalcount + 1];
						// 將type是Shop(一般Buy物品)的道具，加入合併後的商品列表 (3)
						for (int shopcount = 0; shopcount < CSApi.Instance.GetAllShopInfo().shopInfos [MergeStockJsonDef.SceneType.Shop].Length; shopcount++)
						{
								// totalcount ends equal to the Shop length, which is where the
								// Sale items start.
								query_ids[shopcount]	= CSApi.Instance.GetAllShopInfo().shopInfos [MergeStockJsonDef.SceneType.Shop][shopcount].productID;
								totalcount++;
						}
						// 將type是Sale(特價，會有原價及特價兩個價錢)的道具，加入合併後的商品列表 (4)
						if (CSApi.Instance.GetAllShopInfo ().shopInfos.ContainsKey (MergeStockJsonDef.SceneType.Sale))
						{
								for (int shopsalecount = 0; shopsalecount < CSApi.Instance.GetAllShopInfo().shopInfos [MergeStockJsonDef.SceneType.Sale].Length; shopsalecount++)
								{
										query_ids[totalcount]	= CSApi.Instance.GetAllShopInfo().shopInfos [MergeStockJsonDef.SceneType.Sale][shopsalecount].productID;
										totalcount++;
								}
						}

						// roulette premium option 
						query_ids [totalcount] = CSApi.Instance.GetRouletteInfo ().mRolettTypeInfo [1].ProductID;

						string iosQueryProductKey = Key;
						// The reply is handled by OnQueryProductInfo, which reads the result
						// through API.GetProductInfo.
						API.QueryProductInfo (query_ids, iosQueryProductKey, new API.OnCallback (OnQueryProductInfo));
				}
		}

		void OniOSIAPInit(bool isSuccess, object userData)
		{
				// userData must be the string[] of product IDs; any other type makes this cast
				// throw.
				string[] query_ids = (string[])userData;

				API.QueryProductInfo (query_ids, Key, new API.OnCallback (OnQueryProductInfo));
		}

		public void OnQueryProductInfo(bool issuccess, object mobj)
		{
				for(int c = 0; c < API.GetProductInfo().products.Length; c++)
				{
				}
		}

		void Update () 
		{
				// Only status 2 is checked, and status changes to 3 on the same frame the timer
				// runs out, so the block below runs once for each countdown.
				if (TournamentStatus == 2)
				{
						TournamentLessTime = Utilities.GetTimerInterval ("GetTournamentInfo.time");
						if (TournamentLessTime <= 0)
						{
								TournamentStatus = 3;
								// Starts a 5-second "TournamentCalculate.Time" timer at the moment
								// the countdown ends.
								Utilities.ScheduleTimer ("TournamentCalculate.Time", 5);
								RightLobby.ChangeTournamentBtnState (TournamentStatus);
						}
				}
		}
		public void		showlevelup()
		{
				GamePanelManager.Instance.PlayPopup(mPopLevelup);
		}
		/// <summary>
		/// What the finished game changed: the rise in the sport's rank, the sports unlocked at each level
		/// passed and the level-up.
		/// </summary>
		void			ShowGameEnd()
		{
				// The rank-up popup does not depend on a level-up; the return below skips only the
				// unlock and level-up popups.
				if (RankManager.Instance.LastUpdateSportRankUp > 0)
						UIPopupPanelManager.PlayPopup(mPopSportRankUp);
				if (!AccountManager.Instance.IsLastGameLevelUp)
						return;
				// Goes through every level gained, both ends included: from previous level 3 to
				// level 5 it checks levels 4 and 5. It queues one unlock popup per game and then
				// the level-up popup last.
				for (int level = AccountManager.Instance.LastGamePrevLevel + 1; level <= AccountManager.Instance.Level; level++)
						foreach (Game game in GameSportManager.Instance.GetUnlcokGame(level))
						{
								mPopSportUnlock.InitPopup(game, level);
								UIPopupPanelManager.PlayPopup(mPopSportUnlock);
						}
				showlevelup();
		}
		public void		ShowShop(int type)
		{
				// minType is set before Play, so the shop panel has the requested type when it
				// opens.
				mLeftPanel_shop.minType = type;
				ShopPanelManager.Play();

		}
		public void		ShowHome()
		{

				//inner lobby change back
				ready_Player.Stop();	

				// The lobby player restarts only when its clip is not already playing, so coming
				// home does not restart music that is already on.
				if ( !AudioManager.Instance.IsPlaying(lobby_Player.bgaAudioClip))
				{
						lobby_Player.Play();
				}

				LobbyPanelManager.Play();
		}
		public void		ShowChar()
		{
				CharacterPanelManager.Play();
		}

		public void		ShowLeaderboard()
		{
				LeaderboardPanelManager.Play();
		}

		public void		ShowChellange()
		{
				ChellangePanelManager.Play();
		}

		public void 	ShowChallengeReady()
		{
				// Every Ready screen swaps music the same way: the ready player starts and the
				// lobby player stops. ShowHome undoes this.
				ready_Player.Play();
				lobby_Player.Stop();
				ChallengeReadyPanelManager.Play();
		}

		public void 	ShowFriendWar()
		{
				FriendWarPanalManager.Play();
		}

		public void		ShowFriendlyResult()
		{
				// Toggle used by most popups here: it opens the popup when it is not shown and
				// closes it when it is, so a second call closes it.
				if(!PopFriendWarResult.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopFriendWarResult);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopFriendWarResult);
				}
		}

		public void		ShowCompetitionList()
		{
				CompetitionList.Play();
		}

		public void		ShowCompetitionSelect()
		{
				CompetitionSelect.Play();
		}

		public void 	ShowCompetitionReady()
		{
				ready_Player.Play();
				lobby_Player.Stop();
				CompetitionReady.Play();
		}

		public void		ShowTournamentResult()
		{
				// The lobby music is stopped even when this call closes a result popup that is
				// already open.
				lobby_Player.Stop();
				if(!PopTournamentResult.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopTournamentResult);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopTournamentResult);
				}
		}

		public void		ShowTournamentList()
		{
				if(!PopTournamentList.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopTournamentList);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopTournamentList);
				}
		}

		public void		ShowGameResult()
		{
				if(!PopGameResult.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopGameResult);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopGameResult);
				}
		}

		public void		ShowMsgBox()
		{
				if(!PopMsgBox.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopMsgBox);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopMsgBox);
				}
		}

		public void		ShowEquipment()
		{
				EquipmentPanelManager.Play();
		}

		public void		ShowFriend()
		{
				FriendPanelManager.Play();
		}

		public void		ShowTournament()
		{
				TournamentPanelManager.Play();
		}
		public void		ShowTournamentReady()
		{
				ready_Player.Play();
				lobby_Player.Stop();
				TournamentReadyPanelManager.Play();
		}

		public void		ShowFirstSelect()
		{
				FirstSelectPanelManager.Play();
		}

		public void		ResetFirstSelect()
		{
				PanelFirstSelect.Reset();
		}

		public void		SetTouchFirstSelect(bool isOn)
		{
				PanelFirstSelect.CanTouch(isOn);
		}

		public void		ShowFastSelect()
		{
				if(!PopFastSelect.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopFastSelect);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopFastSelect);
				}
		}
		public void		ShowChestInfo(CSApi.Chest info, int index)
		{
				// The panel data is set before the IsIn check, so it is overwritten even when this
				// call closes the popup.
				PopChestInfo.SetPanelInfo(info, index);
				if(!PopChestInfo.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopChestInfo);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopChestInfo);
				}
		}

		public void		ShowMailBox()
		{
				if(!PopMailBox.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopMailBox);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopMailBox);
				}
		}

		public void		ShowProfile()
		{
				if(!PopUserProfile.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopUserProfile);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopUserProfile);
				}
		}

		public void		ShowOption()
		{
				if(!PopOption.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopOption);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopOption);
				}
		}

		public void		ShowGameSetting()
		{
				if(!PopGameSetting.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopGameSetting);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopGameSetting);
				}
		}

		public void		ShowSelectCountry()
		{
				if(!PopSelectCountry.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopSelectCountry);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopSelectCountry);
				}
		}

		public void		ShowConfirmCountry()
		{
				if(!PopConfirmCountry.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopConfirmCountry);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopConfirmCountry);
				}
		}

		public void		ShowSelectLanguage()
		{
				if(!PopSelectLanguage.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopSelectLanguage);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopSelectLanguage);
				}
		}

		public void		ShowWebLogin()
		{
				if(!PopWebLogin.IsIn)
				{
						GamePanelManager.Instance.PlayPopup(PopWebLogin);
				}
				else
				{
						GamePanelManager.Instance.ClosePopup(PopWebLogin);
				}
		}

		public void		ShowLoginReward()
		{
				// Unlike the toggles above, this always plays the popup, whatever IsIn is.
				GamePanelManager.Instance.PlayPopup(PopLoginReward);
		}

		public void		ShowLoginRewardConfirmation()
		{
				GamePanelManager.Instance.PlayPopup(PopLoginRewardConfirmation);
		}

		public void		ShowFlyingDutchman(GameObject obj, float speed, Vector3 start_Pos, Vector3 end_Pos, bool isTouchDefence, FlyingType type, UnityEngine.Events.UnityAction action = null)
		{
				PopFlyingDutchman.SetInfo(obj, speed, start_Pos, end_Pos, isTouchDefence, type, action);
				GamePanelManager.Instance.PlayPopup(PopFlyingDutchman);
		}

		public void		ShowMultipleFlyingDutchman(GameObject[] objs, float speed, Vector3 end_Pos, bool isTouchDefence, FlyingType type, UnityEngine.Events.UnityAction action = null)
		{
				PopFlyingDutchman.SetInfo(objs, speed, end_Pos, isTouchDefence, type, action);
				GamePanelManager.Instance.PlayPopup(PopFlyingDutchman);
		}

		public void		ShowBoxOpen(int id)
		{
				// Loads the latest chest-open data for the given id, then plays the popup through
				// the overload without arguments.
				PopBoxShow.SetChestValue(CSApi.Instance.GetChestOpenInfo(), id);
				ShowBoxOpen();
		}

		public void		ShowPopDailyRollBonus()
		{
				GamePanelManager.Instance.PlayPopup(mPopDailyRollBonus);

				// The VIP dialog request goes out after the popup is queued; its callback only
				// logs the result.
				GalleTec.API.VIPDialog(1, new GalleTec.API.OnCallback(OnVIPDialog), null);
		}

		void OnVIPDialog(bool isSuccess, object userData)
		{
				Debug.Log("VIP : " + isSuccess);
		}

		public void		ShowBoxOpen()
		{
				GamePanelManager.Instance.PlayPopup(PopBoxShow);
		}
		public void		ShowChallengeShow()
		{
				GamePanelManager.Instance.PlayPopup(PopChallengeShow);
		}
		public void		ShowFriendGameSetting()
		{
				GamePanelManager.Instance.PlayPopup(mPopFriendGameSetting);
		}

		public void		UpdateTopInfo()
		{
				Utilities.DebugLog("UpdateTopInfo2");
				LobbyPanelManager.UpdateInfo();
				// The flag is set here and not cleared in this class.
				isWaitUpdateTop= true;

		}

		public void		UpdataUserInfo()
		{
				mTopPanel.RefreshUser();
		}

		public void		RefreshChest()
		{
				Chest_Lobby.SetChestInfo(CSApi.Instance.GetChestInfo());
		}

		public void		UpdateChest()
		{
				Chest_Lobby.RefreshChest();
		}

		public void		ShowShopInfo(int type, object info)
		{
				PopShopInfo.SetInfo(type, info);
				GamePanelManager.Instance.PlayPopup(PopShopInfo);
		}

		public void		ShowCertificate(CSApi.Offer info)
		{
				PopCertificate.SetInfo(info, true);
				GamePanelManager.Instance.PlayPopup(PopCertificate);
		}

		public void		ShowChallengeInfo()
		{
				GamePanelManager.Instance.PlayPopup(PopChallengeInfo);
		}

		public void		ShowShopChestInfo(CSApi.Chest chest, int type, object shopInfo)
		{
				PopChestInfo.SetShopPanelInfo(chest, type, shopInfo);
				GamePanelManager.Instance.PlayPopup(PopChestInfo);
		}

		public void		SetLeftLobbyInfo(int sportType)
		{
				LeftLobby.SetLeftInfo(sportType);
		}

		public void		ShowSportSkillInfo(CSApi.SportSkill info, int id)
		{
				PopSportSkill.SetInfo(info, id);
				GamePanelManager.Instance.PlayPopup(PopSportSkill);
		}
		public void		ShowGradeUp()
		{
				// The same toggle, with the branches swapped: close when shown, otherwise open.
				if(mPopGradeupShow.IsIn)
				{
						GamePanelManager.Instance.ClosePopup(mPopGradeupShow);
				}
				else
				{
						GamePanelManager.Instance.PlayPopup(mPopGradeupShow);
				}
				
		}

		public void		ShowmMission()
		{
				if(mPopMission.IsIn)
				{
						GamePanelManager.Instance.ClosePopup(mPopMission);
				}
				else
				{
						GamePanelManager.Instance.PlayPopup(mPopMission);
				}
		}

		public void		ShowPopCharacterInfo(CSApi.Character info)
		{
				PopCharacterInfo.SetInfo(info);
				GamePanelManager.Instance.PlayPopup(PopCharacterInfo);
		}

		public void 	UpdateCharacterInfo()
		{
				CharacterInfoPanelManager.UpdateInfo();
		}

		public void 	ShowCharupgraderoom()
		{
				CharacterInfoPanelManager.Play();
		}

		public void		ShowLoseTip()
		{
				// The tip opens only outside a running tutorial and when the account has not
				// turned tips off; IsTip is then cleared.
				if(!IsTeaching && !AccountManager.Instance.nottipAgain)
				{
						GamePanelManager.Instance.CheckAD(3);
						AccountManager.Instance.IsTip = false;
				}
		}
		public void		ShowTutorial(int index)
		{
				PopTutorial.SetTutorial(index);
				// While a tutorial is running, the new index moves that tutorial forward instead
				// of playing the popup again.
				if(PopTutorial.IsTeaching)		{ NextTutorial(); }
				else							{ GamePanelManager.Instance.PlayPopup(PopTutorial); }

				// Lobby music starts only when neither the lobby clip nor the ready clip is
				// playing, so a Ready screen keeps its own music.
				if (!AudioManager.Instance.IsPlaying(lobby_Player.bgaAudioClip) && !AudioManager.Instance.IsPlaying(ready_Player.bgaAudioClip))
				{
						lobby_Player.Play();
				}
		}
		public void		NextTutorial()
		{
				PopTutorial.NextAction();
		}

		public void		SetTutorialObj(int index, TutorialObj[] objs)
		{
				PopTutorial.SetTutorialObj(index, objs);
		}

		public void		CloseTutorial()
		{
				// Does nothing when no tutorial is running.
				if(PopTutorial.IsTeaching)		{ PopTutorial.Close(); }
		}

		public bool		IsTeaching
		{
				get	{	return PopTutorial.IsTeaching; }
		}

		public bool		HasCompleteTutorial(int index)
		{
				// Checks the tutorial IDs held by CSApi; FirstGetTournament uses this with 800 to
				// decide when its timer ends.
				return CSApi.Instance.TutorialList.Contains(index);
		}

		public void		CompleteTutorial(string[] index, UnityEngine.Events.UnityAction action = null)
		{
				tutorial_Action	= action;
				// The IDs also go in as userData, so OnTutorial can send the same request again
				// after a failure.
				CSApi.Instance.Tutorial(index, new CSApi.OnCallback(OnTutorial), index);
		}

		/// <summary>
		/// On failure the same IDs are sent again with the pending action, so the original
		/// callback still runs after a retried success.
		/// </summary>
		void			OnTutorial(bool isSuccess, object userData)
		{
				if (!isSuccess)
				{
						// Each failure sends the request again at once, with no delay.
						CompleteTutorial((string[])userData, tutorial_Action);
				}
				else 
				{ 
						if (tutorial_Action != null)
						{
								tutorial_Action();
								// Cleared after running, so a later completion does not run the
								// same callback again.
								tutorial_Action = null;
						}
				}
		}

		public void ShowMailReceive()
		{
				GamePanelManager.Instance.PlayPopup(PopMailReceive);
		}

		/// <summary>
		/// Sets the first lobby screen from the tournament status: 0–2 open the tournament panel, 3
		/// starts either the ready countdown or home, 4, 5 and 7 set status 1 and check for a
		/// friendly match, and 6 shows the result. On failure status becomes 1. The last check then
		/// calls ShowHome whenever TournamentStatus is not 2 or 3.
		/// </summary>
		public void FirstGetTournament ( bool issuccess, object mobj ) 
		{
				CSApi.TournamentInfo info	= CSApi.Instance.GetTournamentInfo(); 
			if(issuccess)
			{
				switch (info.status)
				{
					case 0:
					case 1:
					case 2:
					{
								ShowTournament ();		
					}
						break;
					case 3:
						{
							// 20150310 tournament修改對方離線時，mysgbox會顯示(離線狀態感應不出來和我匹配中)的錯誤
							// 修改方式是先判斷如果現在時間大於等於比賽時間，計數沒比賽 

							// 計算距離比賽時間，未達比賽開始時間，進入比賽等待畫面
							// 若已達比賽開始時間，進入比賽選擇畫面，並且需開始進行比賽倒數
							if (info.time > 5)
							{
								// 比賽開始前5秒，開始進入比賽，並且顯示倒數計時
								Utilities.ScheduleTimer ("TournamentCalculate.Time", info.time - 5);
								TournamentStatus = 2;
								RightLobby.ChangeTournamentBtnState (TournamentStatus);

								// The sport and the Tournament league are set before
								// CheckTournament and the ready screen, so both use this
								// tournament's sport.
								GameData.Instance.CurrentGame	= (Game)info.sportType;
								GameData.Instance.ChangeGameSportLeague (GameSportLeague.Tournament);
								CheckTournament ();
								ShowTournamentReady ();
									
							}
							else
							{
									Utilities.ScheduleTimer ("TournamentCalculate.Time", info.time);
									TournamentStatus = 3;
									RightLobby.ChangeTournamentBtnState (TournamentStatus);
									ShowHome ();
							}
						}
						break;

					case 4:
					case 5:
					case 7:
					{
							TournamentStatus				= 1;
							RightLobby.ChangeTournamentBtnState (TournamentStatus);

							CSApi.Instance.FriendlyMatchGet (new CSApi.OnCallback (OnCheckFriendMatch));
						}
						break;
					case 6:
						{
								ShowTournamentResult ();
								TournamentStatus		= 1;
								RightLobby.ChangeTournamentBtnState (TournamentStatus);
						}
						break;
				}


				// This timer is the one Update reads while status is 2. Until tutorial 800 is done
				// it ends 5 seconds earlier: time 30 gives 25 instead of 30.
				if (!Instance.HasCompleteTutorial (800))
				{
						Utilities.ScheduleTimer ("GetTournamentInfo.time", info.time - 5);
				}
				else
				{
						Utilities.ScheduleTimer ("GetTournamentInfo.time", info.time);
				}
		
			}
			else
			{
				TournamentStatus		= 1;
				RightLobby.ChangeTournamentBtnState (1);
				ShowHome ();
			}

			// Status keeps its earlier value for cases 0–2, so those also reach ShowHome here,
			// after ShowTournament.
			if (TournamentStatus != 2 && TournamentStatus != 3)
			{
				ShowHome ();
			}


		}

		
		// 20150320 Modify Get Friend/Tournament Information
		public void	CheckFriendWar ()
		{
				// StopCoroutine(string) only stops coroutines started by name, so the coroutine is
				// started by name as well; stopping first keeps one poll running.
				StopCoroutine ("GetFriendWar");
				reflashTime = 0;
				StartCoroutine ("GetFriendWar");
		}

		public IEnumerator GetFriendWar () 
		{
				// Each run waits, sends one request and then ends; polling continues only because
				// OnGetFriendWar starts it again.
				yield return new WaitForSeconds(reflashTime);
				CSApi.Instance.FriendlyMatchGet (new CSApi.OnCallback (OnGetFriendWar));
		}

		// 取得對戰賽戰績
		public void	OnGetFriendWar ( bool issuccess, object mobj ) 
		{
			// issuccess is not checked; the decision comes from the room info CSApi holds. Status
			// 6 shows the result and stops polling, status 3 polls again in 5 seconds, and any
			// other status stops polling.
			CSApi.FriendlyRoomInfo info			= CSApi.Instance.GetFriendlyRoomInfo();
			if (info.GameStatus == 6)
			{
					ShowFriendlyResult ();
				StopCoroutine ("GetFriendWar");
			}
			else	if (info.GameStatus == 3)
			{
					RightLobby.Fire_obj.SetActive (true);
					reflashTime = 5f;
			StartCoroutine ("GetFriendWar");
			}
			else
			{
				StopCoroutine ("GetFriendWar");
			}
				// Set on every reply: with room time 20, the timer is set to 15 seconds.
				Utilities.ScheduleTimer ("FriendlyRoomInfo.LessTime", CSApi.Instance.GetFriendlyRoomInfo().time - 5);
		}

		// 檢查錦標賽資料
		public void CheckTournament ()
		{
				// Status 1 only stops polling; any other status restarts it with no delay.
				if (TournamentStatus != 1)
				{
						StopCoroutine ("GetTournament");
						reflashTime = 0;
						StartCoroutine ("GetTournament");
				}
				else
				{
						StopCoroutine ("GetTournament");
				}
		}

		public IEnumerator GetTournament () 
		{
				yield return new WaitForSeconds(reflashTime);
				// One request per run; OnGetTournament decides whether to poll again.
				CSApi.Instance.TournamentGet (new CSApi.OnCallback (OnGetTournament));
		}

		public void OnGetTournament ( bool issuccess, object mobj )
		{
			// Statuses 6, 7 and 0 set TournamentStatus to 1, and status 6 also shows the result.
			// After that, status 1 stops polling, while 2 or 3 is set to 2 and polled again in 5
			// seconds. Setting 2 lets Update run the countdown again.
			CSApi.TournamentInfo info	= CSApi.Instance.GetTournamentInfo(); 
			if (info.status == 6)
			{
				ShowTournamentResult ();
				TournamentStatus		= 1;
				RightLobby.ChangeTournamentBtnState (TournamentStatus);
				StopCoroutine ("GetTournament");
			}
			else	if (info.status == 7)
			{
				TournamentStatus		= 1;
			}
			else	if (info.status == 0)
			{
				TournamentStatus		= 1;
			}

			// 解除所有Timer
			if (TournamentStatus == 1)
			{
				StopCoroutine ("GetTournament");
			}
			// 在比賽時間內，Timer每五秒檢查一次狀態
			else	if (TournamentStatus == 3 || TournamentStatus == 2)
			{
					TournamentStatus		= 2;
					reflashTime = 5f;
					StartCoroutine ("GetTournament");
					RightLobby.ChangeTournamentBtnState (TournamentStatus);
			}
			// Set on every reply: with time 12 the calculate timer is set to 7 seconds.
			Utilities.ScheduleTimer ("TournamentCalculate.Time", info.time - 5);
		}

		public void			StartGame(Game mGame, GameSportLeague mLeague, string[] mSelectItem, int usingChar, int usingEquip)
		{
				// Finds the equipped item whose id matches usingEquip and saves it as
				// lastUsedEquip. With no match the old value stays; with several matches the last
				// one found wins.
				foreach (int key in CSApi.Instance.GetCurrentInfo().currentEquip.Keys)
				{
						if (CSApi.Instance.GetCurrentInfo().currentEquip[key].id == usingEquip)
						{
								CSApi.Instance.GetCurrentInfo().lastUsedEquip		= CSApi.Instance.GetCurrentInfo().currentEquip[key];
						}
				}
				// The request takes the game and league from GameData and the items from
				// ConsumeItemManager's current selection.
				CSApi.Instance.StartGame (GameData.Instance.CurrentGame, GameData.Instance.CurrentSportLeague, 
			                          			ConsumeItemManager.Instance.GetSelected(), usingChar, usingEquip, new CSApi.ResponseCallback(PlayGameCallback));

		}

		// Play Game
		private void PlayGameCallback(bool isSuccess, int errorCode, string responseData)
		{
				// On failure nothing is changed and the lobby stays as it is.
				if(isSuccess == false)
				{
						// game start failed
						return;
				}
				
				// The reply is a flat JSON object with short field codes; every field read below
				// must be present.
				var response = MiniJSON.Json.Deserialize(responseData) as Dictionary<string,object>;

				// Account Info   
				var seed					= Convert.ToInt32 (response["b33"]);
				var nextStaminaTime		= Convert.ToInt32 (response["a07"]);
				var stamina					= (float)Convert.ToDouble (response["a08"]);
				var bonusAttackType		= Convert.ToInt32 (response["b06"]);
				var bonusAttackValue	= (float)Convert.ToDouble (response["b07"]);

				AccountManager.Instance.SetStamina(nextStaminaTime, stamina);
				AccountManager.Instance.SetBonusBuff(bonusAttackType, bonusAttackValue);

				// Use item, Remain item
				ConsumeItemManager.Instance.PlayGame();

				// Each entry sets the stored count for one consumable type, after PlayGame on the
				// item manager.
				var remainItemList			= (List<object>)response["x08"];
				foreach (var remainItemData in remainItemList)
				{
						var itemData		= (Dictionary<string, object>)remainItemData;
						var id				= (ConsumeItemManager.ConsumeItemType)Convert.ToInt32 (itemData ["a56"]);
						var count			= Convert.ToInt32 (itemData ["a57"]); 

						ConsumeItemManager.Instance.SetStoreItemCount(id, count);
				}

				// Use Equipment 
				EquipmentManager.Instance.PlayGame(GameData.Instance.CurrentGame);

				var EquipmentMPTTier		= Convert.ToInt32(response["a38"]);
				var equipmentMPTTierUnusable= Convert.ToInt32(response["a50"]);
				// Applies the tier from the reply to the current game's equipment, after the
				// equipment manager's PlayGame.
				EquipmentManager.Instance.ChangeCurrentEquipment(GameData.Instance.CurrentGame, EquipmentMPTTier);

				// Friend
				var matchTime				= Convert.ToInt32 (response["a35"]); 
				// Turns the match length into a deadline on the TimeHelper clock: at 100 s since
				// startup with matchTime 30, the deadline is 130.
				float init_LeftTime			= TimeHelper.realtimeSinceStartup + matchTime;
				var supporterType			= (SupporterType)Convert.ToInt32 (response["a98"]);			// 0 = Friend war, 1 = Tournment, Normal = 2 
				var friendUserSeq			= Convert.ToString (response[ "a97"]);

				// Challenge Room
				var challengeLevel			= Convert.ToInt32 (response["b49"]);
				var challengeBaseSport		= (Game)Convert.ToInt32 (response["b48"]);

				if (supporterType == SupporterType.Friend)
				{
						// The friend's user seq is passed only for a friend game; every other
						// supporter type uses the plain call.
						SupporterManager.Instance.PlayGameWithFriend(GameData.Instance.CurrentGame, friendUserSeq, init_LeftTime);
				}
				else
				{
						SupporterManager.Instance.PlayGame(GameData.Instance.CurrentGame, init_LeftTime);
				}	

				GameCharacterManager.Instance.PlayGame(GameData.Instance.CurrentGame);
				if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
				{
						// The challenge manager is set up only in Challenge mode.
						ChallengeManager.Instance.PlayGame(GameData.Instance.CurrentGame);
				}

				// The seed goes to GameData before the scene change starts, and the reward, rank
				// timer and pool resets follow it.
				GameData.Instance.PlayGame(seed);
				AccountManager.Instance.ClearScoreEventReward();
				SceneManager.Instance.ChangeGameSceneAsync();
				RankManager.Instance.RankingTimer	= 0;
				RankManager.Instance.WeeklyTimer	= 0;

				PoolManager.Instance.ClearAll();
		}
}
