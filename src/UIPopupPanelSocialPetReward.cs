/*
 * Lets the player pick one gift box in exchange for gift points. On first entry the panel hides
 * itself and requests the box list. The callback shows the panel again and spawns pooled boxes
 * into a grid, keyed by the server's box index. Clicking a box sends that index; the selection
 * callback applies the reward, updates the gift point, opens the result popup and closes this
 * panel. OnOut unhooks and despawns the boxes and resets the flags, so the next opening loads a
 * fresh list.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System;

public class UIPopupPanelSocialPetReward : UIPopupPanel
{
    public UIPopupPanelSocialPetRewardResult uiPopupPanelPetRewardResult;

    public UIPopupPanel uiPopupPanelSocialPetInfo;

    bool m_isAwake = false;
    bool m_isInit = false;
    /// <summary>
    /// Set false only just before the panel closes after a successful pick; it is true in every
    /// other case.
    /// </summary>
    bool isBack = true;

    public UILabel title_Label;  
    public UILabel des_Label;
  
    public GameObject gift_Obj;
    public UIGrid uiGrid;

    /// <summary>
    /// Keyed by the server's box index, which is sent back when a box is chosen.
    /// </summary>
    Dictionary<int, GameObject> m_giftList = new Dictionary<int, GameObject>();

    protected override void OnIn(bool isFirstCall)
    {
        // The tutorial collider stays off while this popup is open; OnOut turns it back on.
        TutorialManagerCles.Instance().SetClesCollider(false);

        // The list callback sets m_isInit before calling In(), so a re-entry through OnIn skips
        // this branch and does not send a second request.
        if (m_isInit == false)
        {
            SetActive(false);

            GiftPointBoxList();
        }

        LanguageCheck();
    }

    void LanguageCheck()
    {
        title_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "gift_box_title");
        des_Label.text = GalleTec.Localization.GetString("SocialPetInfo", "gift_box_des");
    }

    protected override void OnOut()
    {
        // Clearing the flag makes the next opening hide the panel and request the list again.
        m_isInit = false;

        TutorialManagerCles.Instance().SetClesCollider(true);
        foreach (int key in m_giftList.Keys)
        {
            // Removing the handler before despawning keeps a reused pooled object from carrying a
            // duplicate click handler.
            UIEventListener.Get(m_giftList[key]).onClick -= OnClickFunc;
            PoolManager.Instance.Despawn("GiftBox", m_giftList[key]);
        }
        // Emptied because Dictionary.Add in MakeGiftBox throws if an index is added again.
        m_giftList.Clear();

        isBack = true;
    }

    void OnClickFunc(GameObject go)
    {
        // Maps the clicked object back to its server index.
        foreach (int key in m_giftList.Keys)
        {
            if (go == m_giftList[key])
            {
                SelectGiftPointBox(key);
            }            
        }
    }
    
    void MakeGiftBox(int order, int index, CommonDefine.SocialPetRewardType type, int amount, int itemID, int charID)
    {
        // Clones the gift_Obj template from the pool and copies its parent and local transform, so
        // uiGrid.Reposition can lay the boxes out.
        GameObject giftBox = PoolManager.Instance.Spawn("GiftBox", gift_Obj);
        giftBox.transform.parent = gift_Obj.transform.parent;
        giftBox.transform.localPosition = gift_Obj.transform.localPosition;
        giftBox.transform.localScale = gift_Obj.transform.localScale;
        giftBox.transform.localRotation = gift_Obj.transform.localRotation;
        giftBox.SetActive(true);

        RewardItemSlot rewardSlot = giftBox.GetComponent<RewardItemSlot>();
        rewardSlot.Play(order, index, type, amount, itemID, charID);
        // Two boxes with the same server index in one list would make Add throw.
        m_giftList.Add(index, giftBox);
        UIEventListener.Get(giftBox).onClick += OnClickFunc;
    }

    public void GiftPointBoxList()
    {
        CSApi.Instance.GiftPointBoxList(GiftPointBoxListCallback);
    }

    void GiftPointBoxListCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            // A failed request closes the panel while it is still hidden.
            isBack = true;
            Out();
            return;
        }

        if (m_isInit == false)
        {
            m_isInit = true;

            In();
        }

        var responseDictionary = Json.Deserialize(responseData) as Dictionary<string, object>;

        // Without x17 no boxes are created and the grid is not repositioned.
        if (responseDictionary.ContainsKey("x17"))
        {
            int count = 0;
            List<object> giftBoxList = (List<object>)responseDictionary["x17"];
            foreach (object obj in giftBoxList)
            {
                // 8개를 넘으면 멈춤.
                if (count > 8)
                {
                    break;
                }

                Dictionary<string, object> item = (Dictionary<string, object>)obj;

                CommonDefine.SocialPetRewardType type = (CommonDefine.SocialPetRewardType)Convert.ToInt32(item["b31"]);
                int index = Convert.ToInt32(item["b34"]);

                // 보상 타입별로.
                int itemId = -1;
                int amount = -1;
                int charId = -1;
                if (type == CommonDefine.SocialPetRewardType.ConsumeItem)
                {
                    // 소모성 아이.
                    itemId = Convert.ToInt32(item["a56"]);
                    amount = Convert.ToInt32(item["a57"]);
                }
                else if (type == CommonDefine.SocialPetRewardType.GameMoney)
                {
                    // 게임머니 추가
                    amount = Convert.ToInt32(item["a57"]);
                }
                else if (type == CommonDefine.SocialPetRewardType.Cash)
                {
                    // 캐시 추가
                    amount = Convert.ToInt32(item["a57"]);
                }
                else if (type == CommonDefine.SocialPetRewardType.Char)
                {
                    // 캐릭터 획득
                    charId = Convert.ToInt32(item["a40"]);
                }
                else if (type == CommonDefine.SocialPetRewardType.Stamina)
                {
                    // 스테미너 추가
                    amount = Convert.ToInt32(item["a57"]);
                }

                MakeGiftBox(count, index, type, amount, itemId, charId);
                count++;
            }

            // Arranges the newly spawned boxes under the grid.
            uiGrid.Reposition();
        }
    }

    public void SelectGiftPointBox(int index)
    {
        // The box's server index is sent, and the server's reply names the reward.
        CSApi.Instance.SelectGiftPointBox(index, SelectGiftPointBoxCallback);
    }

    void SelectGiftPointBoxCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
            return;
        }

        var responseDictionary = Json.Deserialize(responseData) as Dictionary<string, object>;

        // Gift point after the pick; it is stored only after the reward branch has run.
        int giftPoint = Convert.ToInt32(responseDictionary["a76"]);

        CommonDefine.SocialPetRewardType type = (CommonDefine.SocialPetRewardType)Convert.ToInt32(responseDictionary["b31"]);
        // For counted rewards, b14 is the amount before and b13 the amount after; the after value
        // is stored and both are shown in the result.
        if (type == CommonDefine.SocialPetRewardType.ConsumeItem)
        {
            int itemId = Convert.ToInt32(responseDictionary["a56"]);
            int beforeAmount = Convert.ToInt32(responseDictionary["b14"]);
            int afterAmount = Convert.ToInt32(responseDictionary["b13"]);

            // 소비 아이템
            ConsumeItemManager.ConsumeItemType consumeItemType = ConsumeItemManager.Instance.GetItemIdByStoreItemId((CommonDefine.StoreConsumeItemID)itemId);
            // Sets the absolute count, whereas the level-up reward in the info panel adds to it.
            ConsumeItemManager.Instance.SetItemCount(consumeItemType, afterAmount);

            uiPopupPanelPetRewardResult.InitPopup(UIPopupPanelSocialPetRewardResult.RewardResultType.ConsumeItem, (int)consumeItemType, beforeAmount, afterAmount, CommonDefine.Game.None, -1, -1);
        }
        else if (type == CommonDefine.SocialPetRewardType.GameMoney)
        {
            int beforeAmount = Convert.ToInt32(responseDictionary["b14"]);
            int afterAmount = Convert.ToInt32(responseDictionary["b13"]);

            AccountManager.Instance.SetGameMoney(afterAmount, false);

            uiPopupPanelPetRewardResult.InitPopup(UIPopupPanelSocialPetRewardResult.RewardResultType.Gold, -1, beforeAmount, afterAmount, CommonDefine.Game.None, -1, -1);
        }
        else if (type == CommonDefine.SocialPetRewardType.Cash)
        {
            int beforeAmount = Convert.ToInt32(responseDictionary["b14"]);
            int afterAmount = Convert.ToInt32(responseDictionary["b13"]);

            GalleTec.API.EventLog("STORE_COIN", "3", beforeAmount.ToString()); 

            AccountManager.Instance.SetCash(afterAmount);

            uiPopupPanelPetRewardResult.InitPopup(UIPopupPanelSocialPetRewardResult.RewardResultType.Cash, -1, beforeAmount, afterAmount, CommonDefine.Game.None, -1, -1);
        }
        else if (type == CommonDefine.SocialPetRewardType.Char)
        {
            CommonDefine.Game game = (CommonDefine.Game)Convert.ToInt32(responseDictionary["a39"]);
            int charID = Convert.ToInt32(responseDictionary["a40"]);
            int charLevel = Convert.ToInt32(responseDictionary["a05"]);

            GameCharacter gameCharacter = GameCharacterManager.Instance.GetCharacter(game, charID);
            // A character the player already owns is raised to the given level and shown as a
            // level-up; otherwise it is added and shown as new.
            if (gameCharacter != null)
            {
                // 레벨업시켜준다.
                gameCharacter.LevelUp(charLevel);
                uiPopupPanelPetRewardResult.InitPopup(UIPopupPanelSocialPetRewardResult.RewardResultType.CharacterLevUp, -1, -1, -1, game, charID, charLevel);
            }
            else // 캐릭터 추가
            {
                GameCharacterManager.Instance.AddCharacter(game, charID, charLevel);
                uiPopupPanelPetRewardResult.InitPopup(UIPopupPanelSocialPetRewardResult.RewardResultType.Character, -1, -1, -1, game, charID, charLevel);
            }
        }
        else if (type == CommonDefine.SocialPetRewardType.Stamina)
        {
            int beforeAmount = Convert.ToInt32(responseDictionary["b14"]);
            int afterAmount = Convert.ToInt32(responseDictionary["b13"]);

            AccountManager.Instance.SetStamina(afterAmount);

            uiPopupPanelPetRewardResult.InitPopup(UIPopupPanelSocialPetRewardResult.RewardResultType.Stamina, -1, beforeAmount, afterAmount, CommonDefine.Game.None, -1, -1);
        }

        AccountManager.Instance.SetGiftPoint(giftPoint);
        UIPopupPanelManager.PlayPopup(uiPopupPanelPetRewardResult);

        // The result popup is opened first, and then this panel closes with isBack false.
        isBack = false;
        Out();
    }
}
