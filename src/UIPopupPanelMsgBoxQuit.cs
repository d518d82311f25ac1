/*
 * Asks the player to confirm leaving the game. Awake wires both buttons to one handler and fills
 * the message, title and button labels once; OK quits the application and Cancel closes the popup.
 */
using UIDefine;
using UnityEngine;
using UnityEngine.UI;

public class UIPopupPanelMsgBoxQuit : UIPopupPanel
{
    public GameObject btnOk;
    public GameObject btnCancel;

    public UILabel labelMsg;
    public UILabel title_Label;
    public UILabel cancel_Label;
    public UILabel confirm_Label;

    private void Awake()
    {   
        UIEventListener.Get(btnOk).onClick += OnClickFunction;
        UIEventListener.Get(btnCancel).onClick += OnClickFunction;
        
        labelMsg.text = GalleTec.Localization.GetString("Original", "MessageBox_ExitGame");
        title_Label.text = GalleTec.Localization.GetString("Message", "quit_title");
        cancel_Label.text = GalleTec.Localization.GetString("Message", "cancel");
        confirm_Label.text = GalleTec.Localization.GetString("Message", "confirm");
    }
    
    /////////////////////////////////////////////////////////////////////////

    private void OnClickFunction(GameObject go)
    {
        if (go == btnOk)
        {
            // Application.Quit has no effect while running inside the Unity editor.
            Application.Quit();
        }
        else if (go == btnCancel)
        {
            Out();
        }
    }

}
