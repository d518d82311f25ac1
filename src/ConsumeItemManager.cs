using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boost items: the counts the player holds, the super items granted by the server, the items
/// selected for the next game and the items in use in the current game. Prices, level limits and
/// effect values come from the item table, read on the first query that needs them.
/// </summary>
public class ConsumeItemManager
{
	#region 파일 이름(아이템 정보)

	/// <summary>
	/// The item table ships as a tab-separated text resource: item type, game money, cash and rank
	/// currency cost, level limit, effect in thousandths.
	/// </summary>
	public const string consumeiteminfo_resource = "ConsumeItem";
	#endregion

	#region 타입

	/// <summary>
	/// The order follows UIPopupPanelItemSelect.spriteItems, which is indexed by these values.
	/// </summary>
	public enum ConsumeItemType
	{
		None = -1,
		TimeUp = 0,
		FeverGaugeUp,
		ItemPercentUp,
		FeverGaugeStartUp,
		SuperTimeUp,
		SuperFeverGaugeUp,
		SuperItemPercentUp,
		SuperFeverGaugeStartUp,
		ExpUp,
		CoinUp,
		ScoreUp,
		Sport,
		SuperItem,
		SpinWheel_10,
		SpinWheel_30,
		SpinWheel_50,
		SpinWheel_100,
		TimeUpPlus,
		FeverGaugeUpPlus,
		ItemPercentUpPlus,
		FeverGaugeStartUpPlus,
	}

	class ConsumeItemInfo
	{
		public int		gameMoneyCost;
		public int		cashCost;
		public int		rankCurrencyCost;
		public int		levelLimit;
		public float	effectValue;
	}
	#endregion

	#region 멤버 변수

	private static ConsumeItemManager m_instance;

	private Dictionary<ConsumeItemType, ConsumeItemInfo>	m_dictItemInfo;
	private Dictionary<ConsumeItemType, int>				m_dictItemCount			= new Dictionary<ConsumeItemType, int>();
	private List<ConsumeItemType>							m_listSelected			= new List<ConsumeItemType>();
	private List<ConsumeItemType>							m_listMySuperItems		= new List<ConsumeItemType>();
	private ConsumeItemType[]								m_currentGameItems		= new ConsumeItemType[0];
	private ConsumeItemType[]								m_currentGameSuperItems	= new ConsumeItemType[0];
	private int												m_overlapSaleCnt;

	/// <summary>
	/// Items sold in the store and their store ids; the other types are only granted as super items.
	/// </summary>
	private static readonly Dictionary<ConsumeItemType, CommonDefine.StoreConsumeItemID> s_dictStoreItemId = new Dictionary<ConsumeItemType, CommonDefine.StoreConsumeItemID>
	{
		{ ConsumeItemType.TimeUp,				CommonDefine.StoreConsumeItemID.IncrementTime },
		{ ConsumeItemType.FeverGaugeUp,			CommonDefine.StoreConsumeItemID.FeverSpeedUp },
		{ ConsumeItemType.ItemPercentUp,		CommonDefine.StoreConsumeItemID.ItemBoxUp },
		{ ConsumeItemType.FeverGaugeStartUp,	CommonDefine.StoreConsumeItemID.FeverStart },
		{ ConsumeItemType.Sport,				CommonDefine.StoreConsumeItemID.SpecializeSports },
		{ ConsumeItemType.SuperItem,			CommonDefine.StoreConsumeItemID.SuperItem },
		{ ConsumeItemType.SpinWheel_10,			CommonDefine.StoreConsumeItemID.SpinWheel10 },
		{ ConsumeItemType.SpinWheel_30,			CommonDefine.StoreConsumeItemID.SpinWheel30 },
		{ ConsumeItemType.SpinWheel_50,			CommonDefine.StoreConsumeItemID.SpinWheel50 },
		{ ConsumeItemType.SpinWheel_100,		CommonDefine.StoreConsumeItemID.SpinWheel100 },
	};
	#endregion

