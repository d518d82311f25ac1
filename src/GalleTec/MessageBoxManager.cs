using UnityEngine;

/// <summary>
/// Scene singleton that shows the message box (UIPopupPanelMessageBox) with an OK or OK/Cancel button and a head type.
/// </summary>
public class MessageBoxManager : MonoBehaviour
{
	public enum ButtonType
	{
		OK,
		OKCancel,
	}

	/// <summary>
	/// What the message is about; the box words its buttons after it.
	/// </summary>
	public enum HeadType
	{
		None,
		Stamina,
		Invite,
		HireSupporter,
		BuyCharacter,
		BuyEquipment,
		CharacterGacha,
		Shop,
		ScoreBonusReward,
		PlayGameCntReward,
	}

	public UIPopupPanelMessageBox messageBox;

	#region Singleton
	private static MessageBoxManager m_Instance;

	public static MessageBoxManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(MessageBoxManager)) as MessageBoxManager;
				if (m_Instance == null)
				{
					GameObject container = new GameObject("_MessageBoxManager");
					m_Instance = container.AddComponent<MessageBoxManager>();
				}
			}
			return m_Instance;
		}
	}

	void Awake()
	{
		if (m_Instance == null)
			m_Instance = this;
	}
	#endregion

	#region Popups
	public void PlayOkPopup(string msg, UIPopupPanelMessageBox.OnOK onOK = null)
	{
		PlayOkPopup(HeadType.None, msg, onOK);
	}

	public void PlayOkPopup(HeadType headType, string msg, UIPopupPanelMessageBox.OnOK onOK = null)
	{
		messageBox.PlayPopup(ButtonType.OK, headType, msg, onOK, null);
	}

	public void PlayOkCancelPopup(string msg, UIPopupPanelMessageBox.OnOK onOK, UIPopupPanelMessageBox.OnCancel onCancel = null)
	{
		PlayOkCancelPopup(HeadType.None, msg, onOK, onCancel);
	}

	public void PlayOkCancelPopup(HeadType headType, string msg, UIPopupPanelMessageBox.OnOK onOK, UIPopupPanelMessageBox.OnCancel onCancel = null)
	{
		messageBox.PlayPopup(ButtonType.OKCancel, headType, msg, onOK, onCancel);
	}
	#endregion
}
