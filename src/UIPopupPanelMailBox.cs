/*
 * Runs the mailbox popup. Opening it fetches the gift list from the server, rebuilds
 * GiftItemManager from the reply and shows the common tab. Receiving one gift, or all of them with
 * id -1, sends a request. Its reply grants each returned item to the account, character, equipment
 * or consumable managers and then removes that mail from the list view and from GiftItemManager.
 * ChangeTab and ReMailCount keep the tab visuals, the count labels and the receive-all button in
 * step with GiftItemManager. A cash gift from a known friend offers a Facebook app request back to
 * that sender, using sender ids kept in fields between the popup and its callback.
 */
using System;
using System.Collections.Generic;
using GalleTec;
using UIDefine;
using UnityEngine;
using MiniJSON;

public class UIPopupPanelMailBox : UIPopupPanel
{
    /// <summary>
    /// The values also serve as indexes into spriteTaps in ChangeTab, so their order must match the
    /// order of the tab sprites.
    /// </summary>
    public enum MailType
    {
        Common,
        TreasureBox
    }

    public MailBoxCommon mailBoxCommon;
    public MailBoxTreasureBox mailBoxTreasureBox;
    public GameObject btnAllReceiveGift;
    public GameObject btnCommon;
    public GameObject btnTreasureBox;
    public GameObject CommonAlarm;
    public GameObject TreasureBoxAlarm;
    public UILabel labelCommonNum;
    public UILabel labelTreasureBoxNum;
    public UILabel labellimitGift;
    public AudioClip audioBuff;

    public UILabel normal_Label;
    public UILabel special_Label;
    public UILabel receive_Label;
    public UISprite button_Sprite;

    public UISprite[] spriteTaps;
    public UISprite normal_Sprite;
    public UISprite special_Sprite;
    
    /// <summary>
    /// Index 0 is the look of the selected tab and index 1 the look of the other; SetButtonState
    /// turns the label outline on only for index 0.
    /// </summary>
    public string[] tabSprites = new string[2] {"HOME_Paging_R","HOME_Paging_G" };

    /// <summary>
    /// Remembers the selected tab so that ReMailCount knows which count label to write.
    /// </summary>
    private MailType m_MailType;
    /// <summary>
    /// True once the gift list has loaded for this opening; OnOut clears it so the next opening
    /// fetches the list again.
    /// </summary>
    private bool m_isInit = false;
    private Vector3 m_PanelMovePos = new Vector3(10000, 0 ,0);
    private Vector3 m_PanelOriginPos = new Vector3(0, 0, 0);

    /// <summary>
    /// Sender of the latest gift-cash grant, set in ShowGiftCashMsg and read by FacebookRequest
    /// after the player confirms.
    /// </summary>
    private string m_giftSenderUId;
    private string m_giftSenderFBID;

    /////////////////////////////////////////////////////////////////////////////////
    
    private void Awake()
    {
        // All three buttons share one handler, which tells them apart by the GameObject that was
        // clicked.
        UIEventListener.Get(btnCommon).onClick += OnClickFunc;
        UIEventListener.Get(btnTreasureBox).onClick += OnClickFunc;
        UIEventListener.Get(btnAllReceiveGift).onClick += OnClickFunc;
    }

    private void Destroy()
    {
        UIEventListener.Get(btnCommon).onClick -= OnClickFunc;
        UIEventListener.Get(btnTreasureBox).onClick -= OnClickFunc;
        UIEventListener.Get(btnAllReceiveGift).onClick -= OnClickFunc;
    }

    /////////////////////////////////////////////////////////////////////////////////

    protected override void OnIn(bool isFirstCall)
    {
        // On a fresh opening the panel is hidden until the gift list arrives. The callback sets
        // m_isInit before calling In(), so any OnIn reached after that skips the fetch and only
        // refreshes the labels.
        if (!m_isInit)
        {
            SetActive(false);
            GiftBoxList();
        }

        LanguageCheck();
    }

    private void LanguageCheck()
    {
        normal_Label.text = Localization.GetString("Mail", "normal");
        special_Label.text = Localization.GetString("Mail", "special");
        receive_Label.text = Localization.GetString("Mail", "receive_all");
    }