	public static ConsumeItemManager Instance
	{
		get
		{
			if( m_instance == null )
			{
				m_instance = new ConsumeItemManager();
			}

			return m_instance;
		}
	}

	#region 아이템 정보

	private void LoadItemInfo()
	{
		TextAsset table				= Resources.Load<TextAsset>( consumeiteminfo_resource );

		Dictionary<ConsumeItemType, ConsumeItemInfo> dict = new Dictionary<ConsumeItemType, ConsumeItemInfo>();
		foreach( string line in table.text.Split( '\n' ) )
		{
			if( line.Trim().Length == 0 || line.StartsWith( "#" ) ) continue;
			string[] node = line.Trim().Split( '\t' );
			ConsumeItemType		type	= (ConsumeItemType)Convert.ToInt32( node[0] );
			ConsumeItemInfo		item	= new ConsumeItemInfo();
			item.gameMoneyCost			= Convert.ToInt32( node[1] );
			item.cashCost				= Convert.ToInt32( node[2] );
			item.rankCurrencyCost		= Convert.ToInt32( node[3] );
			item.levelLimit				= Convert.ToInt32( node[4] );
			// The table stores effects in thousandths, so 500 becomes 0.5.
			item.effectValue			= (float)Convert.ToDouble( node[5] ) / 1000;
			dict[type]					= item;
		}

		m_dictItemInfo = dict;
	}

	private ConsumeItemInfo GetItemInfo(ConsumeItemType type)
	{
		if( m_dictItemInfo == null )
		{
			LoadItemInfo();
		}

		ConsumeItemInfo item;
		return m_dictItemInfo.TryGetValue( type, out item ) ? item : new ConsumeItemInfo();
	}

	public int GetItemCost(ConsumeItemType type)
	{
		return GetItemInfo( type ).gameMoneyCost;
	}

	public int GetItemCash(ConsumeItemType type)
	{
		return GetItemInfo( type ).cashCost;
	}

	public int GetItemRankCost(ConsumeItemType type)
	{
		return GetItemInfo( type ).rankCurrencyCost;
	}

	public int GetLevelLimit(ConsumeItemType type)
	{
		return GetItemInfo( type ).levelLimit;
	}

	public float GetEffectValue(ConsumeItemType type)
	{
		return GetItemInfo( type ).effectValue;
	}

	/// <summary>
	/// The store id typed as the item type, the form BuyConsumeItem sends; None when the store does not sell it.
	/// </summary>
	public ConsumeItemType GetItemStoreItemId(ConsumeItemType type)
	{
		CommonDefine.StoreConsumeItemID id;
		if( !s_dictStoreItemId.TryGetValue( type, out id ) )
			return ConsumeItemType.None;

		return (ConsumeItemType)id;
	}

	public ConsumeItemType GetItemIdByStoreItemId(CommonDefine.StoreConsumeItemID storeItemID)
	{
		foreach( KeyValuePair<ConsumeItemType, CommonDefine.StoreConsumeItemID> pair in s_dictStoreItemId )
		{
			if( pair.Value == storeItemID )
				return pair.Key;
		}

		return ConsumeItemType.None;
	}
	#endregion

	#region 할인(슈퍼 아이템 중복 구매)

	/// <summary>
	/// The server's sale percent for buying the super item again while the last ones are unused.
	/// </summary>
	public void SetOverlapSaleCnt(int salePercent)
	{
		m_overlapSaleCnt = salePercent;
	}

	public bool IsOverlapSaleItem(ConsumeItemType type)
	{
		return type == ConsumeItemType.SuperItem && m_overlapSaleCnt > 0;
	}

	public float GetSalePercent(ConsumeItemType type)
	{
		return IsOverlapSaleItem( type ) ? m_overlapSaleCnt : 0f;
	}

	public int GetItemSaleCost(ConsumeItemType type)
	{
		return (int)( GetItemCost( type ) * ( 100f - GetSalePercent( type ) ) / 100f );
	}
	#endregion

