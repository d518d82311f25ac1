/*
 * Drives a settings popup with sound and push toggles backed by OptionManager and localized
 * labels. Its buttons open the country, language and web-login popups or call GalleTec.API for
 * support, account binding and transfer. Each toggle is a pair of on/off checkboxes whose checked
 * state is rewritten from OptionManager rather than left to the click. Localized text and the
 * country flag are refreshed on every open and on focus; version, UID and toggle states are set
 * only on the first open. A successful bind or transfer sends the game back to the title scene.
 */
using UnityEngine;

public class UIPopupPanelOption : UIPopupPanel
{
	public UILabel labelVersion;
	public UILabel labelUID;
	public GameObject checkboxBGMOn;
	public GameObject checkboxBGMOff;
	public GameObject checkboxEffectOn;
	public GameObject checkboxEffectOff;
	public GameObject checkboxPushOn;
	public GameObject checkboxPushOff;
	public GameObject btn_Bind;
	public GameObject btn_Contact;
	public GameObject btn_Ok;
	public UILabel title_Label;
	public UILabel music_Label;
	public UILabel effect_Label;
	public UILabel notification_Label;
	public UILabel bind_Label;
	public UILabel contact_Label;
	public UILabel[] on_Labels;
	public UILabel[] off_Labels;
	public GameObject btn_Country;
	public UILabel country_Label;
	public GameObject btn_Language;
	public UILabel language_Label;
	public GameObject btn_Transfer;
	public UILabel transfer_Label;
	public GameObject btn_WebLogin;
	public UILabel webLogin_Label;

	// UIPopupPanel
	public UIPopupPanel uiPopupPanelCountry;
	public UIPopupPanel uiPanelLanguageSet;
	public UIPopupPanel uiPopupPanelWebLogin;

	// UI
	public UITexture country_Texture;

	// var
	private bool m_isAgree = false;
	/// <summary>
	/// m_isAgree and m_isKakaoMessage hold the value last sent to the server so the success
	/// callbacks can commit it to AccountManager; a failed request leaves AccountManager unchanged.
	/// </summary>
	private bool m_isKakaoMessage = false;
	
	void Awake()
	{
		UIEventListener.Get(checkboxBGMOn).onClick += OnClickFunction;
		UIEventListener.Get(checkboxBGMOff).onClick += OnClickFunction;
		UIEventListener.Get(checkboxEffectOn).onClick += OnClickFunction;
		UIEventListener.Get(checkboxEffectOff).onClick += OnClickFunction;
		UIEventListener.Get(checkboxPushOn).onClick += OnClickFunction;
		UIEventListener.Get(checkboxPushOff).onClick += OnClickFunction;
		UIEventListener.Get(btn_Bind).onClick += OnClickFunction;
		UIEventListener.Get(btn_Contact).onClick += OnClickFunction;
		UIEventListener.Get(btn_Ok).onClick += OnClickFunction;
		UIEventListener.Get(btn_Country).onClick += OnClickFunction;
		UIEventListener.Get(btn_Language).onClick += OnClickFunction;
		UIEventListener.Get(btn_Transfer).onClick += OnClickFunction;
		UIEventListener.Get(btn_WebLogin).onClick += OnClickFunction;

		// Only iPhone skips the layout change and keeps the scene's positions; every other
		// platform shows the bind button.
		switch (Application.platform) {
		case RuntimePlatform.IPhonePlayer:
			break;
		default:
			SetPlatformSpecificButton (true);
			break;
		}
	}

	private void SetPlatformSpecificButton(bool isAndroid)
	{
		// With bind shown, bind and contact sit side by side at x = -190 and x = 190. Without it,
		// contact is centred at x = 0. Both cases use y = -375.
		if (isAndroid) {
			btn_Bind.SetActive (true);
			btn_Bind.transform.localPosition = new Vector3 (-190f, -375f, 0f);
			btn_Contact.transform.localPosition = new Vector3 (190f, -375f, 0f);
		} else {
			btn_Bind.SetActive (false);
			btn_Contact.transform.localPosition = new Vector3 (0f, -375f, 0f);
		}
	}
	
	protected override void OnIn (bool isFirstCall)
	{
		// Version, UID and toggle states are written only on the first open; later opens keep the
		// toggles as the click handlers left them.
		if(isFirstCall)
		{
			labelVersion.text = GalleTec.Localization.GetString ("Original", "Option_Version", ClientVersion.Version);
			labelUID.text = GalleTec.Localization.GetString ("Original", "Option_UID", AccountManager.Instance.UID);

			RefreshBGM();
			RefreshEffect();
			RefreshPushCheckBox();
		}

		m_isAgree = AccountManager.Instance.IsAgree;
		// Stamina messages count as on only when the account allows them and the platform does not
		// block messages.
		m_isKakaoMessage = AccountManager.Instance.IsReceiveStamina && !PlatformManager.Instance.IsMessageBlocked;

		LanguageCheck ();
		SetCensorship ();
	}

