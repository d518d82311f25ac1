/*
 * Manages the selectable consumable slots on the item-select screen and keeps their highlights in
 * step with the selection list held by ConsumeItemManager. Awake maps ten item types to slot
 * components. SelectObject toggles the clicked slot and writes the change to the manager. Refresh
 * rebuilds every slot and its highlight from the manager's list, then lets superItemInfo add owned
 * super items back. The four spin wheel types are kept mutually exclusive through
 * m_SelectSpinWheelId.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSelectItemInfo : MonoBehaviourObject 
{
	public ItemSelectSuperItemInfo				superItemInfo;
	
	public ItemSelectItemSlot					timeUp;
	public ItemSelectItemSlot					feverGaugeUp;
	public ItemSelectItemSlot					itemPercentUp;		
	public ItemSelectItemSlot					feverGaugeStartUp;
	public ItemSelectItemSlot					sport;
	public ItemSelectItemSlot					superItem;
	
	public ItemSelectItemSlot					spinWheel_10;
	public ItemSelectItemSlot					spinWheel_30;
	public ItemSelectItemSlot					spinWheel_50;
	public ItemSelectItemSlot					spinWheel_100;
	
	/// <summary>
	/// Spin wheel type currently chosen, or None; SelectObject's second pass uses it to drop every
	/// other wheel. Play does not reset it.
	/// </summary>
	ConsumeItemManager.ConsumeItemType m_SelectSpinWheelId = ConsumeItemManager.ConsumeItemType.None;
	/// <summary>
	/// Type of the last slot clicked, returned by SelectConsumeItemID; Play resets it to None.
	/// </summary>
	ConsumeItemManager.ConsumeItemType m_SelectItemId = ConsumeItemManager.ConsumeItemType.None;
	
	Dictionary<ConsumeItemManager.ConsumeItemType, ItemSelectItemSlot>	m_dictConsumeItemInfo = new Dictionary<ConsumeItemManager.ConsumeItemType, ItemSelectItemSlot>();

	#region UNITY MESSAGE
	void Awake()
	{
		m_dictConsumeItemInfo.Add(ConsumeItemManager.ConsumeItemType.TimeUp, 			timeUp);
		m_dictConsumeItemInfo.Add(ConsumeItemManager.ConsumeItemType.FeverGaugeUp,		feverGaugeUp);
		m_dictConsumeItemInfo.Add(ConsumeItemManager.ConsumeItemType.ItemPercentUp,		itemPercentUp);
		m_dictConsumeItemInfo.Add(ConsumeItemManager.ConsumeItemType.FeverGaugeStartUp,	feverGaugeStartUp);
		m_dictConsumeItemInfo.Add(ConsumeItemManager.ConsumeItemType.Sport, 			sport);
		m_dictConsumeItemInfo.Add(ConsumeItemManager.ConsumeItemType.SuperItem,			superItem);
		
		m_dictConsumeItemInfo.Add(ConsumeItemManager.ConsumeItemType.SpinWheel_10, 		spinWheel_10);
		m_dictConsumeItemInfo.Add(ConsumeItemManager.ConsumeItemType.SpinWheel_30, 		spinWheel_30);
		m_dictConsumeItemInfo.Add(ConsumeItemManager.ConsumeItemType.SpinWheel_50, 		spinWheel_50);
		m_dictConsumeItemInfo.Add(ConsumeItemManager.ConsumeItemType.SpinWheel_100, 	spinWheel_100);		
	}
	#endregion
	
	public void Play()
	{
		m_SelectItemId = ConsumeItemManager.ConsumeItemType.None;
		
		Refresh();
	}

	public void SelectObject( GameObject selObj )
	{
		foreach( KeyValuePair<ConsumeItemManager.ConsumeItemType, ItemSelectItemSlot> pair in m_dictConsumeItemInfo )
		{
			ConsumeItemManager.ConsumeItemType consumeType = ConsumeItemManager.ConsumeItemType.None;
			
			if( selObj == pair.Value.gameObject )
			{
				// A slot with a count of zero cannot be toggled, but the click is still recorded
				// in m_SelectItemId below.
				if( 0 < ConsumeItemManager.Instance.GetItemCount( pair.Key ) )
				{
					if( true == pair.Value.IsSelected() )
					{
						pair.Value.Select( false );
						
						ConsumeItemManager.Instance.RemoveSelected((int)pair.Key);
						
						if( ConsumeItemManager.ConsumeItemType.SpinWheel_10 == pair.Key || ConsumeItemManager.ConsumeItemType.SpinWheel_30 == pair.Key
							 || ConsumeItemManager.ConsumeItemType.SpinWheel_50 == pair.Key || ConsumeItemManager.ConsumeItemType.SpinWheel_100 == pair.Key )
						{
							m_SelectSpinWheelId = ConsumeItemManager.ConsumeItemType.None;
						}
					}
					else
					{
						pair.Value.Select( true );
						
						if( 0 < ConsumeItemManager.Instance.GetItemCount( pair.Key ) )
						{
							ConsumeItemManager.Instance.AddSelected((int)pair.Key);
						}
						
						if( ConsumeItemManager.ConsumeItemType.SpinWheel_10 == pair.Key || ConsumeItemManager.ConsumeItemType.SpinWheel_30 == pair.Key
							 || ConsumeItemManager.ConsumeItemType.SpinWheel_50 == pair.Key || ConsumeItemManager.ConsumeItemType.SpinWheel_100 == pair.Key )
						{
							m_SelectSpinWheelId = pair.Key;
							
							consumeType = pair.Key;
						}
					}
				}
				
				m_SelectItemId = pair.Key;
			}
		}
		
		// The second pass keeps a single spin wheel: every wheel except m_SelectSpinWheelId is
		// deselected and removed from the manager. Example: with SpinWheel_30 selected, clicking
		// an owned SpinWheel_50 selects it, and this pass then clears 10, 30 and 100. Clicking
		// SpinWheel_50 again sets the id to None, so all four wheels end up off.
		foreach( KeyValuePair<ConsumeItemManager.ConsumeItemType, ItemSelectItemSlot> pair in m_dictConsumeItemInfo )
		{
			if( ConsumeItemManager.ConsumeItemType.SpinWheel_10 == pair.Key || ConsumeItemManager.ConsumeItemType.SpinWheel_30 == pair.Key
				 || ConsumeItemManager.ConsumeItemType.SpinWheel_50 == pair.Key || ConsumeItemManager.ConsumeItemType.SpinWheel_100 == pair.Key )
			{
				if( m_SelectSpinWheelId != pair.Key )
				{
					ConsumeItemManager.Instance.RemoveSelected((int)pair.Key);
					
					pair.Value.Select( false );
				}
			}
		}
	}
	
	public void Refresh()
	{
		foreach( KeyValuePair<ConsumeItemManager.ConsumeItemType, ItemSelectItemSlot> pair in m_dictConsumeItemInfo )
		{
			pair.Value.Play( pair.Key );

			// Selected ids come back as strings, so each key is matched by its integer value in
			// text form; for example, a key with value 3 matches "3".
			string[] selIds = ConsumeItemManager.Instance.GetSelected();
			
			for ( int i = 0 ; i < selIds.Length ; i++ )
			{
				if( ((int)pair.Key).ToString() == selIds[i] )
				{
					pair.Value.Select( true );
					break;
				}
				else
				{
					// Each entry that does not match deselects the slot, while a match reselects
					// it and stops the scan, so the slot ends up selected only if some entry
					// matches.
					pair.Value.Select( false );
				}
			}
			
			// With an empty list the loop never runs, so the slot is cleared here instead.
			if( 0 >= selIds.Length )
			{
				pair.Value.Select(false);
			}
		}	
		
		// Runs after the highlights are set, so they show the selection as it was before the owned
		// super items are added back.
		superItemInfo.Play();
	}
	
	public ConsumeItemManager.ConsumeItemType SelectConsumeItemID
	{ 
		get { return m_SelectItemId; }
	}
}
