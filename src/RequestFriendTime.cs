/*
 * Keeps per-friend cooldown deadlines for three actions (stamina sends, invites and gift sends)
 * plus a one-day invite window, and saves them as JSON in a file named after the current account
 * UID. Each recording method stores now plus a delay under the friend's uid and rewrites the whole
 * file at once. The getters return that deadline, or 0 once it has passed. The single instance
 * reads the file in its constructor, so the account UID must be set before Instance is first used.
 * Expired entries are dropped on load, on every save and lazily by the getters.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using MiniJSON;

public class RequestFriendTime
{
	private const string json_staminalist = "staminalist";
	private const string json_invitelist = "invitelist";
	private const string json_sendgift = "sendgift";
	private const string json_uid = "uid";
	private const string json_time = "time";
	private const string json_firstinviteendtime = "firstinviteendtime";

	/// <summary>
	/// All delays are in seconds and are added to Utility.CurrentUtcTime, so every stored value is
	/// an absolute deadline on that clock.
	/// </summary>
	private const int send_invite_delay_time = 31 * 24 * 60 * 60;  // 30日 + 1日
	private const int send_sendgift_delay_time = 24 * 60 * 60;
	private const int send_invite_first_delay_time = 1 * 24 * 60 * 60;
	/// <summary>
	/// Cap that IsInvitePossible compares against the invites counted in the current window.
	/// </summary>
	private const int max_day_invite_count = 30;

	/// <summary>
	/// End of the current one-day invite window. A value of 0, or any past value, means no window
	/// is open, and the next InviteSent opens a new one.
	/// </summary>
	private int m_firstInviteEndUtcTime = 0;

	/// <summary>
	/// Each of the three maps holds at most one deadline per friend uid, after which that action is
	/// allowed again.
	/// </summary>
	Dictionary<string, int> m_dictNextStaminaSendUtcTime = new Dictionary<string, int>();
	Dictionary<string, int> m_dictNextInviteUtcTime = new Dictionary<string, int>();
	Dictionary<string, int> m_dictNextSendGiftTime = new Dictionary<string, int>();

	/// <summary>
	/// Created on first access, when the constructor loads the file. A later change of the account
	/// UID does not reload data, but Save writes to the path of the UID current at save time.
	/// </summary>
	static RequestFriendTime m_instance = null;
	public static RequestFriendTime Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new RequestFriendTime();
			}
			return m_instance;
		}
	}
	RequestFriendTime()
	{
		Load();
	}

	public void StaminaSent( string uid )
	{
		// The configured delay is multiplied by 60, so it is given in minutes: for example, 60
		// yields a deadline 3600 seconds ahead.
		int staminaDelaytime = Utility.CurrentUtcTime() + (CommonDefine.ContentsDefine.i32SendStaminaDelayTime * 60);
		if ( m_dictNextStaminaSendUtcTime.ContainsKey( uid ) )
		{
			m_dictNextStaminaSendUtcTime[ uid ] = staminaDelaytime;
		}
		else
		{
			m_dictNextStaminaSendUtcTime.Add( uid, staminaDelaytime );
		}
		// Each send writes the file immediately, so the stored state matches memory right after
		// every send.
		Save();
	}

	public void InviteSent( string uid )
	{
		int currentUtcTime = Utility.CurrentUtcTime();
		int nextInviteUtcTime = currentUtcTime + send_invite_delay_time;

		if ( m_dictNextInviteUtcTime.ContainsKey( uid ) )
		{
			m_dictNextInviteUtcTime[ uid ] = nextInviteUtcTime;
		}
		else
		{
			m_dictNextInviteUtcTime.Add( uid, nextInviteUtcTime );
		}

		// A new window opens only when none is running, so invites on the same day share one end
		// time. For example, a first invite at 100000 sets the end to 186400, and a second invite
		// at 105000 leaves it unchanged.
		if ( m_firstInviteEndUtcTime < currentUtcTime )
		{
			m_firstInviteEndUtcTime = currentUtcTime + send_invite_first_delay_time;
		}


		Save();
	}

	public void SendGift( string uid )
	{
		int nextSendGiftTime = Utility.CurrentUtcTime() + send_sendgift_delay_time;

		if ( m_dictNextSendGiftTime.ContainsKey( uid ) )
		{
			m_dictNextSendGiftTime[ uid ] = nextSendGiftTime;
		}
		else
		{
			m_dictNextSendGiftTime.Add( uid, nextSendGiftTime );
		}

		Save();
	}

	public int GetNextStaminaSendTime( string uid )
	{
		// Returns 0 when no cooldown applies. A deadline equal to the current time still counts as
		// pending because the test is strict. The expired entry is removed here without saving,
		// and the next Save drops it from the file as well; the invite and gift getters behave the
		// same way.
		if ( !m_dictNextStaminaSendUtcTime.ContainsKey( uid ) )
			return 0;
		if ( m_dictNextStaminaSendUtcTime[ uid ] < Utility.CurrentUtcTime() )
		{
			m_dictNextStaminaSendUtcTime.Remove( uid );
			return 0;
		}
		
		return m_dictNextStaminaSendUtcTime[ uid ];
	}

	public int GetNextInviteTime( string uid )
	{
		if ( !m_dictNextInviteUtcTime.ContainsKey( uid ) )
			return 0;
		if ( m_dictNextInviteUtcTime[ uid ] < Utility.CurrentUtcTime() )
		{
			m_dictNextInviteUtcTime.Remove( uid );
			return 0;
		}
		
		return m_dictNextInviteUtcTime[ uid ];
	}

	public int GetNextSendGiftTime( string uid )
	{
		if ( !m_dictNextSendGiftTime.ContainsKey( uid ) )
			return 0;
		if ( m_dictNextSendGiftTime[ uid ] < Utility.CurrentUtcTime() )
		{
			m_dictNextSendGiftTime.Remove( uid );
			return 0;
		}
		
		return m_dictNextSendGiftTime[ uid ];
	}



	public bool IsInvitePossible
	{
		get
		{
			// 최대 초대 횟수를 넘은 경우.
			if ( TodayInviteCount >= DayMaxInviteCount )
				return false;

			return true;
		}
	}

	/// <summary>
	/// Recomputed on every read by scanning all invite deadlines.
	/// </summary>
	public int TodayInviteCount
	{
		get
		{
			return GetTodayInviteCount();
		}
	}

	/// <summary>
	/// Every invite made inside the current window has a next-invite time of send time + 31 days.
	/// That is always at or after window start + 31 days, so counting entries at or past that point
	/// counts today's invites. Older invites still within their 31 days fall below it. When the
	/// window is 0 or has ended, no invite counts.
	/// </summary>
	int GetTodayInviteCount()
	{
		int todayCount = 0;
		if ( m_firstInviteEndUtcTime < Utility.CurrentUtcTime() )
			return 0;
		// Example: a window opened at 100000 ends at 186400, so this gives 186400 - 86400 +
		// 2678400 = 2778400, exactly the deadline of an invite sent at 100000. An invite sent at
		// 50000, in an earlier window, has 2728400 and is not counted.
		int windowStartNextInviteTime = m_firstInviteEndUtcTime - send_invite_first_delay_time + send_invite_delay_time;
		foreach ( var time in m_dictNextInviteUtcTime.Values )
		{
			if ( time >= windowStartNextInviteTime )
				todayCount++;
		}

		return todayCount;
	}

	public int DayMaxInviteCount
	{
		get
		{
			return max_day_invite_count;
		}
	}
	

	void Load()
	{
		// Clearing first makes Load a full replace. With no file or empty content, all three maps
		// stay empty and the window end keeps its field value.
		m_dictNextStaminaSendUtcTime.Clear();
		m_dictNextInviteUtcTime.Clear();
		m_dictNextSendGiftTime.Clear();

		string filePath = GetTimeFilePath();
		if (File.Exists(filePath))
		{
			byte[] byteArray = File.ReadAllBytes(filePath);
			string strJson = Utility.ToString(byteArray);
			if (!string.IsNullOrEmpty(strJson))
			{
				LoadJson(strJson);
			}
		}
		UpdateStaminaTime();
		UpdateInviteTime();
		UpdateSendGiftTime();
	}

	void LoadJson(string json)
	{
		int currentUtcTime = Utility.CurrentUtcTime();

		// The top level must be a JSON object whose lists hold objects with uid and time keys. A
		// uid repeated within one list makes Dictionary.Add throw.
		var result = (Dictionary<string, object>)Json.Deserialize(json);

		if ( result.ContainsKey( json_firstinviteendtime ) )
		{
			m_firstInviteEndUtcTime = Convert.ToInt32( result[ json_firstinviteendtime ] );
		}
		else
		{
			// Default값. 이 변수는 Save시마다 저장한다. 
			m_firstInviteEndUtcTime = 0;
		}
		
		// A window that ended before the load is reset to 0, so no earlier invite is counted
		// toward today.
		if ( m_firstInviteEndUtcTime < currentUtcTime )
			m_firstInviteEndUtcTime = 0;



		if ( result.ContainsKey( json_staminalist ) )
		{
			List<object> stamina_list = (List<object>)result[ json_staminalist ];
			foreach ( var item in stamina_list )
			{
				var dict = (Dictionary<string, object>)item;

				string uid = Convert.ToString(dict[json_uid]);
				// Convert.ToInt32 accepts whatever numeric type the parser produced for the
				// number.
				int time = Convert.ToInt32( dict[ json_time ] );

				// 시간이 남아있다면 다시 넣어준다.
				if ( time > currentUtcTime )
					m_dictNextStaminaSendUtcTime.Add( uid, time );
			}
		}

		if ( result.ContainsKey( json_invitelist ) )
		{
			List<object> invite_list = (List<object>)result[ json_invitelist ];
			foreach ( var item in invite_list )
			{
				var dict = (Dictionary<string, object>)item;

				string uid = Convert.ToString(dict[json_uid]);
				int time = Convert.ToInt32( dict[ json_time ] );

				// 시간이 남아있다면 다시 넣어준다.
				if ( time > currentUtcTime )
					m_dictNextInviteUtcTime.Add( uid, time );
			}
		}

		if ( result.ContainsKey( json_sendgift ) )
		{
			List<object> gift_list = (List<object>)result[ json_sendgift ];
			foreach ( var item in gift_list )
			{
				var dict = (Dictionary<string, object>)item;

				string uid = Convert.ToString(dict[json_uid]);
				int time = Convert.ToInt32( dict[ json_time ] );

				// 시간이 남아있다면 다시 넣어준다.
				if ( time > currentUtcTime )
					m_dictNextSendGiftTime.Add( uid, time );
			}
		}
	}

	void Save()
	{
		string filePath = GetTimeFilePath();
		// MakeJson prunes expired entries before serializing, so the file holds only pending
		// deadlines.
		byte[] byteArray = Utility.ToByteArray( MakeJson() );

		// FileMode.Create replaces any existing file, so each save rewrites the full state rather
		// than appending to it.
		FileStream fileStream = new FileStream(filePath, FileMode.Create);
		if (fileStream != null)
		{
			fileStream.Write(byteArray, 0, byteArray.Length);
			fileStream.Close();
		}
	}

	string MakeJson()
	{
		// 만료된 시간을 제거한 뒤, 저장한다.
		UpdateStaminaTime();
		UpdateInviteTime();
		UpdateSendGiftTime();


		var jsonObj = new Dictionary<string, object>();
		
		var staminaList = new List<Dictionary<string, object>>();
		foreach ( var pair in m_dictNextStaminaSendUtcTime )
		{
			var dict = new Dictionary<string, object>();
			dict.Add( json_uid, pair.Key );
			dict.Add( json_time, pair.Value );
			staminaList.Add( dict );
		}

		var inviteList = new List<Dictionary<string, object>>();
		foreach ( var pair in m_dictNextInviteUtcTime )
		{
			var dict = new Dictionary<string, object>();
			dict.Add( json_uid, pair.Key );
			dict.Add( json_time, pair.Value );
			inviteList.Add( dict );
		}

		var giftList = new List<Dictionary<string, object>>();
		foreach ( var pair in m_dictNextSendGiftTime )
		{
			var dict = new Dictionary<string, object>();
			dict.Add( json_uid, pair.Key );
			dict.Add( json_time, pair.Value );
			giftList.Add( dict );
		}

		// The window end is written even when it is 0, so after the first save a load finds the
		// key.
		jsonObj.Add( json_firstinviteendtime, m_firstInviteEndUtcTime );
		jsonObj.Add( json_staminalist, staminaList );
		jsonObj.Add( json_invitelist, inviteList );
		jsonObj.Add( json_sendgift, giftList );



		return Json.Serialize( jsonObj );
	}

	void UpdateStaminaTime()
	{
		UpdateTime( m_dictNextStaminaSendUtcTime );
	}

	void UpdateInviteTime()
	{
		UpdateTime( m_dictNextInviteUtcTime );
	}

	void UpdateSendGiftTime()
	{
		UpdateTime( m_dictNextSendGiftTime );
	}

	void UpdateTime( Dictionary<string, int> dict )
	{
		// Expired keys are gathered first and removed in a second loop, because removing from a
		// Dictionary while enumerating it makes the enumerator throw.
		int currentUtcTime = Utility.CurrentUtcTime();
		List<string> removeUids = new List<string>();
		// 만료된 데이터를 삭제한다.
		foreach ( var pair in dict )
		{
			if ( pair.Value < currentUtcTime )		// 시간이 지난 데이터를 기록해 둔다.
				removeUids.Add( pair.Key );
		}
		foreach ( var uid in removeUids )		// 기록해둔 만큼 제거
		{
			dict.Remove( uid );
		}
	}


	string GetTimeFilePath()
	{
		string fileName = GetTimeFileName();
		
		return Path.Combine(UnityEngine.Application.persistentDataPath, fileName);
	}
	
	string GetTimeFileName()
	{
		// Rebuilt on every Load and Save from the UID current at that moment, so each account gets
		// its own file under persistentDataPath.
		return "friend_" + AccountManager.Instance.UID;
	}
}
