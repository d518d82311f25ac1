/*
 * Drives the end-of-game result popup. In resets widget positions and fills every label from the
 * game system's totals through SetResultDate. OnIn then plays one chained tween that slides the
 * bars in, starts the gained-experience fade, calls SetStart to begin the score count and mission
 * toasts, and finally brings in the buttons. Update runs the two time-driven effects that the
 * tween switches on through shared flags: isStart counts mScore up toward mFinalScore, and
 * isExpAlpha drains getExp so the level bar fills up to the account's current experience. Confirm
 * closes this popup and the in-game UI, OnOut loads the end-game scene, and the ad button plays a
 * video to claim a bonus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PopPanel_Result : GamePanel 
{
    private GameBase m_gameBase;

    public GameSystemBase m_gameSystemBase;

    public UILabel Title_Label;

    public GameObject MoneyBar_obj;
    public UILabel MoneyTitle_Label;
    public UILabel MoneyBonus_Label;
    public UILabel MoneyNum_Label;

    public GameObject ExpBar_obj;
    public UILabel ExpTitle_Label;
    public UILabel ExpBonus_Label;
    public UILabel ExpNum_Label;

    public GameObject BonusBar_obj;
    public UILabel BonusTitle_Label;

    public GameObject CharaBouns_obj;
    public UILabel CharaBonus_Label;
    public GameObject EquipBouns_obj;
    public UILabel EquipBonus_Label;
    public GameObject SkillBouns_obj;
    public UILabel SkillBonus_Label;

    public GameObject TotalBonus_obj;
    public UILabel TotalBonusTitle_Label;
    public UILabel TotalBonusNum_Label;

    public GameObject TotalBar_obj;
    public UILabel TotalScoreTitle_Label;
    public UILabel TotalScoreNum_Label;

    public GameObject Confirm_btn;
    public UILabel Confirm_Label;
    public GameObject ad_Btn;
    public UILabel adTitel_Label;
    public UITexture Character_Texture;
    public GameObject MoneyBonus_obj;
    public GameObject ExpBonus_obj;
    public UILabel LVTitle_Label;
    public UILabel Lv_Label;
    public UILabel LvPersent_Label;
    public UILabel LvMaxExp_Label;
    public UILabel LvMinExp_Label;
    public UISprite Exp_Filled;

    public GameObject CharMin_obj;
    public UITexture CharMin_Texture;
    public GameObject Equip_obj;
    public ChestEquipControl mitem;

    public UIGrid mTotalbonus_Grid;
    public BGAPlayer mBga;
    public UIPlaySound mMoneyTic;

    /// <summary>
    /// SetExpAlpha sets this from the tween. While it is true, Update fades the gained-experience
    /// label and drains getExp every frame. In resets it to false.
    /// </summary>
    public bool isExpAlpha = false;
    /// <summary>
    /// SetStart sets this once the total bar has arrived, and Update clears it again when the count
    /// finishes.
    /// </summary>
    public bool isStart = false;
    /// <summary>
    /// mScore is the value shown in the total-score label each frame, and mFinalScore is the target
    /// that SetResultDate writes. In zeroes both before a new result is set.
    /// </summary>
    private int mScore = 0;
    private int mFinalScore = 0;
    public float runtime = 0;


    /// <summary>
    /// Experience needed for the account's current level, read in In. Every percentage and fill
    /// amount divides by it.
    /// </summary>
    int needexp = 0;
    /// <summary>
    /// Must be true for the Escape key to close the popup.
    /// </summary>
    bool overshow = false;
    /// <summary>
    /// Seconds elapsed in the score count. It is also the Lerp factor, and it is reset to 0 when
    /// the count ends.
    /// </summary>
    float t = 0;
    /// <summary>
    /// Gained experience not yet shown on the bar. It starts at the game's experience and falls by
    /// 180 per second, so the bar shows Exp minus getExp. For example, 90 gained experience drains
    /// in half a second.
    /// </summary>
    float getExp;
    bool donemission;

    /// <summary>
    /// Copies of the values passed to SetResultDate. CheckMissionToast reads mTotalScoreNum for the
    /// score missions.
    /// </summary>
    float mMoneyBonus;
    float mMoneyNum;
    float mExpBonus;
    float mExpNum;
    float mCharaBonus;
    float mEquipBonus;
    float mSkillBonus;
    float mTotalBonus;
    float  mTotalScoreNum;


    /// <summary>
    /// Prepares the panel before base.In shows it. The order matters: SetResultDate divides by
    /// needexp, so needexp must be read first.
    /// </summary>
    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        needexp = CSApi.Instance.GetLevelNeedExpList[AccountManager.Instance.Level];


        // Puts the bonus rows back at their start positions and collapses the total-bonus box to
        // zero scale. This lets the OnIn tween move the rows to x 608 and pop the box through 1.1
        // to 1 on every open.
        BonusBar_obj.transform.localPosition = new Vector2(0, 72);
        CharaBouns_obj.transform.localPosition = new Vector2(0, 0);
        EquipBouns_obj.transform.localPosition = new Vector2(0, -80);
        SkillBouns_obj.transform.localPosition = new Vector2(0, -160);
        TotalBonus_obj.transform.localScale = new Vector2(0, 0);
        // The gained-experience label starts 82 units lower and fully opaque. OnIn raises it to y
        // 0 while Update fades it.
        ExpNum_Label.gameObject.transform.localPosition = new Vector2(183, -82);
        ExpNum_Label.gameObject.GetComponent<AnimatedAlpha>().alpha = 1f;
        isExpAlpha = false;
        isStart = false;
        mScore = 0;
        mFinalScore = 0;
        InitialText();
        SetResultDate(m_gameSystemBase.GameMoneyBonus, m_gameSystemBase.TotalGameMoney, m_gameSystemBase.ExpBonus, m_gameSystemBase.CurrentGameExp,
        m_gameSystemBase.CharScoreBonus, m_gameSystemBase.EquipScoreBonus, m_gameSystemBase.SkillScoreBonus, m_gameSystemBase.ResultScoreBonus, (int)m_gameSystemBase.ResultScore);

        // Full-size portrait of the character selected for the current sport.
        Character_Texture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id);

        // Applies one frame's drain step right away, then rewrites the level texts with the clamp
        // at 0. This replaces the unclamped texts that SetResultDate wrote.
        if (getExp > 0)
        {
            getExp -= 180 * Time.deltaTime;
        }
        else
        {
            getExp = 0;
        }

        // The percentage truncates toward zero. With 150 of a needexp of 200 shown it reads 75%,
        // and while getExp exceeds the account's experience it reads 0%.
        LvPersent_Label.text = ((int)((AccountManager.Instance.Exp - getExp <= 0 ? 0 : AccountManager.Instance.Exp - getExp) / needexp * 100)).ToString() + "%";
        LvMinExp_Label.text = ((int)(AccountManager.Instance.Exp - getExp <= 0 ? 0 : AccountManager.Instance.Exp - getExp)).ToString();
        Exp_Filled.fillAmount = (float)(AccountManager.Instance.Exp - getExp) / needexp;

        adTitel_Label.text = GalleTec.Localization.GetString("ADMessage", "btn_result_video");

        base.In(action);
    }

    /// <summary>
    /// Runs the reveal as one CCSequence on this object, so each step waits for the previous one.
    /// The callbacks are given as method-name strings, so the compiler would not catch a rename of
    /// SetExpAlpha or SetStart.
    /// </summary>
    protected override void OnIn()
    {
        // CheckADButton also shows or hides the ad button. Its result is the confirm button's x:
        // 235 to sit beside an ad button, or 0 to be centered.
        float abtn = CheckADButton();

        mBga.Play();

        // Lays out the total-bonus grid before the tween reveals it.
        mTotalbonus_Grid.Reposition();

        // ExpNum_Label rises in the same CCSpawn that starts its fade. SetStart(true) fires after
        // the total bar lands. The 0.8 s delay matches the 0.8 s limit Update puts on the score
        // count, and then both buttons slide to y -810 together.
        CocosAction.RunAction(gameObject,
            CCSequence.Create(
                CCEaseBackOut.Create(CCMoveTo.Create(MoneyBar_obj, 0.4f, new Vector2(-292, 454), CCCoordinate.Local)),
                CCEaseBackOut.Create(CCMoveTo.Create(ExpBar_obj, 0.4f, new Vector2(-292, 267), CCCoordinate.Local)),
                CCSpawn.Create(
                    CCEaseBackOut.Create(CCMoveTo.Create(ExpNum_Label.gameObject, 0.4f, new Vector2(183, 0), CCCoordinate.Local)),
                    CCCallFunc.Create(gameObject, "SetExpAlpha")
                    ),
                CCEaseBackOut.Create(CCMoveTo.Create(BonusBar_obj, 0.4f, new Vector2(608, 72), CCCoordinate.Local)),
                CCEaseBackOut.Create(CCMoveTo.Create(CharaBouns_obj, 0.2f, new Vector2(608, 0), CCCoordinate.Local)),
                CCEaseBackOut.Create(CCMoveTo.Create(EquipBouns_obj, 0.2f, new Vector2(608, -80), CCCoordinate.Local)),
                CCEaseBackOut.Create(CCMoveTo.Create(SkillBouns_obj, 0.2f, new Vector2(608, -160), CCCoordinate.Local)),
                CCEaseBackOut.Create(CCScaleTo.Create(TotalBonus_obj, 0.2f, new Vector2(1.1f, 1.1f))),
                CCEaseBackOut.Create(CCScaleTo.Create(TotalBonus_obj, 0.2f, new Vector2(1f, 1f))),
                CCEaseBackOut.Create(CCMoveTo.Create(TotalBar_obj, 0.4f, new Vector2(7, -384), CCCoordinate.Local)),
                CCCallFunc.Create(gameObject, "SetStart", true),
                CCDelayTime.Create(0.8f),
                CCSpawn.Create(CCEaseBackOut.Create(CCMoveTo.Create(Confirm_btn, 0.4f, new Vector2(abtn, -810), CCCoordinate.Local)),
                                CCEaseBackOut.Create(CCMoveTo.Create(ad_Btn, 0.4f, new Vector2(-270, -810), CCCoordinate.Local)))
                ));
    }

    /// <summary>
    /// Fills the fixed localized captions. In calls this on every open.
    /// </summary>
    void InitialText()
    {
        Title_Label.text = GalleTec.Localization.GetString("GamePlay", "integral_result_title");
        MoneyTitle_Label.text = GalleTec.Localization.GetString("GamePlay", "get_coin");
        ExpTitle_Label.text = GalleTec.Localization.GetString("GamePlay", "get_exp");
        BonusTitle_Label.text = GalleTec.Localization.GetString("GamePlay", "get_score_plus");
        TotalBonusTitle_Label.text = GalleTec.Localization.GetString("GamePlay", "get_score_plustotle");
        TotalScoreTitle_Label.text = GalleTec.Localization.GetString("GamePlay", "score_totle");
        Confirm_Label.text = GalleTec.Localization.GetString("Common", "confirm");
    }

    /// <summary>
    /// Starts the asynchronous load of the end-game scene once the panel is taken out.
    /// </summary>
    protected override void OnOut()
    {
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.EndGame);
    }

	/// <summary>
	/// Both buttons share OnClickFunction, which tells them apart by reference. Start runs once per
	/// component, so the handlers are added only once however often the panel opens.
	/// </summary>
	void Start ()
    {
        UIEventListener.Get(Confirm_btn).onClick += OnClickFunction;
        UIEventListener.Get(ad_Btn).onClick += OnClickFunction;
	}

    /// <summary>
    /// Each frame this advances the score count, redraws the total, and runs the experience drain.
    /// </summary>
    void Update()
    {
         // The end check runs before the step below. A count that reaches its limit is therefore
         // snapped to mFinalScore within the same frame.
         if(isStart)
        {
            // The count stops after 0.8 s or once it reaches the target, whichever comes first.
            if (t > 0.8f || mScore >= mFinalScore)
            {
                isStart = false;
                mScore = mFinalScore;
                t = 0;
            }
        }

        if (isStart)
        {
            // Plays the tick sound on every frame of the count.
            mMoneyTic.Play();
            // Lerps over one second toward mFinalScore plus a tenth of it (integer division), so
            // the 0.8 s limit is hit first. With mFinalScore 1000 the target is 1100, the label
            // reaches about 880 at t 0.8, and the next frame snaps it to 1000.
            mScore = (int)Mathf.Lerp(0f, mFinalScore + (mFinalScore / 10), t);
            t += Time.deltaTime;
        }

        // Written every frame with group separators, so the label shows mScore even when no count
        // is running.
        TotalScoreNum_Label.text = mScore.ToString("N0");

        if(isExpAlpha)
        {
            // Fades the gained-experience label by one alpha unit per second.
            ExpNum_Label.gameObject.GetComponent<AnimatedAlpha>().alpha -= 1 * Time.deltaTime;

            if (getExp > 0)
            {
                getExp -= 180 * Time.deltaTime;
            }
            else
            {
                getExp = 0;
            }
            LvPersent_Label.text = ((int)((AccountManager.Instance.Exp - getExp <= 0 ? 0 : AccountManager.Instance.Exp - getExp) / needexp * 100)).ToString() + "%";
            LvMinExp_Label.text = ((int)(AccountManager.Instance.Exp - getExp <= 0 ? 0 : AccountManager.Instance.Exp - getExp)).ToString();
            Exp_Filled.fillAmount = (float)(AccountManager.Instance.Exp - getExp) / needexp;
        }

        // Escape closes the popup the same way Confirm does. It works only while this is the
        // current popup and overshow is true.
        if(Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this && overshow)
        {
            GamePanelManager.Instance.ClosePopup(this);
            GamePanelManager.Instance.ClosePopup(m_gameSystemBase.PopPanel_InGameUI);
        }
    }

    /// <summary>
    /// Called by the OnIn tween. Besides starting the count, it checks the daily missions for
    /// toasts.
    /// </summary>
    public void SetStart(bool mStart)
    {
        isStart = mStart;
        CheckMissionToast();
    }

    /// <summary>
    /// Tween callback that starts the experience fade and drain in Update.
    /// </summary>
    public void SetExpAlpha()
    {
        isExpAlpha = true;
    }

    public void SetGameBase(GameBase gameBase)
    {
        m_gameBase = gameBase;
    }

    /// <summary>
    /// Fills the result labels from raw totals and stores the values. Bonuses arrive as fractions
    /// and are shown as percentages, and a zero bonus hides its row or icon.
    /// </summary>
    public void SetResultDate(float MoneyBonus, float MoneyNum, float ExpBonus, float ExpNum,
        float CharaBouns, float EquipBonus, float SkillBonus, float TotalBonusNum, int TotalScoreNum)
    {
        // A zero character bonus hides the mini portrait. Otherwise the mini texture of the
        // character selected for the current sport is shown.
        if(CharaBouns == 0)
        {
            CharMin_obj.SetActive(false);
        }
        else
        {
            CharMin_obj.SetActive(true);
            CharMin_Texture.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id);
        }

        // Likewise, a zero equipment bonus hides the item. Otherwise the item shows the equipment
        // selected for the current sport.
        if(EquipBonus == 0)
        {
            Equip_obj.SetActive(false);
        }
        else
        {
            Equip_obj.SetActive(true);
            mitem.SetEquipInfo(CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame]);
        }


        if(SkillBonus == 0)
        {
            SkillBouns_obj.SetActive(false);
        }
        else
        {
            SkillBouns_obj.SetActive(true);
        }

        LVTitle_Label.text = "LV";
        Lv_Label.text = AccountManager.Instance.Level.ToString();
        // These level texts show experience before this game's gain (Exp minus ExpNum), unclamped
        // and untruncated. In overwrites the percentage and current-value texts right after.
        LvPersent_Label.text = ((float)(AccountManager.Instance.Exp - ExpNum) / needexp * 100).ToString() + "%";
        LvMaxExp_Label.text = needexp.ToString();
        LvMinExp_Label.text = (AccountManager.Instance.Exp - ExpNum).ToString();
        Exp_Filled.fillAmount = (float)(AccountManager.Instance.Exp - ExpNum) / needexp;

        mMoneyBonus = MoneyBonus;
        mMoneyNum = MoneyNum;
        mExpBonus = ExpBonus;
        mExpNum = ExpNum;
        // getExp starts at the full gain. Update drains it so the bar animates from the old value
        // up to Exp.
        getExp = ExpNum;
        mCharaBonus = CharaBouns;
        mEquipBonus = EquipBonus;
        mSkillBonus = SkillBonus;
        mTotalBonus = TotalBonusNum;
        mTotalScoreNum = TotalScoreNum;


        if(ExpBonus == 0)
        {
            ExpBonus_obj.gameObject.SetActive(false);
        }
        else
        {
            ExpBonus_obj.gameObject.SetActive(true);
        }

        if(MoneyBonus == 0)
        {
            MoneyBonus_obj.SetActive(false);
        }
        else
        {
            MoneyBonus_obj.SetActive(true);
        }
        
        // The money bonus is shown as a total multiplier, so 0.5 becomes x150%.
        MoneyBonus_Label.text = "x" + (100f + (MoneyBonus * 100f)).ToString() + "%";
        MoneyNum_Label.text = GalleTec.Utilities.LoadString(MoneyNum);

        ExpBonus_Label.text = "+" + GalleTec.Utilities.LoadString(ExpBonus * 100) + "%";
        ExpNum_Label.text = "+" + GalleTec.Utilities.LoadString(ExpNum);

        // Fractions become percent texts, so 0.5 shows as 50%.
        CharaBonus_Label.text = (CharaBouns * 100).ToString() + "%";
        EquipBonus_Label.text = (EquipBonus * 100).ToString() + "%";
        SkillBonus_Label.text = (SkillBonus * 100).ToString() + "%";

        TotalBonusNum_Label.text = (TotalBonusNum * 100).ToString() + "%";
        // Set last. This is the target the Update count runs to.
        mFinalScore = TotalScoreNum;
    }

    /// <summary>
    /// Confirm closes this popup and then the in-game UI popup. The ad button starts a video ad
    /// with OnShowVideoAd as its callback.
    /// </summary>
    public void OnClickFunction(GameObject btn)
    {
        if(btn == Confirm_btn)
        {
            GamePanelManager.Instance.ClosePopup(this);
            GamePanelManager.Instance.ClosePopup(m_gameSystemBase.PopPanel_InGameUI);
        }
        else if (btn == ad_Btn)
        {
            GalleTec.ADAPI.ShowVideoAd("", OnShowVideoAd, null);
        }
    }
    /// <summary>
    /// Only a successful video claims the bonus for ad ID 10, the same ID that CheckADButton
    /// checks. A failed video does nothing.
    /// </summary>
    void OnShowVideoAd(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            CSApi.Instance.CallAdvertismentBonus(10, OnCallAdvertismentBonus, null);
        }
    }
    /// <summary>
    /// On success, shows the system message after half a second. It also re-runs CheckADButton, so
    /// the ad button's visibility and count are redrawn and the confirm button is repositioned.
    /// </summary>
    void OnCallAdvertismentBonus(bool isSuccess, object userData)
    {
        if(isSuccess)
        {
            string title = GalleTec.Localization.GetString("Common", "system");
            string content = GalleTec.Localization.GetString("ADMessage", "ad_watch_ok");

            StartCoroutine(Delay(0.5f, () =>
            {
                GamePanelManager.Instance.PlayMessage(title, content);
            }));
            Confirm_btn.transform.localPosition = new Vector2(CheckADButton(), -810);
        }
    }
    /// <summary>
    /// Runs action after sec seconds. Because it is a coroutine on this component, it stops if the
    /// object is deactivated before then.
    /// </summary>
    IEnumerator Delay(float sec, UnityEngine.Events.UnityAction action)
    {
        yield return new WaitForSeconds(sec);
        action();
    }
    /// <summary>
    /// The ad button shows only when ad info exists, its ID is 10, and TodayBonusCount is below
    /// GetBonusCount. The returned x depends only on the first two conditions, so with the daily
    /// limit reached the confirm button still sits at 235 while the ad button is hidden.
    /// </summary>
    float CheckADButton()
    {
        CSApi.ADInfo info = CSApi.Instance.GetADInfo();
        float x = info != null && info.ADID == 10 ? 235 : 0;
        ad_Btn.SetActive(
            info != null &&
            info.ADID == 10 &&
            info.TodayBonusCount < info.GetBonusCount);
        if (ad_Btn.activeSelf && info != null)
        {
            // Shows the daily use count, such as 2 / 5, in the child named Count_Label.
            ad_Btn.transform.Find("Count_Label").GetComponent<UILabel>().text = info.TodayBonusCount + " / " + info.GetBonusCount;
        }
        return x;
    }

    /// <summary>
    /// Scans daily tasks, then achievements, and toasts each unreceived entry that matches the
    /// current sport and needs exactly one more point, such as complete_Point 5 with reach_Point 4.
    /// The score missions 43 to 45 instead toast when this game's total score is strictly above
    /// complete_Point.
    /// </summary>
    void CheckMissionToast()
    {
        foreach (CSApi.Task _task in CSApi.Instance.GetDailyTaskInfo().mTask)
        {
            switch (_task.missionID)
            {
                case 5:
                case 24:
                    // Here the game value is compared as the int 0, while the other cases compare
                    // named sports.
                    if ((int)GameData.Instance.CurrentGame == 0 && _task.isReceive == 0
                        && (_task.complete_Point - _task.reach_Point) == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, _task.missionID);
                    }
                    break;
                case 6:
                case 25:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.Bowling && _task.isReceive == 0
                        && (_task.complete_Point - _task.reach_Point) == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, _task.missionID);
                    }
                    break;
                case 7:
                case 27:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.Archery && _task.isReceive == 0
                        && (_task.complete_Point - _task.reach_Point) == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, _task.missionID);
                    }
                    break;
                case 8:
                case 26:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.Baseball && _task.isReceive == 0 
                        && (_task.complete_Point - _task.reach_Point) == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, _task.missionID);
                    }
                    break;
                case 43:
                case 44:
                case 45:
                    // Score missions compare the stored total score and ignore reach_Point.
                    if (mTotalScoreNum > _task.complete_Point && _task.isReceive == 0)
                    {
                        ToastManager.Instance().ToastMessageMission(1, _task.missionID);
                    }
                    break;
            }
        }

        foreach (CSApi.Task _task in CSApi.Instance.GetDailyTaskInfo().mAchievement)
        {
            switch (_task.missionID)
            {
                case 5:
                case 24:
                    if ((int)GameData.Instance.CurrentGame == 0 && _task.isReceive == 0 
                        && (_task.complete_Point - _task.reach_Point) == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, _task.missionID);
                    }
                    break;
                case 6:
                case 25:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.Bowling && _task.isReceive == 0
                        && (_task.complete_Point - _task.reach_Point) == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, _task.missionID);
                    }
                    break;
                case 7:
                case 26:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.Archery && _task.isReceive == 0
                        && (_task.complete_Point - _task.reach_Point) == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, _task.missionID);
                    }
                    break;
                case 8:
                case 27:
                    if (GameData.Instance.CurrentGame == CommonDefine.Game.Baseball && _task.isReceive == 0 
                        && (_task.complete_Point - _task.reach_Point) == 1)
                    {
                        ToastManager.Instance().ToastMessageMission(1, _task.missionID);
                    }
                    break;
                case 43:
                case 44:
                case 45:
                    if (mTotalScoreNum > _task.complete_Point && _task.isReceive == 0)
                    {
                        ToastManager.Instance().ToastMessageMission(1, _task.missionID);
                    }
                    break;
            }
        }

        // Called only after both lists have been read.
        CSApi.Instance.DailyTasksInfo();
    }
}
