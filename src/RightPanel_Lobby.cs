/*
 * Drives the lobby's three entries: ranked tournament, challenge and friend match. Start registers
 * tutorial 300, which requests tournament info, and routes all three buttons to OnClickFunction.
 * In updates the tournament button, asks the server for challenge progress and updates it again in
 * OnGetChallengeCount. It also sets localized titles and lights the fire marker for an active
 * friendly room. A tournament click goes TournamentGet, then OnGetTournament, which chooses by
 * status between showing the tournament, opening the ready panel or calling TournamentStart. After
 * a start, OnStartTournament and the GetStartTournamnet/OnGetStartTournament pair keep polling
 * until the tournament is running. A full challenge bar is claimed through GetChallengeBonus,
 * OnGetChallengeOpen, GiftBoxOpen and OnGetGetChallengeBonus.
 */
using UnityEngine;
using System.Collections;
using GalleTec;

public class RightPanel_Lobby : GamePanel
{
    public GameObject Tournament_Btn;
    public UILabel RankPoint_Label;
    public UISprite Light_Sprite;
    public UISprite Grade_Sprite;
    public GameObject Tournamenting_obj;
    public UISprite Bar1Title_Sprite;
    public UILabel LessTitle_Label;
    public UILabel LessTime_Label;
    public GameObject Bar2_Btn;
    public UISprite Bar2Title_Sprite;
    public UISprite Bar2Icon_Sprite;
    public UISprite Bar2Chest_Sprite;
    public GameObject Bar3_Btn;
    public UISprite Bar3Title_Sprite;
    public UISprite[] point_Sprites;
    public UILabel point_Label;
    public GameObject Fire_obj;
    public int FriendStatus;
    public PopPanel_FirstIn mPopFirstIn;
    private bool test;

    // Use this for initialization
    void Start()
    {
        Fire_obj.SetActive(false);
        // Wraps the tournament button's TutorialPanel. When tutorial 300 reaches it, the action
        // sends the same tournament request that a button click sends.
        TutorialObj _tutorialObj_3 = new TutorialObj(Tournament_Btn.GetComponent<TutorialPanel>(), () =>
        {
            CSApi.Instance.TournamentGet(OnGetTournament);
        });


        MainLobby.Instance.SetTutorialObj(300, new TutorialObj[] { _tutorialObj_3 });

        // All three bars share one handler, which tells them apart by the GameObject it receives.
        UIEventListener.Get(Tournament_Btn).onClick += OnClickFunction;
        UIEventListener.Get(Bar2_Btn).onClick += OnClickFunction;
        UIEventListener.Get(Bar3_Btn).onClick += OnClickFunction;
    }

    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        // Uses the status already cached on MainLobby. ChangeTournamentBtnState handles only 1, 2
        // and 3, so any other value leaves both objects as they were.
        ChangeTournamentBtnState(MainLobby.Instance.TournamentStatus);
        // RefreshChallengeCount runs right away with the cached count, then runs again with
        // SetInfo when the server replies in OnGetChallengeCount.
        CSApi.Instance.GetChallengeInfo(CommonDefine.Game.BasketBall, 2, OnGetChallengeCount);
        RefreshChallengeCount();

        Bar1Title_Sprite.spriteName = "Home_Ranked_word_" + GalleTec.Localization.GetLanguage();
        Bar2Title_Sprite.spriteName = "Home_challenge_word_" + GalleTec.Localization.GetLanguage();
        Bar3Title_Sprite.spriteName = "Home_friend_word_" + GalleTec.Localization.GetLanguage();

        Bar1Title_Sprite.MakePixelPerfect();
        Bar2Title_Sprite.MakePixelPerfect();
        Bar3Title_Sprite.MakePixelPerfect();

