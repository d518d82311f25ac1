/*
 * Shows a popup that lists cash shop items which can be gifted to one friend, and runs the gift
 * purchase for the chosen item. Play stores the target friend's ids and must run before the panel
 * opens, because OnIn looks the friend up by that id to show the nickname. OnIn spawns a pooled
 * slot for each eligible cash item and subscribes to the in-app purchase completion event.
 * GiftItem asks for confirmation with the price, BuyGift starts the purchase, and
 * BuyGiftItemCallBack updates the account and offers to send an app request to the friend. OnOut
 * unsubscribes and returns the slots to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

/*
    캐쉬 상점 아이템 선물하기 팝업 화면 관리 스크립트
*/

public class UIPopupPanelGiftCashShop : UIPopupPanel
{
    /// <summary>
    /// Template for every slot; its local position, scale and rotation are copied onto each spawned
    /// clone.
    /// </summary>
    public GameObject cashOriginalObject;               // 원본 원형
    public UIGrid uiGrid;                               // UI 망
    public UILabel labelNickName;                       // 닉네임
    public UILabel title_Label;                         // 맨 위 라벨

    public AudioClip paidAudioClip;

    /// <summary>
    /// Set by GiftItem and read by BuyGift once the confirmation popup is accepted, so it carries
    /// the choice across that popup.
    /// </summary>
    int m_iBuyItemIndex = 0;
    /// <summary>
    /// Item count of the last purchase started, stored by BuyGift.
    /// </summary>
    int m_iGiftItemCnt = 0;

    /// <summary>
    /// Uid of the gift target, set by Play and used for every friend lookup in this panel.
    /// </summary>
    string m_friendUId;
    /// <summary>
    /// Id used as the only recipient of the app request sent after a successful gift.
    /// </summary>
    string m_friendFBID;

    /// <summary>
    /// Every spawned slot, kept so OnOut can give each one back to the pool.
    /// </summary>
    List<GameObject> m_listGift = new List<GameObject>();


    /// <summary>
    /// Walks every cash entry by index and builds a slot only when its hot deal type is None; with
    /// five entries where index 2 is a hot deal, slots 0, 1, 3 and 4 are built.
    /// </summary>
    void MakeInfo()
    {
        // Cash 중 HotDeal이 None인 것만 생성
        for (int i = 0; i < CashShopInfoManager.Instance.GetShopInfoCnt(CommonDefine.CashShopType.Cash); i++)
        {
            if (CashShopInfoManager.Instance.GetHotDealType(CommonDefine.CashShopType.Cash, i) == CommonDefine.HotDealType.None)
            {
                MakeInfo(i);
            }
        }
    }

    void MakeInfo(int index)
    {
        // Spawned under the "CashGift" pool key, the same key OnOut despawns with.
        GameObject createObj = PoolManager.Instance.Spawn("CashGift", cashOriginalObject);
        createObj.transform.parent = uiGrid.transform;
        // The slot's name is its shop index as text, e.g. "3".
        createObj.name = index.ToString();
        createObj.transform.localPosition = cashOriginalObject.transform.localPosition;
        createObj.transform.localScale = cashOriginalObject.transform.localScale;
        createObj.transform.localRotation = cashOriginalObject.transform.localRotation;
        createObj.SetActive(true);

        GiftCashShopItemSlot script = createObj.GetComponent<GiftCashShopItemSlot>();
        script.Play(index);

        m_listGift.Add(createObj);
    }

    /// <summary>
    /// Slots are built before uiGrid.Reposition so the grid lays out the new children.
    /// </summary>
    protected override void OnIn(bool isFirstCall)
    {
        MakeInfo();
        uiGrid.Reposition();

        GameFriendInfo friendInfo = FriendManager.Instance.GetGameFriend(m_friendUId);
        labelNickName.text = GalleTec.Localization.GetString("Original", "Gift_FriendNickName", friendInfo.Name);

        // Paired with the removal in OnOut, so purchase results reach this panel only while it is
        // open.
        InAppManager.PurchaseCompleteEvent += BuyGiftItemCallBack;

		LanguageCheck();
    }
 
	// 언어별 텍스트 체크
	private void LanguageCheck()
	{
		title_Label.text = GalleTec.Localization.GetString("Shop", "gift_des_2");
	}

