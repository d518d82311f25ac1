/*
 * Shows a generic message box with an OK or OK/Cancel layout and a head type that changes its
 * labels and button behavior. PlayPopup stores the callbacks, sets the text, buttons and header,
 * re-enables the button colliders and hands the panel to the popup manager. A click closes the
 * panel and disables both colliders before running a callback. Escape closes the panel only while
 * it is the manager's current panel.
 */
using UnityEngine;

public class UIPopupPanelMessageBox : UIPopupPanel
{
	public delegate void OnOK();

	public delegate void OnCancel();

	public delegate void OnSend();

	public GameObject btnOk;

	public GameObject btnCancel;

	public UILabel labelText;

	public UILabel confirm_Label;

	public UILabel cancel_Label;

	public UILabel title_Label;

	public GameObject btn_Close;

	private MessageBoxManager.HeadType m_headType;

	private OnOK m_onOK;

	private OnCancel m_onCancel;

	private void Awake()
	{
		GalleTec.Utilities.DebugLog("UIPopupPanelManager.nowPanel =" + UIPopupPanelManager.nowPanel);
		UIEventListener.Get(btnOk).onClick += OnClickFunction;
		UIEventListener.Get(btnCancel).onClick += OnClickFunction;
	}

	protected override void OnUpdate()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && UIPopupPanelManager.nowPanel == this)
		{
			Out();
		}
	}

	public void PlayPopup(MessageBoxManager.ButtonType buttonType, MessageBoxManager.HeadType headType, string msg, OnOK onOK, OnCancel onCancel)
	{
		m_onOK = onOK;
		m_onCancel = onCancel;
		labelText.text = msg;
		UpdateButton(buttonType);
		UpdateHead(headType);
		SetCollider(true);
		UIPopupPanelManager.PlayPopup(this);
	}

	private void SetCollider(bool isOn)
	{
		btnOk.GetComponent<BoxCollider>().enabled = isOn;
		btnCancel.GetComponent<BoxCollider>().enabled = isOn;
	}

	private void UpdateButton(MessageBoxManager.ButtonType buttonType)
	{
		switch (buttonType)
		{
		case MessageBoxManager.ButtonType.OK:
			// A lone OK button sits centred at x 0. With Cancel present it shifts to x 190 so both
			// buttons fit.
			btnOk.transform.localPosition = new Vector3(0f, -67f, 0f);

			btnOk.SetActive(true);
			btnCancel.SetActive(false);
			break;
		case MessageBoxManager.ButtonType.OKCancel:
			btnOk.transform.localPosition = new Vector3(190f, -67f, 0f);

			btnOk.SetActive(true);
			btnCancel.SetActive(true);
			break;
		}
	}

	private void UpdateHead(MessageBoxManager.HeadType headType)
	{
		title_Label.text = GalleTec.Localization.GetString("Message", "title");
		m_headType = headType;
		switch (headType)
		{
		// Plain heads hide the close button and use the standard confirm and cancel labels.
		default:
			btn_Close.SetActive(false);
			confirm_Label.text = GalleTec.Localization.GetString("Message", "confirm");
			cancel_Label.text = GalleTec.Localization.GetString("Message", "cancel");
			break;
		case MessageBoxManager.HeadType.Stamina:
			btn_Close.SetActive(!AccountManager.Instance.IsCensorship);
			// Under censorship, the Stamina head replaces the caller's message with the
			// stamina-buy text and labels OK as cancel. Otherwise the message is kept and OK reads
			// as invite.
			labelText.text = AccountManager.Instance.IsCensorship ? GalleTec.Localization.GetString("Message", "stamina_buy") : labelText.text;
			confirm_Label.text = AccountManager.Instance.IsCensorship ? GalleTec.Localization.GetString("Message", "cancel") : GalleTec.Localization.GetString("Message", "invite_title");
			cancel_Label.text = GalleTec.Localization.GetString("Message", "buy");
			break;
		case MessageBoxManager.HeadType.Invite:
			btn_Close.SetActive(!AccountManager.Instance.IsCensorship);
			confirm_Label.text = AccountManager.Instance.IsCensorship ? GalleTec.Localization.GetString("Message", "cancel") : GalleTec.Localization.GetString("Message", "invite_title");
			cancel_Label.text = GalleTec.Localization.GetString("Message", "buy");
			break;
		}
	}

	private void OnClickFunction(GameObject go)
	{
		Out();
		// Disabling the colliders right after a click stops a second click from running a callback
		// before the next PlayPopup re-enables them.
		SetCollider(false);
		if (go == btnOk)
		{
			if (m_onOK != null)
			{
				// For Stamina and Invite heads, OK runs the callback only without censorship, when
				// its label reads as invite rather than cancel. Every other head runs it
				// unconditionally.
				if (m_headType == MessageBoxManager.HeadType.Stamina || m_headType == MessageBoxManager.HeadType.Invite)
				{
					if (!AccountManager.Instance.IsCensorship)
					{
						m_onOK();
					}
				}

				if (m_headType != MessageBoxManager.HeadType.Stamina && m_headType != MessageBoxManager.HeadType.Invite)
				{
					m_onOK();
				}			
			}
		}
		else if (go == btnCancel && m_onCancel != null)
		{
			m_onCancel();
		}
	}
}