    protected override void OnOut()
    {
        m_isInit = false;
    }

    /////////////////////////////////////////////////////////////////////////////////

    // Request :요청, Response : 응답
    
    // 우편함  요청
    public void GiftBoxList()
    {
        CSApi.Instance.GiftBoxList(GiftBoxListCallback);
    }
    
    // 우편함  응답
    public void GiftBoxListCallback(bool isSuccess, int errorCode, string responseData)
    {
        // A failed list request closes the popup instead of showing it, and the error code is not
        // used.
        if (!isSuccess)
        {
            Out();
            return;
        }

        if (!m_isInit)
        {
            m_isInit = true;
            In();
        }

        // The manager is emptied before parsing so the reply fully replaces the previous list; a
        // reply without the list key leaves the mailbox empty.
        GiftItemManager.Instance.Clear();

        var jsonDic = (Dictionary<string, object>) Json.Deserialize(responseData);
        if (jsonDic.ContainsKey("x07"))
        {
            var giftList = (List<object>) jsonDic["x07"];
            foreach (var itemData in giftList)
            {
                var giftItemDic = (Dictionary<string, object>) itemData;
                var giftItemId = Convert.ToInt32(giftItemDic["a53"]);
                var fromUid = Convert.ToString(giftItemDic["a54"]);
                var itemId = (CommonDefine.GiftItemID) Convert.ToInt32(giftItemDic["a56"]);
                var amount = Convert.ToInt32(giftItemDic["a57"]);
                var deleteType = (CommonDefine.GiftDeleteType) Convert.ToInt32(giftItemDic["a58"]);
                var expiresTime = (float) Convert.ToDouble(giftItemDic["a59"]);
                var content = string.Empty;

                // At this point content holds a localization key, not display text.
                if (giftItemDic.ContainsKey("a69"))
                {
                    content = Convert.ToString(giftItemDic["a69"]);
                }
                
                var contentParams = new string[0];
                // With a parameter list, the key is formatted with those parameters (two entries
                // fill two placeholders), and an empty list blanks the content. Without a list, a
                // non-empty key is localized as it is and an empty one stays empty.
                if (giftItemDic.ContainsKey("x33"))
                {
                    var contentParamsObj = (List<object>) giftItemDic["x33"];
                    contentParams = new string[contentParamsObj.Count];
                    for (int i = 0; i < contentParams.Length; ++i)
                    {
                        contentParams[i] = Convert.ToString(contentParamsObj[i]);
                    }

                    content = contentParams.Length > 0
                        ? Localization.GetString("Mail", content, contentParams)
                        : string.Empty;
                }
                else
                {
                    if (!string.IsNullOrEmpty(content))
                    {
                        content = Localization.GetString("Mail", content);
                    }
                }

                // -1 marks a mail that has no GiftBox entry, which keeps it distinct from the 0
                // passed to LoadInt as its default.
                var giftBox = -1;
                if (giftItemDic.ContainsKey("GiftBox"))
                {
                    giftBox = GalleTec.Utilities.LoadInt(giftItemDic["GiftBox"], 0);

                }

                // Kept apart from content: this text is passed on without going through
                // localization.
                var contentStr = string.Empty;
                if (giftItemDic.ContainsKey("content"))
                {
                    contentStr = GalleTec.Utilities.LoadString(giftItemDic["content"], string.Empty);
                }
                GiftItemManager.Instance.AddGiftItem(giftItemId, fromUid, (int)itemId, amount, deleteType, expiresTime, content, contentStr, giftBox);
            }
        }

        // Showing the common tab also refreshes the count labels and the receive-all button
        // through ReMailCount.
        ChangeTab(MailType.Common);
    }
    
    // 우편함 아이템 선물 요청
    public void ReceiveGift(int giftId)
    {
        // A giftId of -1 asks for every mail at once (see AllReceiveGift).
        CSApi.Instance.ReceiveGift(giftId, ReceiveGiftCallback);
    }
    
