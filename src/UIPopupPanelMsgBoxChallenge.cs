/*
 * Shows a challenge message that the player can browse and confirm. PlayMsgBox stores the message
 * kind and the callbacks and sets the last valid index for that kind, so it must be called before
 * the panel comes in. OnIn then picks a random starting message and localizes the fixed labels.
 * The left and right buttons step through the templates with wraparound, ChangeMsg fills in the
 * player's name, the game and the scores, and the chosen text and index stay readable through the
 * properties.
 */
using UnityEngine;

public class UIPopupPanelMsgBoxChallenge : UIPopupPanel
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
    public UILabel cancel_Label;
    public UILabel confirm_Label;

    /// <summary>
    /// Localization keys, each filled in ChangeMsg with the player name and the current game's
    /// localized name.
    /// </summary>
    public string[] msgName = new string[]
    {
        "KakaoMessage_Challenge1",
        "KakaoMessage_Challenge2",
        "KakaoMessage_Challenge3",
        "KakaoMessage_Challenge4",
        "KakaoMessage_Challenge5",
        "KakaoMessage_Challenge6",
        "KakaoMessage_Challenge7",
    };

    /// <summary>
    /// Order matters here: index 0 takes a score difference, while index 1 takes the game name and
    /// the last score.
    /// </summary>
    public string[] msgNameWin = new string[]
    {
        "KakaoMessage_ChallengeWin1",
        "KakaoMessage_ChallengeWin2",
    };

    private int m_iMsgIndex;
    /// <summary>
    /// The last valid index for the current kind, not a count: 6 for Challenge and 1 for
    /// ChallengeWin.
    /// </summary>
    private int m_iMaxMsg;

    private string m_lastSelectMessage; 

    private ChallengeMsgType m_ChallengeMsgType;
    private OnOk m_OnOk;   
    private OnCancel m_OnCancel;

    /////////////////////////////////////////////////////////////////////////////////

    private void Awake()
    {
        UIEventListener.Get(btnOk).onClick += OnClickFunc;
        UIEventListener.Get(btnCancel).onClick += OnClickFunc;
        UIEventListener.Get(btnLeft).onClick += OnClickFunc;
        UIEventListener.Get(btnRight).onClick += OnClickFunc;
    }

    public enum ChallengeMsgType
    {
        Challenge = 0,
        ChallengeWin = 1,
    }

    public void PlayMsgBox(ChallengeMsgType type, OnOk onOk, OnCancel onCancel)
    {
        this.m_ChallengeMsgType = type;
        this.m_OnOk = onOk;
        this.m_OnCancel = onCancel;

        if (type == ChallengeMsgType.Challenge)
        {
            m_iMaxMsg = msgName.Length - 1;
        }
        else if (type == ChallengeMsgType.ChallengeWin)
        {
            m_iMaxMsg = msgNameWin.Length - 1;
        }
    }

    protected override void OnIn(bool isFirstCall)
    {
        // NGUITools.RandomRange includes both ends, so any template from 0 to m_iMaxMsg can come
        // first.
        int msgType = NGUITools.RandomRange(0, m_iMaxMsg);
        ChangeMsg(msgType);

        LanguageCheck();
    }

    private void LanguageCheck()
    {
        title_Label.text = GalleTec.Localization.GetString("Message", "challenge_title");
        des_Label.text = GalleTec.Localization.GetString("Message", "challenge_des");
        cancel_Label.text = GalleTec.Localization.GetString("Common", "cancel");
        confirm_Label.text = GalleTec.Localization.GetString("Common", "confirm");
    }
    /////////////////////////////////////////////////////////////////////////////////

    private void ChangeMsg(int index)
    {
        // Indexes above the last valid one are ignored, and the shown text stays as it was.
        if (index > m_iMaxMsg)
        {
            return;
        }

        var currentGameName = GalleTec.Localization.GetString("Original", GameData.Instance.CurrentGame.ToString());

        if (m_ChallengeMsgType == ChallengeMsgType.Challenge)
        {
            m_lastSelectMessage = GalleTec.Localization.GetString("Original", msgName[index], AccountManager.Instance.Name, currentGameName);
        }
        else if (m_ChallengeMsgType == ChallengeMsgType.ChallengeWin)
        {
            if (index == 0)
            {
                var playCahllengeInfo = ChallengeManager.Instance.PlayCahllengeInfo;
                // How far the last game beat the challenger's score, e.g. 1500 against 1200 gives
                // 300; the last score is truncated to int first.
                var diffScore = (int) GameData.Instance.LastGameScore - playCahllengeInfo.FromScore;

                m_lastSelectMessage = GalleTec.Localization.GetString("Original", msgNameWin[index], AccountManager.Instance.Name,diffScore);
            }
            else if (index == 1)
            {
                m_lastSelectMessage = GalleTec.Localization.GetString("Original", msgNameWin[index], AccountManager.Instance.Name ,currentGameName, (int)GameData.Instance.LastGameScore);
            }
        }

        labelInfo.text = m_lastSelectMessage;
        m_iMsgIndex = index;
    }    

    /////////////////////////////////////////////////////////////////////////////////

    public string LastSelectMessage { get { return m_lastSelectMessage; } }

    public int MsgIndex { get { return m_iMsgIndex; } }
    
    /////////////////////////////////////////////////////////////////////////////////

    private void OnClickFunc(GameObject go)
    {
        // Ok runs its callback before closing; Cancel runs its callback but does not call Out()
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
            // Stepping left from 0 wraps to m_iMaxMsg, and stepping right from m_iMaxMsg wraps to
            // 0; with the two win messages, right from index 1 goes to 0.
            var index = (0 > (m_iMsgIndex - 1)) ? m_iMaxMsg : (m_iMsgIndex - 1);
            ChangeMsg(index);
        }
        else if (go == btnRight)
        {
            var index = (m_iMaxMsg < (m_iMsgIndex + 1)) ? 0 : (m_iMsgIndex + 1);
            ChangeMsg(index);
        }
    }
    /////////////////////////////////////////////////////////////////////////////////
}
