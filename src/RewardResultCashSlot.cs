/*
 * Shows one cash reward line: the localized cash type name inserted into the result text, plus the
 * count formatted as a number.
 */
using UnityEngine;

public class RewardResultCashSlot : MonoBehaviourObject {
	public UILabel labelInfo;
	public UILabel labelNum;

	public void Play(CommonDefine.CashShopType type, int offsetCnt, int remainCnt) {
		string cashType = GalleTec.Localization.GetString("Original", "GiftItem_" + type.ToString());
		labelInfo.text = GalleTec.Localization.GetString("Original", "SocialPetRewardResult_Cash", cashType);
		labelNum.text = GalleTec.Localization.GetString("Original", "Number", offsetCnt);
	}
}