    /// <summary>
    /// Runs when InAppManager raises PurchaseCompleteEvent; it first stops the loading indicator
    /// that BuyGift started.
    /// </summary>
    private void BuyGiftItemCallBack(bool isSuccess, int errorCode, string responseData)
    {
        NetworkLoading.Stop();

        if (isSuccess == true)
        {
			// The response is a JSON object; the new cash total and the newbie discount count are
			// read from it and written to AccountManager.
			Dictionary<string, object> dictData = (Dictionary<string, object>)Json.Deserialize(responseData);
			int cash = Convert.ToInt32(dictData["a75"]);
			int newbie_discount_count = Convert.ToInt32(dictData["b81"]);
			AccountManager.Instance.SetCash(cash);
			AccountManager.Instance.SetBuyCashCount(newbie_discount_count);

            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_CashShop_CashSuccess"));

            // 구매 사운드
            AudioManager.Instance.PlayAudioClip(paidAudioClip);

            GameFriendInfo friendInfo = FriendManager.Instance.GetGameFriend(m_friendUId);

            // The follow-up offer appears only if the friend is still found; pressing OK calls
            // FacebookRequest.
            if (friendInfo != null)
            {
                // 상점 아이템 이름 및 갯수
                string itemInfoName = GalleTec.Localization.GetString("Original", "CashShop_Cash", m_iGiftItemCnt);

                // {nickname}님께 {itemInfoName} 선물하였습니다.\n페이스북으로도 자동초대를 할까요?
                string strMessage = GalleTec.Localization.GetString("Original", "MessageBox_Gift_FriendGift", friendInfo.Name);
                MessageBoxManager.Instance.PlayOkCancelPopup(strMessage, FacebookRequest);
            }
        }
        else
        {
            // On failure only the fail message is shown and no account values change.
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_CashShop_CashFail"));
        }
    }

    protected override void OnOut()
    {
        InAppManager.PurchaseCompleteEvent -= BuyGiftItemCallBack;

        foreach (var temp in m_listGift)
        {
            PoolManager.Instance.Despawn("CashGift", temp);
        }

        m_listGift.Clear();
    }

    public void Play(string toUId, string toFBID)
    {
        m_friendUId = toUId;
        m_friendFBID = toFBID;
    }

    /// <summary>
    /// Reads price and item count for the chosen index and asks the player to confirm; BuyGift runs
    /// only if OK is pressed.
    /// </summary>
    public void GiftItem(int itemIndex)
    {
        m_iBuyItemIndex = itemIndex;
        CommonDefine.CashShopPriceType priceType = CashShopInfoManager.Instance.GetCashShopPriceType();
        float priceCash = CashShopInfoManager.Instance.GetShopCashPrice(CommonDefine.CashShopType.Cash, itemIndex);
        int itemCnt = CashShopInfoManager.Instance.GetShopItemCnt(CommonDefine.CashShopType.Cash, itemIndex);

        string itemInfoName = GalleTec.Localization.GetString("Original", "CashShop_Cash", itemCnt);

        // 캐쉬는 달러표시로 바꿔줌

        string strPrice = "$";
        // Formatted with "N2", which uses the current culture: 4.99 becomes "$ 4.99" and 10
        // becomes "$ 10.00".
        strPrice += " " + priceCash.ToString("N2");

        GameFriendInfo friendInfo = FriendManager.Instance.GetGameFriend(m_friendUId);
        string strMessage = GalleTec.Localization.GetString("Original", "MessageBox_Gift_Cash", friendInfo.Name, itemInfoName, strPrice);

        // 친구에게 선물하기 전 체크
        // {nickname}님에게 {itemInfoName}{stickerInfo}을(를) 선물하시겠습니까? {price}
        MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None, strMessage, BuyGift);
    }

    /// <summary>
    /// Reads price and product id again for the stored index, so the purchase matches the item
    /// shown in the confirmation.
    /// </summary>
    void BuyGift()
    {
        float priceCash = CashShopInfoManager.Instance.GetShopCashPrice(CommonDefine.CashShopType.Cash, m_iBuyItemIndex);
        string product_id = CashShopInfoManager.Instance.GetShopProductId(CommonDefine.CashShopType.Cash, m_iBuyItemIndex);
        int itemCnt = CashShopInfoManager.Instance.GetShopItemCnt(CommonDefine.CashShopType.Cash, m_iBuyItemIndex);
        m_iGiftItemCnt = itemCnt;

        // Gift purchase type with the friend's uid; the result comes back through
        // BuyGiftItemCallBack.
        InAppManager.Instance.ConsumPurchase(product_id, priceCash, CommonDefine.PurchaseType.Gift, m_friendUId);
        // The loading indicator stays up without a timeout until the callback stops it.
        NetworkLoading.PlayIgnoreTimeout();
    }

    void FacebookRequest()
    {
        // The request is addressed only to the stored friend id, with localized message and title.
        GalleTec.FBAPI.AppRequest(new GalleTec.FBAPI.FBAppRequestContent() { to = new string[] { m_friendFBID }, message = GalleTec.Localization.GetString("Share", "invite_fb_shop"), title =GalleTec.Localization.GetString("Common", "game_name")}, OnFacebookRequest);
    }

    /// <summary>
    /// Success with at least one recipient id shows the invite message; a failed request or an
    /// empty recipient list shows the common error.
    /// </summary>
    void OnFacebookRequest(bool isSuccess, object userData)
    {
        if (isSuccess == true)
        {
            GalleTec.FBAPI.FBAppRequestInfo requestInfo = GalleTec.FBAPI.GetFBAppRequestInfo();

            if (requestInfo.toIDs != null && requestInfo.toIDs.Length > 0)
            {
                MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Message", "invite_ok"));
            }
            else
            {
                MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Message", "common_error"));
            }
        }
        else
        {
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Message", "common_error"));
        }
    }
}
