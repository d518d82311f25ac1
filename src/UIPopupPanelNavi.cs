/*
 * Drives the home navigation bar. Awake wires the option, community and store buttons to one
 * handler, and Start fills the menu labels in the current language. The option button opens the
 * option popup through UIPopupPanelManager, and the store button opens the cash shop. A Facebook
 * login chain passes the login result to the server and, when that succeeds, updates the account's
 * name and avatar and brings the rank panel back in.
 */
using UIDefine;
using UnityEngine;

public class UIPopupPanelNavi : UIPopupPanel
{
    public GameObject btnOption;
    public GameObject btnCommunity;
    public GameObject btnStore;

    public UIPopupPanel uiPopupPanelMailBox;
    public UIPopupPanel uiPopupPanelOption;
    public UIPopupPanel uiPopupPanelRank;
    public UIPopupPanel uiPopupPanelWorldRank;
    public UIPopupPanelWorldRank worldRankPanel;

    public UILabel friend_Label;
    public UILabel mail_Label;
    public UILabel title_Label;

    public UILabel community_Label;
    public UILabel rank_Label;
    public UILabel setting_Label;
    public UILabel store_Label;

    public int m_lastMailCount = -1;
    /////////////////////////////////////////////////////////////////////////////////

    private void Awake()
    {
        UIEventListener.Get(btnOption).onClick += OnClickFunction;
        UIEventListener.Get(btnCommunity).onClick += OnClickFunction;
        UIEventListener.Get(btnStore).onClick += OnClickFunction;
    }

    private void Start()
    {
        Language();
    }

    private void Language()
    {
        friend_Label.text = GalleTec.Localization.GetString("Menu", "invite");
        mail_Label.text = GalleTec.Localization.GetString("Menu", "mailbox");
        setting_Label.text = GalleTec.Localization.GetString("Menu", "setting");
        title_Label.text = GalleTec.Localization.GetString("Menu", "Home");
        store_Label.text = GalleTec.Localization.GetString("Menu","Store");
        rank_Label.text = GalleTec.Localization.GetString("Menu","world");
    }

    protected override void OnUpdate()
    {

    }

    private void OnClickFunction(GameObject go)
    {
        if (go == btnCommunity)
        {   
        }
        else if(go == btnOption)
        {
            UIPopupPanelManager.PlayPopup(uiPopupPanelOption);
        }
        else if (go == btnStore)
        {
            CashShopManager.Instance.PlayShopCash(false);
        }
    }

    private void OnFBLogin(bool isSuccess, object userData)
    {
        var userInfo = GalleTec.API.GetUserInfo();
        var fbInfo = GalleTec.FBAPI.GetFBLoginInfo();

        if (isSuccess)
        {
            // Sends the game uid with the Facebook name, avatar and user id plus the account
            // token; the server reply goes to OnFBUpdated.
            CSApi.Instance.LoginFacebook(userInfo.uid, fbInfo.name, fbInfo.avatarURL, AccountManager.Instance.TOKEN, "com.quaralio.ltsgl.android", fbInfo.userID, OnFBUpdated);
        }
        else
        {
            // A failed Facebook login and a failed server update show the same error message.
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Message", "fb_login_error"));
        }
    }

    private void OnFBUpdated(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess)
        {
            var fbInfo = GalleTec.FBAPI.GetFBLoginInfo();
            AccountManager.Instance.UpdateAccount(fbInfo.name, fbInfo.avatarURL);

            // The rank panel is taken out and brought back in after the account update, so it
            // opens again with the new name and avatar.
            uiPopupPanelRank.Out();
            uiPopupPanelRank.In();
        }
        else
        {
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Message", "fb_login_error"));
        }
    }
}
