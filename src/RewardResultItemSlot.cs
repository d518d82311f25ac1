using UnityEngine;

/// <summary>
/// Reward result for an item: its icon, how many were given and, when asked, how many the player
/// now holds. Consume items take their icon from the item select list; game money, cash and
/// stamina from cashShopSprites, indexed by CashShopType.
/// </summary>
public class RewardResultItemSlot : MonoBehaviourObject {
	public UISprite		spriteItem;
	public UILabel		labelInfo;
	public UILabel		labelNum;
	public UILabel		labelRemain;
	public string[]		cashShopSprites;

	public void Play(ConsumeItemManager.ConsumeItemType type, int offsetCnt, int remainCnt, bool isShowRemain) {
		string spriteName = string.Empty;
		if (type == ConsumeItemManager.ConsumeItemType.Sport) {
			spriteName = UIPopupPanelItemSelect.spriteSportItems[(int)GameData.Instance.CurrentGame];
		}
		else if ((int)type >= 0 && (int)type < UIPopupPanelItemSelect.spriteItems.Length) {
			spriteName = UIPopupPanelItemSelect.spriteItems[(int)type];
		}
		SetSprite(spriteName);

		labelInfo.text = GalleTec.Localization.GetString("Item", string.Format("ConsumeItem_{0}", type.ToString()));
		SetCount(offsetCnt, remainCnt, isShowRemain);
	}

	public void Play(CommonDefine.CashShopType type, int offsetCnt, int remainCnt) {
		int index = (int)type;
		SetSprite((index >= 0 && index < cashShopSprites.Length) ? cashShopSprites[index] : string.Empty);

		labelInfo.text = GalleTec.Localization.GetString("Original", "GiftItem_" + type.ToString());
		SetCount(offsetCnt, remainCnt, false);
	}

	void SetSprite(string spriteName) {
		spriteItem.spriteName = spriteName;
		spriteItem.MakePixelPerfect();
	}

	void SetCount(int offsetCnt, int remainCnt, bool isShowRemain) {
		labelNum.text = GalleTec.Localization.GetString("Original", "Number", offsetCnt);

		labelRemain.gameObject.SetActive(isShowRemain);
		if (isShowRemain) {
			labelRemain.text = GalleTec.Localization.GetString("Original", "Number", remainCnt);
		}
	}
}
