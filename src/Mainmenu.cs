/*
 * Runs the main menu as a state machine over MenuType. Each menu swaps a main popup and a shared
 * back panel through UIPopupPanelManager. Start reads the static NextMenuType request, opens that
 * panel and queues the entry popups. A panel switch asked for while any popup is open is stored,
 * and Update replays it once the popup level drops to zero. Button clicks and popup callbacks all
 * lead into SelectGame, PlayGameMode and StartPanel. PlayGame sends the start request, and its
 * reply updates account, item, equipment and supporter state before the game scene loads.
 */
using System;
using System.Collections.Generic;
using System.Net.Json;
using UnityEngine;
using GalleTec;
using MiniJSON;

//*****************************************//
//   当ファイルでは「Mainmenu」を管理します。  *
//*****************************************//

public class Mainmenu : MonoBehaviour
{
	/// <summary>
	/// Pairs the main popup of a menu with the back panel shown behind it; backMenuType names the
	/// menu it leads back to, and only StartBackPanel reads it.
	/// </summary>
	private class PanelSet
	{
		public UIPopupPanel mainPanel;
		public UIPopupPanel backPanel;
		public MenuType backMenuType;
		
		public PanelSet(UIPopupPanel _mainPanel, UIPopupPanel _backPanel, MenuType _backMenuType)
		{
			mainPanel = _mainPanel;
			backPanel = _backPanel;
			backMenuType = _backMenuType;
		}
	}
	
	public enum MenuType
	{
		None,
		Rank,
		Sports, // 種目
		Character, // キャラクターのカード
		Item,
		FriendRank, // 友だち
	}
	
	public GameObject btnTournament;
	public GameObject btnTournament_2;
	public GameObject btn_Friend;     //  友だちの　Butoon
	public GameObject freeIcon;       // 　一つ入場が無料のIcon
	public GameObject btn_Home;        // 　ButonのMenu
	public GameObject btn_Rank;
	public GameObject btn_mail;           
	public UISprite main_Sprite;           //  起動MenuSprit
	public GameObject btnConsumerItemStart;      //  ボタン　アイティムでゲーム開く
	public GameObject ConsumerItemStartBackGround;
	public GameObject ConsumerItemStartBackGroundVS;
	
	public GameObject btnGameStart;   //  ボタン　普通にゲーム開く
	public GameObject GameStartBackGround;  
	public GameObject GameStartBackGroundVS;   
	
	public GameObject btnChallengeReulstRestart;  // 　再度挑戦を開く
	
	public UIPopupPanelRank uiPopupPanelRank;
	public UIPopupPanel uiPopupPanelSportSelect;
	public UIPopupPanel uiPopupPanelCharacterReady;
	public UIPopupPanel uiPopupPanelBack;
	public UIPopupPanel uiPopupPanelConsumerItemSelect;
	public UIPopupPanel uiPopupPanelDailyReward;
	public UIPopupPanel uiPopupPanelFirstReward;
	public UIPopupPanel uiPopupPanelHotDeal;          //  本日のセール
	public UIPopupPanel uiPopupPanelPackageHotDeal;     //  本日のセール
	public UIPopupPanel uiPopupPanelTopMenu;
	public UIPopupPanel uiPopupPanelTopBottom;        //  底メニュースイッチ
	public UIPopupPanel uiPopupPanelLastWeekRank;        //   最高順位
	public UIPopupPanelSocialPet uiPopupPanelSocialPet;
	public UIPopupPanel uiPopupPanelChallengeMainMenuResult;
	public UIPopupPanelNewMission uiPopupPanelNewMission;       // 新しい使命ウインドウ
	public UIPopupPanelSportLeague uiPopupPanelSportLeague;
	public UIPopupPanel uiPopupPanelInvite;     //  facebookInvitation
	public UIPopupPanelWebView uiPopupPanelWebView;     //  公示
	public UIPopupPanelWorldCompetition uiPopupPanelWorldCompetition;     //   試合ランキングWeb 
	public UIPopupPanel uiPopupPanelSocialPetInfo;
	public UIPopupPanelBuff uiPopupPanelBuff;

	public BGAPlayer bgaPlayer;
	
	public AudioClip changeMenuTypeAudioClip;
	public AudioClip[] changeSportAudioClips;         //  音
	public Transform background_Transform;   //  Imgetrans
	public Transform backgroundSprite;       //  Imgetrans
	public GameObject news_Obj;        //  公示Obj
	public GameObject rankStore_Obj;       //  ランキングの開店Obj
	public UILabel main_Label;         //  Menu label
	
	public GamePanel trypanel;
	public GamePanel trypanel_1;   //  起動GameのMenu Panel
	public GamePanel trypanel_2;