    // 우편함 아이템 선물 응답
    public void ReceiveGiftCallback(bool isSuccess, int errorCode, string responseData)
    {
        // On failure nothing is granted or removed, and the list stays as it was.
        if (!isSuccess)
        {
            return;
        }

        var jsonDic = (Dictionary<string, object>) Json.Deserialize(responseData);
        // The reply lists each granted gift, so a receive-all reply can hold many entries; each
        // one is applied and then removed in turn.
        if (jsonDic.ContainsKey("x11"))
        {
            var giftList = (List<object>) jsonDic["x11"];
            foreach (var itemData in giftList)
            {
                var giftItemDic = (Dictionary<string, object>) itemData;
                var giftItemId = Convert.ToInt32(giftItemDic["a53"]);
                var itemId = (CommonDefine.GiftItemID) Convert.ToInt32(giftItemDic["a56"]);
                var amount = Convert.ToInt32(giftItemDic["a57"]);

                // Characters and equipment carry their own game, id and level fields. All other
                // types go through SetGiftItem with just an amount.
                if (itemId == CommonDefine.GiftItemID.Char)
                {
                    var game = (CommonDefine.Game) Convert.ToInt32(giftItemDic["a39"]);
                    var charID = Convert.ToInt32(giftItemDic["a40"]);
                    var lev = Convert.ToInt32(giftItemDic["a05"]);

                    SetGiftChar(game, charID, lev);
                }
                else if (itemId == CommonDefine.GiftItemID.Equip)
                {
                    var game = (CommonDefine.Game) Convert.ToInt32(giftItemDic["a39"]);
                    var equipID = Convert.ToInt32(giftItemDic["a49"]);
                    var lev = Convert.ToInt32(giftItemDic["a05"]);
                    var durability = Convert.ToInt32(giftItemDic["a50"]);
                       
                    SetGiftEquip(game, equipID, lev, durability);
                }
                else
                {
                    SetGiftItem(itemId, giftItemId, amount);
                }

                // 메일 삭제
                mailBoxCommon.DeleteMail(giftItemId);
                // Removal comes after the grant because ShowGiftCashMsg, reached from SetGiftItem
                // for gift cash, looks up the sender in GiftItemManager by this id.
                GiftItemManager.Instance.DeleteGiftItem(giftItemId);
            }
        }
        
        // The sound and the count refresh run on every successful reply, even one without a gift
        // list.
        AudioManager.Instance.PlayAudioClip(audioBuff);
        ReMailCount();
    }
    
    // 우편함 아이템 설정
    private void SetGiftItem(CommonDefine.GiftItemID itemId, int giftId, int amount)
    {
        // Cash and GiftCash both add to the same cash balance; only GiftCash also shows a message
        // about its sender. Types without a case, Char and Equip among them, change nothing here.
        switch (itemId)
        {
            case CommonDefine.GiftItemID.Stamina:
                AccountManager.Instance.AddStamina(amount);
                break;
            
            case CommonDefine.GiftItemID.GameMoney:
                AccountManager.Instance.AddGameMoney(amount);
                break;
            
            case CommonDefine.GiftItemID.Cash:
                AccountManager.Instance.AddCash(amount);
                break;
                
            case CommonDefine.GiftItemID.IncrementTime:
                ConsumeItemManager.Instance.AddItemCount(ConsumeItemManager.ConsumeItemType.TimeUp, amount);
                break;
            
            case CommonDefine.GiftItemID.FeverSpeedUp:
                ConsumeItemManager.Instance.AddItemCount(ConsumeItemManager.ConsumeItemType.FeverGaugeUp, amount);
                break;
            
            case CommonDefine.GiftItemID.ItemBoxUp:
                ConsumeItemManager.Instance.AddItemCount(ConsumeItemManager.ConsumeItemType.ItemPercentUp, amount);
                break;
            
            case CommonDefine.GiftItemID.FeverStart:
                ConsumeItemManager.Instance.AddItemCount(ConsumeItemManager.ConsumeItemType.FeverGaugeStartUp, amount);
                break;
            
            case CommonDefine.GiftItemID.SpecializeSports:
                ConsumeItemManager.Instance.AddItemCount(ConsumeItemManager.ConsumeItemType.Sport, amount);
                break;
                
            case CommonDefine.GiftItemID.PreventLevDown:
                EquipmentManager.Instance.AddPreventLevDownCount(amount);
                break;
            
            case CommonDefine.GiftItemID.AssistLevUp:
                EquipmentManager.Instance.AddAssistLevUpCount(amount);
                break;
                
            case CommonDefine.GiftItemID.GiftPoint:
                AccountManager.Instance.AddGiftPoint(amount);
                break;

            case CommonDefine.GiftItemID.GiftCash:
                AccountManager.Instance.AddCash(amount);
                
                ShowGiftCashMsg(giftId, amount);
                break;
                
            case CommonDefine.GiftItemID.RankCurrency:
                AccountManager.Instance.AddRankCurrency(amount);
                break;
        }
    }
    
