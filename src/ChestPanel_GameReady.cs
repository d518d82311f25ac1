/*
 * Drives the pre-match ready panel for three league kinds, tournament, challenge and friendly
 * room, taken from GameData when In runs. In fills the player slots from CSApi's cached info,
 * chooses which list button is visible, sets the texts and then opens the panel; OnIn then steps
 * the tutorial and may pop up the challenge info or the list. For tournament and friendly leagues,
 * OnTournamentGet or OnFriendlyRoomGet schedules a named countdown timer. Update reads that timer
 * every frame, shows it as mm:ss and sends the player home once it runs out, latched by isend. The
 * start button checks coins against the RightPanel_GameReady total and sets up GameData before
 * asking MainLobby to start.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ChestPanel_GameReady : GamePanel {
	public GameObject StartGame_Btn;
	public GameObject TournamentList_Btn;
	public GameObject ChallengeList_Btn;
	public GameObject FriendlyList_Btn;
	public UILabel StartGame_Label;
	public UILabel TimerTitle_Label;
	public UILabel Timer_Label;

	public UILabel LiveTitle_Label;
	public UILabel Live2Title_Label;
	public UILabel Live3Title_Label;

	public PopPanel_TournamentTip mPopTournamentTip;

	/// <summary>
	/// In fills slot 0 with the local player and slot 1 with the challenge opponent.
	/// </summary>
	public SimplePlayerControl[] mChallengePlayer = new SimplePlayerControl[2];
	public SimplePlayerControl[] mRankPlayer = new SimplePlayerControl[3];
	public SimplePlayerControl[] mFriendlyPlayer = new SimplePlayerControl[3];

	/// <summary>
	/// These are paired by index with mRankPlayer and mFriendlyPlayer, and In uses them to
	/// highlight the local player's entry.
	/// </summary>
	public UISprite[] mRankBack = new UISprite[3];
	public UISprite[] mFriendlyBack = new UISprite[3];

	public RightPanel_GameReady mRightReady;
	/// <summary>
	/// In copies this from GameData. Update, InitialText, OnIn and the start button all branch on
	/// this copy, and the list buttons change GameData without touching it.
	/// </summary>
	public CommonDefine.GameSportLeague mSportLeague;

	/// <summary>
	/// This latch makes the timer-expiry handling in Update run once; In resets it, so each opening
	/// of the panel can expire once.
	/// </summary>
	public bool isend = false;

	public override void In(UnityEngine.Events.UnityAction action = null)
	{
		mSportLeague = GameData.Instance.CurrentSportLeague;
		isend = false;

		if (mSportLeague == CommonDefine.GameSportLeague.Tournament)
		{
			// The list request waits 0.2 s. Its callback schedules the countdown and keeps polling
			// again every 4 s while requests succeed.
			StartCoroutine(GetTournamentList(0.2f));

			// Fills up to three rank slots from the cached tournament info. With two players, slot
			// 2 and its background colour are left as they were.
			for(int i = 0; i < 3; i++)
			{
				if(CSApi.Instance.GetTournamentInfo().playerInfos.Length > i)
				{
					mRankPlayer[i].SetPlayerInfo(CSApi.Instance.GetTournamentInfo().playerInfos[i].profileURL);
					
					// Every slot uses the same colour and only the alpha differs: 1 marks the
					// local player's entry and 0 hides the highlight.
					if(AccountManager.Instance.UID == CSApi.Instance.GetTournamentInfo().playerInfos[i].uid)
					{
						mRankBack[i].color = new Color(137/255.0f, 239/255.0f, 239/255.0f, 1);
					}
					else
					{
						mRankBack[i].color = new Color(137/255.0f, 239/255.0f, 239/255.0f, 0);
					}
				}
			}

			TournamentList_Btn.SetActive(true);
			ChallengeList_Btn.SetActive(false);
			FriendlyList_Btn.SetActive(false);
			MainLobby.Instance.CheckTournament();
		}
		else if (mSportLeague == CommonDefine.GameSportLeague.Challenge)
		{
			mChallengePlayer[0].SetPlayerInfo(AccountManager.Instance.ProfileUrl);
			mChallengePlayer[1].SetPlayerInfo(CSApi.Instance.GetGetChallengeInfo().profileURL);
			
			TournamentList_Btn.SetActive(false);
			ChallengeList_Btn.SetActive(true);
			FriendlyList_Btn.SetActive(false);
		}
		else if (mSportLeague == CommonDefine.GameSportLeague.Friend)
		{
			// Requests fresh room data, but the loop below reads the already cached room info at
			// once; the callback only reschedules the countdown.
			CSApi.Instance.FriendlyMatchGet(OnFriendlyRoomGet , null);
			
			// Unlike the tournament branch, this hides slots past PlayerCount along with their
			// backgrounds, so a PlayerCount of 2 hides slot 2.
			for(int i = 0; i < 3; i++)
			{
				if(CSApi.Instance.GetFriendlyRoomInfo().PlayerCount > i)
				{
					mFriendlyPlayer[i].gameObject.SetActive(true);
					mFriendlyPlayer[i].SetPlayerInfo(CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[i].ProfileURL);
					
					if(AccountManager.Instance.UID == CSApi.Instance.GetFriendlyRoomInfo().PlayerInfo[i].UID)
					{
						mFriendlyBack[i].gameObject.SetActive(true);
						mFriendlyBack[i].color = new Color(137/255.0f, 239/255.0f, 239/255.0f, 1);
					}
					else
					{
						mFriendlyBack[i].gameObject.SetActive(false);
					}
				}
				else
				{
					mFriendlyBack[i].gameObject.SetActive(false);
					mFriendlyPlayer[i].gameObject.SetActive(false);
				}
			}
			
			TournamentList_Btn.SetActive(false);
			ChallengeList_Btn.SetActive(false);
			FriendlyList_Btn.SetActive(true);
			MainLobby.Instance.CheckFriendWar();
		}

		// Texts are set before base.In so the panel opens already labelled.
		InitialText();

		base.In(action);
	}

	protected override void OnIn()
	{
		// Tutorial step 700 is advanced here only during teaching and only while it is still
		// incomplete.
		if (MainLobby.Instance.IsTeaching && !MainLobby.Instance.HasCompleteTutorial(700)) 
		{
			MainLobby.Instance.NextTutorial();
		}
		// The challenge info popup opens by itself only after tutorial step 800. Its variant
		// depends on whether the current game mode is Friend.
		if (mSportLeague == CommonDefine.GameSportLeague.Challenge && MainLobby.Instance.HasCompleteTutorial(800))
		{
			PopPanel_ChallengeInfo.Type = (GameData.Instance.CurrentGameMode == GameData.GameMode.Friend) ? PopPanel_ChallengeInfo.InfoType.ChallengeFrined : PopPanel_ChallengeInfo.InfoType.ChallengeNormal;
			MainLobby.Instance.ShowChallengeInfo();
		}

		// Both tournament and friendly leagues open the list by themselves once step 500 is done;
		// the challenge league never does.
		if (MainLobby.Instance.HasCompleteTutorial(500) && mSportLeague != CommonDefine.GameSportLeague.Challenge)
		{
			MainLobby.Instance.ShowTournamentList();
		}
	}

	void Start()
	{
		// All four buttons share one handler, which tells them apart by comparing the sender
		// object.
		UIEventListener.Get(StartGame_Btn).onClick += OnClickFunction;
		UIEventListener.Get(TournamentList_Btn).onClick += OnClickFunction;
		UIEventListener.Get(ChallengeList_Btn).onClick += OnClickFunction;
		UIEventListener.Get(FriendlyList_Btn).onClick += OnClickFunction;
	}
	
	void Update()
	{
			// The tournament countdown does not run during teaching, while the friendly one runs
			// regardless.
			if (mSportLeague == CommonDefine.GameSportLeague.Tournament && !MainLobby.Instance.IsTeaching)
			{
			
				// This reads the value under the key that OnTournamentGet schedules and treats it
				// as seconds left.
				double number = GalleTec.Utilities.GetTimerInterval("GetTournamentInfo.time");
				
				if(number > 0 && !isend)
				{
					// Adding and then subtracting the current time gives a span of about number
					// seconds, shown as minutes and seconds; for example, 125 becomes 02:05.
					DateTime d = DateTime.Now.AddSeconds(number);
					
					TimeSpan t = d.Subtract(DateTime.Now);
					
					Timer_Label.text = t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
				}
				else if (number <= 0 && !isend)
				{
					// On expiry this goes home and closes the list popup if it is open. isend
					// stops this from repeating each frame until In runs again.
					MainLobby.Instance.ShowHome();
					if(MainLobby.Instance.PopTournamentList.IsIn)
					{
						GamePanelManager.Instance.ClosePopup(MainLobby.Instance.PopTournamentList);
					}

					number = 0;
					isend = true;
				}
			}
			else if (mSportLeague == CommonDefine.GameSportLeague.Friend)
			{
				// OnFriendlyRoomGet schedules this key. On expiry this class's ShowHome closes the
				// list popup before going home.
				double number = GalleTec.Utilities.GetTimerInterval("FriendlyRoomInfo.LessTime");
				if(number > 0 && !isend)
				{
					DateTime d = DateTime.Now.AddSeconds(number);
					
					TimeSpan t = d.Subtract(DateTime.Now);
					
					Timer_Label.text = t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
				}
				else if (number <= 0 && !isend)
				{
					ShowHome();
					
					number = 0;
					isend = true;
				}
			}
	}

	public void InitialText()
	{
		StartGame_Label.text = GalleTec.Localization.GetString("GameMode", "btn_play");

		// The friendly countdown reuses the tournament timer title. Challenge has no countdown, so
		// its timer label is hidden.
		if (mSportLeague == CommonDefine.GameSportLeague.Tournament)
		{
			TimerTitle_Label.text = GalleTec.Localization.GetString("GameMode", "integral_time_3");
			Timer_Label.gameObject.SetActive(true);
		}
		else if (mSportLeague == CommonDefine.GameSportLeague.Challenge)
		{
			TimerTitle_Label.text = GalleTec.Localization.GetString("GameMode", "challenge_tip_5");
			Timer_Label.gameObject.SetActive(false);
		}
		else if (mSportLeague == CommonDefine.GameSportLeague.Friend)
		{
			TimerTitle_Label.text = GalleTec.Localization.GetString("GameMode", "integral_time_3");
			Timer_Label.gameObject.SetActive(true);
		}
		LiveTitle_Label.text = GalleTec.Localization.GetString("GameMode", "btn_live");
		Live2Title_Label.text = GalleTec.Localization.GetString("GameMode", "challenge_title_2");	
		Live3Title_Label.text = GalleTec.Localization.GetString("GameMode", "btn_live");	
	}

	private void OnClickFunction(GameObject btn)
	{
		if (btn == StartGame_Btn)
		{
			// Starting needs the total cost of the selected items to be no more than the player's
			// coins; equal amounts pass. RightPanel_GameReady keeps that total and ItemControl
			// changes it.
			if(mRightReady.TotalCoin <= AccountManager.Instance.GameMoney)
			{
				MainLobby.Instance.CloseTutorial();
				
				if (mSportLeague == CommonDefine.GameSportLeague.Tournament)
				{
					// With 70 s or less left a tip popup is shown instead of starting, so 70 shows
					// the tip and 71 starts the match.
					if(GalleTec.Utilities.GetTimerInterval("GetTournamentInfo.time") <= 70)
					{
						GamePanelManager.Instance.PlayPopup(mPopTournamentTip);
					}
					else
					{
						// GameData is set first because StartGame's arguments read it back, and
						// the game id indexes the current character and equipment arrays.
						GameData.Instance.ChangeGameMode(GameData.GameMode.Default);
						GameData.Instance.CurrentGame = (CommonDefine.Game)CSApi.Instance.GetTournamentInfo().sportType;
						GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Tournament);
						MainLobby.Instance.StartGame(GameData.Instance.CurrentGame , GameData.Instance.CurrentSportLeague , ConsumeItemManager.Instance.GetSelected(), CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id , CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame].uid);
					}
				}
				else if (mSportLeague == CommonDefine.GameSportLeague.Friend)
				{
					if(GalleTec.Utilities.GetTimerInterval("FriendlyRoomInfo.LessTime") <= 70)
					{
						GamePanelManager.Instance.PlayPopup(mPopTournamentTip);
					}
					else
					{
						GameData.Instance.ChangeGameMode(GameData.GameMode.Friend);
						GameData.Instance.CurrentGame = (CommonDefine.Game)CSApi.Instance.GetFriendlyRoomInfo().SportType;
						GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Friend);
						MainLobby.Instance.StartGame(GameData.Instance.CurrentGame , GameData.Instance.CurrentSportLeague , ConsumeItemManager.Instance.GetSelected(), CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id , CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame].uid);
					}
				}
				else
				{
					// This branch runs for Challenge and for any league not matched above, and the
					// sport comes from MainLobby rather than CSApi.
					GameData.Instance.ChangeGameMode(GameData.GameMode.Challenge);
					GameData.Instance.CurrentGame = (CommonDefine.Game)MainLobby.Instance.ChallengeSportType;
					GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Challenge);
					MainLobby.Instance.StartGame(GameData.Instance.CurrentGame , GameData.Instance.CurrentSportLeague , ConsumeItemManager.Instance.GetSelected(), CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id , CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame].uid);
				}
			}
			else
			{
				// ChangeToShop is the first message button's action, and the second slot is null.
				GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Common", "system"), 
				                                      GalleTec.Localization.GetString("Common", "coin_insufficient"), 
				                                      new UnityEngine.Events.UnityAction[]{ChangeToShop, null});
			}
		}
		else if(btn == TournamentList_Btn)
		{
			// The tournament and friendly list buttons open the same list; only the league set on
			// GameData beforehand differs.
			GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Tournament);
			MainLobby.Instance.ShowTournamentList();
		}
		else if(ChallengeList_Btn == btn)
		{
			PopPanel_ChallengeInfo.Type = (GameData.Instance.CurrentGameMode == GameData.GameMode.Friend) ? PopPanel_ChallengeInfo.InfoType.ChallengeFrined : PopPanel_ChallengeInfo.InfoType.ChallengeNormal;
			MainLobby.Instance.ShowChallengeInfo();
		}
		else if (btn == FriendlyList_Btn)
		{
			GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Friend);
			MainLobby.Instance.ShowTournamentList();
		}
	}

	public void ChangeToShop()
	{
		// This is the first button action of the not-enough-coins message.
		MainLobby.Instance.ShowShop(2);
		MainLobby.Instance.inChallenge = false;
		MainLobby.Instance.isBotButtonLock = false;
	}

	IEnumerator GetTournamentList(float time)
	{
		yield return new WaitForSeconds(time);
		CSApi.Instance.TournamentGet(OnTournamentGet);
	}
		
	public void OnTournamentGet(bool isSuccess , object mobj)
	{
		
		if(isSuccess)
		{
			// Once tutorial step 800 is done the countdown ends 5 s before the server time, so a
			// time of 300 schedules 295; before that the full 300 is used.
			if (MainLobby.Instance.HasCompleteTutorial(800))
			{
				GalleTec.Utilities.ScheduleTimer("GetTournamentInfo.time" , CSApi.Instance.GetTournamentInfo().time - 5);
			}
			else
			{
				GalleTec.Utilities.ScheduleTimer("GetTournamentInfo.time" , CSApi.Instance.GetTournamentInfo().time);
			}
			// On each success this polls again after 4 s, which also reschedules the timer; a
			// failed request ends the polling.
			StartCoroutine(GetTournamentList(4));
		}
	}

	public void OnFriendlyRoomGet(bool isSuccess , object mobj)
	{
		if(isSuccess)
		{
			// The timer is always set 5 s short of the room time, with no tutorial check, and a
			// failed request schedules nothing.
			GalleTec.Utilities.ScheduleTimer("FriendlyRoomInfo.LessTime" , CSApi.Instance.GetFriendlyRoomInfo().time - 5);
		}
	}

	public void ShowHome()
	{
		if(MainLobby.Instance.PopTournamentList.IsIn)
		{
			GamePanelManager.Instance.ClosePopup(MainLobby.Instance.PopTournamentList);
		}
		MainLobby.Instance.ShowHome();
	}
}