	/// <summary>
	/// Static so other code can read the current menu; it changes only when StartPanel really
	/// switches, not when a switch is merely reserved.
	/// </summary>
	public static MenuType m_menuType = MenuType.None;
	/// <summary>
	/// Set only in Start, when no menu was requested and HasCompletedTutorial(100) is true; every
	/// back move in StartBackPanel returns here.
	/// </summary>
	public static MenuType m_mainType; //  メニュー全体の基盤
	
	/// <summary>
	/// Filled by InitPanelSet during Awake; StartPanel does not switch to any MenuType missing from
	/// it.
	/// </summary>
	private Dictionary<MenuType, PanelSet> m_dictPanelSet = new Dictionary<MenuType, PanelSet>();
	/// <summary>
	/// Null until the first StartPanel switch. StartPanel uses null to spot the first switch, and
	/// StartBackPanel does nothing while it is null.
	/// </summary>
	private PanelSet m_currentPanelSet = null;
	/// <summary>
	/// Holds one pending switch; a second request made while a popup is open replaces the first.
	/// </summary>
	private MenuType m_reserveMenuType = MenuType.None;
	private bool m_isReserveMenuBack = false;
	
	private static bool m_isShowNotice = false;
	private static bool m_isCheckReview = false;
	/// <summary>
	/// These flags are static, so they survive reloads of the menu scene, and each popup they guard
	/// shows at most once per process run.
	/// </summary>
	private static bool m_isShowDailyReward = false;
	private static bool m_isFirstPopup = false;
	private static MenuType m_nextMenuType = MenuType.None;
	/// <summary>
	/// Returns the menu requested for the latest Start. It is captured before None is resolved to
	/// Sports, so it can be None.
	/// </summary>
	public static MenuType LastInMenuType
	{
    	get { return m_lastInMenuType; }
	}
	static MenuType m_lastInMenuType = MenuType.None;

	/// <summary>
	/// Write-only. Set it before the menu scene loads to choose the first panel; Start clears it
	/// back to None when it finishes.
	/// </summary>
	public static MenuType NextMenuType
	{
    	set { m_nextMenuType = value; }
	}

    private void Awake()
    {
        // カードの基盤UI   
        UIEventListener.Get(btnTournament).onClick += OnClick;
        UIEventListener.Get(btnTournament_2).onClick += OnClick;
        UIEventListener.Get(btnConsumerItemStart).onClick += OnClick;
        UIEventListener.Get(btnGameStart).onClick += OnClick;
        UIEventListener.Get(btnChallengeReulstRestart).onClick += OnClick;
        UIEventListener.Get(btn_Home).onClick += OnClick;
        UIEventListener.Get(btn_Friend).onClick += OnClick;
		UIEventListener.Get(btn_Rank).onClick += OnClick;
		
		// Popups call back into this class: the rank panel starts challenge mode, the league popup
		// forwards to SelectGame, and the buff popup starts a default game.
		uiPopupPanelRank.SetStartFunc(StartChallengeGame);
        uiPopupPanelNewMission.SetGoChallengeAdminFunc(GoChallengeAdmin);
        uiPopupPanelSportLeague.SetStartFunc(StartSportLeague);
        uiPopupPanelBuff.SetStartFunc(StartDefaultGame);
        
        // Must run before Start, which opens the first panel through m_dictPanelSet.
        InitPanelSet();
        
        // BGAPlayerは次のフレームで有効にする
        bgaPlayer.enabled = false;

        // Scales the background width by the ratio of 1024/576 to the screen's height/width. A
        // 1080x1920 screen gives 1.0, and a 1080x2340 screen gives 1.7778/2.1667 ≈ 0.82, so taller
        // screens get a narrower background.
        float wRate = (1024f / 576f) / ((float)Screen.height / (float)Screen.width);
		background_Transform.localScale = new Vector3(1.0f * wRate, 1.0f, 1.0f);
    }

	private void Start()
	{
		MenuType type = m_nextMenuType;
		m_lastInMenuType = type;

        // With no request the menu opens on Sports. Sports is also stored as m_mainType only when
        // HasCompletedTutorial(100) is true.
        if (type == MenuType.None)
        {
            if (AccountManager.Instance.HasCompletedTutorial(100) == false)
            {
                SetMainSprite(false);
                type = MenuType.Sports;
            }
            else
            {
                m_mainType = MenuType.Sports;
                type = MenuType.Sports;
            }
        }
        
        // Test mode is not carried into the menu: it is switched to Default before any panel reads
        // the mode.
        if (GameData.Instance.CurrentGameMode == GameData.GameMode.Test)
        {
            GameData.Instance.ChangeGameMode (GameData.GameMode.Default);
        }

		// Menuの開き
		StartPanel(type);

		// The last-week ranking popup is queued before the other entry popups.
		if (AccountManager.Instance.IsViewLastWeekRank && AccountManager.Instance.HasCompletedTutorial(100))
        {
            UIPopupPanelManager.PlayPopup(uiPopupPanelLastWeekRank);
        }

        //  メインメニューのポップアップ
        PlayMainMenuPopup();
	
		// MenuタイプのReset
		m_nextMenuType = MenuType.None;
	}