	private void SetCensorship()
	{
		// Transfer and web-login buttons are hidden whenever the account's censorship flag is set,
		// and this is checked on each open.
		btn_Transfer.SetActive (!AccountManager.Instance.IsCensorship);
		btn_WebLogin.SetActive (!AccountManager.Instance.IsCensorship);
	}

    protected override void OnFocus()
    {
		LanguageCheck ();
	}

	private void LanguageCheck()
	{
		// Runs on every open and on focus, re-reading all labels and reloading the flag for
		// AccountManager's current country each time.
		title_Label.text = GalleTec.Localization.GetString ("Setting", "title");
		music_Label.text = GalleTec.Localization.GetString ("Setting", "music");
		effect_Label.text = GalleTec.Localization.GetString ("Setting", "effect");
		notification_Label.text = GalleTec.Localization.GetString ("Setting", "notification");
		contact_Label.text = GalleTec.Localization.GetString ("Setting", "contact");
		bind_Label.text = GalleTec.Localization.GetString ("Setting", "bind");
		transfer_Label.text = GalleTec.Localization.GetString ("Setting", "transfer");
		language_Label.text = GalleTec.Localization.GetString ("Setting", "language");
		GalleTec.Localization.UpdateLabels (on_Labels, "Setting", "on");
		GalleTec.Localization.UpdateLabels (off_Labels, "Setting", "off");

		// 국가
		country_Label.text = GalleTec.Localization.GetString ("Setting", "country");
		webLogin_Label.text = GalleTec.Localization.GetString ("Setting", "weblogin_title");

		// Flag
		StartCoroutine(AssetBundleManager.Instance.LoadFlag(country_Texture, AccountManager.Instance.Country));
	}
	
	private void RefreshBGM()
	{
		// Both checkboxes of the pair are set from the one stored value, so exactly one is
		// checked.
		checkboxBGMOn.GetComponent<UIToggle>().isChecked = OptionManager.Instance.IsBgm;
		checkboxBGMOff.GetComponent<UIToggle>().isChecked = !OptionManager.Instance.IsBgm;
	}
	
	private void RefreshEffect()
	{
		checkboxEffectOn.GetComponent<UIToggle>().isChecked = OptionManager.Instance.IsEffect;
		checkboxEffectOff.GetComponent<UIToggle>().isChecked = !OptionManager.Instance.IsEffect;
	}
	
	private void SetBGM(bool isOn)
	{
		// The checkbox pair is redrawn from the stored value after it is saved.
		OptionManager.Instance.SetBgm(isOn);
		RefreshBGM();
	}
	
	private void SetEffect(bool isOn)
	{
		OptionManager.Instance.SetEffect(isOn);
		RefreshEffect();
	}

	private void SetAgree(bool isOn)
	{
		if(!AccountManager.Instance.IsAgree && isOn)
		{
		}
		else if(AccountManager.Instance.IsAgree && !isOn)
		{
		}
	}

	private void SendAgree(bool isOn)
	{
		m_isAgree = isOn;
		CSApi.Instance.OpenProfileOnOff(isOn, OpenProfileOnOffCallback);
	}

	private void SendReceiveStamina(bool isOn)
	{
		m_isKakaoMessage = isOn;
		CSApi.Instance.ReceiveStaminaOnOff(isOn, ReceiveStaminaOnOffCallback);
	}

	private void SetPush(bool isOn)
	{
		// Acts only when the requested state differs from the stored one, so clicking the
		// already-checked box sends nothing. Enabling saves first and registers the Firebase token
		// with the server only if one exists. Disabling sends an empty token.
		if(!OptionManager.Instance.IsPush && isOn)
		{
			OptionManager.Instance.SetPush(true);
				
			var firebaseInfo = GalleTec.FireBaseAPI.GetFirebaseInfo();
			if(!string.IsNullOrEmpty(firebaseInfo.token))
			{
				CSApi.Instance.Firebase(firebaseInfo.token, OnFirebase);
			}
		}
		else if(OptionManager.Instance.IsPush && !isOn)
		{
			OptionManager.Instance.SetPush(false);
			CSApi.Instance.Firebase(string.Empty, OnFirebase);
		}
	}
		
	private void OnFirebase(bool isSuccess, int errorCode, string responseData)
	{
		// The checkboxes are redrawn whatever the result; the stored push flag was set before the
		// request and is left as is regardless of the outcome.
		RefreshPushCheckBox();
	}

