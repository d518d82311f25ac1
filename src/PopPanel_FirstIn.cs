/*
 * Shows a popup asking the user to log in to Facebook. In fills its labels before the base
 * GamePanel entry runs. The login button shows a confirmation message whose confirm action starts
 * the Facebook login, with ClosePopup as its completion callback. The close button and Escape both
 * close the popup, and Escape works only while this is the current popup and MainLobby is not in
 * teaching mode.
 */
using UnityEngine;
using UnityEngine.Events;
using Facebook.Unity;
using GalleTec;

public class PopPanel_FirstIn : GamePanel 
{
    #region public variables
    public GameObject FbLogin_Btn;
    public GameObject Close_Btn;

    public UILabel Title_Label;
    public UILabel FbTip_Label;
    public UILabel Step1_Label;
    public UILabel Step2_Label;
    public UILabel FbLogin_Label;
    #endregion

    #region Unity Function
    private void Start()
    {
        // Handlers are attached in Start, so clicks before this object's first frame are not
        // handled.
        UIEventListener.Get(FbLogin_Btn).onClick += OnClickFunction;
        UIEventListener.Get(Close_Btn).onClick += OnClickFunction;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !MainLobby.Instance.IsTeaching && GamePanelManager.Instance.CurrentPopPanel == this)
        {
            ClosePopup();
        }
    }    

    public override void In(UnityAction action = null)
    {
        InitialText();
        base.In(action);
    }
    #endregion

    #region UI Functions
    private void InitialText()
    {
        Title_Label.text = Localization.GetString("Common", "system");
        FbTip_Label.text = Localization.GetString("Friend", "login_banner_1");
        Step1_Label.text = Localization.GetString("Friend", "login_banner_2");
        Step2_Label.text = Localization.GetString("Friend", "login_banner_3");
        FbLogin_Label.text = Localization.GetString("Friend", "btn_login");
    }

    #endregion

    #region CallBack
    private void OnClickFunction(GameObject btn)
    {
        if (btn == FbLogin_Btn)
        {
            GamePanelManager.Instance.PlayMessage(
                Localization.GetString("Common", "title"),
                Localization.GetString("Common", "fb_login"),
                () =>
                {
                    // Passes ClosePopup as the login callback, so the popup closes when
                    // FacebookLogin invokes it.
                    FacebookManager.Instance().FacebookLogin(ClosePopup);
                },
                null);
        }
        else if (btn == Close_Btn)
        {
            // Closes through the panel manager, passing this popup explicitly.
            GamePanelManager.Instance.ClosePopup(this);
        }
    }
    #endregion

}