	private void Update()
	{
        // A reserved panel switch is replayed on the first frame with no popup open.
        UpdateReserveMenu();
        
        // Awake leaves bgaPlayer disabled; the first Update enables it, and later calls do
        // nothing.
        UpdateBgaPlayer();
	}
	
	private void LateUpdate()
	{
		// Android 
        if (InputHelper.IsPressedBackButton &&
            UIPopupPanelManager.IsActiveInputDefence == false &&
            UIPopupPanelManager.CurrentLevel == 0 &&
            AccountManager.Instance.HasCompletedTutorial(100))
        {
            // Reached only when input is not blocked, no popup is open and
            // HasCompletedTutorial(100) is true.
            StartBackPanel();
        }
	}

	private void SetMainSprite(bool isMain)
	{
	}

	//***************************************//
	//                Loader				*
	//**************************************//
	/// <summary>
	/// Loader Init
	/// </summary>
	private void InitPanelSet()
    {
    	// Cleared first because Dictionary.Add throws on a duplicate key.
    	m_dictPanelSet.Clear();
    	
    	// The back links form the chain Item → Character → Sports → Rank, with Rank and FriendRank
    	// ending at None; all five entries share uiPopupPanelBack.
    	m_dictPanelSet.Add(MenuType.Rank, new PanelSet(uiPopupPanelWorldCompetition, uiPopupPanelBack, MenuType.None)); //  協会ランキングのBase
    	m_dictPanelSet.Add(MenuType.FriendRank, new PanelSet(uiPopupPanelRank, uiPopupPanelBack, MenuType.None)); //  クラブランキング
        m_dictPanelSet.Add(MenuType.Sports, new PanelSet(uiPopupPanelSportSelect, uiPopupPanelBack, MenuType.Rank));
        m_dictPanelSet.Add(MenuType.Character, new PanelSet(uiPopupPanelCharacterReady, uiPopupPanelBack, MenuType.Sports));
        m_dictPanelSet.Add(MenuType.Item, new PanelSet(uiPopupPanelConsumerItemSelect, uiPopupPanelBack, MenuType.Character));
    }
	
	/// <summary>
	/// If my status is "PopupPanel" , let's start when it is closed.
	/// </summary>
	private void UpdateReserveMenu()
	{
		if(m_reserveMenuType != MenuType.None && UIPopupPanelManager.CurrentLevel == 0)
		{
			// Replays the stored switch with the back flag saved alongside it, then clears both so
			// it runs only once.
			StartPanel(m_reserveMenuType, m_isReserveMenuBack);
			m_reserveMenuType = MenuType.None;
			m_isReserveMenuBack = false;
		}
	}
	
	private void UpdateBgaPlayer()
	{
		if(!bgaPlayer.enabled)
		{
			// TopMenu.height only using 3 frame.
			// In 3 frame, TopMenu.y change to 0 finally. During 0~3 frame, topMenu.y = 180.
			// Bgaplayer animation code "enabled=true" process to precede TopMenu.y when to enter BGA player animation in same frame. 
			// Therefore, topmenu's height is incorrect and bgaplayer animation is not proper
			bgaPlayer.enabled = true;
		}
	}
	
	/// <summary>
	/// Play first reward
	/// </summary>
	private void PlayFirstReward()
	{
		if(TutorialManager.IsShowFirstRewardTutorial)
		{
			UIPopupPanelManager.PlayPopup(uiPopupPanelFirstReward);
		}
	}
	
	/// <summary>
	/// Play facebook tutorial
	/// </summary>
	private void PlayFacebookTutorial()
    {
        FBAPI.FBLoginInfo fbLoginInfo = FBAPI.GetFBLoginInfo();
        
		// Logged out with the Facebook-login tutorial flag set shows the invite popup. Logged in
		// reports the login to TutorialManager. Logged out without the flag does nothing.
		if (fbLoginInfo.isLoggedIn == false &&
			TutorialManager.IsFacebookLogin)
		{
			PlayInvite();
		}
		else if (fbLoginInfo.isLoggedIn == true)
		{
			TutorialManager.LoginFacebook();
		}
	}
	
    private void PlaySocialPetAppear()
    {
		
    }
	
