/// <summary>
/// The supporter chosen for one sport: who lends the character and equipment, and at what levels.
/// </summary>
public class SupporterInfo
{
	private string						m_uid;
	private string						m_name;
	private string						m_profileURL;
	private int							m_characterID;
	private int							m_characterLevel;
	private int							m_equipID;
	private int							m_equipLevel;
	private CommonDefine.SupporterType	m_supporterType;

	public SupporterInfo(string uid, string name, string profileURL, int characterID, int characterLevel, int equipID, int equipLevel, CommonDefine.SupporterType supporterType)
	{
		m_uid				= uid;
		m_name				= name;
		m_profileURL		= profileURL;
		m_characterID		= characterID;
		m_characterLevel	= characterLevel;
		m_equipID			= equipID;
		m_equipLevel		= equipLevel;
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
