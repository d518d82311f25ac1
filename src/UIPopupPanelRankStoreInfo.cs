/*
 * Shows the details of a rank-shop item in a popup; info must be set before the popup opens, as
 * OpenInfo in the shop list does.
 */
using UnityEngine;

public class UIPopupPanelRankStoreInfo : UIPopupPanel {
	public RewardResultCharacterSlot characterInfo;
    public RewardResultItemSlot itemInfo;
	public ContentsSelectUpgradeEquipSlot equipInfo;
	public ShopItemInfo info;

	
	public UILabel title_Label;
	
	protected override void OnIn(bool isFirstCall) {
		characterInfo.gameObject.SetActive(false);
		itemInfo.gameObject.SetActive(false);
		// Type 0 shows the consumable slot and type 1 the character slot; any other type leaves
		// both hidden.
		switch(info.type) {
		case 0:
			itemInfo.Play((ConsumeItemManager.ConsumeItemType)System.Convert.ToInt32(info.itemID), 1, 1, true);
			itemInfo.gameObject.SetActive(true);
				break;
		case 1:
			characterInfo.Play((CommonDefine.Game)info.sport, System.Convert.ToInt32(info.itemID), 1);
			characterInfo.gameObject.SetActive(true);
			break;
		}
		
		LanguageCheck();
	}
	void LanguageCheck() {
		title_Label.text = GalleTec.Localization.GetString("Chips", "chips_info_title");
	}

	protected override void OnOut() {
		
	}
}
