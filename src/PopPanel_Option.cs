/*
 * Settings popup that routes eight buttons through one click handler, either to other lobby panels
 * or to account actions in API. In localizes the labels, hides web login and account transfer when
 * AccountManager.IsCensorship is true, and hides the login bonus button on every open. Bind and
 * transfer report back through callbacks that show a message box. On success its callback Restart
 * refreshes the API token, clears cached friend, pool and ranking data and loads the title scene.
 * Failure shows an error message with no follow-up.
 */
using UnityEngine;
using UnityEngine.Events;

using GalleTec;

public class PopPanel_Option : GamePanel
{
    public GameObject Close_btn;        //關閉按鈕
    public GameObject GameSetting_btn;  //遊戲設定按鈕
    public UILabel GameSetting_Label;
    public GameObject AccountTran_btn;  //轉帳按鈕
    public UILabel AccountTran_Label;
    
    public GameObject Language_btn;     //選擇語言按鈕
    public UILabel Language_Label;

    public GameObject AccountBind_btn;  //綁定按鈕
    public UILabel AccountBind_Label;

    public GameObject WebLogin_btn;     //WebLogin按鈕
    public UILabel WebLogin_Label;

    public GameObject ContactUs_btn;    //聯絡我們按鈕
    public UILabel ContactUs_Label;

    public UILabel AccountID_Label;     //帳號ID
    
    public GameObject LoginBonus_btn;   //登入獎勵按鈕
    public UILabel LoginBonus_Label;

    public UILabel Title_Label;

    // Use this for initialization
    void Start () {
        UIEventListener.Get(GameSetting_btn).onClick += OnClickFunction;
        UIEventListener.Get(Close_btn).onClick += OnClickFunction;
        UIEventListener.Get(Language_btn).onClick += OnClickFunction;
        UIEventListener.Get(WebLogin_btn).onClick += OnClickFunction;
        UIEventListener.Get(AccountBind_btn).onClick += OnClickFunction;
        UIEventListener.Get(AccountTran_btn).onClick += OnClickFunction;
        UIEventListener.Get(ContactUs_btn).onClick += OnClickFunction;
        UIEventListener.Get(LoginBonus_btn).onClick += OnClickFunction;
	}

    public override void In(UnityAction action = null)
    {
        InitialText();
        
        //依個人帳號有無審平隱藏按鈕
        WebLogin_btn.SetActive(!AccountManager.Instance.IsCensorship);
        // Transfer uses the same rule as web login: both are hidden whenever IsCensorship is true.
        AccountTran_btn.SetActive(!AccountManager.Instance.IsCensorship);
        // Hidden on every open, whatever the account state.
        LoginBonus_btn.SetActive(false);
        base.In(action);
    }

    protected override void OnIn()
    {

    }

	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GamePanelManager.Instance.CurrentPopPanel == this)
                GamePanelManager.Instance.ClosePopup(this);
        }
    }

    void InitialText()
    {
        // The UID is appended right after the localized prefix, with no separator added here.
        AccountID_Label.text = Localization.GetString("Menu", "uid") + AccountManager.Instance.UID;
        AccountBind_Label.text = Localization.GetString("Menu", "bind");
        AccountTran_Label.text = Localization.GetString("Menu", "transfer");
        Language_Label.text = Localization.GetString("Menu", "language");
        WebLogin_Label.text = Localization.GetString("Menu", "weblogin_title");
        ContactUs_Label.text = Localization.GetString("Menu", "contact");
        GameSetting_Label.text = Localization.GetString("Menu", "setting");
        LoginBonus_Label.text = Localization.GetString("Menu", "loginbonus");
        Title_Label.text = Localization.GetString("Menu", "title");
    }

    #region ButtonClickedEvent
    /// <summary>
    /// Buttons are matched by reference; a click from any other object matches no branch and does
    /// nothing.
    /// </summary>
    private void OnClickFunction(GameObject btn) {
        if (btn == GameSetting_btn) { MainLobby.Instance.ShowGameSetting(); }
        else if (btn == Close_btn) { GamePanelManager.Instance.ClosePopup(this); }
        else if (btn == Language_btn) { MainLobby.Instance.ShowSelectLanguage(); }
        else if (btn == WebLogin_btn) { MainLobby.Instance.ShowWebLogin(); }
        else if (btn == AccountTran_btn) { API.TransferAccount(AccountManager.Instance.UID, AccountManager.Instance.Level.ToString(), OnTransferAccount); }
        else if (btn == AccountBind_btn) { API.AccountSwitchAndBind(OnAccountSwitchAndBind); }
        else if (btn == ContactUs_btn) { API.Support("0", AccountManager.Instance.UID); }
        else if (btn == LoginBonus_btn) { MainLobby.Instance.ShowLoginReward(); }
    }
    #endregion

    /// <summary>
    /// Success and failure both use the bind title; only success passes Restart as the message's
    /// callback.
    /// </summary>
    private void OnAccountSwitchAndBind(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            //Restart
            GamePanelManager.Instance.PlayMessage(Localization.GetString("Menu","bind"), Localization.GetString("Menu", "switch_success"), Restart);
        }
        else
        {
            GamePanelManager.Instance.PlayMessage(Localization.GetString("Menu", "bind"), Localization.GetString("Menu", "switch_error"), null);
        }
    }

    /// <summary>
    /// Same pattern as OnAccountSwitchAndBind with the transfer strings; userData is not read.
    /// </summary>
    private void OnTransferAccount(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            //Restart
            GamePanelManager.Instance.PlayMessage(Localization.GetString("Menu", "transfer"), Localization.GetString("Menu", "transfer_success"), Restart);
        }
        else
        {
            GamePanelManager.Instance.PlayMessage(Localization.GetString("Menu", "transfer"), Localization.GetString("Menu", "transfer_error"), null);
        }
    }

    /// <summary>
    /// Unlike the language panel's restart, this leaves the language unchanged and only resets the
    /// token and caches before loading the title scene.
    /// </summary>
    private void Restart()
    {
        //刷新Api相關
        API.RefreshToken();

        //清除好友資料
        FriendManager.Instance.ClearAll();

        //清除物件暫存
        PoolManager.Instance.ClearAll();

        //清除排名暫存
        RankManager.Instance.Reset();
        
        // Loaded last, after every cache is cleared.
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title);

    }
}
