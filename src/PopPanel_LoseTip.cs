/*
 * Shows a popup offering to send the player to the shop, with cancel and close buttons and a
 * "don't tip again" checkbox. Start routes all four buttons to one click handler, which compares
 * the sender against each field. In fills the localized texts and sets the check mark from the
 * account flag before the base panel opens. Confirming during a challenge first shows a second
 * message whose first action leads to the shop; otherwise the shop opens at once.
 */
using UnityEngine;
using GalleTec;

public class PopPanel_LoseTip : GamePanel
{
	public GameObject close_btn;
	public GameObject Cancel_btn;
	public GameObject Confirm_btn;
	public UILabel Title_Label;
	public UILabel Des_Label;
	public UILabel NotTipAgain_Label;
	public UILabel Cancel_Label;
	public UILabel Confirm_Label;
	public GameObject NotTipAgain_obj;
	public GameObject NotTipCheck_Sprite;

	void Start()
	{
		UIEventListener.Get(close_btn).onClick += OnClickFunction;
		UIEventListener.Get(Cancel_btn).onClick += OnClickFunction;
		UIEventListener.Get(Confirm_btn).onClick += OnClickFunction;
		UIEventListener.Get(NotTipAgain_obj).onClick += OnClickFunction;
	}

	void Update()
	{
		// Escape closes the popup except while the lobby's teaching mode is on.
		if(Input.GetKeyDown( KeyCode.Escape) && !MainLobby.Instance.IsTeaching)
		{
			ClosePopup();
		}
	}

	public override void In(UnityEngine.Events.UnityAction action = null)
	{
		InitialText();
		// The check mark mirrors the account flag each time the panel opens.
		NotTipCheck_Sprite.gameObject.SetActive(AccountManager.Instance.nottipAgain);
		base.In(action);
	}
	void InitialText()
	{
		Title_Label.text = Localization.GetString("Common","system");
		Des_Label.text = Localization.GetString("Common","message_strong_desc");
		NotTipAgain_Label.text = Localization.GetString("Common","message_tip_close");
		Cancel_Label.text = Localization.GetString("Common","cancel");
		Confirm_Label.text = Localization.GetString("Mission","btn_mission_go");
	}
	void OnClickFunction(GameObject btn)
	{
		if(btn == Confirm_btn)
		{
			if(MainLobby.Instance.inChallenge)
			{
				GamePanelManager.Instance.PlayMessage(Localization.GetString("Common","system"),
				                                      Localization.GetString("Common","coin_insufficient"),
				                                      new UnityEngine.Events.UnityAction[]{ ChangeToShop, null });
			}else{
				ChangeToShop();
			}
		}else if(btn == Cancel_btn || btn == close_btn){
			ClosePopup();
		}else if(btn == NotTipAgain_obj){
			// Each click flips both the account flag and the lobby flag, and the check mark then
			// follows the lobby flag.
			AccountManager.Instance.nottipAgain = !AccountManager.Instance.nottipAgain;
			MainLobby.Instance.notTipAnymore = !MainLobby.Instance.notTipAnymore;
			NotTipCheck_Sprite.gameObject.SetActive(MainLobby.Instance.notTipAnymore);
		}
	}

	void ChangeToShop()
	{
		// Opens shop tab 0 and sets the bottom bar button state to 2, then closes this popup and
		// clears the challenge flag.
		MainLobby.Instance.ShowShop(0);
		MainLobby.Instance.mBotpanel_Lobby.ChangeBtnStatus(2);
		ClosePopup();
		MainLobby.Instance.inChallenge = false;
	}
}
