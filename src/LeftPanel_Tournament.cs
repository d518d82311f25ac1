/*
 * Runs the tournament matchmaking side panel. It opens only after a first server fetch succeeds,
 * then polls the server for the room until the room is full, plays a spinning sport pick and hands
 * off to the lobby. In fetches once, and OnFirstGetTournament fills the slots and calls base.In.
 * OnIn then starts CheckTournamentStatu, whose callback OnGetTournament schedules the next poll
 * every reflashTime seconds. When nowPlayer reaches needPlayer, PlayFinishMatch stops polling and
 * starts SelectSport, whose animation calls ChangeSprite until PlayFinishSelectSprot commits the
 * server's sport. The cancel button, the Escape key or an expired server time all cancel through
 * TournamentCancel and OnCancelTournament.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LeftPanel_Tournament : GamePanel
{
    public GameObject Cancel_Btn;
    public UILabel Cancel_Label;
    public UISprite Title_Sprite;
    public UISprite GradeIcon_Sprite;

    public GameObject Notice_obj;
    public UILabel NoticeTitel_Label;
    public UILabel NoticeCount_Label;

    /// <summary>
    /// One slot per possible participant. OnFirstGetTournament hides slots at or past
    /// maxParticipant, and UpdateTournamentPlayer indexes this array by player position, so a
    /// player list longer than the array would index past its end.
    /// </summary>
    public GameObject[] player_obj = new GameObject[10];
    public GameObject TournamentBotTimer_obj;
    public UILabel TimerTime_Label;

    /// <summary>
    /// needPlayer is set once per opening from maxParticipant, while nowPlayer is refreshed on
    /// every poll; the room counts as full exactly when the two are equal.
    /// </summary>
    public int needPlayer;
    public int nowPlayer;
    /// <summary>
    /// Seconds between polls after the first one, which waits a fixed 3 seconds from OnIn.
    /// </summary>
    public float reflashTime = 5f;
    public UILabel GradeStage_Label;

    public GameObject SelectSport_obj;
    public GameObject[] SportIcon = new GameObject[2];
    public AudioClip[] msoundeffect = new AudioClip[5];
    public UILabel EndTournament_Label;
    /// <summary>
    /// Overwritten every frame from the "GetTournamentInfo.matchtime" timer, so the value set in
    /// OnFirstGetTournament only lasts until the next Update.
    /// </summary>
    public double TimeCount = 0;
    public int CountDownTime = 0;

    /// <summary>
    /// Sport keys in the dictionary's enumeration order, cycled by ChangeSprite during the spin. It
    /// must hold at least one entry, or the modulo there divides by zero.
    /// </summary>
    public string[] mSportList;
    /// <summary>
    /// Set once the room is full, so neither the button nor Escape can cancel after that; In resets
    /// it.
    /// </summary>
    public bool cancelBlock = false;

    public UIPlaySound mChoice;
    public BGAPlayer mSport;


    /// <summary>
    /// Handle of the pending poll. Each new poll overwrites it, so StopCoroutine in PlayFinishMatch
    /// stops only the most recently scheduled one.
    /// </summary>
    Coroutine CoroutineCheck;

    public CSApi.TournamentInfo mCurrentInfo;

    /// <summary>
    /// Counts ChangeSprite calls since SelectSport reset it to zero; the ninth call reveals the
    /// real sport.
    /// </summary>
    public int SpriteIndex = 0;
    void Start()
    {
        UIEventListener.Get(Cancel_Btn).onClick += this.OnClickFunction;

        Dictionary<string, bool> sports = AccountManager.Instance.SportsData;
        mSportList = new string[sports.Count];
        int tIndex = 0;
        // Copies the keys into an array so ChangeSprite can pick a sport by index.
        foreach (string tKey in sports.Keys)
        {
            mSportList[tIndex] = tKey;
            tIndex += 1;
        }
    }

    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        // Re-enable cancelling, since an earlier session may have ended with a full room.
        cancelBlock = false;
        Title_Sprite.spriteName = "Home_Ranked_word_" + GalleTec.Localization.GetLanguage();
        Title_Sprite.MakePixelPerfect();
        GradeIcon_Sprite.spriteName = "Qualifying_" + AccountManager.Instance.TournamentLevel.ToString();

        // Reset every slot through ClosePlayer before the fetch refills them.
        for (int i = 0; i < player_obj.Length; i++)
        {
            player_obj[i].GetComponent<SimplePlayerControl>().ClosePlayer();
        }

        SelectSport_obj.SetActive(false);
        TournamentBotTimer_obj.gameObject.SetActive(false);
        // The action travels as the request's user object and comes back as mobj in
        // OnFirstGetTournament, which passes it to base.In. The panel therefore opens only if this
        // first fetch succeeds.
        CSApi.Instance.TournamentGet(OnFirstGetTournament, action);
    }

    protected override void OnIn()
    {
        // First poll after 3 seconds; OnGetTournament chains every later one.
        CoroutineCheck = StartCoroutine(CheckTournamentStatu(3.0f));
    }

    protected override void OnOut()
    {
    }

    void Update()
    {
        // Only the minute and second parts of the remaining time are printed, so 125 seconds shows
        // "02:05" and anything of an hour or more drops its hours.
        TimeCount = GalleTec.Utilities.GetTimerInterval("GetTournamentInfo.matchtime");

        DateTime predictTime = DateTime.Now.AddSeconds(TimeCount);
        TimeSpan ts2 = predictTime.Subtract(DateTime.Now);

        TimerTime_Label.text = ts2.Minutes.ToString("00") + ":" + ts2.Seconds.ToString("00");

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape cancels only outside the tutorial, before the room is full, and while the
            // current panel has focus.
            if (!MainLobby.Instance.IsTeaching && !cancelBlock && GamePanelManager.Instance.CurrentPanel.isFocus)
            {
                CSApi.Instance.TournamentCancel(this.OnCancelTournament, null);
            }
        }
    }


    private void InitialText()
    {
        EndTournament_Label.text = GalleTec.Localization.GetString("GameMode", "pair_ok");
        GradeStage_Label.text = GalleTec.Localization.GetString("GameMode", "integral_ranklevel", GalleTec.Localization.GetString("Common", "integral_level_" + mCurrentInfo.level));
        NoticeTitel_Label.text = GalleTec.Localization.GetString("GameMode", "pair_amount");
        Cancel_Label.text = GalleTec.Localization.GetString("GameMode", "btn_pair_cancel");
    }

    IEnumerator CheckTournamentStatu(float time)
    {
        yield return new WaitForSeconds(time);
        // Each run fires a single fetch; polling continues only because OnGetTournament starts the
        // next wait.
        CSApi.Instance.TournamentGet(OnGetTournament, null);
    }

    void OnFirstGetTournament(bool issuccess, object mobj)
    {
        if (issuccess)
        {
            // The response is read back from CSApi, not from mobj, because mobj carries the action
            // instead.
            CSApi.TournamentInfo TInfo = CSApi.Instance.GetTournamentInfo();
            needPlayer = TInfo.maxParticipant;
            // Slots at or past the room size are hidden; slots below it are left as they are.
            for (int i = 0; i < player_obj.Length; i++)
            {
                if (i >= needPlayer)
                {
                    player_obj[i].SetActive(false);
                }
            }
            mCurrentInfo = TInfo;
            nowPlayer = TInfo.playerInfos.Length;

            int LeftCount = needPlayer - nowPlayer;

            NoticeCount_Label.text = nowPlayer.ToString() + " / " + needPlayer.ToString();
            UpdateTournamentPlayer(TInfo.playerInfos);
            TimeCount = TInfo.time;
            // Starts the countdown that Update displays. PlayFinishMatch later schedules a
            // separate timer, "GetTournamentInfo.time".
            GalleTec.Utilities.ScheduleTimer("GetTournamentInfo.matchtime", TInfo.time);

            InitialText();
            base.In((UnityEngine.Events.UnityAction)mobj);
        }
    }

    void OnGetTournament(bool issuccess, object mobj)
    {
        if (issuccess)
        {
            // The next poll is scheduled before the data is handled. PlayFinishMatch stops
            // CoroutineCheck, so the handle must already point at this new coroutine for polling
            // to end once the room fills. Failed responses also reschedule, so polling carries on
            // through them.
            CoroutineCheck = StartCoroutine(CheckTournamentStatu(reflashTime));
            CSApi.TournamentInfo TInfo = CSApi.Instance.GetTournamentInfo();
            mCurrentInfo = TInfo;
            nowPlayer = TInfo.playerInfos.Length;

            int LeftCount = needPlayer - nowPlayer;

            // A full room blocks cancelling from this panel.
            if (LeftCount == 0)
            {
                cancelBlock = true;
            }
            NoticeCount_Label.text = nowPlayer.ToString() + " / " + needPlayer.ToString();

            UpdateTournamentPlayer(TInfo.playerInfos);
            PlayFinishMatch();
            // The server time has run out, so the panel cancels the queue itself; this check runs
            // even when the room has just filled.
            if (TInfo.time <= 0)
            {
                CSApi.Instance.TournamentCancel(this.OnCancelTournament, null);
            }
        }
        else
        {
            CoroutineCheck = StartCoroutine(CheckTournamentStatu(reflashTime));
        }
    }

    public void UpdateTournamentPlayer(CSApi.TournamentPlayerInfo[] playerInfos)
    {
        // Slot i shows player i, and null entries leave their slot unchanged.
        for (int i = 0; i < playerInfos.Length; i++)
        {
            if (playerInfos[i] != null)
            {
                player_obj[i].GetComponent<SimplePlayerControl>().SetPlayerInfo(playerInfos[i].profileURL, playerInfos[i].country, null);
            }
        }
    }


    public void PlayFinishMatch()
    {
        // Only a full room proceeds. Otherwise nothing happens here and polling continues.
        int LeftCount = needPlayer - nowPlayer;
        if (LeftCount == 0)
        {
            StopCoroutine(CoroutineCheck);
            // SelectSport is passed as the callback of the FinishMatch animation.
            PlayAnimation("FinishMatch", SelectSport);

            // Once tutorial 800 is complete, the countdown is shortened by 5 seconds, so a server
            // time of 60 schedules 55; before that, the full 60 is used. PopPanel_Tournament shows
            // this timer in tournament mode.
            if (MainLobby.Instance.HasCompleteTutorial(800) == false)
            {
                GalleTec.Utilities.ScheduleTimer("GetTournamentInfo.time", CSApi.Instance.GetTournamentInfo().time);
            }
            else
            {
                GalleTec.Utilities.ScheduleTimer("GetTournamentInfo.time", CSApi.Instance.GetTournamentInfo().time - 5);
            }
            MainLobby.Instance.CheckTournament();
        }
    }

    public void SelectSport()
    {
        TournamentBotTimer_obj.gameObject.SetActive(false);
        SelectSport_obj.SetActive(true);
        SpriteIndex = 0;
        // Repeats a two-step slide 5 times. One icon leaves to x -800 while the other arrives at 0
        // in 0.3 s; the icon that left then jumps to 800, and ChangeSprite loads its next sport
        // while it is off screen. Each repeat calls ChangeSprite twice, first for SportIcon[0] and
        // then for SportIcon[1]. The ninth call therefore lands on SportIcon[0], which then slides
        // to the centre showing the real sport, and the tenth call changes the off-screen icon.
        CocosAction.RunAction(this.gameObject,
            CCRepeat.Create(
                CCSequence.Create(
                    new CCFiniteTimeAction[] {
                    CCSpawn.Create(
                        new CCFiniteTimeAction[] {
                            CCMoveTo.Create(SportIcon[0], 0.3f, new Vector2(-800, -25),CCCoordinate.Local),
                            CCMoveTo.Create(SportIcon[1], 0.3f, new Vector2(0, -25),CCCoordinate.Local)
                        }),
                        CCSetPosition.Create(SportIcon[0], new Vector2(800, -25),CCCoordinate.Local),
                        CCCallFunc.Create(this.gameObject, "ChangeSprite", SportIcon[0]),
                        CCSpawn.Create(
                        new CCFiniteTimeAction[] {
                            CCMoveTo.Create(SportIcon[1], 0.3f, new Vector2(-800, -25),CCCoordinate.Local),
                            CCMoveTo.Create(SportIcon[0], 0.3f, new Vector2(0, -25),CCCoordinate.Local)
                        }),
                        CCSetPosition.Create(SportIcon[1], new Vector2(800, -25),CCCoordinate.Local),
                        CCCallFunc.Create(this.gameObject, "ChangeSprite", SportIcon[1])
                        }), 5));

    }

    public void ChangeSprite(GameObject mObj)
    {
        mChoice.Play();
        SpriteIndex += 1;
        // The ninth call loads the server's chosen sport and finishes the pick. Every other call
        // loads mSportList[SpriteIndex % length]; for example, call 7 with 5 sports loads entry 2.
        if (SpriteIndex == 9)
        {
            StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(mObj.GetComponent<UITexture>(), mCurrentInfo.sportType.ToString(), null));
            mObj.GetComponent<UITexture>().MakePixelPerfect();
            PlayFinishSelectSprot();
        }
        else
        {
            StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(mObj.GetComponent<UITexture>(), mSportList[SpriteIndex % mSportList.Length], null));
            mObj.GetComponent<UITexture>().MakePixelPerfect();
        }
    }

    public void PlayFinishSelectSprot()
    {
        // A sport type that has no case below keeps this newly created clip.
        AudioClip tNowAudioclip = new AudioClip();

        switch (mCurrentInfo.sportType)
        {
            case (int)CommonDefine.Game.Soccer:
                tNowAudioclip = msoundeffect[1];
                break;
            case (int)CommonDefine.Game.IceHockey:
                tNowAudioclip = msoundeffect[2];
                break;
            case (int)CommonDefine.Game.Golf:
                tNowAudioclip = msoundeffect[4];
                break;
            case (int)CommonDefine.Game.Cricket:
                tNowAudioclip = msoundeffect[0];
                break;
            case (int)CommonDefine.Game.Baseball:
                tNowAudioclip = msoundeffect[3];
                break;
        }
        mSport.bgaAudioClip = tNowAudioclip;
        mSport.Play();

        // Switch the game state to tournament play with the server's sport; ShowTournamentReady is
        // passed as the callback of the FinishSelect animation.
        GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Tournament);
        GameData.Instance.CurrentGame = (CommonDefine.Game)mCurrentInfo.sportType;
        MainLobby.Instance.TouenamentSprotType = mCurrentInfo.sportType;
        PlayAnimation("FinishSelect", MainLobby.Instance.ShowTournamentReady);
        MainLobby.Instance.isBotButtonLock = false;


        // Status 2 is set after a sport is chosen and status 1 after a cancel, and CheckTournament
        // follows each change.
        MainLobby.Instance.TournamentStatus = 2;
        MainLobby.Instance.CheckTournament();
    }


    public void OnClickFunction(GameObject btn)
    {
        if (btn == Cancel_Btn)
        {
            // Clicks are ignored once the room is full.
            if (!cancelBlock)
            {
                CSApi.Instance.TournamentCancel(this.OnCancelTournament, null);
            }
        }
    }

    public void OnCancelTournament(bool issuccess, object mobj)
    {
        if (issuccess)
        {
            MainLobby.Instance.TournamentStatus = 1;
            MainLobby.Instance.CheckTournament();

            // Goes to the character view when the bottom bar's character button has its collider
            // disabled, and to home otherwise.
            if (!MainLobby.Instance.mBotpanel_Lobby.btn_char.GetComponent<BoxCollider>().enabled)
            {
                MainLobby.Instance.ShowChar();
            }
            else
            {
                MainLobby.Instance.ShowHome();
            }
            MainLobby.Instance.isBotButtonLock = false;
        }
    }
}
