using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The bonus buff table, read on first use: per grade (btBonusBuffGradeMin to btBonusBuffGradeMax)
/// the score and game money bonus fractions.
/// </summary>
public class BonusBuffInfoManager
{
	/// <summary>
	/// The bonus buff table ships as a tab-separated text resource: grade, score and game money bonus in percent.
	/// </summary>
	public const string bonusbuffinfo_resource = "BonusBuff";

	class BonusBuffInfo
	{
		public float	scoreBonus01;
		public float	gameMoneyBonus01;
	}

	private static BonusBuffInfoManager			m_instance;
	private Dictionary<int, BonusBuffInfo>		m_dictBonusBuffInfo;

	public static BonusBuffInfoManager Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new BonusBuffInfoManager();
			}

			return m_instance;
		}
	}

	private void LoadBonusBuffInfo()
	{
		TextAsset table				= Resources.Load<TextAsset>( bonusbuffinfo_resource );

		Dictionary<int, BonusBuffInfo> dict = new Dictionary<int, BonusBuffInfo>();
		foreach( string line in table.text.Split( '\n' ) )
		{
			if( line.Trim().Length == 0 || line.StartsWith( "#" ) ) continue;
			string[] node = line.Trim().Split( '\t' );
			int				grade		= Convert.ToInt32( node[0] );
			BonusBuffInfo	buffInfo	= new BonusBuffInfo();
			// The table stores percentages, so 15 becomes 0.15.
			buffInfo.scoreBonus01		= Convert.ToInt32( node[1] ) / 100f;
			buffInfo.gameMoneyBonus01	= Convert.ToInt32( node[2] ) / 100f;
			dict[grade]					= buffInfo;
		}

		m_dictBonusBuffInfo = dict;
	}

	private BonusBuffInfo GetBonusBuffInfo(int grade)
	{
		if( m_dictBonusBuffInfo == null )
		{
			LoadBonusBuffInfo();
		}

		BonusBuffInfo buffInfo;
		return m_dictBonusBuffInfo.TryGetValue( grade, out buffInfo ) ? buffInfo : new BonusBuffInfo();
	}

	public float GetScoreBonus01(int grade)
	{
		return GetBonusBuffInfo( grade ).scoreBonus01;
	}

	public float GetGameMoneyBonus01(int grade)
	{
		return GetBonusBuffInfo( grade ).gameMoneyBonus01;
	}
}
