/*
 * Shows the account and login code for web login. In sets the static texts and requests the info,
 * passing the panel-opening step as user data. OnWebLogin fills the labels, or on failure offers
 * account binding, and then opens the panel either way. A successful bind leads through a message
 * to Restart, which reloads the title scene.
 */
using UnityEngine;
using System;

public class PopPanel_WebLogin : GamePanel
{
	public GameObject Close_btn;
	public UILabel Title_Label;

	public UILabel GameAccount_Label;
	public UILabel LoginCode_Label;

	public UILabel Copy1_Label;
	public UILabel Copy2_Label;

	public UILabel GameAccountTitle_Label;
	public UILabel LoginCodeTitle_Label;

	public GameObject Copy1_Btn;
	public GameObject Copy2_Btn;

	public override void In(UnityEngine.Events.UnityAction action = null)
	{
		Title_Label.text = GalleTec.Localization.GetString("Menu", "weblogin_title");
		
		GameAccountTitle_Label.text = GalleTec.Localization.GetString("Menu", "weblogin_account");
		LoginCodeTitle_Label.text = GalleTec.Localization.GetString("Menu", "weblogin_password");

		Copy1_Label.text = GalleTec.Localization.GetString("Menu", "copy");
		Copy2_Label.text = GalleTec.Localization.GetString("Menu", "copy");

		// base.In is held in this delegate so that the panel opens only after the web login reply
		// arrives.
		UnityEngine.Events.UnityAction a = delegate
		{
			base.In(action);
		};

		GalleTec.API.WebLogin(OnWebLogin, a);
	}

	void OnWebLogin(bool isSuccess, object userData)
	{
		if (isSuccess)
		{
			InitialText();
		}
		else
		{
			// After a failure, these placeholder dashes are what the copy buttons copy.
			GameAccount_Label.text = "----------";
			LoginCode_Label.text = "----------";

			UnityEngine.Events.UnityAction GoDoIt = delegate() {
				GalleTec.API.AccountSwitchAndBind(OnAccountSwitchAndBind, null);
			};

			GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Menu", "bind") , GalleTec.Localization.GetString("Shop", "buy_first_desc"), new UnityEngine.Events.UnityAction[]{GoDoIt});
		}

		// The user data must be the delegate passed in In, and it runs on success and failure
		// alike.
		UnityEngine.Events.UnityAction a = (UnityEngine.Events.UnityAction)userData;
		a();
	}

	void Restart()
	{
		// Runs from the button of the success message after binding. The friend, pool and rank
		// managers drop their state before the title scene loads.
		GalleTec.API.RefreshToken();

		FriendManager.Instance.ClearAll();
		PoolManager.Instance.ClearAll();
		RankManager.Instance.Reset();

		SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title);
	}

	void OnAccountSwitchAndBind(bool isSuccess, object userData)
	{
		if (isSuccess)
		{
			GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Menu" , "bind"), GalleTec.Localization.GetString("Menu" , "switch_success"), new UnityEngine.Events.UnityAction[]{Restart});
		}
		else
		{
			GamePanelManager.Instance.PlayMessage(GalleTec.Localization.GetString("Menu" , "bind"), GalleTec.Localization.GetString("Menu" , "switch_error"), null);
		}
	}

	void Start()
	{
		UIEventListener.Get(Close_btn).onClick += OnClickFunction;

		UIEventListener.Get(Copy1_Btn).onClick += OnClickFunction;
		UIEventListener.Get(Copy2_Btn).onClick += OnClickFunction;
	}

	void Update()
	{
		// Escape closes the panel only when it is the topmost popup.
		if (Input.GetKeyDown(KeyCode.Escape) && (this == (UnityEngine.Object)GamePanelManager.Instance.CurrentPopPanel))
		{
			GamePanelManager.Instance.ClosePopup(this);
		}
	}

	private void InitialText()
	{
		GalleTec.API.WebLoginInfo info = GalleTec.API.GetWebLoginInfo();

		GameAccount_Label.text = info.account;
		LoginCode_Label.text = info.password;
	}

	private void OnClickFunction(GameObject btn)
	{
		if (btn == Close_btn)
		{
			GamePanelManager.Instance.ClosePopup(this);
		}
		else if (btn == Copy1_Btn)
		{
			GalleTec.API.CopyTextToClipboard(GameAccount_Label.text);
		}
		else if (btn == Copy2_Btn)
		{
			GalleTec.API.CopyTextToClipboard(LoginCode_Label.text);
		}
	}
	
}
