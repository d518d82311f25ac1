/*
 * Shows one reward from an opened chest inside the chest-open popup. setReward hides every group,
 * then shows the group for the reward type: 1 for coins, 2 for gems, 3 for a certificate item and
 * 4 for equipment; any other type leaves everything hidden. Equipment uses SetGradeBg and
 * SetGradeString to tint and name its quality. EndShow hands control back to the popup so it shows
 * the next reward.
 */
using UnityEngine;

public class ChestRewardControl : MonoBehaviour
{
    public PopPanel_ChestOpen mPopChestOpen;
    
    public GameObject type_1_obj;
    public GameObject type_2_obj;
    public GameObject type_3_obj;

    public GameObject ItemArea_obj;
    public UILabel ItemTitle_Label;
    public UILabel ItemCount_Label;
    
    public GameObject NowHave_obj;
    public UILabel NowHaveTitle_Label;

    //type = 1 , 2
    //普通道具
    public UISprite type1Item_Sprite;
    public UISprite type1HaveIcon_Sprite;
    public UILabel type1ItemCount_Label;
    
    //type = 3
    //專用道具
    public UITexture type2Item_Texture;
    public UITexture type2IemtIcon_Texture;
    public UILabel type2ItemCount_Label;
    
    //type = 4
    //裝備道具
    public GameObject EquipInfo;
    public UILabel type3SportKind_Label;
    public UILabel type3ItemName_Label;
    public UISprite type3QuailtyBg_Sprite;
    public UILabel type3QualityTitle_Label;
    public UILabel type3Quality_Label;
    public ChestEquipControl mEquipControl;

    /// <summary>
    /// The last reward passed to setReward.
    /// </summary>
    public CSApi.ChestOpen mMainInfo;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void setReward(CSApi.ChestOpen minfo)
    {
        // Hiding all groups first stops a previous reward's widgets from showing with the new one.
        type_1_obj.SetActive(false);
        type_2_obj.SetActive(false);
        type_3_obj.SetActive(false);

        ItemArea_obj.SetActive(false);
        NowHave_obj.SetActive(false);
        EquipInfo.SetActive(false);

        mMainInfo = minfo;

        switch (minfo.type)
        {
            case 1:
                type_1_obj.SetActive(true);
                ItemArea_obj.SetActive(true);
                ItemTitle_Label.text = GalleTec.Localization.GetString("Common", "coin");
                // Coin amounts use N0 digit grouping, so 12345 shows as 12,345 in a culture that
                // groups with commas. Gem amounts below have no grouping.
                ItemCount_Label.text = minfo.amount.ToString("N0");
                NowHave_obj.SetActive(true);
                NowHaveTitle_Label.text = GalleTec.Localization.GetString("Common", "boxopen_tip_1");
                type1Item_Sprite.spriteName = "commodity_coin1";
                type1HaveIcon_Sprite.spriteName = "ICON_coin";
                // The owned total is read from AccountManager at the moment of display.
                type1ItemCount_Label.text = AccountManager.Instance.GameMoney.ToString("N0");
                // Only types 1 and 2 call MakePixelPerfect, so the reward sprite takes the native
                // size of the chosen image.
                type1Item_Sprite.MakePixelPerfect();
                break;
            case 2:
                type_1_obj.SetActive(true);
                ItemArea_obj.SetActive(true);
                ItemTitle_Label.text = GalleTec.Localization.GetString("Common", "gem");
                ItemCount_Label.text = minfo.amount.ToString();
                NowHave_obj.SetActive(true);
                NowHaveTitle_Label.text = GalleTec.Localization.GetString("Common", "boxopen_tip_2");
                type1Item_Sprite.spriteName = "commodity_crystal2";
                type1HaveIcon_Sprite.spriteName = "ICON_crystal";
                type1ItemCount_Label.text = AccountManager.Instance.Cash.ToString();
                type1Item_Sprite.MakePixelPerfect();
                break;
            case 3:
                type_2_obj.SetActive(true);
                ItemArea_obj.SetActive(true);
                ItemTitle_Label.text = GalleTec.Localization.GetString("ItemName","itemname_" + minfo.itemID);
                ItemCount_Label.text = minfo.amount.ToString();
                NowHave_obj.SetActive(true);
                NowHaveTitle_Label.text = GalleTec.Localization.GetString("Common", "boxopen_tip_3");
                type2IemtIcon_Texture.mainTexture =
                    GameCharacterResources.Instance.GetCertificateTexture(minfo.itemID);
                type2Item_Texture.mainTexture = GameCharacterResources.Instance.GetCertificateTexture(minfo.itemID);
                // The owned count comes from the certificate table keyed by itemID. The same
                // texture fills both the reward icon and the owned icon.
                type2ItemCount_Label.text = CSApi.Instance.GetCertificateInfo()[minfo.itemID].ToString();
                break;
            case 4:
                type_3_obj.SetActive(true);
                EquipInfo.SetActive(true);
                mEquipControl.SetEquipInfo(minfo.equipment);
                // The sport type is cast to CommonDefine.Game, and its name is used as the
                // localization key.
                type3SportKind_Label.text = GalleTec.Localization.GetString("Common", ((CommonDefine.Game) minfo.equipment.sportType).ToString());
                type3ItemName_Label.text = GalleTec.Localization.GetString("EquipName","equipname_" + minfo.equipment.spriteID);
                type3QuailtyBg_Sprite.color = SetGradeBg((int) minfo.equipment.quality);
                type3QualityTitle_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_quality");
                type3Quality_Label.text = GalleTec.Localization.GetString("CharRoom",SetGradeString((int) minfo.equipment.quality));
                break;
        }
    }

    public void EndShow()
    {
        // The index is advanced before StartShowReward, so the popup moves on to the next reward
        // rather than showing this one again.
        mPopChestOpen.RewardIndex++;
        mPopChestOpen.StartShowReward();
    }

    /// <summary>
    /// Quality 1 to 5 gives light grey, green, light blue, pink and yellow tints; any other value
    /// gives black.
    /// </summary>
    public Color SetGradeBg(int mgrade)
    {
        switch (mgrade)
        {
            case 1:
                return new Color(0.9f,0.9f, 0.9f);
            case 2:
                return new Color(0.42f,1,0.53f);
            case 3:
                return new Color(0.27f,0.905f, 1);
            case 4:
                return new Color(1f,0.58f,0.976f);
            case 5:
                return new Color(1, 0.945f,0.49f);
            default:
                return new Color(0,0,0);
        }
    }
    
    /// <summary>
    /// Returns the CharRoom localization key for quality 1 to 5; any other value gives an empty
    /// key.
    /// </summary>
    public string SetGradeString(int mgrade)
    {
        switch (mgrade)
        {
            case 1:
                return "white";
            case 2:
                return "green";
            case 3:
                return "blue";
            case 4:
                return "purple";
            case 5:
                return "gold";
            default:
                return string.Empty;
        }
    }
}
