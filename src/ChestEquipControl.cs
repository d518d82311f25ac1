/*
 * Fills an equipment icon cell: quality picks the frame sprite, the sport type named as
 * CommonDefine.Game picks the kind badge, and spriteID loads the icon texture.
 */
using UnityEngine;

public class ChestEquipControl : MonoBehaviour
{
    public UISprite ItemBg_Sprite;
    public UISprite ItemKind_Sprite;
    public UITexture ItemIcon_Texture;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void SetEquipInfo(CSApi.Equipment minfo)
    {
        ItemBg_Sprite.spriteName = "SE_frame_" + minfo.quality;
        ItemKind_Sprite.spriteName = "Icon_s_" + (CommonDefine.Game) minfo.sportType;
        ItemIcon_Texture.mainTexture = EquipmentResources.Instance.GetImageTexture(minfo.spriteID);
    }
}