	private void PlayGamePlayCntReward()
	{
		if(AccountManager.Instance.IsPlayGameCntReward)
		{
			string msg = GalleTec.Localization.GetString("Original", "Event_PlayGameCntReward");
			MessageBoxManager.Instance.PlayOkPopup(MessageBoxManager.HeadType.PlayGameCntReward, msg);
			AccountManager.Instance.SetPlayGameCntReward(false);
		}
	}
	
	private void PlayNotice()
	{
	}
	
	private void PlayWriteReview()
	{
		if(m_isCheckReview)
		{
			return;
		}
		
		if(AccountManager.Instance.Level >= 5 && !AccountManager.Instance.IsWriteReview)
		{
			MessageBoxManager.Instance.PlayOkCancelPopup(GalleTec.Localization.GetString("Original", "MessageBox_WriteReview"), WriteReviewOk);
			m_isCheckReview = true;
		}
	}    
	
	private void PlayAdvanceReservation()
	{
		if(AccountManager.Instance.IsEventSwitchAdvanceReservation && !AccountManager.Instance.IsAdvanceReservation)
		{
		}
	}

	private void PlayDownlaodMove()
	{
		if(AccountManager.Instance.IsEventSwitchCrossPromotion)
		{
		}
	}
	
	private void PlayInvite()
	{
        UIPopupPanelManager.PlayPopup(uiPopupPanelInvite);
	}
	
	/// <summary>
	/// Play Daily Reward Popup
	/// </summary>
	private void PlayDailyReward()
	{
		// The daily reward opens once per run, and only when the account allows it. Otherwise, if
		// HasCompletedTutorial(100) is true, the menu tutorial and the news web view show instead,
		// so news and the daily reward never open from the same call.
		if(m_isShowDailyReward == true || !AccountManager.Instance.IsShowDailyReward)
        {
            if(AccountManager.Instance.HasCompletedTutorial(100))
            {
                TutorialManagerCles.Instance().ShowMenu();
                ShowNews();
            }
        }
        else
        {
            TutorialManagerCles.Instance().ShowMenu();

            UIPopupPanelManager.PlayPopup(uiPopupPanelDailyReward);
            m_isShowDailyReward = true;
        }
	}

    public void ShowNews()
    {
        // Builds the announcement address from the current language and the account's country,
        // then gives it to the web-view popup before queuing that popup.
        string url = string.Format("http://announcement.example/News/Announcement?language={0}&UserCountry={1}", GalleTec.Localization.GetLanguage(), AccountManager.Instance.Country);
        uiPopupPanelWebView.SetURL(url);
        UIPopupPanelManager.PlayPopup(uiPopupPanelWebView);
    }
	
	/// <summary>
	/// Play Buff Popup
	/// </summary>
	private void PlayBuffPopup()
	{
		// The buff drawn after the last game is offered once; buying it starts its sport.
		if(RandomBuffManager.Instance.TakeOffer())
		{
			UIPopupPanelManager.PlayPopup(uiPopupPanelBuff);
		}
	}
	
	/// <summary>
	/// Play ShopHotDeal
	/// </summary>
	private void PlayShopHotDeal()
	{
		if(CashShopInfoManager.Instance.IsHotDealInfo() &&
			!TutorialManager.IsShowSocialPetAppearTutorial && !TutorialManager.IsFacebookLogin)
		{
			if(CashShopInfoManager.Instance.GetMakeHotDealType() == CommonDefine.HotDealType.Default)
			{
				UIPopupPanelManager.PlayPopup(uiPopupPanelHotDeal);
			}
			else if(CashShopInfoManager.Instance.GetMakeHotDealType() == CommonDefine.HotDealType.Package)
			{
				UIPopupPanelManager.PlayPopup(uiPopupPanelPackageHotDeal);
			}
			else
			{
				CashShopInfoManager.Instance.ClearHotDealInfo();
			}
		}
	}
	
	/// <summary>
	/// Play New Challenge Popup
	/// </summary>
	private void PlayNewChallenge()
	{
	}
	
	private void PlayNewMission()
    {
        // playGameCount 3으로 나누어 나머지가 0 일 때 새로운 임무 팝업을 보여줌
        if( GameData.Instance.PlayGameCount % 3 == 0 )
        {
            // A PlayGameCount of 0, 3 or 6 opens the mission popup; 4 or 5 do not.
            UIPopupPanelManager.PlayPopup(uiPopupPanelNewMission);
        }
    }
    /// <summary>
	/// スコアイベント報酬
	/// </summary>
	private void PlayScoreEventReward()
	{
		AccountManager.ScoreEventReward[] rewards = AccountManager.Instance.GetScoreEventReward();
		
		// Only whether any reward exists matters here. The rewards are cleared only in
		// PlayGameCallback, so this message comes back on every menu entry until a game starts.
		if(rewards.Length > 0)
		{
			string msg = GalleTec.Localization.GetString("Original", "Event_ScoreBonusReward");
			MessageBoxManager.Instance.PlayOkPopup(MessageBoxManager.HeadType.ScoreBonusReward, msg);
		}
	}
	
