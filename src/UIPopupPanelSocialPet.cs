/*
 * Shows the player's gift point progress and a feedback message when gift points have risen while
 * the panel was away. Entering or regaining focus redraws the gift point display and compares the
 * current total with static snapshots. Leaving or losing focus takes new snapshots. Clicking the
 * info button opens the info popup and notifies the tutorial manager.
 */
using UnityEngine;
using MiniJSON;

public class UIPopupPanelSocialPet : UIPopupPanel
{
    // 펫 타입
    public Animation typeAnimationObject;

    // 피드백
    public AnimationObject feedbackAnimationObject;

    // 인, 아웃 애니매이션
    public string inAnimation;
    public string outAnimation;

    // 기가 포인트
    public UILabel labelGiftPoint;
    public UILabel labelGiftPointMaxCount;
    public UISprite spriteGiftPoint;

    // 피드백
    public UILabel labelSocialFeedBack;
    /// <summary>
    /// Static, so the snapshots outlive each opening of the panel; -1 means no snapshot has been
    /// taken yet.
    /// </summary>
    static int s_lastGiftPoint = -1;
    static int s_lastExpPoint = -1;

    public GameObject btnSocialPetInfo;
    public GameObject touchTutorialObject;

    public Transform play_Transform;

    public RobotAnimation robot_Anim;

    void Awake()
    {
        UIEventListener.Get(btnSocialPetInfo).onClick += OnClickFunction;
    }

    public Mainmenu mainMenu;

    Mainmenu.MenuType m_lastMenuType;

    public UIPopupPanel uiPopupPanelSocialPetInfo;

    // 움직이기
    public void Play(Mainmenu.MenuType menuType)
    {
        m_lastMenuType = menuType;
    }

    protected override void OnIn(bool isFirstCall)
    {
        InitGiftPoint();
        FeedBackMsg();
    }

    protected override void OnOut()
    {
        UpdatelastValue();
    }

    protected override void OnFocus()
    {
        InitGiftPoint();
        FeedBackMsg();        
    }

    protected override void OnLostFocus()
    {
        UpdatelastValue();
    }

    // 기가포인트 갱신.
    void InitGiftPoint()
    {
        // The remainder is progress toward the next reward and the quotient is how many rewards
        // are available: 23 points with a cost of 10 show "3" and "2" and fill the bar to 0.3.
        labelGiftPoint.text = (AccountManager.Instance.GiftPoint % CommonDefine.ContentsDefine.i32SpendGiftPointForReward).ToString();
        labelGiftPointMaxCount.text = (AccountManager.Instance.GiftPoint / CommonDefine.ContentsDefine.i32SpendGiftPointForReward).ToString();
        spriteGiftPoint.fillAmount = (float)(AccountManager.Instance.GiftPoint % CommonDefine.ContentsDefine.i32SpendGiftPointForReward) / CommonDefine.ContentsDefine.i32SpendGiftPointForReward;
    }

    void UpdatelastValue()
    {
        s_lastGiftPoint = AccountManager.Instance.GiftPoint;
        s_lastExpPoint = SocialPetInfoManager.Instance.GetSocialPetExp();
    }

    void FeedBackMsg()
    {
        // Nothing is shown until a snapshot exists, and only a rise counts: 40 then 47 reports a
        // gain of 7, while a drop shows nothing.
        if (s_lastGiftPoint >= 0 && s_lastGiftPoint < AccountManager.Instance.GiftPoint)
        {
            labelSocialFeedBack.text = GalleTec.Localization.GetString("Original", "SocialPet_FeedBackMessage_Gift", AccountManager.Instance.GiftPoint - s_lastGiftPoint);
            feedbackAnimationObject.PlayAnimation();
        }
    }

    int GetSaveMoney()
    {
        // Whole units of 60 in SavedGameMoneyTime times the per-unit amount, capped at the
        // maximum: 150 gives 2 units, so a rate of 5 yields 10.
        int saveMoney = Mathf.Min(CommonDefine.ContentsDefine.i32GainSaveGameMoneyMax, SocialPetInfoManager.Instance.GetSocialPetSaveGameMoney() * (int)(AccountManager.Instance.SavedGameMoneyTime / 60.0f));
        return saveMoney;
    }

    void OnClickFunction(GameObject btn)
    {
        if (btn == btnSocialPetInfo)
        {
            UIPopupPanelManager.PlayPopup(uiPopupPanelSocialPetInfo);

            // 튜토리얼 체크
            TutorialManager.TouchedSocialPet();
        }
    }
}
