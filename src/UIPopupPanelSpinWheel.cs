/*
 * Runs the end-of-game reward wheel popup: it asks the server for a set of wheel slots, spins to
 * the slot the server picks, and turns the chosen reward into a score, coin, experience or fever
 * bonus when the game is finished. A spin starts from OnButtonPressed (or from a successful ad or
 * Facebook invite) and goes through Spin, OnGainGiftRouletteReward, DoSpin, PlayGetAnimation and
 * AnimationFinished, which shows the result through SetInfo. isSpinning, the colliders array and
 * the hasInvited, hasShared and hasShowedAD flags are shared by all these paths and decide which
 * buttons react. Sharing goes through GenerateImage and then Facebook or Twitter, and ends in
 * OnBoastToFriend, which updates the share reward.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GalleTec;
using CheerySportsCommon;

public class UIPopupPanelSpinWheel : UIPopupPanel
{
    private GameBase m_gameBase;
    public SpinWheel spinWheel;
    public Transform[] item_Transforms;
    public Transform[] info_Transforms;
    public Transform info_Transform;
    public UILabel n_SpinCost_Label;
    public UILabel p_SpinCost_Label;
    public UILabel refreshCost_Label;
    public UILabel gameMoney_Label;
    public UILabel gameCash_Label;
    public GameObject coin_Sprite;
    public UILabel refresh_Label;
    public UILabel ad_Label;
    public UILabel share_Label;
    public UILabel confirm_Label;
    public UILabel tipDis_Label;
    public UILabel info_Label;
    public UILabel again_Label;
    public UILabel rewardAmount_Label;
    public UISprite reward_Sprite;

    public GameObject btn_Spin;
    public GameObject btn_Again;
    public GameObject btn_Refresh;
    public GameObject confirmReward_Obj;
    public GameObject btn_Confirm;
    public GameObject btn_Share;
    public GameObject btn_Share_info;
    public UIPopupPanelShareReward uiPopupPanelShareReward;
    public GameObject btn_Invite;
    public GameObject normal_SpinButton;
    public GameObject pressed_SpinButton;
    public GameObject btn_Close;
    public GameObject btn_AD;
    public GameObject coinScore_Obj;
    public GameObject exp_Obj;
    public BoxCollider[] colliders;
    public Animation[] light_Animations;

    /// <summary>
    /// Indexed by the int value of RewardType, so its order must match the enum (Score, Exp, Coin,
    /// Item); each entry is also the exact child name that SetItems and SetInfo look for under an
    /// item transform.
    /// </summary>
    private string[] itemsName = new string[] { "Score", "EXP", "Coin", "Fever" };
    private List<RewardInfo> m_listItem = new List<RewardInfo>();
    /// <summary>
    /// Wheel slot transform picked in OnGainGiftRouletteReward; PlayGetAnimation pulses its scale
    /// once the wheel stops.
    /// </summary>
    private Transform currentItem;
    public RewardInfo currentReward;

    /// <summary>
    /// True until the first spin of a popup visit; the first spin is not charged and later spins
    /// show SpinWheelCost. Reset sets it back.
    /// </summary>
    private bool isFree = true;
    private bool hasInvited;
    private bool hasShared;
    /// <summary>
    /// Set after a rewarded ad has led to a spin, so SetCollider keeps the ad button off for the
    /// rest of the visit.
    /// </summary>
    private bool hasShowedAD = false;
    private bool m_HasAd;

    public GameObject ShareBtnRect;
    public GameObject FbShare;
    public GameObject TwShare;
    /// <summary>
    /// Set once the player has accepted the spin-again confirmation, so later paid spins in the
    /// same visit skip that popup; OnIn clears it.
    /// </summary>
    private bool hasShowedMessage = false;

    /// <summary>
    /// True from the server request in Spin until AnimationFinished or a failed server reply; most
    /// button branches ignore input while it is set.
    /// </summary>
    public bool isSpinning;
    public bool isShareRectShow = false;

    /// <summary>
    /// Chooses the share target when the generated image arrives in OnGenerateImage: 1 means
    /// Facebook, any other value means Twitter.
    /// </summary>
    public int nowClickBtn;

    /// <summary>
    /// Escape only claims the reward when input is not being blocked, the first collider is enabled
    /// (so nothing is busy) and the popup manager is at level 2. ClaimPrice(true) then applies any
    /// won bonus or simply finishes the game.
    /// </summary>
    protected override void OnUpdate()
    {
        if (!UIPopupPanelManager.IsActiveInputDefence)
        {
            if (colliders[0].enabled && Input.GetKeyDown(KeyCode.Escape))
            {
                if (UIPopupPanelManager.CurrentLevel == 2)
                {
                    Utilities.DebugLog("UIPopupPanelManager.CurrentLevel =" + UIPopupPanelManager.CurrentLevel);
                    ClaimPrice(true);
                }
            }
        }
        // Refreshed every frame, so balance changes made elsewhere, such as in the cash shop, show
        // here without an explicit update.
        gameMoney_Label.text = AccountManager.Instance.GameMoney.ToString("N0");
        gameCash_Label.text = AccountManager.Instance.Cash.ToString("N0");
    }

    /// <summary>
    /// Every button routes through the single OnButtonPressed handler, which tells them apart by
    /// the GameObject it receives.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(btn_Spin).onPress += OnButtonPressed;
        UIEventListener.Get(btn_Refresh).onPress += OnButtonPressed;
        UIEventListener.Get(btn_Confirm).onPress += OnButtonPressed;
        UIEventListener.Get(btn_Close).onPress += OnButtonPressed;
        UIEventListener.Get(btn_Share).onPress += OnButtonPressed;
        UIEventListener.Get(btn_Share_info).onPress += OnButtonPressed;
        UIEventListener.Get(btn_AD).onPress += OnButtonPressed;
        UIEventListener.Get(FbShare).onPress += OnButtonPressed;
        UIEventListener.Get(TwShare).onPress += OnButtonPressed;
        UIEventListener.Get(btn_Again).onPress += OnButtonPressed;
        UIEventListener.Get(btn_Invite).onPress += OnButtonPressed;
        Reset();
    }

    /// <summary>
    /// The Twitter events are static, so the handlers are subscribed only while the panel is
    /// enabled; this keeps a disabled panel from reacting to posts.
    /// </summary>
    void OnEnable()
    {
        TwitterSNSAgent.OnMessagePosted += OnTwitterMessagePosted;
        TwitterSNSAgent.OnFailedToPostMessage += OnTwitterFailedToPostMessage;
    }

    void OnDisable()
    {
        TwitterSNSAgent.OnMessagePosted -= OnTwitterMessagePosted;
        TwitterSNSAgent.OnFailedToPostMessage -= OnTwitterFailedToPostMessage;
    }

    /// <summary>
    /// Read by OnIn (to grey the ad button) and by SetCollider (to keep its collider off); call
    /// this before the popup opens.
    /// </summary>
    public void SetAd(bool hasAd)
    {
        m_HasAd = hasAd;
    }

    /// <summary>
    /// Shows the share reward that is current for the account. A cash-bonus gift gets the blue tint
    /// and the second icon; any other gift gets the pink tint and the default icon.
    /// </summary>
    private void SetReward()
    {
        Color pink = new Color(145f / 255f, 1f, 113f / 255f, 1f);
        Color blue = new Color(88f / 255f, 1f, 242f / 255f, 1f);

        AccountManager.ShareReward reward = AccountManager.Instance.GetShareReward(AccountManager.Instance.CurrentShareReward);
        rewardAmount_Label.color = reward.giftID == (int)CheerySportsCommon.eGiftItemID.eGiftItemID_CashBonus ? blue : pink;
        rewardAmount_Label.text = reward.amount.ToString("N0");
        reward_Sprite.spriteName = reward.giftID == (int)CheerySportsCommon.eGiftItemID.eGiftItemID_CashBonus ? "share_reward_icon2" : "share_reward_icon";
    }

    /// <summary>
    /// Puts the panel back to its idle state: all wheel slots hidden, info card collapsed to zero
    /// scale, wheel rotation zeroed, and the free-spin, invite, share and ad flags cleared. It runs
    /// on Awake, OnIn and OnOut.
    /// </summary>
    private void Reset()
    {
        hasShowedAD = false;
        isFree = true;
        currentReward = null;
        for (int i = 0; i < item_Transforms.Length; i++)
        {
            item_Transforms[i].gameObject.SetActive(false);
        }
        hasInvited = false;
        hasShared = false;
        normal_SpinButton.SetActive(true);
        pressed_SpinButton.SetActive(false);
        // A zero x and y scale keeps the card hidden even after it is activated again;
        // InfoAnimation grows it from 0 to 1.
        info_Transform.localScale = new Vector3(0, 0, 1);
        info_Transform.gameObject.SetActive(false);
        spinWheel.gameObject.GetComponent<Transform>().eulerAngles = Vector3.zero;
    }

    /// <summary>
    /// Besides setting localized texts, this swaps the buttons: before a successful invite only the
    /// invite button shows, and after it the share and share-info buttons replace it. The share
    /// label text is only set in the invite state.
    /// </summary>
    private void LanguageCheck()
    {
        refresh_Label.text = Localization.GetString("SpinWheel", "btn_refresh");
        ad_Label.text = Localization.GetString("SpinWheel", "btn_ad");

        if (hasInvited)
        {
            btn_Share.SetActive(true);
            btn_Share_info.SetActive(true);
            btn_Invite.SetActive(false);
        }
        else
        {
            share_Label.text = Localization.GetString("SpinWheel", "btn_invite");
            btn_Share.SetActive(false);
            btn_Share_info.SetActive(false);
            btn_Invite.SetActive(true);
        }

        confirm_Label.text = Localization.GetString("SpinWheel", "btn_confirm");
        tipDis_Label.text = Localization.GetString("SpinWheel", "tipdisc");
        again_Label.text = Localization.GetString("SpinWheel", "spin_again");
    }

    public void SetGameBase(GameBase gameBase)
    {
        m_gameBase = gameBase;
    }

    /// <summary>
    /// The free layout hides the coin icon and moves and enlarges the text; the paid layout shows
    /// the coin and the cost from AccountManager. Both labels get the same text.
    /// </summary>
    private void UpdatePrice()
    {
        if (isFree)
        {
            coin_Sprite.SetActive(false);
            n_SpinCost_Label.transform.localPosition = new Vector3(0, -30, 0);
            n_SpinCost_Label.fontSize = 55;
            p_SpinCost_Label.text = Localization.GetString("SpinWheel", "free");
            n_SpinCost_Label.text = Localization.GetString("SpinWheel", "free");
        }
        else
        {
            coin_Sprite.SetActive(true);
            n_SpinCost_Label.transform.localPosition = new Vector3(30, -31, 0);
            n_SpinCost_Label.fontSize = 50;
            p_SpinCost_Label.text = AccountManager.Instance.SpinWheelCost.ToString("N0");
            n_SpinCost_Label.text = AccountManager.Instance.SpinWheelCost.ToString("N0");
        }
    }

    /// <summary>
    /// Reset must run before LanguageCheck, because LanguageCheck reads hasInvited, which Reset
    /// clears. RefreshItem only sends the request; the wheel slots are filled later, when
    /// OnRenewGiftRouletteReward runs.
    /// </summary>
    protected override void OnIn(bool isFirstCall)
    {
        hasShowedMessage = false;
        btn_Share.SetActive(!AccountManager.Instance.IsCensorship);
        Utilities.DebugLog("UIPopupPanelManager.CurrentLevel =" + UIPopupPanelManager.CurrentLevel);

        isShareRectShow = false;
        // SetShareBtnRect also flips isShareRectShow after starting the scale action.
        SetShareBtnRect(isShareRectShow);
        Utilities.DebugLog("UIPopupPanelManager.nowPanel =" + UIPopupPanelManager.nowPanel);
        Reset();
        LanguageCheck();
        PlayLight(false);
        RefreshItem();
        PlayTutorial_SpinWheel();
        Utilities.DebugLog("m_HasAd =" + m_HasAd);
        // Only greys the ad button; SetCollider is what actually keeps its collider off while
        // m_HasAd is false.
        if (!m_HasAd)
        {
            SetAllColor(btn_AD.transform, Color.gray);
        }
        SetCollider(true);
        SetReward();
    }

    /// <summary>
    /// Shows the result tutorial once per account when the popup closes and stops the background
    /// audio.
    /// </summary>
    protected override void OnOut()
    {
        Reset();
        PlayTutorial_Result();
        AudioManager.Instance.StopBGA();
    }

    /// <summary>
    /// Focus coming back, for example after a message box or the shop closes, turns input back on.
    /// The spin button returns to its idle sprite only when no spin is running.
    /// </summary>
    protected override void OnFocus()
    {
        SetCollider(true);
        if (!isSpinning)
        {
            normal_SpinButton.SetActive(true);
            pressed_SpinButton.SetActive(false);
        }
    }

    /// <summary>
    /// The type must be a real reward: None is -1 and has no entry in itemsName.
    /// </summary>
    private string GetItemName(RewardType type)
    {
        return itemsName[(int)type];
    }

    /// <summary>
    /// Builds the result card for the won reward and then grows it in with InfoAnimation. Among
    /// info_Transforms only the child named after the reward type stays active, and its icon and
    /// number sprites are named "Turntable_" plus the type name (and "_" plus the amount). The
    /// Score/Coin and Exp cases fill before-and-after comparison panels.
    /// </summary>
    private void SetInfo(RewardInfo info)
    {
        // Starts at zero scale so the animation at the end grows the card from nothing.
        info_Transform.localScale = new Vector3(0, 0, 1);
        info_Transform.gameObject.SetActive(true);

        foreach (Transform trans in info_Transforms)
        {
            if (trans.name != GetItemName(info.type))
            {
                trans.gameObject.SetActive(false);
                continue;
            }

            trans.gameObject.SetActive(true);
            UISprite sprite = trans.FindChild("Icon").gameObject.GetComponent<UISprite>();
            UISprite spriteNumber = null;

            // Not every type has a Number child, so the number sprite is only set when one exists.
            if (trans.FindChild("Number") != null)
            {
                spriteNumber = trans.FindChild("Number").gameObject.GetComponent<UISprite>();
            }

            sprite.spriteName = "Turntable_" + trans.name;

            if (spriteNumber != null)
            {
                spriteNumber.spriteName = "Turntable_" + trans.name + "_" + info.amount;
            }
        }

        switch (info.type)
        {
            default:
                break;
            case RewardType.Score:
            case RewardType.Coin:
                coinScore_Obj.SetActive(true);
                exp_Obj.SetActive(false);
                string hurryprefix = info.type == RewardType.Score ? "score_" : "coin_";
                info_Label.text = Localization.GetString("SpinWheel", hurryprefix + info.amount.ToString());

                Transform left = coinScore_Obj.transform.FindChild("Left");
                Transform right = coinScore_Obj.transform.FindChild("Right");

                UISprite icon_left = left.FindChild("Icon").gameObject.GetComponent<UISprite>();
                UISprite icon_right = right.FindChild("Icon").gameObject.GetComponent<UISprite>();
                UILabel number_left = left.FindChild("Number_Label").gameObject.GetComponent<UILabel>();
                UILabel number_right = right.FindChild("Number_Label").gameObject.GetComponent<UILabel>();

                icon_left.spriteName = info.type == RewardType.Score ? "final_flag-icon" : "HOME_COIN_ICON";
                icon_right.spriteName = info.type == RewardType.Score ? "final_flag-icon" : "HOME_COIN_ICON";

                icon_left.MakePixelPerfect();
                icon_right.MakePixelPerfect();

                // The amount is a percentage bonus: an amount of 20 gives a ratio of 1.2, so a
                // last score of 1000 shows as 1,000 on the left and 1,200 on the right.
                float ratio = 1f + (1f * info.amount / 100f);
                // Score compares against the last game score and Coin against the game system's
                // total money; both are truncated to int and formatted with thousands separators.
                number_left.text = info.type == RewardType.Score ? Convert.ToInt32(GameData.Instance.LastGameScore).ToString("N0") : Convert.ToInt32(m_gameBase.m_gameSystemBase.TotalGameMoney).ToString("N0");
                number_right.text = info.type == RewardType.Score ? Convert.ToInt32(GameData.Instance.LastGameScore * ratio).ToString("N0") : Convert.ToInt32(m_gameBase.m_gameSystemBase.TotalGameMoney * ratio).ToString("N0");
                break;
            case RewardType.Item:
                coinScore_Obj.SetActive(false);
                exp_Obj.SetActive(false);
                string str3 = "fever_";
                info_Label.text = Localization.GetString("SpinWheel", str3 + info.amount.ToString());
                break;
            case RewardType.Exp:
                coinScore_Obj.SetActive(false);
                exp_Obj.SetActive(true);
                string itemConent = "exp_";
                info_Label.text = Localization.GetString("SpinWheel", itemConent + info.amount.ToString());

                Transform left_exp = exp_Obj.transform.FindChild("Left");
                Transform right_exp = exp_Obj.transform.FindChild("Right");

                UILabel level_left_exp = left_exp.FindChild("Level_Label").gameObject.GetComponent<UILabel>();
                UILabel level_right_exp = right_exp.FindChild("Level_Label").gameObject.GetComponent<UILabel>();
                UILabel percentage_left_exp = left_exp.FindChild("Exp_Label").gameObject.GetComponent<UILabel>();
                UILabel percentage_right_exp = right_exp.FindChild("Exp_Label").gameObject.GetComponent<UILabel>();
                UISprite sprite_left_exp = left_exp.FindChild("Exp_Sprite").gameObject.GetComponent<UISprite>();
                UISprite sprite_right_exp = right_exp.FindChild("Exp_Sprite").gameObject.GetComponent<UISprite>();

                float ratio_exp = 1f + (1f * info.amount / 100f);
                // The left side shows experience without the bonus, the right side with it. If the
                // sum reaches Level × one_level_exp, the shown level goes up by one and that
                // amount is taken off. Example with Level 3, one_level_exp 100, Exp 250,
                // LastGameExp 80: 330 ≥ 300, so the left side shows level 4 and 30 / 400, filled
                // to 0.075 and labelled 7.50%.
                float lastExpExp = AccountManager.Instance.Exp + GameData.Instance.LastGameExp;
                // Only one level-up is modelled; any experience beyond the next threshold still
                // sits in the fill ratio.
                bool islevelUp_l = lastExpExp >= AccountManager.Instance.Level * CommonDefine.one_level_exp ? true : false;
                int oldlevel_l = AccountManager.Instance.Level;

                if (islevelUp_l)
                {
                    oldlevel_l += 1;
                    lastExpExp -= AccountManager.Instance.Level * CommonDefine.one_level_exp;
                }

                sprite_left_exp.fillAmount = lastExpExp / (oldlevel_l * CommonDefine.one_level_exp);
                level_left_exp.text = oldlevel_l.ToString();
                percentage_left_exp.text = ((lastExpExp / (oldlevel_l * CommonDefine.one_level_exp)) * 100f).ToString("N2") + "%";

                // Only the game's experience is scaled, not the account's stored Exp. With the
                // numbers above and an amount of 20: 250 + 80 × 1.2 = 346, level 4, 46 / 400 =
                // 11.50%.
                float lastRatioExp = AccountManager.Instance.Exp + GameData.Instance.LastGameExp * ratio_exp;
                bool islevelUp_r = lastRatioExp >= AccountManager.Instance.Level * CommonDefine.one_level_exp ? true : false;
                int oldlevel_r = AccountManager.Instance.Level;

                if (islevelUp_r)
                {
                    oldlevel_r += 1;
                    lastRatioExp -= AccountManager.Instance.Level * CommonDefine.one_level_exp;
                }

                sprite_right_exp.fillAmount = lastRatioExp / (oldlevel_r * CommonDefine.one_level_exp);
                level_right_exp.text = oldlevel_r.ToString();
                percentage_right_exp.text = ((lastRatioExp / (oldlevel_r * CommonDefine.one_level_exp)) * 100f).ToString("N2") + "%";

                break;

        }

        InfoAnimation(0, 1);
    }

    /// <summary>
    /// Tweens the info card's scale from 'from' to 'to' over 0.25 seconds with a back-out ease.
    /// Colliders are off during the tween and come back through EnableColliderIfIdle only when no
    /// spin is running. The sequence calls SetCollider, ScaleAnimation and EnableColliderIfIdle by
    /// name string, so renaming those methods breaks it.
    /// </summary>
    private void InfoAnimation(float from, float to)
    {
        CocosAction.RunAction(gameObject, CCSequence.Create(
            CCCallFunc.Create(gameObject, "SetCollider", "False"),
            CCEaseBackOut.Create((CCActionInterval)CCActionTween.Create(0.25f, gameObject, "ScaleAnimation", info_Transform, from, to)),
            CCCallFunc.Create(gameObject, "EnableColliderIfIdle", "True"))
            );
    }

    /// <summary>
    /// The value arrives as the string "True" from the action sequence and is handed to
    /// SetCollider, which parses it.
    /// </summary>
    private void EnableColliderIfIdle(System.Object value)
    {
        if (!isSpinning)
        {
            SetCollider(value);
        }
    }

    /// <summary>
    /// Fills the wheel from m_listItem: slot i shows only the child whose name matches the reward
    /// type, and the slot's own GameObject is renamed to the reward's server id.
    /// OnGainGiftRouletteReward finds the winning slot by that name. m_listItem must not have more
    /// entries than item_Transforms.
    /// </summary>
    private void SetItems()
    {
        UpdatePrice();
        gameMoney_Label.text = AccountManager.Instance.GameMoney.ToString("N0");
        gameCash_Label.text = AccountManager.Instance.Cash.ToString("N0");

        // items_name[i] stays null for a slot with no child matching its type.
        string[] items_name = new string[m_listItem.Count];
        for (int i = 0; i < m_listItem.Count; i++)
        {
            item_Transforms[i].gameObject.SetActive(true);
            foreach (Transform trans in item_Transforms[i])
            {
                if (trans.name != GetItemName(m_listItem[i].type))
                {
                    trans.gameObject.SetActive(false);
                    continue;
                }

                trans.gameObject.SetActive(true);
                // The renamed slot name is the key that ties wheel slots to server item ids, in
                // OnGainGiftRouletteReward and in spinWheel.DoSpin.
                item_Transforms[i].name = m_listItem[i].name;
                items_name[i] = item_Transforms[i].name;
                UISprite sprite = trans.FindChild("Icon").gameObject.GetComponent<UISprite>();
                UISprite spriteNumber = null;

                if (trans.FindChild("Number") != null)
                {
                    spriteNumber = trans.FindChild("Number").gameObject.GetComponent<UISprite>();
                }

                sprite.spriteName = "Turntable_" + trans.name;

                if (spriteNumber != null)
                {
                    spriteNumber.spriteName = "Turntable_" + trans.name + "_" + (m_listItem[i]).amount;
                }
            }
        }

        // spinWheel gets the ids in slot order, so an index string given to DoSpin can be matched
        // to a slot.
        spinWheel.PopulateItem(items_name);
    }

    /// <summary>
    /// Runs the wheel animation as a coroutine with 5f and the winning item id; OnFinishedSpin is
    /// the only continuation.
    /// </summary>
    private void DoSpin(string index)
    {
        StartCoroutine(spinWheel.DoSpin(5f, index, () =>
        {
            OnFinishedSpin();
        }));
    }

    /// <summary>
    /// Asks the server for a spin result. The type argument comes from the caller: 0 for the normal
    /// or paid spin button, 2 after a successful Facebook invite, 3 after a rewarded ad. The wheel
    /// only starts turning when the reply arrives.
    /// </summary>
    private void Spin(int type)
    {
        // Collapses an open result card so it is not left over the wheel during the new spin.
        if (info_Transform.localScale.x >= 1)
        {
            info_Transform.localScale = new Vector3(0, 0, 1);
        }
        normal_SpinButton.SetActive(false);
        pressed_SpinButton.SetActive(true);
        // Colliders stay off until AnimationFinished. On server failure they are restored at once;
        // CSApi shows the error.
        SetCollider(false);
        isSpinning = true;
        CSApi.Instance.GainGiftRouletteReward(type, GameData.Instance.GameToken, OnGainGiftRouletteReward);
    }

    /// <summary>
    /// Shows the spin-wheel tutorial only when the account has not completed it, and marks it
    /// completed at once, so it appears a single time.
    /// </summary>
    private void PlayTutorial_SpinWheel()
    {
        if (!AccountManager.Instance.HasCompletedTutorial((int)CommonDefine.TutorialID.SpinWheel))
        {
            string content = Localization.GetString("Tutorial", ((int)CommonDefine.TutorialContentID.SpinWheel).ToString(), new object[] { AccountManager.Instance.Name });
            Tutorial t = new Tutorial(transform, content, Vector2.zero, Vector2.zero);
            Dictionary<int, Tutorial> tutorial = new Dictionary<int, Tutorial>();
            tutorial.Add(0, t);
            TutorialManagerCles.Instance().SetTutorial(tutorial);
            TutorialManagerCles.Instance().ShowTutorial(true);
            AccountManager.Instance.UpdateTutorial((int)CommonDefine.TutorialID.SpinWheel);
        }
    }

    /// <summary>
    /// Same once-only pattern as the spin-wheel tutorial, using the result tutorial id and text.
    /// </summary>
    private void PlayTutorial_Result()
    {
        if (!AccountManager.Instance.HasCompletedTutorial((int)CommonDefine.TutorialID.SpinWheelResult))
        {
            string content = Localization.GetString("Tutorial", ((int)CommonDefine.TutorialContentID.SpinWheelResult).ToString(), new object[] { AccountManager.Instance.Name });
            Tutorial t = new Tutorial(transform, content, Vector2.zero, Vector2.zero);
            Dictionary<int, Tutorial> tutorial = new Dictionary<int, Tutorial>();
            tutorial.Add(0, t);
            TutorialManagerCles.Instance().SetTutorial(tutorial);
            TutorialManagerCles.Instance().ShowTutorial(true);
            AccountManager.Instance.UpdateTutorial((int)CommonDefine.TutorialID.SpinWheelResult);
        }
    }

    /// <summary>
    /// OnShowAd receives the outcome; the caller has already disabled the ad button's collider.
    /// </summary>
    private void ShowAd()
    {
        ADAPI.ShowVideoAd("YOUR_ADMOB_VIDEO_AD_UNIT_ID", OnShowAd);
    }

    /// <summary>
    /// A watched ad grants a spin and greys the ad button; hasShowedAD then keeps its collider off.
    /// If the ad fails, only the ad collider is turned back on, so it can be tried again.
    /// </summary>
    private void OnShowAd(bool isSuccess, System.Object userData)
    {
        if (isSuccess)
        {
            Spin(3);
            hasShowedAD = true;
            SetAllColor(btn_AD.transform, Color.gray);
        }
        else
        {
            btn_AD.GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// The wheel has stopped on the server-chosen slot; the pulse animation follows.
    /// </summary>
    private void OnFinishedSpin()
    {
        PlayGetAnimation();
    }

    /// <summary>
    /// Colliders stay off until OnFacebookRequest either grants a spin or shows the error popup
    /// whose close turns them back on.
    /// </summary>
    private void FacebookRequest()
    {
        SetCollider(false);
        FBAPI.AppRequest(new FBAPI.FBAppRequestContent()
        {
            message = Localization.GetString("SpinWheel", "share_fb_stamina"),
            title = Localization.GetString("Common", "game_name")
        }, OnFacebookRequest);
    }

    /// <summary>
    /// The invite counts only when at least one recipient id came back. Then the invite state is
    /// stored, the buttons switch to share mode, a spin is granted, and any open result card is
    /// closed. A cancelled or empty request shows a generic error.
    /// </summary>
    private void OnFacebookRequest(bool isSuccess, System.Object userData)
    {
        if (isSuccess)
        {
            FBAPI.FBAppRequestInfo info = FBAPI.GetFBAppRequestInfo();
            // A successful call with no chosen friends is treated the same as a failure.
            if (info.toIDs != null && info.toIDs.Length > 0)
            {
                hasInvited = true;
                LanguageCheck();
                Spin(2);
                InfoAnimation(1, 0);
            }
            else
            {
                MessageBoxManager.Instance.PlayOkPopup(Localization.GetString("Message", "common_error"), () =>
                {
                    SetCollider(true);
                });
            }
        }
        else
        {
            MessageBoxManager.Instance.PlayOkPopup(Localization.GetString("Message", "common_error"), () =>
            {
                SetCollider(true);
            });
        }
    }

    /// <summary>
    /// Asks the server for a share image for the current game and character; the reply goes to
    /// OnGenerateImage, which picks the network from nowClickBtn.
    /// </summary>
    private void GenerateImage()
    {
        CSApi.Instance.ChooseSocialWallpaper(AccountManager.Instance.UID, AccountManager.Instance.TOKEN, GameData.Instance.CurrentGame,
            GameCharacterManager.Instance.GetCurrentGameCharacter().CharacterID,
            eSocialWallpaperType.eSocialWallpaperType_LuckyReward, OnGenerateImage);
    }

    /// <summary>
    /// A failed request returns silently, leaving the colliders turned off by the share button
    /// handler. On success the image url from the reply is passed to the chosen share method, and
    /// the share reward display is refreshed.
    /// </summary>
    private void OnGenerateImage(bool isSuccess, int errorCode, string responseData)
    {
        if (!isSuccess)
        {
            return;
        }

        Dictionary<string, object> data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
        string url = Convert.ToString(data["a96"]);

        if (nowClickBtn == 1)
        {
            FacebookShare(url);
        }
        else
        {
            TwitterShare(url);
        }

        SetReward();
    }

    /// <summary>
    /// The localized reward text key is built from a type prefix plus the amount, as SetInfo does
    /// for the info label, for example "coin_" with amount 20 giving "coin_20". currentReward must
    /// be set, which only happens after a spin.
    /// </summary>
    private void FacebookShare(string url)
    {
        string itemName = string.Empty;
        switch (currentReward.type)
        {
            case RewardType.Score:
                itemName = "score_";
                break;
            case RewardType.Coin:
                itemName = "coin_";
                break;
            case RewardType.Exp:
                itemName = "exp_";
                break;
            case RewardType.Item:
                itemName = "fever_";
                break;
            default:
                break;
        }

        string itemContent = Localization.GetString("SpinWheel", itemName + currentReward.amount.ToString());

        string description = Localization.GetString("SpinWheel", "share_fb_roulette", new object[] { AccountManager.Instance.Name, itemContent });

        FBAPI.FeedContent content = new FBAPI.FeedContent();
        content.link = new System.Uri("http://www.download.example/LTS/DownloadV1");
        content.linkName = Localization.GetString("Share", "share_fb_roulette_title", new object[] { AccountManager.Instance.Name });
        content.picture = new System.Uri(url);
        content.linkDescription = description;

        // The post is made inside the login callback, so it also works when the session is not yet
        // logged in.
        FacebookManager.Instance().FacebookLogin(() =>
        {
            FBAPI.FeedShare(content, OnFacebookShare);
        });
    }

    /// <summary>
    /// Uses the same key building as FacebookShare; the result comes back through the static
    /// Twitter events subscribed in OnEnable.
    /// </summary>
    private void TwitterShare(string url)
    {
        string itemName = string.Empty;
        switch (currentReward.type)
        {
            case RewardType.Score:
                itemName = "score_";
                break;
            case RewardType.Coin:
                itemName = "coin_";
                break;
            case RewardType.Exp:
                itemName = "exp_";
                break;
            case RewardType.Item:
                itemName = "fever_";
                break;
            default:
                break;
        }

        string itemContent = Localization.GetString("SpinWheel", itemName + currentReward.amount.ToString());

        string description = Localization.GetString("SpinWheel", "share_twitter_roulette", new object[] { AccountManager.Instance.Name, itemContent });
        TwitterSNS.Instance().PostMessage(description, url);
    }

    /// <summary>
    /// A successful Facebook post is reported to the server through BoastToFriend. A cancelled post
    /// does nothing, so colliders stay off; only a real failure shows the error popup whose close
    /// turns them back on.
    /// </summary>
    private void OnFacebookShare(bool isSuccess, System.Object userData = null)
    {
        FBAPI.FeedInfo info = FBAPI.GetFeedInfo();
        if (isSuccess)
        {
            CSApi.Instance.BoastToFriend(string.Empty, OnBoastToFriend);
        }
        else
        {
            if (!info.isCancelled)
            {
                MessageBoxManager.Instance.PlayOkPopup(Localization.GetString("Message", "common_error"), () =>
                {
                    SetCollider(true);
                });
            }
        }
    }

    /// <summary>
    /// Twitter success takes the same server path as Facebook success.
    /// </summary>
    private void OnTwitterMessagePosted()
    {
        CSApi.Instance.BoastToFriend(string.Empty, OnBoastToFriend);
    }

    /// <summary>
    /// On success the server reply gives new gift-point and pet-experience values, which are
    /// stored, and the share reward is moved on. The share button is then greyed and hasShared is
    /// set, so SetCollider keeps it disabled for the rest of the visit.
    /// </summary>
    private void OnBoastToFriend(bool isSuccess, int errorCode, string responseData)
    {
        if (!isSuccess)
        {
            return;
        }

        Dictionary<string, object> data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
        int GiftPoint = Convert.ToInt32(data["b17"]);
        int PetExp = Convert.ToInt32(data["b16"]);

        AccountManager.Instance.UpdateShareReward();
        AccountManager.Instance.SetGiftPoint(GiftPoint);
        SocialPetInfoManager.Instance.SetSocialPetExp(PetExp);

        // Greying only changes the look; the collider line and the hasShared flag are what block
        // more presses.
        SetAllColor(btn_Share.transform, Color.gray);
        btn_Share.GetComponent<BoxCollider>().enabled = false;
        hasShared = true;
        SetCollider(true);
        SetReward();
    }

    /// <summary>
    /// Only logs the error and shows a popup; colliders are not changed here.
    /// </summary>
    private void OnTwitterFailedToPostMessage(string error)
    {
        Utilities.DebugLog(error);
        MessageBoxManager.Instance.PlayOkPopup(Localization.GetString("Message", "common_error"), null);
    }

    /// <summary>
    /// Scales the winning slot from 1 to 2 and back over two 0.25-second eased steps, then calls
    /// AnimationFinished by name.
    /// </summary>
    private void PlayGetAnimation()
    {
        CocosAction.RunAction(gameObject, CCSequence.Create(
            CCEaseBackOut.Create((CCActionInterval)CCActionTween.Create(0.25f, gameObject, "ScaleAnimation", currentItem, 1, 2)),
            CCEaseBackOut.Create((CCActionInterval)CCActionTween.Create(0.25f, gameObject, "ScaleAnimation", currentItem, 2, 1)),
            CCCallFunc.Create(gameObject, "AnimationFinished", "Finished Animation")
            ));
    }

    /// <summary>
    /// Ends a spin: idle button, idle lights, input back on, result card shown. isSpinning is
    /// cleared last, after SetInfo has started InfoAnimation.
    /// </summary>
    private void AnimationFinished(string arg)
    {
        normal_SpinButton.SetActive(true);
        pressed_SpinButton.SetActive(false);
        PlayLight(false);
        SetCollider(true);
        // currentReward must be set here; it holds whatever the last server reply matched.
        SetInfo(currentReward);
        isSpinning = false;
    }

    /// <summary>
    /// Called by the tween with the current value at index 0 and the target transform at index 1; x
    /// and y get the value and z stays 1.
    /// </summary>
    private void ScaleAnimation(System.Object[] paras)
    {
        float value = Utilities.LoadFloat(paras[0]);
        Transform item = (Transform)paras[1];
        item.localScale = new Vector3(value, value, 1);
    }

    /// <summary>
    /// Both branches play a state on every light: "SpinLight_On" while spinning, "SpinLight_Idle"
    /// otherwise.
    /// </summary>
    private void PlayLight(bool isOn)
    {
        if (isOn)
        {
            for (int i = 0; i < light_Animations.Length; i++)
            {
                light_Animations[i].Play("SpinLight_On");
            }
        }
        else
        {
            for (int i = 0; i < light_Animations.Length; i++)
            {
                light_Animations[i].Play("SpinLight_Idle");
            }
        }
    }

    #region Spin Wheel API

    /// <summary>
    /// Asks the server for a new set of wheel rewards. It is used on OnIn and when the refresh
    /// popup is confirmed.
    /// </summary>
    private void RefreshItem()
    {
        CSApi.Instance.RenewGiftRouletteReward(GameData.Instance.GameToken, OnRenewGiftRouletteReward);
    }

    /// <summary>
    /// On failure nothing changes. On success the cash balance from the reply is stored and shown.
    /// The reward list is rebuilt only when the reply has a gift list; otherwise the earlier list
    /// is kept. Then the wheel is redrawn.
    /// </summary>
    private void OnRenewGiftRouletteReward(bool isSuccess, int errorCode, string responseData)
    {
        if (!isSuccess)
        {
            return;
        }

        Dictionary<string, object> data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
        int remainCash = Convert.ToInt32(data["a75"]);
        AccountManager.Instance.SetCash(remainCash);
        gameCash_Label.text = AccountManager.Instance.Cash.ToString("N0");

        // Clearing happens only inside this branch, so a reply without the list leaves the wheel
        // as it was.
        if (data.ContainsKey("x07"))
        {
            m_listItem.Clear();
            List<object> gifts = (List<object>)data["x07"];
            for (int i = 0; i < gifts.Count; i++)
            {
                Dictionary<string, object> gift = (Dictionary<string, object>)gifts[i];
                int item_id = Convert.ToInt32(gift["b34"]);
                int item_type = Convert.ToInt32(gift["b77"]);
                int item_amount = Convert.ToInt32(gift["a57"]);

                RewardType type = RewardType.None;
                // Server gift types map to reward types; any unlisted type stays None, and
                // GetItemName cannot index None.
                switch ((eGiftItemID)item_type)
                {
                    default:
                        break;
                    case eGiftItemID.eGiftItemID_ScoreBonus:
                        type = RewardType.Score;
                        break;
                    case eGiftItemID.eGiftItemID_ExperienceBonus:
                        type = RewardType.Exp;
                        break;
                    case eGiftItemID.eGiftItemID_GameMoneyBonus:
                        type = RewardType.Coin;
                        break;
                    case eGiftItemID.eGiftItemID_GiftRoulette_BuffBundle:
                        type = RewardType.Item;
                        break;
                }

                RewardInfo rInfo = new RewardInfo();
                // The server id is stored as a string because wheel slots are matched to rewards
                // by GameObject name.
                rInfo.name = item_id.ToString();
                rInfo.type = type;
                rInfo.amount = item_amount;
                m_listItem.Add(rInfo);
            }
        }

        // A new wheel hides any confirm-reward display from the earlier set.
        confirmReward_Obj.SetActive(false);

        SetItems();
    }

    private void OnGainGiftRouletteReward(bool isSuccess, int errorCode, string responseData)
    {
        // The spin button, lights and colliders return to idle; CSApi has shown the error.
        if (!isSuccess)
        {
            isSpinning = false;
            normal_SpinButton.SetActive(true);
            pressed_SpinButton.SetActive(false);
            PlayLight(false);
            SetCollider(true);
            return;
        }

        // The money balance comes from the reply and replaces the local value before the wheel
        // turns.
        Dictionary<string, object> data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
        int remainGameMoney = Convert.ToInt32(data["a74"]);
        int itemId = Convert.ToInt32(data["b32"]);

        AccountManager.Instance.SetGameMoney(remainGameMoney, false);
        gameMoney_Label.text = AccountManager.Instance.GameMoney.ToString("N0");

        // Every slot is checked and the last one whose name equals the id wins. If none matches,
        // currentItem keeps its earlier value.
        for (int i = 0; i < item_Transforms.Length; i++)
        {
            if (item_Transforms[i].name == itemId.ToString())
            {
                currentItem = item_Transforms[i];
            }
        }

        // Same last-match rule for the reward data. After Reset, a missing match leaves
        // currentReward null.
        for (int i = 0; i < m_listItem.Count; i++)
        {
            if (m_listItem[i].name == itemId.ToString())
            {
                currentReward = m_listItem[i];
            }
        }

        // The wheel is told which item id to stop on; the server, not the animation, decides the
        // result.
        DoSpin(itemId.ToString());
    }
    #endregion;

    /// <summary>
    /// Takes an object because it is also called by name from action sequences with the strings
    /// "True" and "False"; Utilities.LoadBool turns either form into a bool. Disabling turns
    /// everything off. Enabling then keeps the ad, invite and share buttons off when they have
    /// already been used or are not available.
    /// </summary>
    private void SetCollider(System.Object value)
    {
        bool v = Utilities.LoadBool(value);
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = v;

            // With an ad available the ad collider ends enabled only while no ad has been shown;
            // the second assignment decides the result. Without an ad it stays off.
            if (colliders[i] == btn_AD.GetComponent<BoxCollider>() && v)
            {
                if (m_HasAd)
                {
                    colliders[i].enabled = m_HasAd;
                    colliders[i].enabled = !hasShowedAD;
                }
                else
                {
                    colliders[i].enabled = false;
                }
                Utilities.DebugLog("\tcolliders[i].enabled =" + colliders[i].enabled);
            }

            // Once an invite has worked, the invite button stays off.
            if (colliders[i] == btn_Invite.GetComponent<BoxCollider>() && v)
            {
                if (hasInvited)
                {
                    colliders[i].enabled = false;
                }
            }

            // Once a share has been rewarded, the share button stays off.
            if (colliders[i] == btn_Share.GetComponent<BoxCollider>() && v)
            {
                if (hasShared)
                {
                    colliders[i].enabled = false;
                }
                else
                {
                    colliders[i].enabled = v;
                }
            }
        }
    }

    /// <summary>
    /// Recursively tints every descendant of go. A child with a UISprite is tinted as a sprite, a
    /// child with only a UILabel as a label. go itself is not tinted.
    /// </summary>
    private void SetAllColor(Transform go, Color mcolor)
    {
        foreach (Transform child in go)
        {
            if (child.gameObject.GetComponent<UISprite>() != null)
            {
                child.gameObject.GetComponent<UISprite>().color = mcolor;
            }
            else if (child.gameObject.GetComponent<UILabel>() != null)
            {
                child.gameObject.GetComponent<UILabel>().color = mcolor;
            }

            SetAllColor(child, mcolor);
        }
    }

    /// <summary>
    /// Turns the won reward into game bonuses and closes the popup. Score, Coin and Exp pass 1 +
    /// amount / 100 into their own slot of SetBonus (score, coin, exp order) and finish the game.
    /// Item runs the final fever instead of finishing. With no reward, only the Escape path
    /// (shouldLeave true) finishes and leaves; Confirm does nothing.
    /// </summary>
    private void ClaimPrice(bool shouldLeave)
    {
        if (currentReward != null && currentReward.type != RewardType.None)
        {
            switch (currentReward.type)
            {
                case RewardType.Score:
                    // An amount of 50 gives 1.5.
                    float scoreRatio = 1f + (1f * currentReward.amount / 100f);
                    m_gameBase.SetBonus(scoreRatio, 1f, 1f);
                    m_gameBase.FinishGame();
                    Out();
                    break;
                case RewardType.Coin:
                    float coinRatio = 1f + (1f * currentReward.amount / 100f);
                    m_gameBase.SetBonus(1f, coinRatio, 1f);
                    m_gameBase.FinishGame();
                    Out();
                    break;
                case RewardType.Exp:
                    float expRatio = 1f + (1f * currentReward.amount / 100f);
                    m_gameBase.SetBonus(1f, 1f, expRatio);
                    m_gameBase.FinishGame();
                    Out();
                    break;
                // Item calls FinalFever in place of SetBonus and FinishGame.
                case RewardType.Item:
                    m_gameBase.FinalFever();
                    Out();
                    break;
            }
        }
        else if (shouldLeave)
        {
            m_gameBase.FinishGame();
            Out();
        }
    }

    /// <summary>
    /// OK callback of the spin-again popup: it remembers the confirmation and replays a spin-button
    /// release, which now takes the direct paid-spin branch.
    /// </summary>
    private void ShowedMessage()
    {
        hasShowedMessage = true;
        OnButtonPressed(btn_Spin, false);
    }

    /// <summary>
    /// Buttons act on release (isPressed false), except that the spin button also swaps to its
    /// pressed sprite on press. Most branches ignore input while isSpinning is set. Branches that
    /// open popups or network calls turn colliders off first and rely on the matching callback or
    /// cancel action to turn them back on.
    /// </summary>
    private void OnButtonPressed(GameObject go, bool isPressed)
    {
        if (go == btn_Spin && !isSpinning)
        {
            if (isPressed)
            {
                normal_SpinButton.SetActive(false);
                pressed_SpinButton.SetActive(true);
            }
            else
            {
                // The first spin of a visit is charged nothing and switches the price display to
                // the paid cost before the request goes out.
                if (isFree)
                {
                    isFree = false;
                    UpdatePrice();
                    confirmReward_Obj.SetActive(false);
                    SetCollider(false);
                    PlayLight(true);
                    Spin(0);
                }
                else
                {
                    // Below 3000 game money the money shop opens instead of a spin. Once the popup
                    // has been confirmed, a spin runs at once; otherwise the confirmation popup is
                    // shown first.
                    if (AccountManager.Instance.GameMoney < 3000)
                    {
                        CashShopManager.Instance.PlayShopGameMoney(true);
                    }
                    else if (hasShowedMessage)
                    {
                        if (info_Transform.localScale.x >= 1)
                        {
                            info_Transform.localScale = new Vector3(0, 0, 1);
                        }
                        UpdatePrice();
                        confirmReward_Obj.SetActive(false);
                        SetCollider(false);
                        PlayLight(true);
                        Spin(0);
                    }
                    else
                    {
                        // OK runs ShowedMessage; cancel only turns input back on.
                        MessageBoxManager.Instance.PlayOkCancelPopup(Localization.GetString("Message", "spinwheel_again"), ShowedMessage, () =>
                        {
                            SetCollider(true);
                        });

                    }
                }
            }
        }
        else if (go == btn_Refresh && !isSpinning)
        {
            // Below 10 cash the cash shop opens; otherwise a confirmation popup runs RefreshItem
            // on OK.
            if (!isPressed)
            {
                if (AccountManager.Instance.Cash < 10)
                {
                    CashShopManager.Instance.PlayShopCash(true);
                }
                else
                {
                    MessageBoxManager.Instance.PlayOkCancelPopup(Localization.GetString("Message", "btn_refresh_desc_1"), RefreshItem, () =>
                    {
                        SetCollider(true);
                    });
                }
            }
        }
        else if (go == btn_Confirm && !isPressed && !isSpinning)
        {
            // ClaimPrice(false) applies a won reward; with no reward it does nothing, and the card
            // is closed either way.
            ClaimPrice(false);
            InfoAnimation(1, 0);
        }
        else if (go == btn_Close && !isPressed && !isSpinning)
        {
            // Close finishes the game without applying any wheel reward.
            m_gameBase.FinishGame();
        }
        else if (go == btn_Share && !isPressed && !isSpinning)
        {
            // After a successful invite this button shares to Facebook, logging in first when
            // needed; before that it sends the invite request instead.
            SetCollider(false);
            if (hasInvited)
            {
                Utilities.DebugLog("FbShare");
                nowClickBtn = 1;
                FBAPI.FBLoginInfo info = FBAPI.GetFBLoginInfo();
                if (info.isLoggedIn)
                {
                    GenerateImage();
                }
                else
                {
                    MessageBoxManager.Instance.PlayOkCancelPopup(Localization.GetString("Message", "fb_login"), () =>
                    {
                        FacebookManager.Instance().FacebookLogin(GenerateImage);
                    }, () =>
                    {
                        SetCollider(true);
                    });
                }
            }
            else
            {
                FacebookRequest();
            }
        }
        else if (go == btn_Invite && !isPressed && !isSpinning)
        {
            // Invites go through a confirmation popup, and through a Facebook login popup first
            // when the player is not logged in; each cancel turns input back on.
            FBAPI.FBLoginInfo info = FBAPI.GetFBLoginInfo();
            SetCollider(false);
            if (info.isLoggedIn)
            {
                MessageBoxManager.Instance.PlayOkCancelPopup(Localization.GetString("Message", "invite_free_again"), FacebookRequest, () =>
                {
                    SetCollider(true);
                });
            }
            else
            {
                MessageBoxManager.Instance.PlayOkCancelPopup(Localization.GetString("Message", "fb_login"), () =>
                {
                    FacebookManager.Instance().FacebookLogin(() =>
                    {
                        MessageBoxManager.Instance.PlayOkCancelPopup(Localization.GetString("Message", "invite_free_again"), FacebookRequest, () =>
                        {
                            SetCollider(true);
                        });
                    });
                }, () =>
                {
                    SetCollider(true);
                });
            }
        }
        else if (go == btn_Share_info && !isPressed && !isSpinning)
        {
            Utilities.DebugLog("Inspinwheel");
            UIPopupPanelManager.PlayPopup(uiPopupPanelShareReward);
        }
        else if (go == btn_AD && !isPressed)
        {
            // The collider is turned off at once so the ad cannot be started twice; OnShowAd turns
            // it back on only if the ad fails.
            ShowAd();
            btn_AD.GetComponent<BoxCollider>().enabled = false;
        }
        else if (FbShare == go && !isPressed && !isSpinning)
        {
            // Same Facebook share path as the share button in invite mode.
            SetCollider(false);
            Utilities.DebugLog("FbShare");
            nowClickBtn = 1;
            FBAPI.FBLoginInfo info = FBAPI.GetFBLoginInfo();
            if (info.isLoggedIn)
            {
                GenerateImage();
            }
            else
            {
                MessageBoxManager.Instance.PlayOkCancelPopup(Localization.GetString("Message", "fb_login"), () =>
                {
                    FacebookManager.Instance().FacebookLogin(GenerateImage);
                }, () =>
                {
                    SetCollider(true);
                });
            }
        }
        else if (TwShare == go && !isPressed && !isSpinning)
        {
            // Twitter needs no login step here; the image request goes out directly and colliders
            // are left as they are.
            Utilities.DebugLog("TwShare");
            nowClickBtn = 2;
            GenerateImage();
        }
        else if (btn_Again == go && !isPressed && !isSpinning)
        {
            // With the spin-again popup already confirmed, a spin-button release is replayed.
            // Otherwise the money check and confirmation popup run here, and accepting them leads
            // back into the spin-button path through ShowedMessage.
            SetCollider(false);
            if (hasShowedMessage)
            {
                OnButtonPressed(btn_Spin, false);
            }
            else
            {
                if (AccountManager.Instance.GameMoney < 3000)
                {
                    CashShopManager.Instance.PlayShopGameMoney(true);
                }
                else
                {
                    MessageBoxManager.Instance.PlayOkCancelPopup(Localization.GetString("Message", "spinwheel_again"), ShowedMessage, () =>
                    {
                        SetCollider(true);
                    });

                }
            }
        }
    }

    /// <summary>
    /// Scales ShareBtnRect to 1 when value is true and to 0 when false over 0.3 seconds, then flips
    /// isShareRectShow whatever value was passed.
    /// </summary>
    private void SetShareBtnRect(bool value)
    {
        Utilities.DebugLog("SetShareBtnRect=" + value);
        CocosAction.RunAction(ShareBtnRect, CCSequence.Create(
            CCEaseBackOut.Create((CCActionInterval)CCScaleTo.Create(ShareBtnRect, 0.3f, Convert.ToInt32(value)))
            ));
        isShareRectShow = !isShareRectShow;
    }

    /// <summary>
    /// The non-negative values index itemsName; None marks a server gift type with no wheel
    /// meaning.
    /// </summary>
    public enum RewardType
    {
        None = -1,
        Score,
        Exp,
        Coin,
        Item,
    }

    /// <summary>
    /// One wheel slot as returned by the server; the default is an empty name, None and zero.
    /// </summary>
    public class RewardInfo
    {
        /// <summary>
        /// Server item id as a string; it must equal the name SetItems gives the matching wheel
        /// slot.
        /// </summary>
        public string name;
        public RewardType type;
        public int amount;
        public RewardInfo()
        {
            this.name = string.Empty;
            this.type = RewardType.None;
            this.amount = 0;
        }
    }
}
