/*
 * Popup for picking the game language. Each open reads the current language, wires every toggle
 * and the OK button to checkActive, and maps each toggle to a language tag. Tapping a toggle
 * records the pending tag, sends a numeric code to the SDK at once and updates the checkmarks. OK
 * with a changed tag shows a restart popup whose callback leads to Restart, which applies the tag
 * and reloads from the Title scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanelLanguageSet : UIPopupPanel
{
    /// <summary>
    /// m_Language is the language at open time; new_Language is the pending choice, compared with
    /// it when OK is pressed.
    /// </summary>
    string m_Language;
    string new_Language;
    
    // ui
    public UILabel title_Label;
    public UILabel des_Label;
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
    // ui
    
    Dictionary<GameObject, string> m_dictLanguage = new Dictionary<GameObject, string>();
    
    
    protected override void OnIn(bool isFirstCall) 
    {
        // OnIn can run on every open, and Dictionary.Add throws on a repeated key, so the map is
        // emptied first. The handlers are assigned with = for the same reason, so they never
        // stack.
        m_dictLanguage.Clear();
        m_Language = GalleTec.Localization.GetLanguage();
        new_Language = m_Language;
        UIEventListener.Get(toggle_zhTW.gameObject).onClick = checkActive;
        UIEventListener.Get(toggle_zhCN.gameObject).onClick = checkActive;
        UIEventListener.Get(toggle_koKR.gameObject).onClick = checkActive;
        UIEventListener.Get(toggle_jaJP.gameObject).onClick = checkActive;
        UIEventListener.Get(toggle_enUS.gameObject).onClick = checkActive;
        UIEventListener.Get(btn_Ok).onClick = checkActive;
        
        
        m_dictLanguage.Add(toggle_zhTW.gameObject, "zh-TW");
        m_dictLanguage.Add(toggle_zhCN.gameObject, "zh-CN");
        m_dictLanguage.Add(toggle_koKR.gameObject, "ko-KR");
        m_dictLanguage.Add(toggle_jaJP.gameObject, "ja-JP");
        m_dictLanguage.Add(toggle_enUS.gameObject, "en-US");
        
        LanguageCheck();
        // SetToggle reads the map, so it must run after the entries are added.
        SetToggle();
		
		
    }
    
    private void SetToggle()
    {
        toggle_zhTW.isChecked = (new_Language == m_dictLanguage[toggle_zhTW.gameObject]);
        toggle_zhCN.isChecked = (new_Language == m_dictLanguage[toggle_zhCN.gameObject]);
        toggle_koKR.isChecked = (new_Language == m_dictLanguage[toggle_koKR.gameObject]);
        toggle_jaJP.isChecked = (new_Language == m_dictLanguage[toggle_jaJP.gameObject]);
        toggle_enUS.isChecked = (new_Language == m_dictLanguage[toggle_enUS.gameObject]);
        
    }

    private void LanguageCheck()
    {
        title_Label.text = GalleTec.Localization.GetString("Setting", "language");
        des_Label.text = GalleTec.Localization.GetString("Setting", "language_desc");
        zhTW_Label.text = GalleTec.Localization.GetString("Setting", "language_zh-TW");
        zhCN_Label.text = GalleTec.Localization.GetString("Setting", "language_zh-CN");
        koKR_Label.text = GalleTec.Localization.GetString("Setting", "language_ko-KR");
        jaJP_Label.text = GalleTec.Localization.GetString("Setting", "language_ja-JP");
        enUS_Label.text = GalleTec.Localization.GetString("Setting", "language_en-US");
    }

    public void checkActive(GameObject obj)
    {
        if(obj != btn_Ok)
        {
            // Only the toggles and OK are wired to this handler, so the lookup finds a toggle's
            // tag.
            new_Language = m_dictLanguage[obj];
            // Tags map to SDK codes as follows: zh-TW 1, zh-CN 2, ko-KR 4, en-US 3, and ja-JP also
            // 3; 3 is the default.
            int code = 3;
            switch(new_Language)
            {
                case "zh-TW": 
                {
                    code = 1;
                    break;
                }
                
                case "zh-CN": 
                {
                    code = 2;
                    break;
                }
                
                case "en-US": 
                {
                    code = 3;
                    break;
                }
                
                case "ko-KR": 
                {
                    code = 4;
                    break;
                }
                
                case "ja-JP": 
                {
                    code = 3;
                    break;
                }
            }
            // The SDK language changes on every toggle tap, before OK confirms the choice.
            GalleTec.API.SetSDKLanguage(code);
            SetToggle();
        }else if(obj == btn_Ok && new_Language != m_Language)
        {
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Message", "restart"), delegate(){
                TutorialManagerCles.Instance().ClesOut(Restart);  
            });
        }
    }
    void Restart()
    {
        // The new language is stored before the managers are cleared and the Title scene loads, so
        // the reload uses it.
        GalleTec.Localization.SetLanguage(new_Language);
        GalleTec.API.RefreshToken();
        FriendManager.Instance.ClearAll();
        PoolManager.Instance.ClearAll();
        RankManager.Instance.Reset();
        SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title);
        
        
    }
}
