/*
 * Builds the list of supporter slots inside a UIGrid from pooled copies of originalObject. Play
 * returns the existing slots to the pool and adds the special supporters for the game right away.
 * It then asks the server for recommended mercenaries and appends only the friend entries when the
 * reply arrives. A shared index places each new slot 130 units below the one before it, so friend
 * rows come after the special rows.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using GalleTec;
using UnityEngine;


public class SupporterSpecialList : MonoBehaviourObject
{
    public GameObject originalObject;
    public UIGrid uiGrid;
    public UIPopupPanelSupporterSelect uiPopupPanelSupporterSelect;
    public const string specialslot_name = "0";
    public const string friendslot_name = "1";
    

    /// <summary>
    /// Number of slots placed since the last Play or Reset; it sets each new slot's vertical
    /// position.
    /// </summary>
    int index;

    List<GameObject> m_listSlot = new List<GameObject>();
    CommonDefine.Game m_lastGame = CommonDefine.Game.None;
    
    public void Play(CommonDefine.Game game)
    {
        index = 0;
        
        // Each object is despawned before the list is cleared, so every slot goes back to the
        // pool.
        foreach (GameObject go in m_listSlot)
        {
            PoolManager.Instance.Despawn("Supporter_Special", go);
        }

        m_listSlot.Clear();

        MakeSpecialSlot(game);
        
        // The request is asynchronous, so friend rows appear later through
        // RecommendMercenaryCallback, after the special rows are already placed.
        CSApi.Instance.RecommendMercenary(game, RecommendMercenaryCallback);

        m_lastGame = game;
    }

    public void Reset()
    {
        foreach(GameObject go in m_listSlot)
        {
            PoolManager.Instance.Despawn("Supporter_Special", go);
        }

        index = 0;
        m_listSlot.Clear();
    }

    void MakeFriendSlot(string uid, string name, string profileUrl, string country, int charID, int charLevel, int equipID, int equipLevel)
    {
        GameObject obj = PoolManager.Instance.Spawn("Supporter_Special", originalObject);
        obj.name = friendslot_name;
        // For example, the third slot, with index 2, sits at y = -260.
        obj.transform.localPosition = new Vector3(0.0f, index * -130.0f, 0.0f);
        index++;
        
        SupporterSlot slot = obj.GetComponent<SupporterSlot>();
        // Passing false sets the slot up as OtherUser, so its cooldown comes from the per-game
        // value.
        slot.PlayFriendSlot(uid, name, profileUrl, country, charID, charLevel, equipID, equipLevel, false);
        slot.m_outPanel = uiPopupPanelSupporterSelect;
        Transform tTransform = uiGrid.transform;
        
        Utility.SetParentSaveChildLocalTranform(tTransform, obj.transform);

        obj.SetActive(true);

        m_listSlot.Add(obj);
    }

    void MakeSpecialSlot(CommonDefine.Game game)
    {
        SupporterManager.SpecialSupporter[] list = SupporterManager.Instance.GetSpecialSupporter(game);
        // With no special list for the game, no special rows are made and friend rows start at the
        // top.
        if (list == null)
        {
            return;
        }

        Transform tTransform = uiGrid.transform;

        foreach (SupporterManager.SpecialSupporter data in list)
        {
            GameObject obj = PoolManager.Instance.Spawn("Supporter_Special", originalObject);
            obj.name = specialslot_name;
            obj.transform.localPosition = new Vector3(0.0f, index * -130.0f, 0.0f);
            index++;
        
            SupporterSlot slot = obj.GetComponent<SupporterSlot>();
            slot.PlaySpecialSlot(data.charID, data.equipID, data.costType, data.cost);
            slot.m_outPanel = uiPopupPanelSupporterSelect;
            Utility.SetParentSaveChildLocalTranform(tTransform, obj.transform);

            obj.SetActive(true);

            m_listSlot.Add(obj);
        }
    }

    void RecommendMercenaryCallback(bool isSuccess, int errorCode, string responseData)
    {
        // A failed request, or a reply without the list key, leaves only the special rows in the
        // grid.
        if (!isSuccess)
        {
            return;
        }
        
        var dic = (Dictionary<string, object>)Json.Deserialize(responseData);

        if (!dic.ContainsKey("x10"))
        {
            return;
        }

        List<object> list = (List<object>)dic["x10"];
        foreach (object data in list)
        {
            var mercenaryData = (Dictionary<string, object>)data;

            string uid = Convert.ToString(mercenaryData["UID"]);
            string name = Convert.ToString(mercenaryData["a67"]);
            int charID = Convert.ToInt32(mercenaryData["a40"]);
            int charLevel = Convert.ToInt32(mercenaryData["b02"]);
            int equipID = Convert.ToInt32(mercenaryData["a49"]);
            int equipLevel = Convert.ToInt32(mercenaryData["b03"]);
            string profileUrl = Convert.ToString(mercenaryData["a96"]);
            string country = Convert.ToString(mercenaryData["a02"]);
            // Spaces are removed from the country code before it reaches the flag loader.
            country = country.Replace(" ", string.Empty);
            bool isFriend = Convert.ToBoolean(mercenaryData["v05"]);

            // Entries not flagged as friends are skipped, so they never get a slot.
            if (isFriend)
            {
                MakeFriendSlot(uid, name, profileUrl, country, charID, charLevel, equipID, equipLevel);
            }
        }
    }
}
