/*
 * Builds a list of pooled friend slots under a grid for choosing a supporter in a given game. Each
 * Play returns the old slots to the "SupporterFriend" pool, then spawns one slot for each friend
 * the friend manager returns. Each slot is filled with that friend's character and equipment for
 * the game and placed under the grid. Reset only returns the slots to the pool, without building
 * new ones.
 */
using System.Collections.Generic;
using UnityEngine;
using GalleTec;

public class SupporterFriendList : MonoBehaviour
{
    public GameObject originalObject;
    public UIGrid uiGrid;
    
    public UIPopupPanelSupporterSelect uiPopupPanelSupporterSelect;

    List<GameObject> m_listSlot = new List<GameObject>();

    CommonDefine.Game m_lastGame = CommonDefine.Game.None;

    public void Play(CommonDefine.Game game)
    {
        MakeFriendSlot(game);

        m_lastGame = game;
    }

    public void Reset()
    {
        foreach (GameObject obj in m_listSlot)
        {
            // Same clean-up as at the start of MakeFriendSlot, with no rebuild afterwards.
            PoolManager.Instance.Despawn("SupporterFriend", obj);
        }
        m_listSlot.Clear();
    }

    void MakeFriendSlot(CommonDefine.Game game)
    {
        foreach (GameObject obj in m_listSlot)
        {
            PoolManager.Instance.Despawn("SupporterFriend", obj);
        }
        m_listSlot.Clear();

        // 15 is passed to the friend manager; a null result returns with the list left empty.
        GameFriendInfo[] friendInfos = FriendManager.Instance.GetFriendInfosFromTopLastPlayTime(15);

        if (friendInfos == null)
           return;
        
        int count = 0;

        foreach (GameFriendInfo info in friendInfos)
        {
            GameObject slot = PoolManager.Instance.Spawn("SupporterFriend", originalObject);
            SupporterSlot slotInfo = slot.GetComponent<SupporterSlot>();

            // Slots step 130 units down: the third slot (count 2) sits at y = -260.
            slot.transform.localPosition = new Vector3(0.0f, count * -130.0f, 0.0f);
            count++;

            GameFriendInfo.SportInfo sportInfo = info.GetSportInfo(game);

            //아웃 패널 참조
            slotInfo.m_outPanel = uiPopupPanelSupporterSelect;

            slotInfo.PlayFriendSlot(info.UID,
                                 info.Name,
                                 info.ProfileURL,
                                 info.Country,
                                 sportInfo.characterID,
                                 sportInfo.characterLevel,
                                 sportInfo.equipID,
                                 sportInfo.equipLevel,
                                 true);


            Transform			tr = uiGrid.transform;
            Utility.SetParentSaveChildLocalTranform(tr, slot.transform);

            slot.SetActive(true);
            // Tracked so the next Play or Reset can despawn it.
            m_listSlot.Add(slot);
        }
    }
}