	#region 보유 갯수

	/// <summary>
	/// The super item's count is the number of granted super items still unused.
	/// </summary>
	public int GetItemCount(ConsumeItemType type)
	{
		if( type == ConsumeItemType.SuperItem )
			return m_listMySuperItems.Count;

		int count;
		return m_dictItemCount.TryGetValue( type, out count ) ? count : 0;
	}

	public void SetItemCount(ConsumeItemType type, int count)
	{
		m_dictItemCount[type] = count;
	}

	/// <summary>
	/// Counts from the server's storage list (x08).
	/// </summary>
	public void SetStoreItemCount(ConsumeItemType type, int count)
	{
		SetItemCount( type, count );
	}

	public void AddItemCount(ConsumeItemType type, int amount)
	{
		SetItemCount( type, GetItemCount( type ) + amount );
	}
	#endregion

	#region 슈퍼 아이템

	/// <summary>
	/// A super item purchase grants two item types; None stands for an empty slot.
	/// </summary>
	public void AddSuperItems(ConsumeItemType type1, ConsumeItemType type2)
	{
		m_listMySuperItems.Clear();

		if( type1 != ConsumeItemType.None )
			m_listMySuperItems.Add( type1 );
		if( type2 != ConsumeItemType.None )
			m_listMySuperItems.Add( type2 );
	}

	public ConsumeItemType[] GetMySuperItems()
	{
		return m_listMySuperItems.ToArray();
	}

	/// <summary>
	/// Takes the super items (the types the store does not sell) out of the selection.
	/// </summary>
	public void RemoveSuperItem()
	{
		m_listSelected.RemoveAll( IsSuperItem );
	}

	private static bool IsSuperItem(ConsumeItemType type)
	{
		return !s_dictStoreItemId.ContainsKey( type );
	}
	#endregion

	#region 선택

	public void AddSelected(int type)
	{
		if( !m_listSelected.Contains( (ConsumeItemType)type ) )
			m_listSelected.Add( (ConsumeItemType)type );
	}

	public void RemoveSelected(int type)
	{
		m_listSelected.Remove( (ConsumeItemType)type );
	}

	public void ClearSelected()
	{
		m_listSelected.Clear();
	}

	/// <summary>
	/// The store ids of the selected items, as text for the StartGame request; the super items
	/// granted to the player have no store id and are not listed.
	/// </summary>
	public string[] GetSelected()
	{
		List<string> list = new List<string>();

		foreach( ConsumeItemType type in m_listSelected )
		{
			ConsumeItemType storeId = GetItemStoreItemId( type );
			if( storeId != ConsumeItemType.None )
				list.Add( ((int)storeId).ToString() );
		}

		return list.ToArray();
	}
	#endregion

	#region 게임

	/// <summary>
	/// The game started: the selection becomes the current game's items, each selected item is
	/// used once and the granted super items are used up. The server's counts follow. The
	/// selection stays for the spin wheel at the game's end.
	/// </summary>
	public void PlayGame()
	{
		List<ConsumeItemType> items			= new List<ConsumeItemType>();
		List<ConsumeItemType> superItems	= new List<ConsumeItemType>();

		foreach( ConsumeItemType type in m_listSelected )
		{
			if( IsSuperItem( type ) )
			{
				superItems.Add( type );
			}
			else if( type != ConsumeItemType.SuperItem )
			{
				items.Add( type );
				SetItemCount( type, Mathf.Max( 0, GetItemCount( type ) - 1 ) );
			}
		}

		m_currentGameItems		= items.ToArray();
		m_currentGameSuperItems	= superItems.ToArray();

		m_listMySuperItems.RemoveAll( superItems.Contains );
	}

	public ConsumeItemType[] GetCurrentGameItems()
	{
		return m_currentGameItems;
	}

	public ConsumeItemType[] GetCurrentGameSuperItems()
	{
		return m_currentGameSuperItems;
	}
	#endregion
}