	/// <summary>
    /// 低レベル報酬
    /// </summary>
    private void PlayLessLevReward()
    {
    }
    
    /// <summary>
    /// メインメニュー表示
    /// </summary>
    private void PlayMainMenuPopup()
    {
        // The daily reward, buff offer and score reward run on every menu entry; the two calls in
        // the block below run once per process.
        PlayDailyReward();
        PlayBuffPopup();
        PlayScoreEventReward();

        // 1回だけ実行
        if(m_isFirstPopup == false)
        {
            PlayFirstReward();
            PlayFacebookTutorial();
            m_isFirstPopup = true;
        }

        // Last, since its slots stop at the encrypted character table.
        PlayNewMission();
    }
    	
	/// <summary>
	/// Selects the game.
	/// </summary>
	/// <param name="game">Game.</param>
	public void SelectGame(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
	{
		// Picking again the game already shown on the Character panel is ignored, so the sound and
		// the panel switch do not replay.
		if(m_menuType == MenuType.Character && game == GameData.Instance.CurrentGame)
		{
			return;
		}
		
		GameData.Instance.CurrentGame = game;
        GameData.Instance.ChangeGameSportLeague(sportLeague);
		
		int gameId = (int)game;
        
		// The game's enum value indexes changeSportAudioClips; a value past the array end plays no
		// sound.
		if(gameId < changeSportAudioClips.Length)
		{
			AudioManager.Instance.PlayAudioClip(changeSportAudioClips[gameId]);
		}
		
		StartPanel(MenuType.Character);
	}

    public void ConsumerItemStart()
    {
        int characterID = GameCharacterManager.Instance.GetCurrentCharacterID(GameData.Instance.CurrentGame);

        StartPanel(MenuType.Item);

        uiPopupPanelCharacterReady.Out();
    }

    /// <summary>
    /// ゲームstart
    /// </summary>
    public void PlayGame()
    {
        // Sends the current game, league, selected items, character and equipment; nothing changes
        // locally until PlayGameCallback runs.
        CSApi.Instance.StartGame(GameData.Instance.CurrentGame, GameData.Instance.CurrentSportLeague, ConsumeItemManager.Instance.GetSelected(), GameCharacterManager.Instance.GetCurrentCharacterID(GameData.Instance.CurrentGame), EquipmentManager.Instance.GetCurrentEquipmentID(GameData.Instance.CurrentGame), PlayGameCallback);
    }
	
	public void StartDefaultGame(CommonDefine.Game game)
    {
        PlayGameMode(GameData.GameMode.Default, game);
    }
    
    private void StartChallengeGame( CommonDefine.Game game )
    {
        PlayGameMode(GameData.GameMode.Challenge, game);
    }
    
    private void StartSportLeague(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
    {
        SelectGame(game, sportLeague);
    }
    
	public void PlaySport( CommonDefine.Game game )
	{
        // In challenge mode the league step is skipped and SelectGame gets None. Otherwise the
        // league popup opens, and its start callback, StartSportLeague, later calls SelectGame
        // with the chosen league.
        if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
        {
            SelectGame(game, CommonDefine.GameSportLeague.None);
        }
        else
        {
            uiPopupPanelSportLeague.InitPopup(game);
            UIPopupPanelManager.PlayPopup(uiPopupPanelSportLeague);
        }
	}

    //***************************************//
    //                UI		 	            *
    //**************************************//
    private void OnClick( GameObject btn )
    {
		if (btn == btnTournament || btn == btnTournament_2)
        {
            // Tournament buttons start default mode with no game, which PlayGameMode turns into
            // the Sports panel.
            StartDefaultGame(CommonDefine.Game.None);
		}
        if (btn == btnConsumerItemStart)
        {
            ConsumerItemStart();
        }
        else if (btn == btnGameStart)
        {
            PlayGame();
        }
        else if ( btn == btnChallengeReulstRestart )
        {
            PlayReChallenge();
        }
        else if (btn == btn_Friend && m_menuType != MenuType.FriendRank)
		{
			// 友だちのランキングボタン
			// 選択画面でなければ選択画面に移動
			StartPanel(MenuType.FriendRank);
		}
		else if (btn == btn_Home)
		{
			// ホームボタン

			GameData.Instance.ChangeGameMode(GameData.GameMode.Default);
            Debug.Log("123");
            // Home resets to default mode and hands trypanel_1 to GamePanelManager as the Menu
            // panel, without going through StartPanel.
            GamePanelInfo nextPlay = new GamePanelInfo(GamePanelType.Menu,trypanel_1);
            GamePanelManager.Instance.Play(nextPlay);
			
		}
		else if (btn == btn_Rank)
		{
			// ランキング
			Debug.Log("456");
		}
    }

	/// <summary>
	/// Starts the panel.
	/// </summary>
	/// <param name="type">Type.</param>
	public void StartPanel(MenuType type)
	{
		//公示 キャラ vs 背景ボタン
		if(type == MenuType.Rank)
		{
			// Rank and FriendRank show the news and mail buttons before the switch. The
			// two-argument call below does the same for them, and also for Sports.
			SetNewsObj (true);
		}
		else if(type == MenuType.FriendRank)
		{
			SetNewsObj (true);
		}

		//Startpanelへの進行
		StartPanel(type, false);
	}

	public void SetNewsObj(bool isOn)
	{
		//今時点ではランキング、対決に公示ボタンが出ている
		if (isOn) {
			// When on, news stays hidden for a censored account while the mail button still shows;
			// when off, both are hidden.
			news_Obj.SetActive (!AccountManager.Instance.IsCensorship);
		} else {
			news_Obj.SetActive (isOn);
		}

		btn_mail.SetActive (isOn);
	}

	/// <summary>
	/// Starts the panel.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="isBack">If set to <c>true</c> is back.</param>
	public void StartPanel(MenuType type, bool isBack)
	{
		if(type == MenuType.Rank)
		{
			SetMainSprite (false);

			SetNewsObj (true);
		}
		else if(type == MenuType.FriendRank)
		{
			SetMainSprite (true);

			SetNewsObj (true);
		}
		else if(type == MenuType.Sports)
		{
			SetNewsObj (true); //ゲームオーバーのあと SportsでRankに戻る状況があるので
		}

		// While any popup is open the switch is only stored, and UpdateReserveMenu replays it when
		// the level returns to 0. The news and mail buttons above are already set by then.
		if(UIPopupPanelManager.CurrentLevel > 0)
		{
			m_reserveMenuType = type;
			m_isReserveMenuBack = isBack;
			return;
		}
		
		List<UIPopupPanel> pausePanelList = new List<UIPopupPanel>();
		
		// mainPanelの進行中
		if(m_currentPanelSet == null)
		{
			// The first switch has no current set, so the top menu and bottom bar are passed along
			// with the first main panel.
			pausePanelList.Add(uiPopupPanelTopMenu);
			pausePanelList.Add(uiPopupPanelTopBottom);
		}
		else if(isBack)
		{
			m_currentPanelSet.mainPanel.Out(true);
		}
		else
		{
			m_currentPanelSet.mainPanel.Out(true);
		}
		
		// A type with no entry, such as None, returns here after the current main panel has
		// already gone out; m_currentPanelSet and m_menuType stay unchanged.
		if(m_dictPanelSet.ContainsKey(type) == false)
		{
			return;
		}
		
		PanelSet panelSet = m_dictPanelSet[type];
		
		// backPanel進行中
		if(m_currentPanelSet == null ||
			(m_currentPanelSet.backPanel != panelSet.backPanel && panelSet.backPanel != null) ||
			(type == MenuType.Character && !isBack))
		{
			// All entries share uiPopupPanelBack, so after the first panel the middle test never
			// holds. The back panel is replayed only on the first switch and on a forward move
			// into Character.
			pausePanelList.Add(panelSet.backPanel);
			
			if(m_currentPanelSet != null)
			{
				if(isBack)
				{
					// A back move sends the old back panel out with BackOut; a forward move uses
					// Out.
					m_currentPanelSet.backPanel.BackOut(true);
				}
				else
				{
					m_currentPanelSet.backPanel.Out(true);
				}
			}
		}
		
		// 現在GamePanelを起動
		if(isBack)
		{
			// PlayBack or Play chooses the back or forward transition for the new main panel;
			// pausePanelList may be empty here.
			UIPopupPanelManager.PlayBack(panelSet.mainPanel, pausePanelList.ToArray());
		}
		else
		{
			UIPopupPanelManager.Play(panelSet.mainPanel, pausePanelList.ToArray());
		}
		
		// 起動Panelの変更音をイゲソン
		if(m_currentPanelSet != null)
		{
			// The change sound is skipped for the first panel, which Start opens.
			AudioManager.Instance.PlayAudioClip(changeMenuTypeAudioClip);
		}
		
		m_currentPanelSet = panelSet;
		m_menuType = type;
        // Button sprites follow the mode at switch time, so the mode must be set (as PlayGameMode
        // does) before StartPanel runs for the start buttons to match it.
        if(GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
        {
            ConsumerItemStartBackGroundVS.SetActive(true);
            GameStartBackGroundVS.SetActive(true);

            GameStartBackGround.GetComponent<UISprite>().spriteName = "Character-store-r-BTN";
            ConsumerItemStartBackGround.GetComponent<UISprite>().spriteName = "Character-store-r-BTN";
        }
        else
        {
            GameStartBackGround.GetComponent<UISprite>().spriteName = "Character-yo-BTN";
            ConsumerItemStartBackGround.GetComponent<UISprite>().spriteName = "Character-yo-BTN";
            GameStartBackGroundVS.SetActive(false);
            ConsumerItemStartBackGroundVS.SetActive(false);
        }
	}
	
	/// <summary>
	/// Starts the back panel.
	/// </summary>
	public void StartBackPanel()
	{
		// 進行中のMenuの場合に戻る
		if(m_currentPanelSet == null)
		{
			// Nothing happens before the first panel has opened.
			return;
		}
		
		// On Sports or None the back key asks to quit; every other menu goes back to m_mainType
		// with a back transition.
		if(m_menuType == MenuType.None || m_menuType == MenuType.Sports)
		{
			// Android Back BUtton Event
			PlayExitGame();
		}
		else if(m_menuType == MenuType.Character &&
				GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge && 
				ChallengeManager.Instance.IsChallengeInfo)
		{
			StartPanel(m_mainType, true);
		}
		else if(m_currentPanelSet.backMenuType == MenuType.Rank)
        {
			StartPanel(m_mainType, true);
		}
		else
		{
			StartPanel(m_mainType, true);
		}
	}
	
	/// <summary>
	/// Starts the game mode.
	/// </summary>
	/// <param name="gameMode">Game mode.</param>
	private void PlayGameMode(GameData.GameMode gameMode, CommonDefine.Game game)
	{
		// The mode is changed before any panel opens, so StartPanel's button sprites and
		// PlaySport's league check both see the new mode.
		GameData.Instance.ChangeGameMode(gameMode);
		
		if(game == CommonDefine.Game.None)
		{
			StartPanel(MenuType.Sports);
		}
		else
		{
			PlaySport(game);
		}
	}

	/// <summary>
	/// Game Exit
	/// </summary>
	private void PlayExitGame()
	{
		// Popup print
		string body = GalleTec.Localization.GetString("Original", "MessageBox_ExitGame");
		// Application.Quit runs only on OK; cancel leaves the menu as it is.
		MessageBoxManager.Instance.PlayOkCancelPopup(body, ()=>{
		    Application.Quit();
        });
	}
	
	/// <summary>
	/// 挑戦again
	/// </summary>
	private void PlayReChallenge()
	{
        // Without stored challenge info the game is None, which opens the Sports panel in
        // challenge mode.
        CommonDefine.Game playchalleng = ChallengeManager.Instance.IsChallengeInfo ? ChallengeManager.Instance.PlayChallengeGame : CommonDefine.Game.None;
        StartChallengeGame(playchalleng);
	}
	
	/// <summary>
	/// Plays the go challenge admin.
	/// </summary>
	private void GoChallengeAdmin()
	{
		if(m_menuType == MenuType.FriendRank)
		{
			// Already on FriendRank, so the rank panel takes over at once.
			uiPopupPanelRank.GoChallengeAdmin();
		}
		else
		{
			// Switches to FriendRank with a back transition before handing off to the rank panel. If a
			// popup is open, that switch is only reserved.
			StartPanel(MenuType.FriendRank,true);
			uiPopupPanelRank.GoChallengeAdmin();
		}
	}
	
	/// <summary>
	/// If you praise my game, let's press "button" for writeReview"
	/// </summary>
	private void WriteReviewOk()
	{
        // The server is told about the review before the store page opens; the cash reward arrives
        // in WritedReviewCallback.
        CSApi.Instance.WritedReview(WritedReviewCallback);

        // Go to the Market.
        Application.OpenURL("market://ReviewPage/");

    }

    #region Callback
    /// <summary>
    /// Play Game Callback By WebView Popup
    /// </summary>
    private void PlayGameCallback(bool isSuccess, int errorCode, string responseData)
    {
        // Any failure returns before local state changes. Only error code 16 shows a popup,
        // offering the invite popup or the stamina shop.
        if (isSuccess == false)
        {
            if (errorCode == 16)
            {
                // Text & ok / no popup print.
                MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.Stamina, GalleTec.Localization.GetString("Message", "stamina_invite"), PlayInvite, CashShopManager.Instance.PlayShopStamina);
            }

            return;
        }
        // MiniJSON returns numbers as long or double, so each value goes through Convert rather
        // than a direct cast.
        Dictionary<string, object> response = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);

        int game_log_id = Convert.ToInt32(response["b33"]);
        int current_stamina = Convert.ToInt32(response["a07"]);
        float recovery_remain_time = (float)Convert.ToDouble(response["a08"]);
        
        int bonusGP_standard_rate = Convert.ToInt32(response["b06"]);
        float bonusGP_rate = (float)Convert.ToDouble(response["b07"]);

        // General data Stamina, GP, game_log check
        AccountManager.Instance.SetStamina(current_stamina, recovery_remain_time);
        AccountManager.Instance.SetBonusBuff(bonusGP_standard_rate, bonusGP_rate);
        ConsumeItemManager.Instance.PlayGame();

        // Set storage item count.
        List<object> storageList = (List<object>)response["x08"];
        foreach (object store in storageList)
        {
            Dictionary<string, object> storeData = (Dictionary<string, object>)store;
            ConsumeItemManager.ConsumeItemType itemType = (ConsumeItemManager.ConsumeItemType)Convert.ToInt32(storeData["a56"]);
            int storeCount = Convert.ToInt32(storeData["a57"]);

            ConsumeItemManager.Instance.SetStoreItemCount(itemType, storeCount);
        }

        // Equipment is told about the game first. The durability from the reply is then set on the
        // equipment that was current before the switch to the id the reply names.
        EquipmentManager.Instance.PlayGame(GameData.Instance.CurrentGame);

        int currentEquipID = Convert.ToInt32(response["a38"]);
        int durability = Convert.ToInt32(response["a50"]);
        Equipment equipment = EquipmentManager.Instance.GetCurrentGameEquipment();

        // Decrease durability.
        if (equipment != null)
        {
            equipment.SetDurability(durability);
        }

        // Change current equipment.
        EquipmentManager.Instance.ChangeCurrentEquipment(GameData.Instance.CurrentGame, currentEquipID);

        // Supporter play count and friend
        int supporterPlayRemain = Convert.ToInt32(response["a35"]);
        // The remaining supporter value becomes an end time on the realtime clock: 120 remaining
        // at realtime 30 gives 150.
        float supporterEndRealFlow = TimeHelper.realtimeSinceStartup + supporterPlayRemain;
        CommonDefine.SupporterType sporterType = (CommonDefine.SupporterType)Convert.ToInt32(response["a98"]);
        string friendKey = Convert.ToString(response["a97"]);

        int rewardCoefficient = Convert.ToInt32(response["b49"]);

        CommonDefine.Game randomBuffGame = (CommonDefine.Game)Convert.ToInt32(response["b48"]);

        // A friend supporter passes the friend key along; any other supporter type uses the plain
        // call.
        if (sporterType == CommonDefine.SupporterType.Friend)
        {
            SupporterManager.Instance.PlayGameWithFriend(GameData.Instance.CurrentGame, friendKey, supporterEndRealFlow);
        }
        else
        {
            SupporterManager.Instance.PlayGame(GameData.Instance.CurrentGame, supporterEndRealFlow);
        }

        // Decrease character play count
        GameCharacterManager.Instance.PlayGame(GameData.Instance.CurrentGame);

        // Challenge play count.
        if (GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
        {
            ChallengeManager.Instance.PlayGame(GameData.Instance.CurrentGame);
        }

        // Set my game info.
        GameData.Instance.PlayGame(game_log_id);

        // Apply random buff and reward coefficient.
        RandomBuffManager.Instance.PlayGame(randomBuffGame, rewardCoefficient);

        // Clear score event reward.
        AccountManager.Instance.ClearScoreEventReward();

        // Popup close → first panel setting → async
        SceneManager.Instance.ChangeGameSceneAsync();

        // すぐに再び呼び出し
        RankManager.Instance.RankingTimer = 0;
        RankManager.Instance.WeeklyTimer = 0;

        PoolManager.Instance.ClearAll();
    }

    /// <summary>
    /// Writed Review Callback
    /// </summary>
    private void WritedReviewCallback(bool isSuccess, int errorCode, string responseData)
    {
        // A failed review request shows nothing and grants nothing.
        if(!isSuccess)
        {
            return;
        }
        
        Dictionary<string, object> response = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
        
        // The reply's cash total replaces the account's value before the thanks message shows.
        int cash = Convert.ToInt32(response["a75"]);
        
        AccountManager.Instance.SetCash(cash);
		MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_WriteReview_End"));
    }
    #endregion
    
	//***************************************//
	//                Others		 			*
	//**************************************//
	/// <summary>
	/// ロビー情報刷新
	/// </summary>
	public void RefreshProfile()
	{
		// Lobby的に戻る前に情報を刷新する
		UIPopupPanelTopBar topBar = uiPopupPanelTopMenu.gameObject.GetComponent<UIPopupPanelTopBar>();
		// The profile display lives on the UIPopupPanelTopBar component of the top menu panel.
		topBar.RefreshProfile();
	}
}
