/*
 * Shows a paged list of the player's game friends from which one can be picked as a gift
 * recipient. OnIn copies the friends from FriendManager and sorts them by name, clears old slots,
 * returns to page 0 and spawns one pooled slot per friend on that page. ChangePage moves one page
 * back or forward and rebuilds the slots for the new page. OpenGiftCashShop hands the chosen
 * friend's uid and FBID to the cash gift popup and opens it. The close button calls
 * CashShopManager.PlayShopCash(false), and Escape calls Out and then does the same.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

public class UIPopupPanelGiftFriend : UIPopupPanel
{
    /// <summary>
    /// Popup opened by OpenGiftCashShop for the chosen friend.
    /// </summary>
    public UIPopupPanelGiftCashShop uiPopupPanelGiftCashShop;               // 선물하기 팝업
    public UIScrollView panelGiftFiendlistDraggable;               // 친구목록 드래그
    public GameObject friendOriginalObject;                        // 친구 원본 원형
    public UIGrid uiGrid;                                           // UI 망

    public UILabel title_Label;                         // 맨 위 라벨
    public UILabel des_Label;                           // 바로 아래 라벨
    public UILabel select_Label;                        // 친구 선택 중 뜨는 라벨

    public GameObject btn_Close;

    /// <summary>
    /// Zero-based index of the page being shown.
    /// </summary>
    int m_iPage;

    /// <summary>
    /// Slots per page; also bounds the forward paging in ChangePage.
    /// </summary>
    int maxInviteCount = 30;   
         
    List<GameObject> m_listFriend = new List<GameObject>();
    /// <summary>
    /// Sorted copy of the friends; paging indexes into it.
    /// </summary>
    List<GameFriendInfo> m_listFriendInfo = new List<GameFriendInfo>();

    /// <summary>
    /// Uses string.Compare, which compares by the current culture and puts a null name before any
    /// other name.
    /// </summary>
    public static int SortByName(GameFriendInfo friendInfo1, GameFriendInfo friendInfo2)
    {
        return string.Compare(friendInfo1.Name, friendInfo2.Name);
    }

    void Awake()
    {
        // Registered in Awake, so it is added once for the object's lifetime and not again on
        // every OnIn.
        UIEventListener.Get(btn_Close).onClick += OnClickFunc;
    }

    protected override void OnIn(bool isFirstCall)
    {
        // 친구 초기화
        Init();

        GalleTec.Utilities.DebugLog("UIPopupPanelManager.nowPanel =" + UIPopupPanelManager.nowPanel);

        // 친구 전체 삭제 후
        AllDeleteFriend();

        // 친구 페이지 초기화
        m_iPage = 0;

        // 친구 생성
        MakeFriend();

        LanguageGet();
    }

    protected override void OnUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Acts only while this panel is the current popup, so Escape does not close it from
            // under another popup.
            if (UIPopupPanelManager.nowPanel == this)
            {
                Out();
				CashShopManager.Instance.PlayShopCash(false);
            }
        }
    }

    protected override void OnOut()
    {
        // 친구 전체삭제
        AllDeleteFriend();
    }

    private void LanguageGet()
    {
        title_Label.text = GalleTec.Localization.GetString("GiftFriend", "friend_title");
        des_Label.text = GalleTec.Localization.GetString("GiftFriend", "friend_des");
        select_Label.text = GalleTec.Localization.GetString("GiftFriend", "friend_select");
    }

    /// <summary>
    /// Looks the friend up again to get the FBID; an unknown uid opens nothing.
    /// </summary>
    public void OpenGiftCashShop(string uId)
    {
        GameFriendInfo friendInfo = FriendManager.Instance.GetGameFriend(uId);

        if (friendInfo != null)
        {
            uiPopupPanelGiftCashShop.Play(uId, friendInfo.FBID);
            UIPopupPanelManager.PlayPopup(uiPopupPanelGiftCashShop);
        }
    }

    /// <summary>
    /// isUp true goes to the previous page and stops at 0; forward moves only if friends remain
    /// past this page. With 65 friends and page 2, 3 * 30 = 90 is not below 65, so the page stays.
    /// </summary>
    public void ChangePage(bool isUp)
    {
        bool bChangePage = false;

        if (isUp == true)
        {
            if (m_iPage - 1 >= 0)
            {
                --m_iPage;
                bChangePage = true;
            }
        }
        else
        {
            if (((m_iPage + 1) * maxInviteCount) < m_listFriendInfo.Count)
            {
                ++m_iPage;
                bChangePage = true;
            }
        }

        if (bChangePage == true)
        {
            // All WWW loads in progress are stopped before the slots are replaced.
            WWWManager.Instance.StopAllLoadWWW();
            AllDeleteFriend();
            MakeFriend();
        }
    }

    void Init()
    {
        // 친구 목록 리스트 설정
        m_listFriendInfo.Clear();
        GameFriendInfo[] friends = FriendManager.Instance.GetGameFriendInfos();

        foreach (var temp in friends)
        {
            m_listFriendInfo.Add(temp);
        }

        // 친구 목록 리스트 정렬
        m_listFriendInfo.Sort(SortByName);
    }

    void MakeFriend()
    {
        int count = 0;

        foreach (var temp in m_listFriendInfo)
        {
            // Builds only list positions in [30 * page, 30 * (page + 1)); on page 1 that is
            // friends 30 to 59, and the loop breaks once the 60th is counted.
            if (maxInviteCount * m_iPage <= count
                && count < maxInviteCount * (m_iPage + 1))
            {
                MakeFriendSlot(temp);
            }

            ++count;

            if (count >= maxInviteCount * (m_iPage + 1))
            {
                break;
            }
        }

        // Resets the scroll view so the new page starts at its top.
        RePosition(true);
    }

    void AllDeleteFriend()
    {
        // 친구를 모두 삭제한 후
        foreach (var temp in m_listFriend)
        {
            PoolManager.Instance.Despawn("GiftFriendList", temp);
        }

        m_listFriend.Clear();
    }

    private void MakeFriendSlot(GameFriendInfo info)
    {
        GameObject friend = PoolManager.Instance.Spawn("GiftFriendList", friendOriginalObject);
        friend.transform.parent = uiGrid.transform;

        friend.transform.localPosition = friendOriginalObject.transform.localPosition;
        friend.transform.localScale = friendOriginalObject.transform.localScale;
        friend.transform.localRotation = friendOriginalObject.transform.localRotation;

        // Every slot gets the same name; slots are told apart by the data passed to Play.
        friend.name = "2_FriendSlot";
        friend.SetActive(true);
        GiftFriendOneSlot giftfriendScript = friend.GetComponent<GiftFriendOneSlot>();
        giftfriendScript.Play(info.UID, info.Name, info.ProfileURL);

        m_listFriend.Add(friend);
    }

    private void RePosition(bool isResetPosition)
    {
        uiGrid.Reposition();

        if (isResetPosition == true)
        {
            panelGiftFiendlistDraggable.ResetPosition();
        }
    }

    void OnClickFunc(GameObject go)
    {
        if (go == btn_Close)
        {
			CashShopManager.Instance.PlayShopCash(false);
        }
    }
}
