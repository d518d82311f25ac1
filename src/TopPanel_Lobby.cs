/*
 * Runs the lobby's top bar: player name, level, experience, currencies and the mail badge, plus
 * buttons that open lobby screens through MainLobby. OnIn and OnUpdated refresh the values from
 * AccountManager, and OnFocused refreshes them only when MainLobby flags it. A marquee asks the
 * server for its text, scrolls it left each frame and re-reads it when a pass ends, while a
 * coroutine asks again every REFRESHTIMER seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CSProtocol;

public class TopPanel_Lobby : GamePanel {

    public UILabel UserName_Label;
    public UILabel LV_Label;
    public UILabel Exp_Label;
    public UILabel Money_Label;
    public UILabel Dimon_Label;
    public UISprite Exp_Filled;
    public GameObject UserProfile_btn;
    public GameObject MailBox_btn;
    public GameObject Option_btn;
    public GameObject UserMoney_btn;
    public GameObject UserDimon_btn;
    public GameObject DailyTask_btn;
    public GameObject monthCard_btn;

    public GameObject mailCount_Obj;
    public UILabel mailCount_Label;

	public GameObject missionTip_obj;

    public GameObject on_Obj;

    public Transform marquee_Transform;
    public UILabel marquee_Label;
    /// <summary>
    /// Marquee layout: the label starts at x 550 and moves left 100 units per second. OFFSET_POS is
    /// extra travel added to the text width, and REFRESHTIMER is the number of seconds between
    /// server requests.
    /// </summary>
    private const int ORIGINAL_POS = 550;
    private const float SPEED = 100;
    private const int REFRESHTIMER = 300;
    private const int OFFSET_POS = 870;
    private const string SPACE_OFFSET = "               ";

    public SimplePlayerControl mPlayer;

    void Start() {
        UIEventListener.Get(UserProfile_btn).onClick += OnClickFunction;
        UIEventListener.Get(MailBox_btn).onClick += OnClickFunction;
        UIEventListener.Get(Option_btn).onClick += OnClickFunction;
        UIEventListener.Get(UserMoney_btn).onClick += OnClickFunction;
        UIEventListener.Get(UserDimon_btn).onClick += OnClickFunction;
        UIEventListener.Get(DailyTask_btn).onClick += OnClickFunction;
        UIEventListener.Get(monthCard_btn).onClick += OnClickFunction;
    }
    private void Update() {
        ShowMarquee();
        mailCount_Obj.SetActive(CSApi.Instance.MailCount > 0);
        mailCount_Label.text = CSApi.Instance.MailCount.ToString();
    }
    protected override void OnIn() {
        // The month card button is hidden while IsCensorship is set, and on_Obj shows whether the
        // card is in use.
        monthCard_btn.SetActive(!AccountManager.Instance.IsCensorship);
        UpdateInfo();
        GetMarqueeInfo();
        CSApi.MonthCard monthcard = CSApi.Instance.GetMonthCard();
        on_Obj.SetActive(monthcard.isUsing);
    }
    public void RefreshUser() {
        
        // A null or empty ProfileUrl is passed on as string.Empty.
        if (!string.IsNullOrEmpty(AccountManager.Instance.ProfileUrl)) {
            mPlayer.SetPlayerInfo(AccountManager.Instance.ProfileUrl, AccountManager.Instance.Country);
        }
        else {
            mPlayer.SetPlayerInfo(string.Empty, AccountManager.Instance.Country);
        }

        UserName_Label.text = AccountManager.Instance.Name;

    }    
    #region Marquee
    /// <summary>
    /// Each server reply starts this wait, which then requests again, so the marquee is polled
    /// every 300 seconds for as long as replies arrive.
    /// </summary>
    IEnumerator QueryMarquee() {
        yield return new WaitForSeconds(REFRESHTIMER);
        GetMarqueeInfo();
    }

    void GetMarqueeInfo() {
        CSApi.Instance.MarqueeInfo(OnMarqueeInfo, null);
    }

    /// <summary>
    /// If a pass is still scrolling, the new text waits, because ShowMarquee calls SetMarquee when
    /// the pass ends.
    /// </summary>
    void OnMarqueeInfo(bool isSuccess, object userData) {
        StartCoroutine(QueryMarquee());
        if (!isShowing)
            SetMarquee();
    }
    void Reset() {
        marquee_Transform.localPosition = new Vector3(ORIGINAL_POS, 0, 0);
    }

    /// <summary>
    /// Joins all entries with a wide space gap, so two entries become the first, the gap, then the
    /// second. An empty result hides the label and stops the scrolling.
    /// </summary>
    void SetMarquee() {
        string _maq = string.Empty;
        string[] _info = CSApi.Instance.GetMarquee().marqueeInfos;
        for (int i = 0; i < _info.Length; i++) {
            if (i == 0) {
                _maq = _info[i];
                continue;
            }
            _maq = _maq + SPACE_OFFSET + _info[i];
        }
        if (!string.IsNullOrEmpty(_maq)) {
            Reset();
            marquee_Label.text = _maq;
            // For example, a printed width of 1000 gives target_Pos 1870, so the pass ends once x
            // drops below 550 - 1870 = -1320, about 18.7 seconds after it starts.
            target_Pos = marquee_Label.printedSize.x + OFFSET_POS;
            marquee_Label.gameObject.SetActive(true);
            isShowing = true;
        }
        else {
            marquee_Label.gameObject.SetActive(false);
            isShowing = false;
        }
    }
    float target_Pos;
    bool isShowing;
    void ShowMarquee() {
        if(isShowing){
            float _pos = marquee_Transform.localPosition.x;
            if (_pos >= ORIGINAL_POS - target_Pos) {
                _pos -= UnityEngine.Time.deltaTime * SPEED;
                marquee_Transform.localPosition = new Vector3(_pos, 0, 0);
            }
            else {
                isShowing = false;
                SetMarquee();
            }
        }
    }
    #endregion
    public override void OnUpdated() {
        UpdateInfo();

    }
    /// <summary>
    /// Refreshes only when MainLobby has flagged that the bar needs it, then clears the flag so
    /// later focus events skip the refresh.
    /// </summary>
    public override void OnFocused() {
        if (MainLobby.Instance.isWaitUpdateTop) {
            UpdateInfo();
            MainLobby.Instance.isWaitUpdateTop = false;
        }
    }
    void UpdateInfo() {
        Money_Label.text = AccountManager.Instance.GameMoney.ToString("N0");
        Dimon_Label.text = AccountManager.Instance.Cash.ToString("N0");
        LV_Label.text = AccountManager.Instance.Level.ToString();
        // Shows the share of the experience needed for the current level, truncated. For example,
        // Exp 450 of 1200 gives 37.5, shown as 37%, and the fill bar below uses the same ratio,
        // 0.375.
        Exp_Label.text = ((int)((float)AccountManager.Instance.Exp / CSApi.Instance.GetLevelNeedExpList[AccountManager.Instance.Level] * 100)).ToString() + "%";
        UserName_Label.text = AccountManager.Instance.Name;
        Exp_Filled.fillAmount = (float)AccountManager.Instance.Exp / CSApi.Instance.GetLevelNeedExpList[AccountManager.Instance.Level];
        // The profile is refreshed only while the panel is active in the hierarchy.
        if (gameObject.activeInHierarchy)
            RefreshUser();

    }
    void OnClickFunction(GameObject btn) {
        if (UserProfile_btn == btn) {
            MainLobby.Instance.ShowProfile();
        }
        else if (btn == MailBox_btn) {
            MainLobby.Instance.ShowMailBox();
        }
        else if (btn == Option_btn) {
            MainLobby.Instance.ShowOption();
        }
        else if (btn == UserMoney_btn) {
            // The shop buttons do nothing while the bottom bar is locked. Otherwise both open the
            // shop and set the bottom bar status to 2.
            if (!MainLobby.Instance.isBotButtonLock) {
                MainLobby.Instance.ShowShop(2);
                MainLobby.Instance.mBotpanel_Lobby.ChangeBtnStatus(2);
            }
        }
        else if (btn == UserDimon_btn) {
            if (!MainLobby.Instance.isBotButtonLock) {
                MainLobby.Instance.ShowShop(1);
                MainLobby.Instance.mBotpanel_Lobby.ChangeBtnStatus(2);
            }

        }

        else if (btn == DailyTask_btn) {
            MainLobby.Instance.ShowmMission();
        }		
		else if (btn == monthCard_btn) {
            // The month card popup opens only after a successful info request.
            CSApi.Instance.MonthCardInfo(OnMonthCardInfo, null);
		}
    }

    #region EXTRA FUNCTION
    /// <summary>
    /// Failed downloads are ignored. Otherwise the downloaded texture is passed on together with
    /// the profile URL and country.
    /// </summary>
    public void ProfileLoadComplete(WWWManager.WWWObject wwwObject) {
        if (!WWWManager.IsSuccessWWWObject(wwwObject))
            return;
        mPlayer.SetPlayerInfo(AccountManager.Instance.ProfileUrl, AccountManager.Instance.Country, wwwObject.Texture);
    }
    void OnMonthCardInfo(bool isSuccess, object userData) {
        if (isSuccess) {
            GamePanelManager.Instance.PlayPopup(popMonthCard);
        }
    }
    public GamePanel popMonthCard;    
    #endregion
}
