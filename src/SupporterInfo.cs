/// <summary>
/// The supporter chosen for one sport: who lends it, their character, and whether they are a friend.
/// </summary>
public class SupporterInfo
{
	private string						m_uid;
	private int							m_characterID;
	private CommonDefine.SupporterType	m_supporterType;

	public SupporterInfo(string uid, int characterID, CommonDefine.SupporterType supporterType)
	{
		m_uid				= uid;
		m_characterID		= characterID;
		m_supporterType		= supporterType;
	}

	public string UID
	{
		get { return m_uid; }
	}

	public int CharacterID
	{
		get { return m_characterID; }
	}

	public bool IsFriend
	{
		get { return m_supporterType == CommonDefine.SupporterType.Friend; }
	}
}
