/*
 * Fills and manages one slot of the equipment list. It shows an item's frame, sport icon, texture,
 * attack and price, and marks the item when it is the one equipped for its sport. It also lets the
 * player toggle the item for selling. Each sell toggle adds or removes the item's uid, count and
 * price on the owning LeftPanel_Equipment and refreshes that panel's labels. The detail button
 * hands the item to PopPanel_EquipDetail and plays it as a popup.
 */
using System.Net.Json;
using static CommonDefine;
using UnityEngine;

public class EquipmentControl : MonoBehaviour
{
    public LeftPanel_Equipment mPanelEquipment;
    public UIPanel mPanel;
    public GameObject NoItem_obj;
    public GameObject Item_obj;
    public UISprite ItemBg_Sprite;
    public UISprite ItemKind_Sprite;
    public UITexture ItemIcon_Texture;
    public UILabel Atk_Label;
    public UISprite Lock_Sprite;

    public GameObject SellSelect_btn;
    public UISprite Check_Sprite;
    public UILabel Price_Label;
    
    public GameObject OnSelect_obj;

    public GameObject Detail_Btn;
    public UILabel Detail_Label;

    public GameObject IsNew_obj;
    public GameObject OnEquip_obj;
    
    public PopPanel_EquipDetail mpop;

    /// <summary>
    /// Item last passed to SetEquipState; SetCheckSell and the detail button read it, so
    /// SetEquipState must run first.
    /// </summary>
    private CSApi.Equipment mEquipInfo = null;
    public bool isSelectToSell = false;

    private void Start()
    {
        UIEventListener.Get(Detail_Btn).onClick += OnClickFunction;
    }

    public void SetEquipState(CSApi.Equipment minfo)
    {
        // Only the local flag is cleared; the totals kept on mPanelEquipment are not adjusted
        // here.
        isSelectToSell = false;
        mEquipInfo = minfo;
        // The item counts as equipped when its uid matches the current equipment stored for its
        // sportType.
        if(CSApi.Instance.GetCurrentInfo().currentEquip[minfo.sportType].uid == minfo.uid )
        {
            OnEquip_obj.SetActive(true);
        }
        else
        {
            OnEquip_obj.SetActive(false);
        }
        SellSelect_btn.SetActive(false);
        Check_Sprite.gameObject.SetActive(false);
        OnSelect_obj.SetActive(false);
        Item_obj.SetActive(true);
        NoItem_obj.SetActive(false);
        // The sport type is cast to Game so the enum name forms the sprite name.
        ItemKind_Sprite.spriteName = "Icon_s_" + (Game)minfo.sportType;
        ItemBg_Sprite.spriteName = "SE_frame_" + minfo.quality.ToString();
        IsNew_obj.SetActive(minfo.isNew);
        Lock_Sprite.gameObject.SetActive(minfo.isLocked);

        // Without a texture for spriteID the icon object is hidden rather than left showing a
        // previous texture.
        if (EquipmentResources.Instance.GetImageTexture(minfo.spriteID) != null)
        {
            ItemIcon_Texture.gameObject.SetActive(true);
            ItemIcon_Texture.mainTexture = EquipmentResources.Instance.GetImageTexture(minfo.spriteID);
        }
        else
        {
            ItemIcon_Texture.gameObject.SetActive(false);
        }
        Atk_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_value_atk") + " " + minfo.maxAttack.ToString();
        Price_Label.text = minfo.price.ToString();
        Detail_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_detailed");
    }

    public void ShowNonObject()
    {
        NoItem_obj.SetActive(true);
        Item_obj.SetActive(false);
        //무장비 관련
    }

    public void ShowDetailFrame()
    {
        OnSelect_obj.SetActive(true);
        // Depth 2 lifts the selected slot above the others at depth 1; CloseDetailFrame puts it
        // back.
        mPanel.depth = 2;
    }
    public void CloseDetailFrame()
    {
        OnSelect_obj.SetActive(false);
        mPanel.depth = 1;
    }

    public void ShowSellSelect()
    {
        SellSelect_btn.SetActive(true);
        Check_Sprite.gameObject.SetActive(false);
        isSelectToSell = false;
        //판매체크
    }
    
    public void HideSellSelect()
    {
        isSelectToSell = false;
        SellSelect_btn.SetActive(false);
    }

    public void SetCheckSell()
    {
        // Items with equipStatus 1 or 2, and locked items, cannot be toggled; the call then
        // changes nothing.
        if (mEquipInfo.equipStatus != 1 && mEquipInfo.equipStatus != 2 && !mEquipInfo.isLocked )
        {
            isSelectToSell = !isSelectToSell;
            Check_Sprite.gameObject.SetActive(isSelectToSell);
            if (isSelectToSell)
            {
                mPanelEquipment.SellList.Add(mEquipInfo.uid);
                mPanelEquipment.SellCount++;
                // The same int cast is subtracted on untoggle, so toggling twice returns the total
                // to its earlier value.
                mPanelEquipment.SellTotalPrice += (int)mEquipInfo.price;
            }
            else
            {
                mPanelEquipment.SellList.Remove(mEquipInfo.uid);
                mPanelEquipment.SellCount--;
                mPanelEquipment.SellTotalPrice -= (int)mEquipInfo.price;
            }
            // Format 00 pads to at least two digits, e.g. 5 shows as 05.
            mPanelEquipment.SellPrice_Label.text = mPanelEquipment.SellTotalPrice.ToString("00");
            mPanelEquipment.SelectCount_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_sell_select", mPanelEquipment.SellCount);
        }
    }
    
    public void OnClickFunction(GameObject btn)
    {
        if(btn == Detail_Btn)
        {
            mpop.SetEquipData(mEquipInfo);
            GamePanelManager.Instance.PlayPopup(mpop);
        }
    }
}
