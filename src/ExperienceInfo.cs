/*
 * Runs one-off trial plays. A reference table maps each trial character to the character level,
 * equipment ID and equipment level to use, and a per-account cooldown map blocks a character until
 * its stored time passes. The constructor loads the table from an encrypted XML file and the
 * cooldowns from a JSON file named after the account UID. UpdateExperienceTime prunes expired
 * cooldowns on load, before listing and before saving. PlayExperience sets up the test character
 * and equipment, switches scene, then records and saves the new cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using System.IO;
using System.Xml;

public class ExperienceInfo
{
	public class ExperienceChar
	{
		public int									characterId;
		public int									characterLevel;
		public int									equipmentId;
		public int									equipmentLevel;
	}

	private const string						json_charId						= "charId";
	private const string						json_time						= "time";
	private const string						json_experienceTimelist			= "experienceTimelist";

	public const string							experienceinfo_filename			= "_RefExperience.xts";

	/// <summary>
	/// Added to Utility.CurrentUtcTime() to form a cooldown expiry, in the same units as that call.
	/// </summary>
	public const int							iExperienceDelayTime			= 86400;

	private static ExperienceInfo				m_instance;
	private Dictionary<int, ExperienceChar>		m_dictExperienceChar			= new Dictionary<int, ExperienceChar>();
	/// <summary>
	/// Maps a character ID to the time after which that character may be tried again.
	/// </summary>
	private Dictionary<int, int>				m_dictExperienceTime			= new Dictionary<int, int>();

	public ExperienceInfo()
	{
		LoadExperienceInfo();
		LoadExperienceTime();
	}

	public static ExperienceInfo Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new ExperienceInfo();
			}

			return m_instance;
		}
	}

	private void LoadExperienceInfo()
	{
		byte[]	info				= File.ReadAllBytes( ExperienceInfoFilePath );
		MemoryStream xml			= new MemoryStream( CheerySportsCommon.XtsDecrypt.Decrypt(info));
		XmlDocument xmldoc			= new XmlDocument();
		xmldoc.Load( xml );
		
		XmlNodeList nodeList		= xmldoc.SelectNodes( "_RefExperience/Node" );
		
		foreach( XmlNode node in nodeList )
		{
			int							charId				= Convert.ToInt32( node.SelectSingleNode( "CharID" ).InnerText );
			int							charLev				= Convert.ToInt32( node.SelectSingleNode( "CharLev" ).InnerText );
			int							equipId				= Convert.ToInt32( node.SelectSingleNode( "EquipID" ).InnerText );
			int							equipLev			= Convert.ToInt32( node.SelectSingleNode( "EquipLev" ).InnerText );
			
			// Only the first row for each CharID is kept; later rows for the same ID are ignored.
			if( !m_dictExperienceChar.ContainsKey( charId ) )
			{
				m_dictExperienceChar.Add( charId, new ExperienceChar() );
				m_dictExperienceChar[ charId ].characterId				= charId;
				m_dictExperienceChar[ charId ].characterLevel			= charLev;
				m_dictExperienceChar[ charId ].equipmentId				= equipId;
				m_dictExperienceChar[ charId ].equipmentLevel			= equipLev;
			}
		}
	}

	/// <summary>
	/// Prunes expired cooldowns first so IsPlayExperienceChar reflects the current time. It then
	/// keeps trial characters that also appear in the game's character ID list. Example: with trial
	/// IDs 3 and 7, 7 on cooldown, and the game listing 3, 5 and 7, the result is [3].
	/// </summary>
	public int[] GetPlayExperienceCharId( CommonDefine.Game gameType )
	{
		UpdateExperienceTime();

		List<int>					vId		= new List<int>();

		int[]						gameCharIds		= GameCharacterInfoManager.Instance.GetGameTotalCharacterId( gameType );
		foreach( KeyValuePair<int, ExperienceChar> pair in m_dictExperienceChar )
		{
			if( !IsPlayExperienceChar( pair.Key ) )
			{
				continue;
			}
			foreach( int id in gameCharIds )
			{
				if( id == pair.Key )
				{
					vId.Add( pair.Key );
					break;
				}
			}
		}

		return vId.ToArray();
	}

	public void PlayExperience( int characterId )
	{
		if( !m_dictExperienceChar.ContainsKey( characterId ) )
		{
			return;
		}

		GameCharacterManager.Instance.PlayTestGame
			( 
				m_dictExperienceChar[ characterId ].characterId, 
				m_dictExperienceChar[ characterId ].characterLevel
			);
		EquipmentManager.Instance.PlayTestGame
			(
				m_dictExperienceChar[ characterId ].equipmentId,
				m_dictExperienceChar[ characterId ].equipmentLevel
			);
		PoolManager.Instance.ClearAll();
		GameData.Instance.PlayTestGame();
		SceneManager.Instance.ChangeGameSceneAsync();

		// The cooldown is recorded after the scene change is requested. Example: a current time of
		// 1000 gives an expiry of 87400, and a repeat call for the same character overwrites the
		// earlier expiry.
		int								unixTime		= Utility.CurrentUtcTime() + iExperienceDelayTime;
		if( m_dictExperienceTime.ContainsKey( characterId ) )
		{
			m_dictExperienceTime[ characterId ]			= unixTime;
		}
		else
		{
			m_dictExperienceTime.Add( characterId, unixTime );
		}

		SaveExperienceTime();
	}

	/// <summary>
	/// True when no cooldown entry exists. An expired entry still blocks until UpdateExperienceTime
	/// removes it.
	/// </summary>
	public bool IsPlayExperienceChar( int characterId )
	{
		if( !m_dictExperienceTime.ContainsKey( characterId ) )
		{
			return true;
		}
		return false;
	}

	public ExperienceChar GetExperienceChar( int characterId )
	{
		if( !m_dictExperienceChar.ContainsKey( characterId ) )
		{
			return null;
		}

		return m_dictExperienceChar[ characterId ];
	}

	private void UpdateExperienceTime()
	{
		int								curTime			= Utility.CurrentUtcTime();

		List<int>						vDelete			= new List<int>();

		foreach( KeyValuePair<int, int> pair in m_dictExperienceTime )
		{
			// Only times strictly earlier than now count as expired; an entry equal to the current
			// time stays until a later check.
			if( pair.Value < curTime )
			{
				vDelete.Add( pair.Key );
			}
		}

		// Removal happens in a second loop because changing a Dictionary while enumerating it
		// throws InvalidOperationException.
		foreach( int key in vDelete )
		{
			m_dictExperienceTime.Remove( key );
		}
	}

	private void LoadExperienceTime()
	{
		m_dictExperienceTime.Clear();
		
		string							path		= GetExperiencePath();
		// A missing or empty file leaves the map empty.
		if( File.Exists( path ) )
		{
			byte[]							dataBytes	= File.ReadAllBytes( path );
			string							dataStr		= Utility.ToString( dataBytes );
			
			if( !string.IsNullOrEmpty( dataStr ) )
			{
				LoadJson( dataStr );
			}
		}
		
		UpdateExperienceTime();
	}

	private void LoadJson(string json)
	{
		int								curTime		= Utility.CurrentUtcTime();
		// Expects an object whose experienceTimelist array holds objects with charId and time.
		// Entries already in the past are skipped. A charId that repeats with two future times
		// makes Add throw ArgumentException.
		Dictionary<string, object>		dict        = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

		if( dict.ContainsKey( json_experienceTimelist ) )
		{
			List<object>					time		= ( List<object> )dict[json_experienceTimelist];
			for( int i = 0; i < time.Count; ++i )
			{
				Dictionary<string, object>	item		= ( Dictionary<string, object> )time[i];
				int							charId		= Convert.ToInt32( item[ json_charId ] );
				int							unixTime	= Convert.ToInt32( item[ json_time ] );
				if( unixTime > curTime )
				{
					m_dictExperienceTime.Add( charId, unixTime );
				}
			}
		}
	}

	private void SaveExperienceTime()
	{
		UpdateExperienceTime();

		string							path		= GetExperiencePath();
		byte[]							dataByte	= Utility.ToByteArray( MakeJson() );
		// FileMode.Create replaces any existing file, so the file holds exactly the pruned map.
		FileStream						fs			= new FileStream( path, FileMode.Create );
		if( fs != null )
		{
			fs.Write( dataByte, 0, dataByte.Length );
			fs.Close();
		}
	}

	private string GetExperiencePath()
	{
		// The path uses the UID at call time. The loaded map, however, came from the UID in effect
		// when the singleton was built.
		string path = "Experience" + AccountManager.Instance.UID; 
		return Path.Combine(Application.persistentDataPath, path );
	}

	private string MakeJson()
	{
		Dictionary<string, object>	dict	= new Dictionary<string, object>();

		List<Dictionary<string, object>>	dataList		= new List<Dictionary<string, object>>();

		foreach( KeyValuePair<int, int> pair in m_dictExperienceTime )
		{
			Dictionary<string, object>	data		= new Dictionary<string, object>();
			data.Add( json_charId, pair.Key );
			data.Add( json_time, pair.Value );
			dataList.Add( data );
		}
		dict.Add( json_experienceTimelist, dataList );
		return MiniJSON.Json.Serialize(dict);
	}

	private string ExperienceInfoFilePath
	{
		get
		{
			return Path.Combine(Application.persistentDataPath, experienceinfo_filename );
		}
	}
}