    private void SetGiftChar(CommonDefine.Game game, int charId, int lev)
    {
        // A character the player already owns is passed to LevelUp with lev; otherwise it is added
        // at level lev.
        var character = GameCharacterManager.Instance.GetCharacter(game, charId);
        if (character != null)
        {
            character.LevelUp(lev);
        }
        else
        {
            GameCharacterManager.Instance.AddCharacter(game, charId, lev);
        }
    }

    private void SetGiftEquip(CommonDefine.Game game, int equipId, int lev, int durability)
    {
        // Follows the same pattern as SetGiftChar; durability is used only when the equipment is
        // new to the player.
        var equipment = EquipmentManager.Instance.GetEquipment(game, equipId);
        if (equipment != null)
        {
            equipment.LevelUp(lev);
        }
        else
        {
            EquipmentManager.Instance.AddEquipment(game, equipId, lev, durability);        
        }      
    }

    private void ShowGiftCashMsg(int giftId, int amount)
    {
        // Reads the sender from GiftItemManager, so this must run before the gift is deleted
        // there.
        var fromUid = GiftItemManager.Instance.GetGiftFromUID(giftId);
        
        m_giftSenderUId = fromUid; 
        
        var friend = FriendManager.Instance.GetGameFriend(fromUid);
        
        // The Facebook id exists only for senders found among game friends. For anyone else it
        // stays null, and the popup shown then has no Facebook action.
        m_giftSenderFBID = friend != null ? friend.FBID : null;
        
        if (friend == null)
        {
            var strCash = Localization.GetString("Original", "CashShop_Cash", amount);
            var unknownMsg = Localization.GetString("Original", "MessageBox_Gift_GetGift_Unknown", strCash);

            MessageBoxManager.Instance.PlayOkPopup(unknownMsg);
        }
        else
        {
            var strCash = Localization.GetString("Original", "CashShop_Cash", amount);
            var sendGiftMsg = Localization.GetString("Original", "MessageBox_Gift_GetGift", friend.Name, strCash);

            // OK sends a Facebook app request back to the sender; cancel passes no action.
            MessageBoxManager.Instance.PlayOkCancelPopup(sendGiftMsg, FacebookRequest, null);
        }
    }

    private void FacebookRequest()
    {
        // Addresses the request to the single sender saved by ShowGiftCashMsg.
        FBAPI.AppRequest(new FBAPI.FBAppRequestContent()
        {
            to = new[] {m_giftSenderFBID},
            message = Localization.GetString("Share", "invite_fb_getgift"),
            title = Localization.GetString("Common", "game_name")

        }, OnFacebookRequest, null);

    }

    private void OnFacebookRequest(bool isSuccess, object userData)
    {
        // Even a reported success shows the error message unless at least one recipient id came
        // back.
        if (isSuccess)
        {
            var fbAppRequestInfo = FBAPI.GetFBAppRequestInfo();
            if (fbAppRequestInfo.toIDs != null && fbAppRequestInfo.toIDs.Length > 0)
            {
                MessageBoxManager.Instance.PlayOkPopup(Localization.GetString("Message", "invite_ok"));
            }
            else
            {
                MessageBoxManager.Instance.PlayOkPopup(Localization.GetString("Message", "common_error"));
            }
        }
        else
        {
            MessageBoxManager.Instance.PlayOkPopup(Localization.GetString("Message", "common_error"));
        }
    }
    /////////////////////////////////////////////////////////////////////////////////
    // 우편함

