using UnityEngine;

/// <summary>
/// One friend of the final-fever stamina list. The send button asks the popup to send stamina;
/// it is off when the friend takes none, and shows the time left while the last send cools down.
/// </summary>
public class FinalFeverStaminaSlot : MonoBehaviour
{
	public UILabel						labelName;
	public UILabel						labelRank;
	public UILabel						labelRemainTime;
	public UITexture					texPhoto;
	public GameObject					btnSend;
	public UIPopupPanelFinalFeverStamina	uiPopupPanelFinalFeverStamina;

	private string	m_uid;
	private bool	m_isStaminaReceive;

	void Awake()
	{
		UIEventListener.Get(btnSend).onClick += OnClickFunction;
	}

	void Update()
	{
		UpdateSendButton();
	}

	public void Play(string uid, string fbid, string name, string profileUrl, int rank, string message, int showIdx, bool isStaminaReceive, int nextStaminaSendUtcTime)
	{
		m_uid					= uid;
		m_isStaminaReceive		= isStaminaReceive;

		gameObject.name	= string.Format("{0:00000}", showIdx);
		labelName.text	= name;
		labelRank.text	= rank.ToString();

		ProfilePhoto.Load(texPhoto, profileUrl);

		UpdateSendButton();
	}

	/// <summary>
	/// Read from RequestFriendTime each time, so a send made meanwhile starts the countdown.
	/// </summary>
	int RemainStaminaSendTime
	{
		get { return Mathf.Max(0, RequestFriendTime.Instance.GetNextStaminaSendTime(m_uid) - Utility.CurrentUtcTime()); }
	}

	void UpdateSendButton()
	{
		int remain = m_isStaminaReceive ? RemainStaminaSendTime : 0;

		btnSend.SetActive(m_isStaminaReceive && remain <= 0);
		labelRemainTime.gameObject.SetActive(remain > 0);
		if (remain > 0)
		{
			labelRemainTime.text = GalleTec.Localization.GetString("Original", "TimeMinSec", remain / 60, remain % 60);
		}
	}

	void OnClickFunction(GameObject go)
	{
		uiPopupPanelFinalFeverStamina.SendStamina(m_uid);
	}
}
