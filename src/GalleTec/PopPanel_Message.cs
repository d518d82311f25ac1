using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The message pop-up GamePanelManager.PlayMessage shows: a title, a text, and OK or OK/Cancel.
/// </summary>
public class PopPanel_Message : GamePanel
{
	public UILabel title_Label;
	public UILabel content_Label;
	public GameObject ok_Btn;
	public GameObject cancel_Btn;
	public UILabel ok_Label;
	public UILabel cancel_Label;

	/// <summary>
	/// Set while the message asks whether to quit the game; Escape is then left to the caller.
	/// </summary>
	public bool isOutGame;

	private UnityAction m_OkAction;
	private UnityAction m_CancelAction;

	void Awake()
	{
		UIEventListener.Get(ok_Btn).onClick += OnClicked;
		UIEventListener.Get(cancel_Btn).onClick += OnClicked;
	}

	void Update()
	{
		if (!isOutGame && Input.GetKeyDown(KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this)
			OnClicked(cancel_Btn.activeSelf ? cancel_Btn : ok_Btn);
	}

	public void SetInfo(string title, string content, UnityAction[] actions)
	{
		m_OkAction = actions != null && actions.Length > 0 ? actions[0] : null;
		m_CancelAction = actions != null && actions.Length > 1 ? actions[1] : null;

		title_Label.text = title;
		content_Label.text = content;
		ok_Label.text = GalleTec.Localization.GetString("Common", "confirm");
		cancel_Label.text = GalleTec.Localization.GetString("Common", "cancel");
		cancel_Btn.SetActive(actions != null && actions.Length > 1);
	}

	protected override void OnOut()
	{
		isOutGame = false;
	}

	/// <summary>
	/// Closes first, so an action that opens another message is not closed with this one.
	/// </summary>
	void OnClicked(GameObject btn)
	{
		UnityAction action = btn == ok_Btn ? m_OkAction : m_CancelAction;
		m_OkAction = null;
		m_CancelAction = null;
		ClosePopup();
		if (action != null)
			action();
	}
}
