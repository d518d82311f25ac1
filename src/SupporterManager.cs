using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The supporter chosen per sport, the cool times before a sport or a friend can support again,
/// and the special supporters of the supporter table, read on first use.
/// </summary>
public class SupporterManager
{
	#region 파일 이름(특별 서포터 정보)

	/// <summary>
	/// The special supporter table ships as a tab-separated text resource: sport, character,
	/// equipment, cost type, cost.
	/// </summary>
	public const string specialsupporterinfo_resource = "SpecialSupporter";
	#endregion

	/// <summary>
	/// A supporter the game itself offers for a sport, for a price.
	/// </summary>
	public class SpecialSupporter
	{
		public int						charID;
		public int						equipID;
		public CommonDefine.CostType	costType;
		public int						cost;
	}

	#region 멤버 변수

	private static SupporterManager m_instance;

	private Dictionary<CommonDefine.Game, SupporterInfo>			m_dictCurrentSupporter	= new Dictionary<CommonDefine.Game, SupporterInfo>();
	private Dictionary<CommonDefine.Game, float>					m_dictCooltime			= new Dictionary<CommonDefine.Game, float>();
	private Dictionary<string, float>								m_dictFriendCooltime	= new Dictionary<string, float>();
	private Dictionary<CommonDefine.Game, SpecialSupporter[]>		m_dictSpecialSupporter;
	private SupporterInfo											m_currentGameSupporter;
	#endregion

	public static SupporterManager Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new SupporterManager();
			}

			return m_instance;
		}
	}

	/// <summary>
	/// The supporter of the game being played, kept from PlayGame until the next game starts.
	/// </summary>
	public SupporterInfo CurrentGameSupporter
	{
		get { return m_currentGameSupporter; }
	}

	#region 서포터

	public SupporterInfo GetCurrentSupporter(CommonDefine.Game game)
	{
		SupporterInfo info;
		return m_dictCurrentSupporter.TryGetValue( game, out info ) ? info : null;
	}

	public void SetCurrentSupporter(CommonDefine.Game game, string uid, string name, string profileURL, int characterID, int characterLevel, int equipID, int equipLevel, CommonDefine.SupporterType supporterType)
	{
		m_dictCurrentSupporter[game] = new SupporterInfo( uid, characterID, supporterType );
	}

	/// <summary>
	/// The bonus a supporter lends: its character's bonus at its level plus its equipment's at its level.
	/// Special supporters count the same way.
	/// </summary>
	public static float GetScoreBonus01(int charID, int charLevel, int equipID, int equipLevel, bool isSpecial)
	{
		float bonus01 = 0f;

		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( charID );
		if( characterInfo != null )
		{
			bonus01 += GameCharacterInfoManager.Instance.GetScoreBonus( characterInfo.Grade, charLevel );
		}

		EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo( equipID );
		if( equipmentInfo != null && equipLevel > 0 )
		{
			bonus01 += EquipmentInfoManager.Instance.GetScoreBonus01( equipmentInfo.EquipType, equipLevel );
		}

		return bonus01;
	}
	#endregion

	#region 쿨타임

	/// <summary>
	/// The realtime at which the sport may take a supporter again.
	/// </summary>
	public void SetCooltime(CommonDefine.Game game, float endRealtime)
	{
		m_dictCooltime[game] = endRealtime;
	}

	public float GetCooltime(CommonDefine.Game game)
	{
		float endRealtime;
		return m_dictCooltime.TryGetValue( game, out endRealtime ) ? endRealtime : 0f;
	}

	public void SetFriendCoolTime(string uid, float endRealtime)
	{
		m_dictFriendCooltime[uid] = endRealtime;
	}

	public float GetFriendCooltime(string uid)
	{
		float endRealtime;
		return m_dictFriendCooltime.TryGetValue( uid, out endRealtime ) ? endRealtime : 0f;
	}
	#endregion

	#region 게임

	/// <summary>
	/// The game started: its supporter is used up for this game and the sport waits until endRealtime.
	/// </summary>
	public void PlayGame(CommonDefine.Game game, float endRealtime)
	{
		m_currentGameSupporter = GetCurrentSupporter( game );
		m_dictCurrentSupporter.Remove( game );

		SetCooltime( game, endRealtime );
	}

	/// <summary>
	/// As PlayGame, and the friend who supported waits until endRealtime too.
	/// </summary>
	public void PlayGameWithFriend(CommonDefine.Game game, string friendUID, float endRealtime)
	{
		PlayGame( game, endRealtime );

		SetFriendCoolTime( friendUID, endRealtime );
	}
	#endregion

	#region 특별 서포터

	public SpecialSupporter[] GetSpecialSupporter(CommonDefine.Game game)
	{
		if( m_dictSpecialSupporter == null )
		{
			LoadSpecialSupporterInfo();
		}

		SpecialSupporter[] list;
		return m_dictSpecialSupporter.TryGetValue( game, out list ) ? list : null;
	}

	private void LoadSpecialSupporterInfo()
	{
		TextAsset table				= Resources.Load<TextAsset>( specialsupporterinfo_resource );

		Dictionary<CommonDefine.Game, List<SpecialSupporter>> dict = new Dictionary<CommonDefine.Game, List<SpecialSupporter>>();
		foreach( string line in table.text.Split( '\n' ) )
		{
			if( line.Trim().Length == 0 || line.StartsWith( "#" ) ) continue;
			string[] node = line.Trim().Split( '\t' );
			CommonDefine.Game	game	= (CommonDefine.Game)Convert.ToInt32( node[0] );
			SpecialSupporter	data	= new SpecialSupporter();
			data.charID					= Convert.ToInt32( node[1] );
			data.equipID				= Convert.ToInt32( node[2] );
			data.costType				= (CommonDefine.CostType)Convert.ToInt32( node[3] );
			data.cost					= Convert.ToInt32( node[4] );

			if( !dict.ContainsKey( game ) )
			{
				dict.Add( game, new List<SpecialSupporter>() );
			}
			dict[game].Add( data );
		}

		m_dictSpecialSupporter = new Dictionary<CommonDefine.Game, SpecialSupporter[]>();
		foreach( KeyValuePair<CommonDefine.Game, List<SpecialSupporter>> pair in dict )
		{
			m_dictSpecialSupporter.Add( pair.Key, pair.Value.ToArray() );
		}
	}
	#endregion
}
