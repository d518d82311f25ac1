using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

/// <summary>
/// The bonus buff table, read on first use: per grade (btBonusBuffGradeMin to btBonusBuffGradeMax)
/// the score and game money bonus fractions.
/// </summary>
public class BonusBuffInfoManager
{
	public const string bonusbuffinfo_filename = "_RefBonusBuff.xts";
	private string BonusBuffInfoFilePath
	{
		get { return Path.Combine(Application.persistentDataPath, bonusbuffinfo_filename); }
	}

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
		byte[]	info				= File.ReadAllBytes( BonusBuffInfoFilePath );
		MemoryStream xml			= new MemoryStream(CheerySportsCommon.XtsDecrypt.Decrypt(info));
		XmlDocument xmldoc			= new XmlDocument();
		xmldoc.Load( xml );

		Dictionary<int, BonusBuffInfo> dict = new Dictionary<int, BonusBuffInfo>();
		XmlNodeList nodeList		= xmldoc.SelectNodes( "_RefBonusBuff/Node" );

		foreach( XmlNode node in nodeList )
		{
			int				grade		= Convert.ToInt32( node.SelectSingleNode( "Grade" ).InnerText );
			BonusBuffInfo	buffInfo	= new BonusBuffInfo();
			// The table stores percentages, so 15 becomes 0.15.
			buffInfo.scoreBonus01		= Convert.ToInt32( node.SelectSingleNode( "ScoreBonus" ).InnerText ) / 100f;
			buffInfo.gameMoneyBonus01	= Convert.ToInt32( node.SelectSingleNode( "GameMoneyBonus" ).InnerText ) / 100f;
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
