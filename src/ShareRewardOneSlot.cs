/*
 * Fills one share-reward row with title and amount text, a frame sprite chosen by selection state,
 * and an icon and amount color chosen by gift type. GiftCash gets the gem icon and the blue color;
 * every other gift gets the coin icon and the green color.
 */
using GalleTec;
using UnityEngine;

public class ShareRewardOneSlot : MonoBehaviour
{
    public UILabel title_Label;
    public UILabel amount_Label;
    public UISprite icon_Sprite;
    public UISprite background_Sprite;

    private Color rank_Color = new Color(149.0f / 255.0f, 250.0f / 255.0f, 17.0f / 255.0f, 1);
    private Color diamond_Color = new Color(116.0f / 255.0f, 234.0f / 255.0f, 252.0F / 255.0f, 1);

    public void Play(string title, string amount, CommonDefine.GiftItemID giftID, bool isSelected)
    {
        title_Label.text = title;
        amount_Label.text = amount;
        amount_Label.color = ((giftID == CommonDefine.GiftItemID.GiftCash) ? diamond_Color : rank_Color);
        background_Sprite.spriteName = isSelected ? "share_reward_fram" : "share_reward_fram2";
        icon_Sprite.spriteName = (giftID == CommonDefine.GiftItemID.GiftCash) ? "HOME_GEM_ICON" : "HOME_COIN2_ICON";
        // Resizes the icon to the native size of the sprite just assigned, because the two icon
        // sprites can differ in size.
        icon_Sprite.MakePixelPerfect();
    }
}
