/*
 * Shows or hides one effect object per consumable type, depending on whether the player holds that
 * item. Awake builds the type-to-object map from the six inspector fields. Refresh relies on that
 * map and asks ConsumeItemManager for the count of each type.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSelectItemEffect : MonoBehaviourObject 
{
	public GameObject				timeUp;
	public GameObject				feverGaugeUp;
	public GameObject				itemPercentUp;
	public GameObject				feverGaugeStartUp;
	public GameObject				sport;
	public GameObject				superItem;
	
	Dictionary<ConsumeItemManager.ConsumeItemType, GameObject>	m_dictConsumeItemEffetInfo = new Dictionary<ConsumeItemManager.ConsumeItemType, GameObject>();

	#region UNITY MESSAGE
	void Awake()
	{
		m_dictConsumeItemEffetInfo.Add(ConsumeItemManager.ConsumeItemType.TimeUp, 			timeUp);
		m_dictConsumeItemEffetInfo.Add(ConsumeItemManager.ConsumeItemType.FeverGaugeUp,		feverGaugeUp);
		m_dictConsumeItemEffetInfo.Add(ConsumeItemManager.ConsumeItemType.ItemPercentUp,	itemPercentUp);
		m_dictConsumeItemEffetInfo.Add(ConsumeItemManager.ConsumeItemType.FeverGaugeStartUp,	feverGaugeStartUp);
		m_dictConsumeItemEffetInfo.Add(ConsumeItemManager.ConsumeItemType.Sport, 			sport);
		m_dictConsumeItemEffetInfo.Add(ConsumeItemManager.ConsumeItemType.SuperItem,		superItem);
	}
	#endregion
	
	public void Refresh()
	{
		foreach ( KeyValuePair<ConsumeItemManager.ConsumeItemType, GameObject> pair in m_dictConsumeItemEffetInfo )
		{
			int itemCnt = ConsumeItemManager.Instance.GetItemCount( pair.Key );
			// A count above zero shows the effect; a count of zero or below hides it.
			pair.Value.SetActive( 0 < itemCnt );
		}
	}
}
