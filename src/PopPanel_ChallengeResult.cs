/*
 * Shows the end-of-match results for a challenge, comparing the local player's score with the
 * opponent's stored score. It then reveals the winner, coin and experience gains, challenge-coin
 * progress toward a 10-coin chest, and the buttons through one timed animation. The owner must
 * call SetGameSystemBase before In, because In and InitialText read the score, bonuses and gains
 * from it. OnIn queues a single action sequence, so SetRollNum, CheckWin, SetExpAlpha,
 * SetPkCollect and CheckShowChest always fire in that order. Flags set along the way gate input:
 * overshow enables Escape and canclick enables Confirm. Closing loads the EndGame scene.
 */
using System.Collections;
using System.Collections.Generic;
using GalleTec;
using UnityEngine;

public class PopPanel_ChallengeResult : GamePanel
{
    public GameObject ad_Btn;
    public UILabel adTitle_Label;
    public GameObject Confirm_Btn;
    public UILabel Confirm_Label;
    public GameObject Facebook_Btn;
    public UILabel Facebook_Label;
    public GameObject Reward_Btn;
    public UILabel Reward_Label;
    public UILabel ResultTitle_Label;
    public ChallengeResultControl myControl;
    public ChallengeResultControl EnemyControl;
    public GameObject MoneyBar_obj;
    public UILabel MoneyBarTitle_Label;
    public GameObject MoneyBonus_obj;
    public UILabel MoneyBonus_Label;
    public UILabel MoneyGain_Label;
    public GameObject ExpBar_obj;
    public UILabel ExpBarTitle_Label;
    public GameObject ExpBonus_obj;
    public UILabel ExpBonus_Label;
    public UILabel Lv_Label;
    public UILabel LvTitle_Label;
    public UISprite Exp_Filled;
    public UILabel ExpPresent_Label;
    public UILabel MaxExp_Label;
    public UILabel NowExp_Label;
    public UILabel GainExp_Label;
    public UILabel PKCoinTitle_Label;
    public UILabel CollectRate_Label;
    public UILabel CollectMax_Label;
    public UILabel GainPk_Label;
    public GameObject PkCollect_obj;
    public UILabel ChestTip_Label;
    public BGAPlayer mBga_Player;
    public UIPlaySound msound;
    public UIPlaySound msoundwin;
    public ChallengeGameCountControl mgameCountControl;

    /// <summary>
    /// Copied from the result and the challenge info in In. CheckWin, SetPkCollect and
    /// CheckMissionToast compare them, so they must be set before the sequence reaches those
    /// callbacks.
    /// </summary>
    public int myScore;
    public int enemyScore;
    /// <summary>
    /// While true, Update fades the gained-exp label and redraws the bar every frame. SetExpAlpha
    /// turns it on partway through the intro, and In turns it off.
    /// </summary>
    public bool isExpAlpha;

    private GameBase m_gameBase;
    private GameSystemBase m_gameSystemBase;
    /// <summary>
    /// Set only in CheckWin, and only when myScore is strictly higher. It is read by the win
    /// missions in CheckMissionToast, which runs later in the same sequence.
    /// </summary>
    private bool iswin;
    /// <summary>
    /// Experience not yet drawn on the bar. The shown value is Exp minus this amount, and it counts
    /// down at 180 per second until it reaches zero.
    /// </summary>
    private float getExp;
    /// <summary>
    /// Experience needed for the current level, looked up in In. Every bar percentage and fill
    /// amount divides by it.
    /// </summary>
    private int needexp;
    /// <summary>
    /// Escape closes the popup only once this is true, which SetPkCollect sets near the end of the
    /// intro.
    /// </summary>
    private bool overshow;
    /// <summary>
    /// Confirm is ignored until the interstitial ad check started at the end of OnIn calls back and
    /// sets this.
    /// </summary>
    private bool canclick = false;

