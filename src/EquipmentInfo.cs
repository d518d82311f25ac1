/*
 * Holds the fixed definition data of one equipment kind: identity, type and game, store placement
 * and cost, an alternative cost, sales type, asset, a passive skill with its effect value, a
 * description and store display settings. Every field is set once by the constructor and exposed
 * only through getters, so an instance does not change after creation. Equipment keeps a reference
 * to one as its EquipmentInfoData.
 */
using UnityEngine;

public class EquipmentInfo
{
	/// <summary>
	/// None is -1, so the real skills count from 0: TimeUp is 0 through ItemPercentUp at 4.
	/// </summary>
	public enum SkillType
	{
		None = -1,
		TimeUp,							// 플레이 시간 증가
		GameMoneyUp,					// 유료 재화 증가
		ExpUp,							// 획득 경험치 양 증가
		FeverGaugeUp,					// 일정 시간동안 상대 획득 조각 수 증가 
		ItemPercentUp					// 아이템 획득 확률 증가
	};
	
	private SkillType m_skillType = SkillType.None;
	
	private int m_equipID;
	private string m_name;
	private int m_equipType;
	private CommonDefine.Game m_gameType;
	private int m_storeIndex;							// 상점 아이템 인덱스 번호
	
	private int m_conditionHaveEquipID;
	private CommonDefine.CostType m_costType;
	private int m_cost;
	private CommonDefine.CostType m_ignoreCostType;
	private int m_ignoreCost;
	private CommonDefine.SalesType m_salesType;
	
	private int m_assetID;            					// 에셋 번호
	
	/// <summary>
	/// The magnitude paired with m_skillType; its meaning depends on which skill is set.
	/// </summary>
	private float m_skillEffectValue01;
	
	private string m_description;						// 설명
	
	private CommonDefine.StoreItemCondition m_storeItemCondition;
	private bool m_isShowStore;
	
	
	/// <summary>
	/// Copies each argument into its field with no checks, so any validation must happen before
	/// construction.
	/// </summary>
	public EquipmentInfo(int equipID, 
						string name, 
						int equipType, 
						CommonDefine.Game gameType, 
						int storeIndex, 
						int conditionHaveEquipID, 
						CommonDefine.CostType costType, 
						int cost, 
						CommonDefine.CostType ignoreCostType, 
						int ignoreCost, 
						CommonDefine.SalesType salesType, 
						int assetID, 
						SkillType skillType, 
						float skillEffectValue01, 
						string description,
						CommonDefine.StoreItemCondition storeItemCondition,
						bool isShowStore)
	{
		m_equipID = equipID;
		m_name = name;
		m_equipType = equipType;
		m_gameType = gameType;
		m_storeIndex = storeIndex;

		m_conditionHaveEquipID = conditionHaveEquipID;
		m_costType = costType;
		m_cost = cost;
		m_ignoreCostType = ignoreCostType;
		m_ignoreCost = ignoreCost;
		m_salesType = salesType;

		m_assetID = assetID;

		m_skillType = skillType;
		m_skillEffectValue01 = skillEffectValue01;
		
		m_description = description;
		
		m_storeItemCondition = storeItemCondition;
		m_isShowStore = isShowStore;
	}
	
	
	public int EquipID
	{
		get { return m_equipID; }
	}
	public string Name
	{
		get { return m_name; }	
	}
	
	public int EquipType
	{
		get { return m_equipType; }
	}
	
	public CommonDefine.Game GameType
	{
		get{ return m_gameType; }
	}
	
	public int StoreIndex
	{
		get { return m_storeIndex; }
	}
	
	public int ConditionHaveEquipID
	{
		get { return m_conditionHaveEquipID; }
	}
	
	public CommonDefine.CostType CostType
	{
		get { return m_costType; }
	}
	
	public int Cost
	{
		get { return m_cost; }
	}
	
	public CommonDefine.CostType IgnoreCostType
	{
		get { return m_ignoreCostType; }
	}
	
	public int IgnoreCost
	{
		get { return m_ignoreCost; }
	}
	
	public CommonDefine.SalesType SalesType
	{
		get{ return m_salesType; }	
	}
	
	public int AssetID
	{
		get { return m_assetID; }
	}
	public string Description
	{
		get { return m_description; }		
	}
	
	public SkillType PassiveSkillType
	{
		get { return m_skillType; }
	}
	
	public float PassiveSkillEffectValue01
	{
		get { return m_skillEffectValue01; }		
	}
	
	/// <summary>
	/// Unlike the other getters, this one starts with a lowercase letter, and callers must use that
	/// spelling.
	/// </summary>
	public CommonDefine.StoreItemCondition storeItemCondition
	{
		get { return m_storeItemCondition; }
	}
	
	/// <summary>
	/// Returns the isShowStore flag from the constructor, despite the name ending in State.
	/// </summary>
	public bool IsShowState
	{
		get { return m_isShowStore; }	
	}
}
