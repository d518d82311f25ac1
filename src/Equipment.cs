/*
 * Holds one owned item's ID, level and durability with its shared EquipmentInfo, looked up from
 * EquipmentInfoManager on construction. Level is bounded by the manager's max for the info's
 * EquipType, and durability by a common constant.
 */
using UnityEngine;

public class Equipment {
	
	private int m_iEquipmentID;
	private int m_iLevel;
	private int m_iDurability;
	private EquipmentInfo m_equipmentInfo;

	/// <summary>
	/// Durability is not set here, so it stays at the int default of 0.
	/// </summary>
	public Equipment( int equipmentID, int level )
	{
		m_iEquipmentID = equipmentID;
		m_iLevel = level;
		
		m_equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo( equipmentID );
	}

	public Equipment( int equipmentID, int level, int durability )
	{
		m_iEquipmentID = equipmentID;
		m_iLevel = level;
		m_iDurability = durability;
		
		m_equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo( equipmentID );
	}

	public void LevelUp()
	{	
		// 최대 레벨 넘어가지 않도록 함.
		if( EquipmentInfoManager.Instance.IsMaxLevel(m_equipmentInfo.EquipType, m_iLevel))
			return;
		
		m_iLevel++;
	}
	
	/// <summary>
	/// Sets the level directly, so any value up to the max is accepted, including one below the
	/// current level.
	/// </summary>
	public void LevelUp( int level)
	{	
		// 최대 레벨 넘어가지 않도록 함.
		if( level > EquipmentInfoManager.Instance.GetMaxLevel(m_equipmentInfo.EquipType) )
			return;
		
		m_iLevel = level;
	}
	
	/// <summary>
	/// A value above the cap is ignored, not clamped, so the previous durability stays.
	/// </summary>
	public void SetDurability( int durability )
	{
		if( durability > CommonDefine.ContentsDefine.i32EquipDurabilityMax )
			return;

		m_iDurability = durability;
	}
	
	public int EquipmentID
	{
		get { return m_iEquipmentID; }
	}
	
	public int Level
	{
		get { return m_iLevel; }
	}
	
	public int Durability
	{
		get { return m_iDurability; }
	}
	
	public EquipmentInfo EquipmentInfoData
	{
		get { return m_equipmentInfo; }
	}
	
	public float ScoreBonus01
	{
		get
		{
			// With no info found for the ID, the bonus is 0.
			if( null == m_equipmentInfo)
				return 0.0f;
			
			return EquipmentInfoManager.Instance.GetScoreBonus01( m_equipmentInfo.EquipType, m_iLevel );
		}
	}
}
