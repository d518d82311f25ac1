/*
 * Asks the player to confirm a country change, showing the chosen country's name and flag, and
 * sends the choice to the server. SetData has to run before the panel opens, because OnIn loads
 * the flag by the stored key. Any button closes the panel; Confirm also sends the request.
 * OnChooseCountry reports the result in a message box and, on success, closes the selection panel
 * too through the message's callback.
 */
using UnityEngine;
using GalleTec;
using MiniJSON;

public class PopPanel_ConfirmCountry : GamePanel {
    public PopPanel_SelectCountry mSelect;
    public UITexture mCountry_Texture;
    public UILabel mCountry_Label;

    public UILabel topTitle_Label;
    public UILabel DesTitle_Label;

	public GameObject Confirm_btn;
	public UILabel Confirm_Label;

	public GameObject Cancel_btn;
	public UILabel Cancel_Label;

	public GameObject Close_btn;

	private string mKey;
    private string mName;

	// Use this for initialization
	void Start () {
	   UIEventListener.Get(Confirm_btn).onClick += OnClickFunction;
	   UIEventListener.Get(Cancel_btn).onClick += OnClickFunction;
       UIEventListener.Get(Close_btn).onClick += OnClickFunction;
	}

    public void SetData(string countryid,string countryname)
    {
        mKey = countryid;
        mCountry_Label.text = countryname;
    }

    private void SetFlagTexture(bool isOn) {
        mCountry_Texture.gameObject.SetActive(isOn);
    }

	public override void In(UnityEngine.Events.UnityAction action = null) {
        // Hides the previous flag until the new one has loaded in OnIn.
        mCountry_Texture.gameObject.SetActive(false);

        InitialText();

		base.In(action);
    }

    protected override void OnIn()
    {
        StartCoroutine(AssetBundleManager.Instance.LoadFlag(mCountry_Texture, mKey, delegate() {
            SetFlagTexture(true);
        }));
    }

	private void InitialText() {
		topTitle_Label.text = GalleTec.Localization.GetString("Menu", "country_title");
        DesTitle_Label.text = GalleTec.Localization.GetString("Menu", "country_change_free");

		Confirm_Label.text = GalleTec.Localization.GetString("Common", "confirm");
		Cancel_Label.text = GalleTec.Localization.GetString("Common", "cancel");
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this) {
			GamePanelManager.Instance.ClosePopup(this);
		}
	}

    /// <summary>
    /// The popup closes right after the request is sent, without waiting for the reply.
    /// </summary>
    public void OnClickFunction(GameObject btn){
        if(btn == Confirm_btn){
            ChangeCountry();
        }
		ClosePopup();
    }

    private void ChangeCountry() {
        CSApi.Instance.ChooseCountry(mKey, OnChooseCountry);
    }
    
    private void OnChooseCountry(bool isSuccess, int errorCode, string responseData){
        if (isSuccess){
            // The country is stored locally only after the server accepts it.
            AccountManager.Instance.SetCountry(mKey);
            MainLobby.Instance.UpdateTopInfo();

            GamePanelManager.Instance.PlayMessage(
                GalleTec.Localization.GetString("Menu", "country_title"),
                GalleTec.Localization.GetString("Menu", "country_ok"), CountryOK);
        }
        else{
            // Error 15 gets its own country-change message; every other failure shows the common
            // error.
            if (errorCode == 15)
            {
                GamePanelManager.Instance.PlayMessage(
                    GalleTec.Localization.GetString("Menu", "country_title"),
                    GalleTec.Localization.GetString("Menu", "country_change"), null);
                return;
            }
            GamePanelManager.Instance.PlayMessage(
            GalleTec.Localization.GetString("Menu", "country_title"),
            GalleTec.Localization.GetString("Common", "MessageBox_Error_Common"), null);
        }
        
    }

    /// <summary>
    /// Runs as the success message's callback and closes the country selection panel as well.
    /// </summary>
    private void CountryOK()
    {
        GamePanelManager.Instance.ClosePopup(mSelect);
    }
}
