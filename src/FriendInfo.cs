/*
 * Holds one friend's profile, stamina flag and rank fields, set once through the constructor and
 * exposed through read-only properties. The parameterless constructor leaves the strings null, the
 * numbers zero and the flag false.
 */
using UnityEngine;


public class FriendInfo
{
	/// <summary>
	/// Protected, so subclasses can set these without going through the constructor.
	/// </summary>
	protected	string			m_uid;
	protected	string			m_fbid;
	protected	string			m_name;
	protected	string			m_profileURL;
	protected	string			m_country;
	protected	int				m_RankLevel;
	protected	int				m_RankScore;
	protected	bool			m_isReceiveStamina;

	public FriendInfo()
	{
	}

	public FriendInfo( string uid, string fbid, string name, string profileURL, string country,
	                  bool isReceiveStamina, int rankLevel, int rankScore)
	{
		m_uid										= uid;
		m_fbid										= fbid;
		m_name										= name;
		m_profileURL								= profileURL;
		m_country									= country;
		m_isReceiveStamina							= isReceiveStamina;
		m_RankLevel									= rankLevel;
		m_RankScore									= rankScore;
	}

	public string UID
	{
		get
		{
			return m_uid;
		}
	}
	

	public string FBID
	{
		get
		{
			return m_fbid;
		}
	}
	
	public string Name
	{
		get
		{
			return m_name;
		}
	}
	
	public string ProfileURL
	{
		get
		{
			return m_profileURL;
		}
	}
	
	public string Country
	{
		get
		{
			return m_country;
		}
	}
	
	public bool IsReceiveStamina
	{
		get
		{
			return m_isReceiveStamina;
		}
	}
	
	public int RankLevel
	{
		get
		{
			return m_RankLevel;
		}
	}

	public int RankScore
	{
		get
		{
			return m_RankScore;
		}
	}

}
