/*
 * Draws one reward icon from five numbers: the numeric type picks which child widgets are visible,
 * then a switch over RewardType fills the sprite, texture, amount text or chest image.
 */
using GalleTec;
using UnityEngine;

public class RewardItem : MonoBehaviour
{
    public UISprite icon_Sprite;
    public UISprite sportType_Sprite;
    public UISprite grade_Sprite;
    public UITexture icon_Texture;
    public UILabel amount_Label;
    public UISprite chest_Sprite;

    public void SetInfo(int type, int giveAmount, int itemID, int sportType, int quality)
    {
        // Types up to 2 use the sprite icon and 3 and above the texture; the amount shows only for
        // types up to 3, the sport and grade sprites only for 4, and the chest only for 5.
        icon_Sprite.gameObject.SetActive(type <= 2);
        icon_Texture.gameObject.SetActive(type >= 3);
        amount_Label.gameObject.SetActive(type <= 3);

        sportType_Sprite.gameObject.SetActive(type == 4);
        grade_Sprite.gameObject.SetActive(type == 4);

        chest_Sprite.gameObject.SetActive(type == 5);

        switch ((RewardType)type)
        {
            case RewardType.Gold:
                // NGUI colour tags wrap the formatted amount, and [-] ends the colour.
                amount_Label.text   = "[FFF478]" + giveAmount.ToString("N0") + "[-]";
                icon_Sprite.spriteName  = "ICON_coin";
                break;

            case RewardType.Cash:
                amount_Label.text   = "[56FFC9]" + giveAmount.ToString("N0") + "[-]";
                icon_Sprite.spriteName  = "ICON_crystal";
                break;

            case RewardType.Certificate:
                amount_Label.text   = "[FFFFFA]" + giveAmount.ToString("N0") + "[-]";
                icon_Texture.mainTexture    = GameCharacterResources.Instance.GetCertificateTexture(itemID);
                icon_Texture.MakePixelPerfect();
                icon_Texture.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                break;

            case RewardType.Equip:
                icon_Texture.mainTexture    = EquipmentResources.Instance.GetImageTexture(itemID);
                icon_Texture.MakePixelPerfect();
                // The scale is set after MakePixelPerfect, so equipment draws at 0.65 of native
                // size and certificates at half.
                icon_Texture.transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                CommonDefine.Game game      = (CommonDefine.Game)sportType;
                sportType_Sprite.spriteName = "Icon_s_" + game.ToString();
                grade_Sprite.spriteName     = "SE_frame_" + quality.ToString();
                break;

            case RewardType.Box:
                chest_Sprite.spriteName     = "supply_shopevent";
                break;
        }
    }
}
