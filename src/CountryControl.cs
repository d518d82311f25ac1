using UnityEngine;
using GalleTec;

/// <summary>
/// 創建Area的列表功能
/// </summary>
public class CountryControl : MonoBehaviour {

	public GamePanel					mSelectPanel;
	public UITexture					Country_Texture;
	public UILabel						CountryName_Label;

	private string						mName;
	private string						mKey;
	public PopPanel_ConfirmCountry 		mConfirmCountry;
	// Use this for initialization
	void Start () {
		// The whole row is the button, so the click test below compares against this object.
		UIEventListener.Get (this.gameObject).onClick 			+= 		OnClickFunction;

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// 設置國旗 以及國名
	/// </summary>
	/// <param name="Key">Key.</param>
	/// <param name="Name">Name.</param>
	public void SetCountryData(string Key, string Name)
	{
		CountryName_Label.text				=		Name;
		mName								=		Name;
		mKey								=		Key;
		// The flag stays in its current state until the bundle load succeeds; the callback is what
		// shows it.
		StartCoroutine (AssetBundleManager.Instance.LoadFlag (Country_Texture, Key, ()=>{
			SetFlagTexture (true);
		}));
	}

	private void SetFlagTexture (bool isOn)
	{
		Country_Texture.gameObject.SetActive (isOn);
	}

	/// <summary>
	/// 點擊Area的列表功能 開啟確認國家視窗
	/// </summary>
	/// <param name="btn">Button.</param>
	private void OnClickFunction(GameObject btn)
	{
		// Key and name are sent to the confirm popup before it opens, so it shows this row's
		// country.
		if (btn == this.gameObject) {
			mConfirmCountry.SetData(mKey, mName);
			GamePanelManager.Instance.PlayPopup (mConfirmCountry);
		}
	}
}
