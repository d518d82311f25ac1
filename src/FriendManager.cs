/*
 * Keeps friends in two groups: those who play the game, keyed by UID, and those who do not, in a
 * plain list. ClearAll empties both groups. Queries copy the stored values into new arrays. The
 * gift count also asks RequestFriendTime for each friend's next send time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendManager
{
	private static FriendManager						m_instance;
	private Dictionary<string,GameFriendInfo>			m_dictGameFriendInfo		= new Dictionary<string, GameFriendInfo>();
	private List<FriendInfo>							m_vNonAppFriendInfo			= new List<FriendInfo>();
	
	public FriendManager(){
	}
	
	public static FriendManager Instance
	{
		get{
			if(m_instance == null)
				m_instance = new FriendManager();
			
			return m_instance;
		}
	}
	
	public void ClearAll()
	{
		m_dictGameFriendInfo.Clear();
		m_vNonAppFriendInfo.Clear();
	}
	
	/// <summary>
	/// Dictionary.Add throws ArgumentException for a UID already present, so callers must call
	/// ClearAll first or avoid repeats.
	/// </summary>
	public void AddGameFriend(string uid, GameFriendInfo info)
	{
		m_dictGameFriendInfo.Add(uid, info);
	}
	
	public void AddNonAppFriend(string uid, string name, string profileURL, bool isReceiveStamina)
	{
		// The UID is stored as both UID and FBID, with an empty country and a rank level and score
		// of zero.
		m_vNonAppFriendInfo.Add(new FriendInfo(uid, uid, name, profileURL, string.Empty, isReceiveStamina, 0, 0));
	}
	
	public GameFriendInfo GetGameFriend(string uid)
	{
		if( !m_dictGameFriendInfo.ContainsKey( uid ) )
		{
			return null;
		}
		
		return m_dictGameFriendInfo[ uid ];
	}

	public void SetGameFriendSportScore(CommonDefine.Game game, string uid, float weeklyBestScore, float sportWeeklyBestScore)
	{
		if( !m_dictGameFriendInfo.ContainsKey( uid ) )
		{
			return;
		}
		
		GameFriendInfo		info		= m_dictGameFriendInfo[ uid ];
		info.SetWeeklyScore( weeklyBestScore );
		info.SetSportWeeklyScore( game, sportWeeklyBestScore );
	}
	
	public int GetGameFriendCount()
	{
		return m_dictGameFriendInfo.Count;
	}
	
	/// <summary>
	/// Counts friends who accept stamina and whose next gift time is zero or less.
	/// </summary>
	public int GetSendGiftFriendCount()
	{
		int						count		= 0;
		foreach( GameFriendInfo info in m_dictGameFriendInfo.Values )
		{
			if( info.IsReceiveStamina
			   && ( RequestFriendTime.Instance.GetNextSendGiftTime( info.UID ) <= 0 ) )
			{
				count++;
			}
		}
		
		return count;
	}
	
	public GameFriendInfo[] GetGameFriendInfos()
	{
		GameFriendInfo[]		vInfo		= new GameFriendInfo[ m_dictGameFriendInfo.Count ];
		
		int						count		= 0;
		foreach( GameFriendInfo info in m_dictGameFriendInfo.Values )
		{
			vInfo[ count ]								= info;
			count++;
		}
		
		return vInfo;
	}
	
	public string[] GetGameFriendUIDs()
	{
		string[]				vUIDs		= new string[ m_dictGameFriendInfo.Count ];
		
		int						count		= 0;
		foreach( GameFriendInfo info in m_dictGameFriendInfo.Values )
		{
			vUIDs[ count ]								= info.UID;
			count++;
		}
		
		return vUIDs;
	}

	/// <summary>
	/// Returns null rather than an empty array when count is zero or there are no game friends.
	/// Otherwise the list is sorted by ascending LastPlayTime and the first count entries are
	/// taken. Example: with five friends and count 3, the result is the three with the smallest
	/// LastPlayTime.
	/// </summary>
	public GameFriendInfo[] GetFriendInfosFromTopLastPlayTime(int count)
	{
		List<GameFriendInfo>				vList		= new List<GameFriendInfo>(m_dictGameFriendInfo.Values);
		count											= Mathf.Min( count, vList.Count );
		if( count == 0 )
		{
			return null;
		}

		vList.Sort(CompareLastPlayTime);
		return vList.GetRange( 0, count ).ToArray();
	}
	
	public FriendInfo[] GetNonAppFriendInfos()
	{
		return m_vNonAppFriendInfo.ToArray();
	}

	private int CompareLastPlayTime( GameFriendInfo a, GameFriendInfo b )
	{
		// The difference is cast to int; a negative value puts a first.
		int c = (int)( a.LastPlayTime - b.LastPlayTime );
		return c;
	}
}