    public void ChangeTab(MailType tab)
    {
        // Starts the chosen tab's list, resets the other list, then marks the chosen tab button as
        // selected.
        switch (tab)
        {
            case MailType.Common:
                mailBoxCommon.Play();
                mailBoxTreasureBox.Reset();
                SetButtonState(0, 1);
                break;
            
            case MailType.TreasureBox:
                mailBoxTreasureBox.Play();
                mailBoxCommon.Reset();
                SetButtonState(1, 0);
                break;
        }

        // Gives the selected tab sprite the highest depth, equal to the array length, and every
        // other tab one less per step of distance, so nearer tabs draw above farther ones. Example
        // with two tabs and TreasureBox (1): i=0 sets spriteTaps[1] to 2, and i=1 sets
        // spriteTaps[0] to 1 and skips index 2 as out of range.
        var iMailType = (int) tab;
        var tabMaxCount = spriteTaps.Length;
        for (int i=0, count = tabMaxCount; i<count; ++i)
        {
           if(i==0)
           {
               spriteTaps[iMailType].depth = count;
           }
           else
           {
               if ((iMailType - i) >= 0)
               {
                   spriteTaps[iMailType - i].depth = count - i;
               }

               if ((iMailType + i) < tabMaxCount)
               {
                   spriteTaps[iMailType + i].depth = count - i;
               }
           }
        }
        // Stored before ReMailCount, which reads it to pick the label to update.
        m_MailType = tab;
        ReMailCount();
    }

    private void SetButtonState(int normal, int special)
    {
        // normal and special are indexes into tabSprites; ChangeTab passes 0 for the selected tab
        // and 1 for the other.
        normal_Sprite.spriteName = tabSprites[normal];
        special_Sprite.spriteName = tabSprites[special];
        
        // The outline follows the sprite: only a label whose button shows tabSprites[0] gets it.
        normal_Label.effectStyle = normal_Sprite.spriteName == tabSprites[0]
            ? UILabel.Effect.Outline
            : UILabel.Effect.None;
        
        special_Label.effectStyle = special_Sprite.spriteName == tabSprites[0]
            ? UILabel.Effect.Outline
            : UILabel.Effect.None;
    }
    
    private void AllReceiveGift()
    {
        // Does nothing when the mailbox is empty.
        if (GiftItemManager.Instance.Count() > 0)
        {
            ReceiveGift(-1);    // 모두 받기
        }
    }

    private void ReMailCount()
    {
        int commonCount = GiftItemManager.Instance.Count();
        int treasureBoxCount = 0;

        // Only the active tab's count label is written; the other label keeps its last text.
        if (m_MailType == MailType.Common)
        {
            labellimitGift.text = Localization.GetString("Original", "MailBox_limitGift", commonCount);
            labelCommonNum.text = commonCount.ToString(); // 일반 우편함 숫자
        }
        else
        {
            labellimitGift.text = Localization.GetString("Original", "MailBox_limitGift", treasureBoxCount);
            labelTreasureBoxNum.text = treasureBoxCount.ToString(); // 보물 상자 숫자
        }

        // On either tab, the receive-all button follows the common count. With no mail its
        // collider is switched off and its sprite greyed, so it cannot be clicked.
        if (commonCount > 0)
        {
            btnAllReceiveGift.GetComponent<BoxCollider>().enabled = true;
            button_Sprite.spriteName = "Character-store-g-BTN";
        }
        else
        {
            btnAllReceiveGift.GetComponent<BoxCollider>().enabled = false;
            button_Sprite.spriteName = "Character-store-gray-BTN";
        }
    }
    
    /////////////////////////////////////////////////////////////////////////////////
    // 우편함 버튼 클릭

    private void OnClickFunc(GameObject go)
    {
        if (go == btnCommon)
        {
            ChangeTab(MailType.Common);
        }
        else if (go == btnTreasureBox)
        {
            ChangeTab(MailType.TreasureBox);
        }
        else if (go == btnAllReceiveGift)
        {
            AllReceiveGift();
        }
    }
}
