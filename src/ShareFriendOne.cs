using UnityEngine;

/// <summary>
/// One friend of the share list. Its button opens the single-friend boast popup for that friend
/// with the share message.
/// </summary>
public class ShareFriendOne : MonoBehaviour
{
	public UILabel				labelName;
	public UILabel				labelRank;
	public UITexture			texPhoto;
	public GameObject			btnShare;
	public UIPopupPanelShareOne	uiPopupPanelShareOne;

	private string	m_uid;
	private string	m_message;
	private int		m_rank;

	void Awake()
	{
		UIEventListener.Get(btnShare).onClick += OnClickFunction;
	}

	public void Play(string uid, string name, string profileUrl, int rank, string message, int showIdx)
	{
		m_uid		= uid;
		m_message	= message;
		m_rank		= rank;

		gameObject.name	= string.Format("{0:00000}", showIdx);
		labelName.text	= name;
		labelRank.text	= rank.ToString();

		ProfilePhoto.Load(texPhoto, profileUrl);
	}

	void OnClickFunction(GameObject go)
	{
		uiPopupPanelShareOne.SetInfo(m_uid, m_message, m_rank);
		UIPopupPanelManager.PlayPopup(uiPopupPanelShareOne);
	}
}