        // The fire marker turns on here for friendly room status 1 or 3. Start hides it, and
        // OnFirstCheckFriendMatch hides it for status 1 or 7.
        if (CSApi.Instance.GetFriendlyRoomInfo() != null)
        {
            if (CSApi.Instance.GetFriendlyRoomInfo().GameStatus == 1 || CSApi.Instance.GetFriendlyRoomInfo().GameStatus == 3)
            {
                Fire_obj.SetActive(true);
            }
        }
        base.In(action);
    }

    public void RefreshChallengeCount()
    {
        // Ten wins is the threshold. At 10 or more the chest replaces the icon, and a Bar2 click
        // claims the chest instead of opening the challenge.
        if (AccountManager.Instance.ChallengeGameCount >= 10)
        {
            Bar2Icon_Sprite.gameObject.SetActive(false);
            Bar2Chest_Sprite.gameObject.SetActive(true);
        }
        else
        {
            Bar2Icon_Sprite.gameObject.SetActive(true);
            Bar2Chest_Sprite.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 每次回到大廳的時候 都要檢查
    /// </summary>
    public void CheckInfo()
    {
        CSApi.Instance.GetChallengeInfo(CommonDefine.Game.BasketBall, 2, OnGetChallengeCount);    
    }

    /// <summary>
    /// Runs whether or not the request succeeded and redraws from the values held in
    /// AccountManager.
    /// </summary>
    public void OnGetChallengeCount(bool issuccess, object mobj)
    {
        RefreshChallengeCount();
        SetInfo();
    }

    protected override void OnIn()
    {
        // tempgetmission is a one-shot flag: the mission tip is shown once and the flag is
        // cleared.
        if(MainLobby.Instance.tempgetmission)
        {
            MainLobby.Instance.mTopPanel.missionTip_obj.SetActive(true);
            MainLobby.Instance.tempgetmission = false;
        }
        if(MainLobby.Instance.PopTournamentResult.IsIn)
        {
            GamePanelManager.Instance.ClosePopup(MainLobby.Instance.PopTournamentResult);
        }
        if (AccountManager.Instance.IsTip)
        {
            MainLobby.Instance.ShowLoseTip();
        }
    }

    void Update()
    {
        // Escape opens an exit prompt whose confirm action quits the application. isOutGame is set
        // on the message panel after the prompt is queued.
        if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPanel.isFocus && !MainLobby.Instance.IsTeaching)
        {
            GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("Common", "MessageBox_ExitGame"), ()=>{
                Application.Quit();
            }, null);
            GamePanelManager.Instance.message_Panel.isOutGame = true;
        }

        // Statuses 2 and 3 show countdowns read from two different named timers; OnGetTournament
        // schedules "GetTournamentInfo.time". Only minutes and seconds are shown, so 125 seconds
        // left reads "02:05" and whole hours are not displayed.
        if (MainLobby.Instance.TournamentStatus == 2)
        {
            LessTitle_Label.text = Localization.GetString("GameMode", "integral_time_1");
            double lesstime = GalleTec.Utilities.GetTimerInterval("GetTournamentInfo.time");
            System.DateTime EndTime = System.DateTime.Now.AddSeconds(lesstime);
            System.TimeSpan ts = EndTime.Subtract(System.DateTime.Now);
            LessTime_Label.text = ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }
        else if (MainLobby.Instance.TournamentStatus == 3)
        {
            LessTitle_Label.text = Localization.GetString("GameMode", "integral_over_desc");
            double lesstime = GalleTec.Utilities.GetTimerInterval("TournamentCalculate.Time");
            System.DateTime EndTime = System.DateTime.Now.AddSeconds(lesstime);
            System.TimeSpan ts = EndTime.Subtract(System.DateTime.Now);
            LessTime_Label.text = ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }
    }

    private void SetInfo()
    {
        // N0 uses group separators and no decimals, so 12345 shows as "12,345" in a culture that
        // uses commas.
        RankPoint_Label.text = AccountManager.Instance.TournamentScore.ToString("N0");
        // The grade sprite is named from the level, so level 3 selects "Qualifying_3".
        Grade_Sprite.spriteName = "Qualifying_" + AccountManager.Instance.TournamentLevel.ToString();
        point_Label.text = AccountManager.Instance.ChallengeGameCount.ToString() + " / 10";
        // The first ChallengeGameCount sprites are lit. With a count of 4, sprites 0 to 3 get the
        // Y sprite and the rest get N; a count at or above the array length lights them all.
        for (int i = 0; i < point_Sprites.Length; i++)
        {
            if (i < AccountManager.Instance.ChallengeGameCount)
            {
                point_Sprites[i].spriteName = "Home_challenge_Wins_Y";
            }
            else
                point_Sprites[i].spriteName = "Home_challenge_Wins_N";
        }
    }

    public void OnClickFunction(GameObject btn)
    {
        // Clicks are ignored while the panel manager is in a transition.
        if (!GamePanelManager.Instance.inTransition)
        {
            if (btn == Tournament_Btn)
            {//每日用完後 有特殊狀況 會一直開啟 所以先檢查身上是否有尚未登出的房間
                if (CSApi.Instance.GetFriendlyRoomInfo() != null)
                {
                    // A friendly room in status 1 or 3 blocks tournament entry with the
                    // playerror_2 message. Otherwise status 3 shows the tournament-over notice,
                    // and any other status requests tournament info.
                    if (CSApi.Instance.GetFriendlyRoomInfo().GameStatus != 3 && CSApi.Instance.GetFriendlyRoomInfo().GameStatus != 1)
                    {
                        if (MainLobby.Instance.TournamentStatus == 3)
                            GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("GameMode", "integral_over_desc"));
                        else
                        {
                            CSApi.Instance.TournamentGet(OnGetTournament);
                            if (MainLobby.Instance.IsTeaching) MainLobby.Instance.NextTutorial();
                        }
                    }
                    else
                    {
                        GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("GameMode", "gamemode_playerror_2"), null);
                    }
                }
                else
                {
                    if (MainLobby.Instance.TournamentStatus == 3)
                        GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("GameMode", "integral_over_desc"));
                    else
                    {
                        if (MainLobby.Instance.IsTeaching) MainLobby.Instance.NextTutorial();
                        CSApi.Instance.TournamentGet(OnGetTournament);
                    }
                }
            }
            else if (btn == Bar2_Btn)
            {
                if (MainLobby.Instance.IsTeaching) MainLobby.Instance.NextTutorial();
                // If equipment storage is full, the box_open_max message is shown and the count is
                // kept. Otherwise the bonus is requested and the local count is zeroed at once, so
                // the bar reads "0 / 10" before the server answers.
                if (AccountManager.Instance.ChallengeGameCount >= 10)
                {
                    if (AccountManager.Instance.EquipHaveCount >= AccountManager.Instance.EquipSpacelMax)
                        GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "box"), Localization.GetString("Box", "box_open_max"));
                    else
                    {
                        CSApi.Instance.GetChallengeBonus(CommonDefine.Game.BasketBall, OnGetChallengeOpen);
                        AccountManager.Instance.ChallengeGameCount = 0;
                        SetInfo();
                    }
                }
                else
                {
                    MainLobby.Instance.ShowChellange();
                }
            }
            else if (btn == Bar3_Btn)
            {
                // Friend mode is refused with playerror_1 while the cached tournament status is 1
                // or 3. With no tournament info cached, that check is skipped.
                if (CSApi.Instance.GetTournamentInfo() != null)
                {
                    if(CSApi.Instance.GetTournamentInfo().status != 3 &&CSApi.Instance.GetTournamentInfo().status != 1)
                    {
                        if (CSApi.Instance.GetFriendlyRoomInfo() != null)
                        {
                            int gameStatus = CSApi.Instance.GetFriendlyRoomInfo().GameStatus;
                            // A friendly room in status 3 switches to Friend mode and league and
                            // opens the ready panel. Any other status, or no room, opens the
                            // friend war panel.
                            if (gameStatus == 3)
                            {
                                GameData.Instance.ChangeGameMode(GameData.GameMode.Friend);
                                GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Friend);

                                MainLobby.Instance.ShowTournamentReady();
                            }
                            else
                            {
                                MainLobby.Instance.ShowFriendWar();
                            }
                        }
                        else
                        {
                            MainLobby.Instance.ShowFriendWar();
                        }
                    }
                    else
                    {
                        GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("GameMode", "gamemode_playerror_1"), null);
                    }
                }
                else
                {
                    if (CSApi.Instance.GetFriendlyRoomInfo() != null)
                    {
                        int gameStatus = CSApi.Instance.GetFriendlyRoomInfo().GameStatus;
                        if (gameStatus == 3)
                        {
                            GameData.Instance.ChangeGameMode(GameData.GameMode.Friend);
                            GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Friend);

                            MainLobby.Instance.ShowTournamentReady();
                        }
                        else
                        {
                            MainLobby.Instance.ShowFriendWar();
                        }
                    }
                    else
                    {
                        MainLobby.Instance.ShowFriendWar();
                    }
                }

            }

        }
    }


    /// <summary>
    /// gotoTournament and gotoFriendly pass the button to OnClickFunction, so every check a real
    /// click makes still applies.
    /// </summary>
    void gotoTournament()
    {
        OnClickFunction(Tournament_Btn);
    }

    void gotoFriendly()
    {
        OnClickFunction(Bar3_Btn);
    }

    /// <summary>
    /// Routes by friendly room status in the same way as the Bar3 branch. A failed request changes
    /// nothing.
    /// </summary>
    public void OnCheckFriendMatch(bool isSuccess, object mobj)
    {
        if (isSuccess)
        {
            int gameStatus = CSApi.Instance.GetFriendlyRoomInfo().GameStatus;
            if (gameStatus == 3)
            {
                GameData.Instance.ChangeGameMode(GameData.GameMode.Friend);
                GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Friend);
                MainLobby.Instance.ShowTournamentReady();
            }
            else
            {
                MainLobby.Instance.ShowFriendWar();
            }
        }
        else
        {
        }
    }

    public void OnFirstCheckFriendMatch(bool isSuccess, object mobj)
    {
        if (isSuccess)
        {

            CSApi.FriendlyRoomInfo mInfo = CSApi.Instance.GetFriendlyRoomInfo();

            // Statuses 1 and 7 hide the fire marker. Status 3 sends the player into the pending
            // friend match, and every other status changes nothing.
            switch (mInfo.GameStatus)
            {
                case 1:
                    Fire_obj.SetActive(false);
                    break;
                case 3:
                    MainLobby.Instance.NowMainGame = 2;
                    // The timer is set 5 seconds short of the server time (10 - 5), so a room time
                    // of 60 schedules 55.
                    GalleTec.Utilities.ScheduleTimer("FriendlyRoomInfo.LessTime", CSApi.Instance.GetFriendlyRoomInfo().time - (10 - 5));
                    MainLobby.Instance.ShowTournamentReady();
                    GameData.Instance.CurrentGame = (CommonDefine.Game)(mInfo.SportType);
                    GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Friend);
                    break;
                case 7:
                    Fire_obj.SetActive(false);
                    break;
            }
        }

    }

    public void OnGetChallengeOpen(bool isSuccess, object mobj)
    {
        if (isSuccess)
        {
            // Opens the item id returned by the bonus call as a gift box, and
            // OnGetGetChallengeBonus shows the result. The count reset and icon refresh happen
            // only on success.
            CSApi.Instance.GiftBoxOpen(CSApi.Instance.GetGetChallengeBonus().itemID, OnGetGetChallengeBonus);
            AccountManager.Instance.ChallengeGameCount = 0;
            RefreshChallengeCount();
        }
    }

    public void OnGetGetChallengeBonus(bool isSuccess, object mobj)
    {
        if (isSuccess)
        {
            // Passes the opened chest info with the value 7 to the box popup and then shows it.
            MainLobby.Instance.PopBoxShow.SetChestValue(CSApi.Instance.GetChestOpenInfo(), 7);
            MainLobby.Instance.ShowBoxOpen();
        }
    }

    private void OnStartTournament(bool issuccess, object mobj)
    {
        CSApi.StartTournamentInfo mInfo = CSApi.Instance.GetStartTournamentInfo();

        if (issuccess)
        {
            // After a start request, status 1 or 3 opens the tournament and locks the bottom
            // buttons. Any other status begins polling with no delay. A failed start does nothing.
            if (CSApi.Instance.GetTournamentInfo().status == 1 || CSApi.Instance.GetTournamentInfo().status == 3)
            {
                MainLobby.Instance.ShowTournament();
                MainLobby.Instance.isBotButtonLock = true;
            }
            else
                StartCoroutine(GetStartTournamnet(0));
        }
    }

    /// <summary>
    /// Waits the given seconds and then requests tournament info again with OnGetStartTournament as
    /// the callback.
    /// </summary>
    public IEnumerator GetStartTournamnet(float time)
    {
        yield return new WaitForSeconds(time);
        CSApi.Instance.TournamentGet(OnGetStartTournament);
    }

    public void OnGetStartTournament(bool isSuccess, object mobj)
    {
        // Reads the cached status without checking isSuccess. It polls again every 0.3 seconds
        // until the status is 1 or a tutorial is running.
        if (CSApi.Instance.GetTournamentInfo().status == 1)
        {
            MainLobby.Instance.ShowTournament();
            MainLobby.Instance.isBotButtonLock = true;
        }
        else
        {
            if (MainLobby.Instance.IsTeaching)
            {
                MainLobby.Instance.ShowTournament();
                MainLobby.Instance.isBotButtonLock = true;
            }
            else
                StartCoroutine(GetStartTournamnet(0.3f));
        }
    }

    private void OnGetTournament(bool issuccess, object mobj)
    {
        if (issuccess)
        {
            CSApi.TournamentInfo mInfo = CSApi.Instance.GetTournamentInfo();
            // Statuses 0 to 2 start a new run when time is negative and otherwise show the
            // tournament. Status 3 opens the ready panel, or the tournament during a tutorial.
            // Status 4 does nothing, and 5 to 7 always try to start.
            switch (mInfo.status)
            {
                case 0:
                case 1:
                case 2:
                    if (mInfo.time < 0)
                    {
                        // Start gate: with fewer than 4 chests the tournament starts at once, as
                        // when time is -1 with 2 chests. With 4 or more, the integral_box_max
                        // prompt appears and StartTournament runs only on confirm.
                        if (AccountManager.Instance.ChestCount < 4)
                        {
                            StartTournament();
                        }
                        else
                        {
                            GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "title"),
                                                         Localization.GetString("GameMode", "integral_box_max"), StartTournament, null);
                        }
                    }
                    else
                    {
                        MainLobby.Instance.ShowTournament();
                    }
                    break;
                case 3:
                    if (MainLobby.Instance.IsTeaching)
                    {
                        MainLobby.Instance.ShowTournament();
                        MainLobby.Instance.isBotButtonLock = true;
                        MainLobby.Instance.NextTutorial();
                    }
                    else
                    {
                        // The countdown timer is scheduled 5 seconds short of the server time, so
                        // 120 becomes 115.
                        GalleTec.Utilities.ScheduleTimer("GetTournamentInfo.time", mInfo.time - 5);

                        // NowMainGame is set to 1 on the tournament path and to 2 on the friendly
                        // path in OnFirstCheckFriendMatch.
                        MainLobby.Instance.NowMainGame = 1;
                        MainLobby.Instance.ShowTournamentReady();
                        GameData.Instance.CurrentGame = (CommonDefine.Game)(mInfo.sportType);
                        GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Tournament);
                    }
                    break;
                case 4:
                    break;
                case 5:
                case 6:
                    if (AccountManager.Instance.ChestCount < 4)
                    {
                        StartTournament();
                    }
                    else
                    {
                        GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "title"),
                                                 Localization.GetString("GameMode", "integral_box_max"), StartTournament, null);
                    }
                    break;
                case 7:
                    if (AccountManager.Instance.ChestCount < 4)
                    {
                        StartTournament();
                    }
                    else
                    {
                        GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "title"),
                                                 Localization.GetString("GameMode", "integral_box_max"), StartTournament, null);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Called directly and also passed as the confirm callback of the chest-limit prompt.
    /// </summary>
    public void StartTournament()
    {
        CSApi.Instance.TournamentStart(OnStartTournament);
    }

    public void ChangeTournamentBtnState(int status)
    {
        // Status 1 shows the grade sprite. Statuses 2 and 3 hide it and show the in-progress
        // object instead.
        switch (status)
        {
            case 1:
                Tournamenting_obj.SetActive(false);
                Grade_Sprite.gameObject.SetActive(true);
                break;
            case 2:
            case 3:
                Tournamenting_obj.SetActive(true);
                Grade_Sprite.gameObject.SetActive(false);
                break;
        }
    }
}