	private void RefreshPushCheckBox()
	{
		checkboxPushOn.GetComponent<UIToggle>().isChecked = OptionManager.Instance.IsPush;
		checkboxPushOff.GetComponent<UIToggle>().isChecked = !OptionManager.Instance.IsPush;
	}

	private void PushOk()
	{
		RefreshPushCheckBox();
	}

	private void PushCancel()
	{
		RefreshPushCheckBox();
	}
	
	private void OnClickFunction(GameObject go)
	{
		// Every wired object routes here and is matched by reference; an object that matches no
		// branch does nothing.
		if(go == checkboxBGMOn)
		{
			SetBGM(true);
		}
		else if(go == checkboxBGMOff)
		{
			SetBGM(false);
		}
		else if(go == checkboxEffectOn)
		{
			SetEffect(true);
		}
		else if(go == checkboxEffectOff)
		{
			SetEffect(false);
		}
		else if(go == checkboxPushOn)
		{
			SetPush(true);
		}
		else if(go == checkboxPushOff)
		{
			SetPush(false);
		}
		else if(go == btn_Ok)
		{
			Out();
		}
		else if(go == btn_Contact)
		{
			GalleTec.API.Support ("0", AccountManager.Instance.UID);
		}
		else if(go == btn_Bind)
		{
			GalleTec.API.AccountSwitchAndBind(OnAccountSwitchAndBind);
		}
		else if(go == btn_Country)
		{
			UIPopupPanelManager.PlayPopup (uiPopupPanelCountry);
		}
		else if(go == btn_Language)
		{
			UIPopupPanelManager.PlayPopup (uiPanelLanguageSet);
		}
		else if(go == btn_Transfer)
		{
			GalleTec.API.TransferAccount (AccountManager.Instance.UID, AccountManager.Instance.Level.ToString(), OnTransferAccount);
		}
		else if(go == btn_WebLogin)
		{
			GalleTec.API.WebLogin (OnWebLogin);
		}
	}
	
	private void OnAccountSwitchAndBind(bool isSuccess, object userData)
	{
		if (isSuccess) {
			// On success, the OK button runs ClesOut with Restart as its continuation. On failure,
			// only an error message appears and the game keeps running.
			MessageBoxManager.Instance.PlayOkPopup (
				GalleTec.Localization.GetString ("Message", "switch_success"),
				() => TutorialManagerCles.Instance().ClesOut(Restart)
			);
		} else {
			MessageBoxManager.Instance.PlayOkPopup (GalleTec.Localization.GetString ("Message", "switch_error"));
		}
	}
	
	private void Restart()
	{
		// Shared by bind and transfer; it clears cached friend, pool and rank state before the
		// title scene loads, so the next session does not start from the previous account's data.
		GalleTec.API.RefreshToken();
		FriendManager.Instance.ClearAll();
		PoolManager.Instance.ClearAll();
		RankManager.Instance.Reset();
		SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title);
	}

	private void LeaveGameCompleteCallback(bool isSuccess, int errorCode, string responseData)
	{
		if(!isSuccess)
		{
			return;
		}
			
		Application.Quit ();
	}
	
	private void OpenProfileOnOffCallback(bool isSuccess, int errorCode, string responseData)
	{
		if(!isSuccess)
		{
			return;
		}
			
		// Commits the value stored by SendAgree only after the server accepted it.
		AccountManager.Instance.SetAgree (m_isAgree);
	}
	
	private void ReceiveStaminaOnOffCallback(bool isSuccess, int errorCode, string responseData)
	{
		if(!isSuccess)
		{
			return;
		}
			
		AccountManager.Instance.SetReceiveStamina (m_isKakaoMessage);
	}

	private void OnTransferAccount(bool isSuccess, object userData)
	{
		if (isSuccess) {
			MessageBoxManager.Instance.PlayOkPopup (
				GalleTec.Localization.GetString ("Message", "transfer_success"),
				() => TutorialManagerCles.Instance().ClesOut(Restart)
			);
		} else {
			MessageBoxManager.Instance.PlayOkPopup (GalleTec.Localization.GetString ("Message", "transfer_error"));
		}
	}

	private void OnWebLogin(bool isSuccess, object userData)
	{
		if (isSuccess) {
			UIPopupPanelManager.PlayPopup (uiPopupPanelWebLogin);
		} else {
			var info = GalleTec.API.GetWebLoginInfo ();
			// Only the guest_account error has its own message, looked up with the error string as
			// key; any other failure shows the common error.
			if (info.error == "guest_account") {
				MessageBoxManager.Instance.PlayOkPopup (GalleTec.Localization.GetString ("Message", info.error));
			} else {
				MessageBoxManager.Instance.PlayOkPopup (GalleTec.Localization.GetString ("Message", "common_error"));
			}
		}
	}
}
