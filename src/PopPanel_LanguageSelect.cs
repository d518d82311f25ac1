/*
 * Lets the player pick one of five UI languages from a popup of toggles, and applies the choice by
 * restarting at the title scene. In rebuilds the toggle-to-code map, reads the current language,
 * localizes the labels and checks the matching toggle. Each toggle click records the picked code
 * in new_Language, sends a number for it to the SDK and re-syncs the toggles. Localization is
 * changed only in Restart, which the OK button hands to a message box; Restart sets the language,
 * refreshes the API token, clears cached friend, pool and ranking data, and loads the title scene.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;
using GalleTec;

public class PopPanel_LanguageSelect : GamePanel
{
    public GameObject Close_btn;       //關閉按鈕

    /// <summary>
    /// Language active when the panel opened; new_Language holds the pending pick that Restart
    /// later applies.
    /// </summary>
    private string m_Language;
    private string new_Language;
    
    public UILabel toptitle_Label;
    public UILabel title_Label;

    public UILabel zhTW_Label;
    public UILabel zhCN_Label;
    public UILabel koKR_Label;
    public UILabel jaJP_Label;
    public UILabel enUS_Label;

    public UIToggle toggle_zhTW;
    public UIToggle toggle_zhCN;
    public UIToggle toggle_koKR;
    public UIToggle toggle_jaJP;
    public UIToggle toggle_enUS;

    public GameObject btn_Ok;
    public UILabel confirm_Label;

    /// <summary>
    /// Maps each toggle's GameObject to its language code; filled in In and read by SetToggle and
    /// checkActive.
    /// </summary>
    private Dictionary<GameObject, string> m_dictLanguage = new Dictionary<GameObject, string>();

	// Use this for initialization
	void Start () {
        UIEventListener.Get(btn_Ok).onClick += OnClickFunction;
        UIEventListener.Get(Close_btn).onClick += OnClickFunction;
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes this panel only while it is the top popup, so it does nothing here
            // while another popup is above it.
            if (GamePanelManager.Instance.CurrentPopPanel == this)
                GamePanelManager.Instance.ClosePopup(this);
        }
    }

    public override void In(UnityAction action = null)
    {
        // Cleared first because Dictionary.Add throws on a key already present, and In runs every
        // time the panel opens.
        m_dictLanguage.Clear();
        //取得選擇語言
        m_Language = Localization.GetLanguage();
        new_Language = m_Language;

        // Assigned with = rather than +=, so reopening the panel replaces the handler instead of
        // stacking another copy.
        UIEventListener.Get(toggle_zhTW.gameObject).onClick = checkActive;
        UIEventListener.Get(toggle_zhCN.gameObject).onClick = checkActive;
        UIEventListener.Get(toggle_koKR.gameObject).onClick = checkActive;
        UIEventListener.Get(toggle_jaJP.gameObject).onClick = checkActive;
        UIEventListener.Get(toggle_enUS.gameObject).onClick = checkActive;


        m_dictLanguage.Add(toggle_zhTW.gameObject, "zh-TW");
        m_dictLanguage.Add(toggle_zhCN.gameObject, "zh-CN");
        m_dictLanguage.Add(toggle_koKR.gameObject, "ko-KR");
        m_dictLanguage.Add(toggle_jaJP.gameObject, "ja-JP");
        m_dictLanguage.Add(toggle_enUS.gameObject, "en-US");
        

        InitialText();

        // Must run after the map is filled, since SetToggle looks up each toggle's code in it.
        SetToggle();

        base.In(action);
    }

    private void SetToggle()
    {
        // Only the toggle whose code equals new_Language is checked; if the language is none of
        // the five codes, all five stay unchecked.
        toggle_zhTW.isChecked = new_Language == m_dictLanguage[toggle_zhTW.gameObject];
        toggle_zhCN.isChecked = new_Language == m_dictLanguage[toggle_zhCN.gameObject];
        toggle_koKR.isChecked = new_Language == m_dictLanguage[toggle_koKR.gameObject];
        toggle_jaJP.isChecked = new_Language == m_dictLanguage[toggle_jaJP.gameObject];
        toggle_enUS.isChecked = new_Language == m_dictLanguage[toggle_enUS.gameObject];
    }

    void InitialText()
    {
        toptitle_Label.text = Localization.GetString("Menu", "language_title");
        title_Label.text = Localization.GetString("Menu", "language_desc");

        zhTW_Label.text = Localization.GetString("Menu", "language_zh-TW");
        zhCN_Label.text = Localization.GetString("Menu", "language_zh-CN");
        koKR_Label.text = Localization.GetString("Menu", "language_ko-KR");
        jaJP_Label.text = Localization.GetString("Menu", "language_ja-JP");
        enUS_Label.text = Localization.GetString("Menu", "language_en-US");
        confirm_Label.text = Localization.GetString("Common", "confirm");
    }

    public void checkActive(GameObject obj)
    {
        if (obj != btn_Ok)
        {
            new_Language = m_dictLanguage[obj];

            // Example: clicking the zh-CN toggle sets new_Language to "zh-CN", the switch sends 2
            // to the SDK, and SetToggle then checks only that toggle.
            int lang = 3;

            switch (new_Language)
            {
                case "zh-TW": lang = 1; break;
                case "zh-CN": lang = 2; break;
                case "en-US": lang = 3; break;
                case "ko-KR": lang = 4; break;
                case "ja-JP": lang = 3; break;
            }

            API.SetSDKLanguage(lang);
            SetToggle();
        }        
    }

    void Restart()
    {
        //設定語言:
        Localization.SetLanguage(new_Language);
        
        //刷新Api相關
        API.RefreshToken();

        //清除好友資料
        FriendManager.Instance.ClearAll();
        
        //清除物件暫存
        PoolManager.Instance.ClearAll();

        //清除排名暫存
        RankManager.Instance.Reset();

        // Loaded last, after the new language is set and the cached data is cleared.
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title);
    }

    #region ButtonClickedEvent
    private void OnClickFunction(GameObject btn) {
        if (btn == Close_btn) { GamePanelManager.Instance.ClosePopup(this); }
        else if (btn == btn_Ok)
        {
            // Restart is passed to the message box as its callback rather than called here, so
            // clicking OK alone changes nothing.
            GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("Menu", "restart"), Restart, null);
        }
    }
    #endregion
}
