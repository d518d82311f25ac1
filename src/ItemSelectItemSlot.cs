/*
 * Displays one consumable slot. Play refreshes the owned-count badge, the sport item's sprite for
 * the current game and the super item's sale badge, and each step acts only on the types it
 * handles. The active state of selectItem is the slot's selected flag, which IsSelected reads
 * back.
 */
using UnityEngine;

public class ItemSelectItemSlot : MonoBehaviourObject 
{
	public GameObject				selectItem;
	public GameObject				numItem;
	public UILabel					labelItemCnt;
	public UISprite					spriteItem;
	
	public GameObject				superItemSaleInfo;
	public UILabel					labelSuperItemSale;
	
	public void Play( ConsumeItemManager.ConsumeItemType type )
	{
		SetItemCnt(type);
		
		SetSportItemImage(type);
		
		SetSuperItemSaleInfo(type);
	}
	
	public void Select( bool isSelect )
	{
		selectItem.SetActive( isSelect );
	}
	
	public bool IsSelected()
	{
		return selectItem.activeSelf;
	}
	
	void SetItemCnt( ConsumeItemManager.ConsumeItemType type )
	{		
		// Super items get no count badge; their badge is left untouched here.
		if( ConsumeItemManager.ConsumeItemType.SuperItem != type )
		{
			int itemCnt	= ConsumeItemManager.Instance.GetItemCount( type );
			
			numItem.SetActive( 0 < itemCnt  );
			
			if( numItem.activeSelf )
			{
				labelItemCnt.text	= itemCnt.ToString();
			}
		}
	}	
	
	void SetSportItemImage( ConsumeItemManager.ConsumeItemType type )
	{
		if( ConsumeItemManager.ConsumeItemType.Sport == type )
		{
			spriteItem.spriteName = UIPopupPanelItemSelect.spriteSportItems[(int)GameData.Instance.CurrentGame];
			spriteItem.MakePixelPerfect();
		}
	}
	
	void SetSuperItemSaleInfo( ConsumeItemManager.ConsumeItemType type )
	{
		if( ConsumeItemManager.ConsumeItemType.SuperItem == type )
		{
			bool isOverlap = ConsumeItemManager.Instance.IsOverlapSaleItem( type );
			
			if( true == isOverlap )
			{
				int percent = (int)ConsumeItemManager.Instance.GetSalePercent( type );
				
				superItemSaleInfo.SetActive( 0 < percent );
				
				// The (int) cast drops any fraction, and "{0:00}" pads to at least two digits: 5
				// gives "05%", 30 gives "30%", 120 gives "120%".
				labelSuperItemSale.text = string.Format( "{0:00}", percent ) + "%";
			}
			else
			{
				superItemSaleInfo.SetActive( false );
			}
		}
	}
}
