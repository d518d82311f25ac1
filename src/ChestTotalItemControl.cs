/*
 * Draws one compact cell in a summary of chest rewards, using the same type codes as the reward
 * view. Types 1 and 2 share the first group with different icons, 3 shows a certificate texture,
 * and 4 hands off to ChestEquipControl; any other type shows nothing.
 */
using UnityEngine;

public class ChestTotalItemControl : MonoBehaviour
{
    public GameObject type_1_obj;
    public GameObject type_2_obj;
    public GameObject type_3_obj;
    
    public UILabel type1Count_Label;
    public UISprite type1Item_Sprite;
    
    public UILabel type2Count_Label;
    public UITexture type2Item_Texture;
    
    public ChestEquipControl mtype3Item;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void SetItemInfo(CSApi.ChestOpen minfo)
    {
        // All groups are hidden first, so a reused cell shows only the current reward.
        type_1_obj.SetActive(false);
        type_2_obj.SetActive(false);
        type_3_obj.SetActive(false);
        
        switch (minfo.type)
        {
            case 1:
                type_1_obj.SetActive(true);
                type1Count_Label.text = minfo.amount.ToString("N0");
                type1Item_Sprite.spriteName = "ICON_coin";
                break;
            case 2:
                type_1_obj.SetActive(true);
                type1Count_Label.text = minfo.amount.ToString();
                type1Item_Sprite.spriteName = "ICON_crystal";
                break;
            case 3:
                type_2_obj.SetActive(true);
                type2Item_Texture.mainTexture = GameCharacterResources.Instance.GetCertificateTexture(minfo.itemID);
                // Certificate amounts get an X prefix, so 3 shows X3. Coins use N0 grouping and
                // gems show plain digits.
                type2Count_Label.text = "X" + minfo.amount.ToString();
                break;
            case 4:
                type_3_obj.SetActive(true);
                mtype3Item.SetEquipInfo(minfo.equipment);
                break;
        }
    }
}
