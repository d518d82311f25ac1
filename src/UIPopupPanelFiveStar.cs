/*
 * Asks the player to rate the game. OnIn fills the localized description and button labels. OK
 * opens the store page through the platform API and leaves the panel open, and cancel closes the
 * panel.
 */
using UnityEngine;

public class UIPopupPanelFiveStar : UIPopupPanel {

	public GameObject btn_ok;
	public GameObject btn_cancel;

	public UITexture mMainTexture;
	public UILabel des_Label;
	public UILabel ok_Label;
	public UILabel cancel_Label;

	void Awake()
	{
		UIEventListener.Get(btn_ok).onClick += OnClickFunction;
		UIEventListener.Get(btn_cancel).onClick += OnClickFunction;

	}
	protected override void OnIn(bool isFirstCall)
	{
		des_Label.text = GalleTec.Localization.GetString("Message", "firesstar_desc");
		ok_Label.text = GalleTec.Localization.GetString("Message", "btn_rate_confirm");
		cancel_Label.text = GalleTec.Localization.GetString("Message", "btn_rate_cancel");
	}

	private void OnClickFunction(GameObject go)
	{
		if (go == btn_ok)
		{
			GalleTec.API.OpenStore("http://www.game-download.example/LTS/DownloadV1");
		}
		else if (go == btn_cancel)
		{
			Out();
		}
	}
}