    // Use this for initialization
    void Start()
    {
        // All four buttons share one handler, which tells them apart by the GameObject passed in.
        UIEventListener.Get(Confirm_Btn).onClick += OnClickFunction;
        UIEventListener.Get(Facebook_Btn).onClick += OnClickFunction;
        UIEventListener.Get(Reward_Btn).onClick += OnClickFunction;
        UIEventListener.Get(ad_Btn).onClick += OnClickFunction;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Only the topmost popup reacts, so Escape does not close this panel while another
            // popup sits over it.
            if (GamePanelManager.Instance.CurrentPopPanel == this)
            {
                if(overshow)
                GamePanelManager.Instance.ClosePopup(this);
            }
        }

        if (isExpAlpha)
        {
            // Fades the "+exp" label by one full alpha unit per second.
            GainExp_Label.gameObject.GetComponent<AnimatedAlpha>().alpha -= 1 * Time.deltaTime;

            if (getExp > 0)
            {
                // Counts down so the bar fills toward the real total. Example: Exp 450, needexp
                // 1000 and getExp 90 draw 36%; after half a second getExp reaches 0 and the bar
                // reads 45%.
                getExp -= 180 * Time.deltaTime;
            }
            else
            {
                getExp = 0;
            }
            // The float getExp makes the ratio floating point, and the result is then cut to a
            // whole percent.
            this.ExpPresent_Label.text = ((int)((AccountManager.Instance.Exp - getExp) / needexp * 100)).ToString() + "%";
            this.NowExp_Label.text = ((int)(AccountManager.Instance.Exp - getExp)).ToString();
            this.Exp_Filled.fillAmount = (AccountManager.Instance.Exp - getExp) / needexp;
        }
    }

    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        // Resets the input gates and the win state, since the same panel instance can be shown
        // again for a later match.
        canclick = false;
        iswin = false;
        overshow = false;
        mBga_Player.Play();
        this.ChestTip_Label.text = Localization.GetString("GameMode", "challenge_boxget");
        // The table is indexed by the player's current level. InitialText below and every bar
        // update divide by this value.
        this.needexp = CSApi.Instance.GetLevelNeedExpList[AccountManager.Instance.Level];
        this.mgameCountControl.SetGameCount(AccountManager.Instance.ChallengeGameCount);
        this.CollectRate_Label.text = AccountManager.Instance.ChallengeGameCount.ToString();

        this.isExpAlpha = false;
        // Must run after needexp is set, because it divides by it.
        InitialText();
        myControl.SetInfo(
            CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id,
            m_gameSystemBase.ResultScore,
            m_gameSystemBase.ResultScoreBonus,
            CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame],
            AccountManager.Instance.ProfileUrl,
            AccountManager.Instance.Country,
            AccountManager.Instance.Name);

        // The opponent's equipment arrives as separate quality and sprite fields, so a temporary
        // Equipment is built for the result control. The opponent is given no score bonus.
        CSApi.Equipment mE = new CSApi.Equipment();
        mE.quality = CSApi.Instance.GetGetChallengeInfo().equipQuality;
        mE.spriteID = CSApi.Instance.GetGetChallengeInfo().equipSpriteID;
        mE.sportType = (int)GameData.Instance.CurrentGame;
        EnemyControl.SetInfo(
            CSApi.Instance.GetGetChallengeInfo().charID,
            CSApi.Instance.GetGetChallengeInfo().score,
            0.0f,
            mE,
            CSApi.Instance.GetGetChallengeInfo().profileURL,
            CSApi.Instance.GetGetChallengeInfo().country,
            CSApi.Instance.GetGetChallengeInfo().name);
        // Stays hidden until SetPkCollect decides whether the player earned challenge coins.
        this.GainPk_Label.gameObject.SetActive(false);

        myScore = (int)m_gameSystemBase.ResultScore;
        enemyScore = CSApi.Instance.GetGetChallengeInfo().score;

        // Performs the same countdown step and bar redraw as Update, so the bar already shows the
        // offset value before the first frame.
        if (getExp > 0)
        {
            getExp -= 180 * Time.deltaTime;
        }
        else
        {
            getExp = 0;
        }
        this.ExpPresent_Label.text = ((int)((AccountManager.Instance.Exp - getExp) / needexp * 100)).ToString() + "%";
        this.NowExp_Label.text = ((int)(AccountManager.Instance.Exp - getExp)).ToString();
        this.Exp_Filled.fillAmount = (AccountManager.Instance.Exp - getExp) / needexp;

        this.adTitle_Label.text = Localization.GetString("ADMessage", "btn_result_video");

        // Called last, after every label and both controls are filled.
        base.In(action);
    }

    protected override void OnIn()
    {
        // Computed before the sequence, because Confirm's target x depends on whether the ad
        // button takes the left slot.
        float needADWidth = CheckADButton();
        // Steps inside a CCSpawn run together. The rest run one after another, so each named
        // callback fires in the listed order with the given delays between them.
        CocosAction.RunAction(gameObject, CCSequence.Create (
            CCSpawn.Create (
                CCEaseBackOut.Create(CCMoveTo.Create (myControl.gameObject, 0.4f, new Vector2(0, 397))),
                CCEaseBackOut.Create(CCMoveTo.Create (EnemyControl.gameObject, 0.4f, new Vector2(0,-5)))
            ),
            CCCallFunc.Create(gameObject, "SetRollNum"),
            CCDelayTime.Create(1.0f),
            CCCallFunc.Create(gameObject, "CheckWin"),
            CCDelayTime.Create(0.3f),
            CCEaseBackOut.Create(CCMoveTo.Create (MoneyBar_obj, 0.4f, new Vector2(-290,-327))),
            CCEaseBackOut.Create(CCMoveTo.Create (ExpBar_obj, 0.4f, new Vector2(-290,-528))),
            CCSpawn.Create(
                CCEaseBackOut.Create(CCMoveTo.Create (GainExp_Label.gameObject, 0.4f, new Vector2(183,0))),
                CCCallFunc.Create(gameObject, "SetExpAlpha")
            ),
            CCEaseBackOut.Create(CCMoveTo.Create (PkCollect_obj, 0.4f, new Vector2(0,0))),
            CCCallFunc.Create(gameObject, "SetPkCollect"),
            CCDelayTime.Create(0.3f),
            CCCallFunc.Create(gameObject, "CheckShowChest"),
            CCDelayTime.Create(0.2f),
            CCSpawn.Create(
                CCEaseBackOut.Create(CCMoveTo.Create (Facebook_Btn, 0.2f, new Vector2(-260,-810))),
                CCEaseBackOut.Create(CCMoveTo.Create (Confirm_Btn, 0.2f, new Vector2(needADWidth,-810))),
                CCEaseBackOut.Create(CCMoveTo.Create (Reward_Btn, 0.2f, new Vector2(0,0))),
                CCEaseBackOut.Create(CCMoveTo.Create (ad_Btn, 0.2f, new Vector2(-288,-810)))
            ),
            CCCallFunc.Create(()=>{ShowIntersitialAd();})
        ));
    }

    /// <summary>
    /// The character textures are released before the scene change.
    /// </summary>
    protected override void OnOut()
    {
        myControl.mCharTexture.mainTexture = null;
        EnemyControl.mCharTexture.mainTexture = null;

        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.EndGame);
    }

    /// <summary>
    /// Returns Confirm's x position: 292 when the ad type is 10, otherwise 0. The ad button shows
    /// only while today's count is below the limit, with a label such as "2 / 5". The width stays
    /// 292 even after the limit hides the button.
    /// </summary>
    float CheckADButton()
    {
        CSApi.ADInfo adInfo = CSApi.Instance.GetADInfo();
        float width = 0f;
        if(adInfo != null && adInfo.ADID == 10)
        width = 292f; 
        ad_Btn.SetActive(adInfo != null && adInfo.ADID == 10 && adInfo.TodayBonusCount < adInfo.GetBonusCount);
        if(ad_Btn.activeSelf && adInfo != null)
        ad_Btn.transform.Find("Count_Label").GetComponent<UILabel>().text = adInfo.TodayBonusCount + " / " + adInfo.GetBonusCount;
        
        return width;
    }

    void ShowIntersitialAd()
    {
        // Runs the ad check with type 1. Its callback is the only place that enables Confirm.
        GamePanelManager.Instance.CheckAD(1, new UnityEngine.Events.UnityAction[] { () =>{canclick = true;} });
    }

    /// <summary>
    /// Fills the static labels and the bar's starting values. needexp and m_gameSystemBase must
    /// already be set.
    /// </summary>
    public void InitialText()
    {
        ResultTitle_Label.text = Localization.GetString("GamePlay", "challenge_result_title");
        MoneyBarTitle_Label.text = Localization.GetString("GamePlay", "get_coin");

        if (m_gameSystemBase.GameMoneyBonus != 0)
        {
            MoneyBonus_obj.SetActive(true);
            // A bonus of 0.5 reads "x150%", computed as 100 plus 0.5 times 100.
            MoneyBonus_Label.text = "x" + (100 + m_gameSystemBase.GameMoneyBonus * 100).ToString() + "%";
        }
        else
        {
            MoneyBonus_obj.SetActive(false);
        }
        MoneyGain_Label.text = m_gameSystemBase.TotalGameMoney.ToString();

        ExpBarTitle_Label.text = Localization.GetString("GamePlay", "get_exp");

        if (m_gameSystemBase.ExpBonus != 0)
        {
            ExpBonus_obj.SetActive(true);
            // Shown as an added percentage, whereas the money bonus shows the total multiplier.
            ExpBonus_Label.text = "+" + Utilities.LoadString(m_gameSystemBase.ExpBonus * 100, string.Empty) + "%";
        }
        else
        {
            ExpBonus_obj.SetActive(false);
        }

        Lv_Label.text = AccountManager.Instance.Level.ToString();
        LvTitle_Label.text = "LV";

        // Draws the bar without the countdown offset. In redraws it right afterwards with getExp
        // applied.
        Exp_Filled.fillAmount = AccountManager.Instance.Exp / needexp;
        ExpPresent_Label.text = (AccountManager.Instance.Exp / needexp * 100).ToString() + "%";
        MaxExp_Label.text = needexp.ToString();
        NowExp_Label.text = AccountManager.Instance.Exp.ToString();
        GainExp_Label.text = "+" + m_gameSystemBase.CurrentGameExp;

        PKCoinTitle_Label.text = Localization.GetString("GamePlay", "challenge_result_pkcoin");
        // The chest needs 10 challenge coins, matching the cap in SetPkCollect and the threshold
        // in CheckShowChest.
        CollectMax_Label.text = "/ 10";
        CollectRate_Label.text = AccountManager.Instance.ChallengeGameCount.ToString();

        Confirm_Label.text = Localization.GetString("Common", "confirm");
        Reward_Label.text = Localization.GetString("Share", "share_reward_title");
        Facebook_Label.text = Localization.GetString("Share", "btn_share");
    }

    /// <summary>
    /// Starts both score counters together. CheckWin follows one second later in the sequence.
    /// </summary>
    public void SetRollNum()
    {
        myControl.SetRollStart();
        EnemyControl.SetRollStart();
    }

    /// <summary>
    /// Passes codes to CheckWinLose: 1 for the winner, 2 for the loser, and 3 for both on a tie. A
    /// tie leaves iswin false.
    /// </summary>
    public void CheckWin()
    {
        if (myScore > enemyScore)
        {
            myControl.CheckWinLose(1);
            EnemyControl.CheckWinLose(2);
            // Tutorial 700 is completed on the player's first challenge win.
            if (!MainLobby.Instance.HasCompleteTutorial(700))
            {
                MainLobby.Instance.CompleteTutorial(new string[] { "700" });
            }
            msoundwin.Play();
            iswin = true;
        }
        else if(myScore < enemyScore)
        {
            myControl.CheckWinLose(2);
            EnemyControl.CheckWinLose(1);
            msound.Play();
            // IsTip is set on a loss or a tie, never on a win.
            AccountManager.Instance.IsTip = true;
        }
        else
        {
            myControl.CheckWinLose(3);
            EnemyControl.CheckWinLose(3);
            AccountManager.Instance.IsTip = true;
        }
    }

    public void SetExpAlpha()
    {
        isExpAlpha = true;
    }

    /// <summary>
    /// Only a win adds coins, and the shown total is capped at 10. Example: count 8 with PKCount 4
    /// exceeds 10, so the label reads "+2" and the total 10. Count 3 with PKCount 4 reads "+4" and
    /// 7.
    /// </summary>
    public void SetPkCollect()
    {
        if (myScore > enemyScore)
        {
            this.GainPk_Label.gameObject.SetActive(true);

            if(AccountManager.Instance.ChallengeGameCount + AccountManager.Instance.PKCount > 10)
            {
                GainPk_Label.text = "+" + (10 - AccountManager.Instance.ChallengeGameCount).ToString();
                CollectRate_Label.text = "10";
                mgameCountControl.SetGameCount(10);
            }
            else
            {
                GainPk_Label.text = "+" + AccountManager.Instance.PKCount.ToString();
                mgameCountControl.SetGameCount(AccountManager.Instance.ChallengeGameCount + AccountManager.Instance.PKCount);
                CollectRate_Label.text = (AccountManager.Instance.ChallengeGameCount + AccountManager.Instance.PKCount).ToString();
            }
        }
        else
        {
            this.GainPk_Label.gameObject.SetActive(false);
            mgameCountControl.SetGameCount(AccountManager.Instance.ChallengeGameCount);
            CollectRate_Label.text = AccountManager.Instance.ChallengeGameCount.ToString();
        }
        // From this point Escape can close the popup.
        overshow = true;
    }

    public void CheckShowChest()
    {
        // The chest animation depends on the sum alone, not on the match result.
        if(AccountManager.Instance.ChallengeGameCount + AccountManager.Instance.PKCount >= 10)
        {
            PkCollect_obj.GetComponent<Animation>().Play("ChallengechestShow");
        }
        // Mission toasts are checked here, after the result and the coins have been shown.
        CheckMissionToast();
    }

    public void SetGameBase(GameBase gameBase)
    {
        m_gameBase = gameBase;
    }

    public void SetGameSystemBase(GameSystemBase gameSystemBase)
    {
        m_gameSystemBase = gameSystemBase;
    }

    /// <summary>
    /// Confirm closes the popup only through the ad check of type 7, which runs the close action as
    /// its callback. A click on the ad button starts a video ad.
    /// </summary>
    public void OnClickFunction(GameObject btn)
    {
        if (btn == Confirm_Btn && canclick)
        {
            UnityEngine.Events.UnityAction mAction = () =>
            {
                GamePanelManager.Instance.ClosePopup(this); };
            GamePanelManager.Instance.CheckAD(7, new UnityEngine.Events.UnityAction[] { mAction });
        }
        else if(btn == ad_Btn){

            // After a successful view, OnCallAdvertismentBonus handles the result of claiming
            // bonus type 10.
            GalleTec.ADAPI.ShowVideoAd(string.Empty,onShowVideoAd);
        }
    }

    void onShowVideoAd(bool isSuccess,object userData){
        if(isSuccess)
        {
            CSApi.Instance.CallAdvertismentBonus(10,OnCallAdvertismentBonus);
        }
    }

    void OnCallAdvertismentBonus(bool isSuccess, object userData)
    {
        if(isSuccess)
        {
            string title = Localization.GetString("Common","system");
            string content =  Localization.GetString("ADMessage","ad_watch_ok");
            // The confirmation message appears half a second later.
            StartCoroutine(Delay(0.5f,()=>{
                GamePanelManager.Instance.PlayMessage(title,content,null);
            }));
            // CheckADButton is rerun to refresh the count label, hide the ad button once the daily
            // limit is reached, and move Confirm to the matching x.
            Confirm_Btn.transform.localPosition = new Vector2(CheckADButton(),-810f);
            
        }
    }

    /// <summary>
    /// Coroutine that waits the given seconds of scaled time and then invokes the action once.
    /// </summary>
    IEnumerator Delay(float sec,UnityEngine.Events.UnityAction action)
    {
        yield return new WaitForSeconds(sec);
        action();
    }

    /// <summary>
    /// Walks the daily tasks, then the achievements, and toasts each unreceived mission whose
    /// complete_Point minus reach_Point is exactly 1. Win missions also need iswin, and sport
    /// missions need the current game to match. Score missions instead need myScore above
    /// complete_Point. DailyTasksInfo is called after both lists.
    /// </summary>
    void CheckMissionToast()
    {
        foreach (CSApi.Task t in CSApi.Instance.GetDailyTaskInfo().mTask)
        {
            switch (t.missionID)
            {
                // win game
                case 40:
                case 41:
                case 42:
                    // Example: an unreceived win mission with complete_Point 5 and reach_Point 4
                    // is toasted only if this match was won.
                    if (iswin == true && t.isReceive == 0 && t.complete_Point - t.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                // pk
                case 18:
                case 19:
                case 20:
                case 3:
                    if (t.isReceive == 0 && t.complete_Point - t.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                case 24:
                case 5:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.BasketBall && t.isReceive == 0 && t.complete_Point - t.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                //bowling
                case 25:
                case 6:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.Bowling && t.isReceive == 0 && t.complete_Point - t.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                //archery
                case 27:
                case 7:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.Archery && t.isReceive == 0 && t.complete_Point - t.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                //baseball
                case 26:
                case 8:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.Baseball && t.isReceive == 0 && t.complete_Point - t.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                // score
                case 43:
                case 44:
                case 45:
                    // Compares the match score itself with complete_Point; reach_Point is not
                    // checked here.
                    if (myScore > t.complete_Point && t.isReceive == 0)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                case 4:
                    break;
                default:
                    break;
            }
        }

        // Achievements use the same groups, except that 26 goes with archery and 27 with baseball
        // here.
        foreach (CSApi.Task t in CSApi.Instance.GetDailyTaskInfo().mAchievement)
        {
            switch (t.missionID)
            {
                // win game
                case 40:
                case 41:
                case 42:
                    if (iswin == true && t.isReceive == 0 && t.complete_Point - t.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                // pk
                case 18:
                case 19:
                case 20:
                case 3:
                    if (t.isReceive == 0 && t.complete_Point - t.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                case 24:
                case 5:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.BasketBall && t.isReceive == 0 && t.complete_Point - t.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                //bowling
                case 25:
                case 6:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.Bowling && t.isReceive == 0 && t.complete_Point - t.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                //archery
                case 26:
                case 7:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.Archery && t.isReceive == 0 && t.complete_Point - t.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                //baseball
                case 27:
                case 8:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.Baseball && t.isReceive == 0 && t.complete_Point - t.reach_Point == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                // score
                case 43:
                case 44:
                case 45:
                    if (myScore > t.complete_Point && t.isReceive == 0)
                    {
                        ToastManager.Instance().ToastMessageMission(1, t.missionID);
                    }
                    break;
                case 4:
                    break;
                default:
                    break;
            }
        }
        // Called once, after both lists have been checked.
        CSApi.Instance.DailyTasksInfo();
    }
}
