/*
 * Settings popup for music and sound-effect volume, push notifications and the country. The
 * sliders start from the volumes saved in PlayerPrefs, or 1 when none is saved; OnBGMValue and
 * OnSEValue save a new value under the same key and apply it to AudioManager. The on/off toggle
 * swaps the two button sprites and passes the choice to SetPush, which records it in OptionManager
 * and updates the server token. The country button opens the selection panel through the lobby.
 */
using UnityEngine;
using CheerySportsCommon;
using GalleTec;
using MiniJSON;
using System.Security.Cryptography;
using System.Text;

public class PopPanel_GameSetting : GamePanel{
    public UILabel Title_Label;
    
    public UILabel BGM_Label;
    public UILabel BGMMAX_Label;
    public UILabel BGMMin_Label;
    
    public UILabel SE_Label;
    public UILabel SEMax_Label;
    public UILabel SEMin_Label;

    public UISlider BGM_Slider;
    public UISprite BGMValue_Filled;
    public UISlider SE_Slider;
    public UISprite SEValue_Filled;

    public UILabel NoticeTitle_Label;
    
    public GameObject ToggleOpen_btn;
    public UISprite Open_Sprite;
    public UILabel Open_Label;
    public GameObject ToggleClose_btn;
    public UISprite Close_Sprite;
    public UILabel Close_Label;
    
    public GameObject Close_btn;
  
    public GameObject SelectCountry_btn;
    public UILabel SelectCountry_Label;
        
	void Start () {
        UIEventListener.Get(ToggleOpen_btn).onClick += OnClickFunction;
        UIEventListener.Get(ToggleClose_btn).onClick += OnClickFunction;
        UIEventListener.Get(Close_btn).onClick += OnClickFunction;
        UIEventListener.Get(SelectCountry_btn).onClick += OnClickFunction;

        // UISlider values run from 0 to 1, so with nothing saved a first launch starts at full
        // volume.
        BGM_Slider.value = PlayerPrefs.GetFloat("BGMVolume", 1);
        SE_Slider.value = PlayerPrefs.GetFloat("EffectVolume", 1); 
	}

	public override void In(UnityEngine.Events.UnityAction action = null) {
        
        InitialText();
        // Shows the stored setting; pressing the side already stored stores nothing.
        OnClickFunction(OptionManager.Instance.IsPush ? ToggleOpen_btn : ToggleClose_btn);

        base.In(action);

    }

    protected override void OnIn()
    {        
        // Redraws the sliders once the panel is shown, so their fill matches the values set in
        // Start.
        BGM_Slider.ForceUpdate();
        SE_Slider.ForceUpdate();
    }

	void Update () {
		// Escape closes the panel only while it is the current popup, so a popup opened over it
		// isn't closed by the same key press.
		if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this) {
			GamePanelManager.Instance.ClosePopup(this);
		}
	}

	public void InitialText() {
		Title_Label.text = Localization.GetString("Menu", "setting");
        BGM_Label.text = Localization.GetString("Menu", "music");
        BGMMAX_Label.text = Localization.GetString("Menu", "big");
        BGMMin_Label.text = Localization.GetString("Menu", "small");
        SE_Label.text = Localization.GetString("Menu", "effect");
        SEMax_Label.text = Localization.GetString("Menu", "big");
        SEMin_Label.text = Localization.GetString("Menu", "small");
        SelectCountry_Label.text = Localization.GetString("Menu", "country_title");
        NoticeTitle_Label.text = Localization.GetString("Menu", "notification"); 
        Open_Label.text = Localization.GetString("Menu", "on");
        Close_Label.text = Localization.GetString("Menu", "off");
        SelectCountry_Label.text = Localization.GetString("Menu", "country_title");
	}

    /// <summary>
    /// Saves under the key Start reads, so the value survives a restart, and applies it at once.
    /// </summary>
    public void OnBGMValue(){
        PlayerPrefs.SetFloat("BGMVolume", BGM_Slider.value);
        AudioManager.Instance.BGAVolume(BGM_Slider.value);
    }

    public void OnSEValue(){
        PlayerPrefs.SetFloat("EffectVolume", SE_Slider.value);
        AudioManager.Instance.EffectVolume(SE_Slider.value);
    }

    /// <summary>
    /// Handles real clicks and also the call from In. Each toggle button shows its own sprite as ON
    /// and the other as OFF.
    /// </summary>
    public void OnClickFunction(GameObject btn){
        if(btn == ToggleOpen_btn){
            Open_Sprite.spriteName = "Menu_set_ON";
            Close_Sprite.spriteName = "Menu_set_OFF";
            SetPush(true);
        }else if(btn == ToggleClose_btn){
            Open_Sprite.spriteName = "Menu_set_OFF";
            Close_Sprite.spriteName = "Menu_set_ON";
            SetPush(false);
        }else if(Close_btn == btn){
           
            GamePanelManager.Instance.ClosePopup(this);
        }else if(btn == SelectCountry_btn)
        {
            MainLobby.Instance.ShowSelectCountry();

        }
    }

    /// <summary>
    /// Stored as the options pop-up stores it: kept by OptionManager, and the push token sent to the
    /// server when on (if the device has one), an empty token when off.
    /// </summary>
    void SetPush(bool isOn){
        if(OptionManager.Instance.IsPush == isOn) return;
        OptionManager.Instance.SetPush(isOn);
        string token = isOn ? FireBaseAPI.GetFirebaseInfo().token : string.Empty;
        if(!isOn || !string.IsNullOrEmpty(token)) CSApi.Instance.Firebase(token, null);
    }

}
