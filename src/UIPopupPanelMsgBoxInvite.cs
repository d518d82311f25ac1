/*
 * Shows a friend invitation message that the player can browse and confirm. PlayMsgBox stores the
 * confirm and cancel callbacks. OnIn picks a random starting template and localizes the fixed
 * labels, and the left and right buttons cycle through the templates with wraparound. The selected
 * text stays readable through LastSelectMessage.
 */
using UnityEngine;

public class UIPopupPanelMsgBoxInvite : UIPopupPanel
{    
    public delegate void OnOk();
    public delegate void OnCancel();

    public GameObject btnOk;
    public GameObject btnCancel;
    public GameObject btnLeft;
    public GameObject btnRight;
    public UILabel labelInfo;
    public UILabel title_Label;
    public UILabel des_Label;
    public UILabel confirm_Label;
    public UILabel cancel_Label;

    /// <summary>
    /// Order matters: only index 2 is formatted with the player's name, and the others take no
    /// arguments.
    /// </summary>
    private string[] msgNames = new string[]
    {
        "KakaoMessage_InviteFriend1",
        "KakaoMessage_InviteFriend2",
        "KakaoMessage_InviteFriend3",
        "KakaoMessage_InviteFriend4",
        "KakaoMessage_InviteFriend5",
        "KakaoMessage_InviteFriend6",
        "KakaoMessage_InviteFriend7"
    };

    private int m_iMsgIndex = 0;
    private string m_strInviteFriendUID;
    private string m_lastSelectMessage;
    
    private OnOk m_OnOk;
    private OnCancel m_OnCancel;

    public void Awake()
    {
        UIEventListener.Get(btnOk).onClick += OnClickFunc;
        UIEventListener.Get(btnCancel).onClick += OnClickFunc;
        UIEventListener.Get(btnLeft).onClick += OnClickFunc;
        UIEventListener.Get(btnRight).onClick += OnClickFunc;
    }

    public void Destroy()
    {
        UIEventListener.Get(btnOk).onClick -= OnClickFunc;
        UIEventListener.Get(btnCancel).onClick -= OnClickFunc;
        UIEventListener.Get(btnLeft).onClick -= OnClickFunc;
        UIEventListener.Get(btnRight).onClick -= OnClickFunc;
    }

    public void PlayMsgBox(OnOk onOk, OnCancel onCancel)
    {
        m_OnOk = onOk;
        m_OnCancel = onCancel;
    }

	protected override void OnIn(bool isFirstCall)
	{
	    // RandomRange includes its upper bound, so the Length-1 limit keeps the pick inside the
	    // array, from 0 to 6.
	    var type = NGUITools.RandomRange(0, msgNames.Length-1);
		ChangeMsg(type);

        LanguageCheck();
    }

    private void LanguageCheck()
    {
        title_Label.text = GalleTec.Localization.GetString("Message", "invite_title");
        des_Label.text = GalleTec.Localization.GetString("Message", "invite_des");
        confirm_Label.text = GalleTec.Localization.GetString("Message", "confirm");
        cancel_Label.text = GalleTec.Localization.GetString("Message", "cancel");
    }

    private void ChangeMsg(int index)
    {
        if (m_iMsgIndex >= msgNames.Length)
        {
            return;
        }

        if (index == 2)
        {
            m_lastSelectMessage = GalleTec.Localization.GetString("Original", msgNames[index], AccountManager.Instance.Name);
		}
		else
		{
            m_lastSelectMessage = GalleTec.Localization.GetString("Original", msgNames[index]);
        }

        labelInfo.text = m_lastSelectMessage;
        m_iMsgIndex = index;
    }

    public string LastSelectMessage { get { return m_lastSelectMessage; } }
    /////////////////////////////////////////////////////////////////////////////////

    private void OnClickFunc(GameObject go)
    {
        // Ok runs its callback and then closes; Cancel runs its callback but does not call Out()
        // itself.
        if (go == btnOk)
        {
            if (m_OnOk != null)
            {
                m_OnOk();
            }

            Out();
        }
        else if (go == btnCancel)
        {
            if (m_OnCancel != null)
            {
                m_OnCancel();
            }
        }
        else if (go == btnLeft)
        {
            // Both directions wrap: left from 0 goes to the last index 6, and right from 6 goes
            // back to 0.
            var index = (0 > (m_iMsgIndex - 1)) ? msgNames.Length - 1 : (m_iMsgIndex - 1);
            ChangeMsg(index);
        }
        else if (go == btnRight)
        {
            var index = (msgNames.Length <= (m_iMsgIndex + 1)) ? 0 : (m_iMsgIndex + 1);
            ChangeMsg(index);
        }
    }
    /////////////////////////////////////////////////////////////////////////////////
}
