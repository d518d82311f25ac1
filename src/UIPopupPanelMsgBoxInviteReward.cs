/*
 * Shows the one reward graphic that matches the given gift type: diamond for Cash, gold for
 * GameMoney, character for Char, equipment for Equip. Any other type hides all four.
 */
using UnityEngine;
public class UIPopupPanelMsgBoxInviteReward : UIPopupPanel
{
    public GameObject rewardDiamond;
    public GameObject rewardGold;
    public GameObject rewardChar;
    public GameObject rewardEquip;

    public void Play(CommonDefine.GiftItemID type)
    {
        rewardDiamond.SetActive(type == CommonDefine.GiftItemID.Cash);
        rewardGold.SetActive(type == CommonDefine.GiftItemID.GameMoney);
        rewardChar.SetActive(type == CommonDefine.GiftItemID.Char);
        rewardEquip.SetActive(type == CommonDefine.GiftItemID.Equip);
    }
}
