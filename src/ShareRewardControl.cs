/*
 * Styles one share-reward step. SetDate shows the step number, a crystal or coin icon and the
 * amount. The selected step is drawn fully opaque and the others dimmed.
 */
using UnityEngine;

public class ShareRewardControl : MonoBehaviour
{
	public UISprite BG_Sprite;
	public UILabel Times_Label;
	public UISprite Arrow_Sprite;
	public UISprite RewardBack_Sprite;
	public UISprite RewardKind_Sprite;
	public UILabel RewardAmount_Label;

	void Start()
	{
	}

	public void SetDate(int index, int rewardAmount, CommonDefine.GiftItemID giftID, bool isSelected)
	{
		if (isSelected)
		{
			BG_Sprite.color = new Color(1, 1, 1, 1);
			Times_Label.color = new Color(0.22666667f, 102/255.0f, 112/255.0f, 1);
			Times_Label.effectColor = new Color(1, 1, 1, 1);
			Arrow_Sprite.color = new Color(1, 1, 1, 1);
			RewardBack_Sprite.color = new Color(0.22666667f, 102/255.0f, 112/255.0f, 1);
			RewardKind_Sprite.color = new Color(1, 1, 1, 1);
			RewardAmount_Label.color = new Color(1, 1, 1, 1);
			RewardAmount_Label.effectColor = new Color(0, 0, 0, 1);
		}
		else
		{
			// Unselected steps drop to an alpha of about 0.76 or 178/255, about 0.70, and the time
			// label's effect colour becomes fully transparent.
			BG_Sprite.color = new Color(0.75555557f, 0.75555557f, 146/255.0f, 0.75555557f);
			Times_Label.color = new Color(0.22666667f, 102/255.0f, 112/255.0f, 0.75555557f);
			Times_Label.effectColor = new Color(1, 1, 1, 0);
			Arrow_Sprite.color = new Color(1, 1, 1, 178/255.0f);
			RewardBack_Sprite.color = new Color(0.22666667f, 102/255.0f, 112/255.0f, 0.75555557f);
			RewardKind_Sprite.color = new Color(1, 1, 1, 178/255.0f);
			RewardAmount_Label.color = new Color(1, 1, 1, 178/255.0f);
			RewardAmount_Label.effectColor = new Color(0, 0, 0, 178/255.0f);
		}
		
		// The count is one-based, so index 0 shows as 1.
		Times_Label.text = GalleTec.Localization.GetString("Common", "count", index + 1);
		// Only GiftCash gets the crystal icon, and every other gift id shows the coin.
		RewardKind_Sprite.spriteName = (giftID == CommonDefine.GiftItemID.GiftCash) ? "ICON_crystal" : "ICON_coin";
		RewardAmount_Label.text = rewardAmount.ToString();
	}
}
