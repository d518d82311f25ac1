/*
 * Builds the friend competition list. In clears old rows and requests the challenge list from the
 * server. The reply handler rebuilds ChallengeManager's send and receive records, indexes the
 * merged challenge list by player UID, and spawns one pooled CompetitionOneSlot row per game
 * friend. A friend with an indexed challenge gets that record in SetInfo, and the others get null
 * and show the send button. Reset despawns the rows and clears the index on entry, on exit and on
 * the return button; the row list is static, so every instance of the panel shares it.
 */
using UnityEngine;
using System.Collections.Generic;
using GalleTec;
using GalleTec.Web;
using MiniJSON;
using System;

public class LeftPanel_CompetitionList : GamePanel 
{
    public GameObject Retuen_btn;
    public UIGrid compList_Grid;
    public GameObject compListSlot_obj;
    public GameObject message_obj;

    public UISprite title_Sprite;

    public static List<DateTime> timeLimit_List = new List<DateTime>();

    public static List<GameObject> m_slotObjects = new List<GameObject>();

    private ChallengeBaseInfo[] challengelist;
    private Dictionary<string, ChallengeBaseInfo> challengeList = new Dictionary<string, ChallengeBaseInfo>();

    private void Start()
    {
        UIEventListener.Get(Retuen_btn).onClick += OnRetuenFunction;        
    }

    private void Update()
    {
    }

    public override void In(UnityEngine.Events.UnityAction action = null)
    {
        // Reset runs before the request, so rows from an earlier visit are gone even if the new
        // request fails.
        Reset();

        title_Sprite.spriteName = "Home_friend_word_" + GalleTec.Localization.GetLanguage();
        title_Sprite.MakePixelPerfect();

        MakeCompetitionSlots();
        base.In(action);
    }

    protected override void OnOut()
    {   
        Reset();
    }

    private void MakeCompetitionSlots()
    {
        CSApi.Instance.ChallengeList(GetChallengeList);
    }

    /// <summary>
    /// On failure the list stays as empty as Reset left it. On success both ChallengeManager stores
    /// are emptied first, so records from an earlier visit are not added a second time.
    /// </summary>
    public void GetChallengeList(bool isSuccess, int errorCode, string responseData)
    {        
        if(!isSuccess)
            return;
        
        ChallengeManager.Instance.AllRemoveSendChallengeInfo();
        ChallengeManager.Instance.AllRemoveReceiveChallengeInfo();

        Dictionary<string, object> packet = (Dictionary<string, object>)Json.Deserialize(responseData);

        // Each section is optional, and a reply without one leaves that store empty.
        if (packet.ContainsKey("x21"))
        {
            // Every record must carry each key read below, because the dictionary indexer throws
            // on a missing key and stops the rest of the list.
            List<object> jsonScoreData = (List<object>)packet["x21"];

            foreach (object slot in jsonScoreData)
            {
                Dictionary<string, object> recordData = (Dictionary<string, object>)slot;

                int ChallengeIndex = System.Convert.ToInt32(recordData["b65"]);
                string TargetUID = System.Convert.ToString(recordData["b53"]);
                CommonDefine.ChallengeState state = (CommonDefine.ChallengeState)System.Convert.ToInt32(recordData["b54"]);
                CommonDefine.Game game = (CommonDefine.Game)System.Convert.ToInt32(recordData["a39"]);
                int MyScore = System.Convert.ToInt32(recordData["b55"]);
                int TargetScore = System.Convert.ToInt32(recordData["b56"]);
                int RemainDeleteTime = System.Convert.ToInt32(recordData["a59"]);

                ChallengeManager.Instance.AddSendChallengeInfo(ChallengeIndex, TargetUID, state, game, MyScore, TargetScore, RemainDeleteTime);
            }
        }

        if (packet.ContainsKey("x22"))
        {
            List<object> jsonScoreData = (List<object>)packet["x22"];

            foreach (object slot in jsonScoreData)
            {
                Dictionary<string, object> recordData = (Dictionary<string, object>)slot;

                int ChallengeIndex = System.Convert.ToInt32(recordData["b65"]);
                // Received records name the sender instead of the target. The add call takes the
                // target score before my score, the reverse of the send call, and also takes a gem
                // count.
                string SourceUID = System.Convert.ToString(recordData["a54"]);
                CommonDefine.Game game = (CommonDefine.Game)System.Convert.ToInt32(recordData["a39"]);
                int TargetScore = System.Convert.ToInt32(recordData["b58"]);
                int MyScore = System.Convert.ToInt32(recordData["b59"]);
                int Gem = System.Convert.ToInt32(recordData["b60"]);
                int RemainDeleteTime = System.Convert.ToInt32(recordData["a59"]);

                ChallengeManager.Instance.AddReceiveChallengeInfo(ChallengeIndex, SourceUID, game, TargetScore, MyScore, Gem, RemainDeleteTime);
            }
        }

        challengelist = ChallengeManager.Instance.GetChallengelist();
        
        foreach (ChallengeBaseInfo slot in challengelist)
        {
            // A friend in several challenges keeps only the first one in GetChallengelist order,
            // because later entries with the same UID are skipped.
            if (!challengeList.ContainsKey(slot.PlayerUID))
                challengeList.Add(slot.PlayerUID, slot);
        }

        // The counter follows the GetGameFriendInfos order and becomes the zero-padded object
        // name; e.g. the eighth friend is named 00007.
        int rankCnt = 0;
        
        foreach (GameFriendInfo info in FriendManager.Instance.GetGameFriendInfos())
        {
            MakeCompetitionSlot(rankCnt++, info);
        }
        // The grid is laid out once, after all rows exist.
        compList_Grid.Reposition();
    }

    
    private void MakeCompetitionSlot(int rank, GameFriendInfo info)
    {
        ChallengeBaseInfo ci = new ChallengeBaseInfo();

        GameObject newCompSlot = PoolManager.Instance.Spawn("CompetitionList" , compListSlot_obj);
        
        newCompSlot.transform.parent = compList_Grid.transform;
        // After parenting, the row copies the template's local transform, so it sits under the
        // grid the way the template does.
        newCompSlot.transform.localPosition = compListSlot_obj.transform.localPosition;
        newCompSlot.transform.localScale = compListSlot_obj.transform.localScale;
        newCompSlot.transform.localRotation = compListSlot_obj.transform.localRotation;
        newCompSlot.name = string.Format("{0:00000}", rank);
        newCompSlot.SetActive(true);

        CompetitionOneSlot js = newCompSlot.GetComponent<CompetitionOneSlot>();

        if (challengeList.ContainsKey(info.UID))
            js.SetInfo(info, challengeList[info.UID]);
        else
            js.SetInfo(info, null);

        m_slotObjects.Add(newCompSlot);
    }
    
    private void OnRetuenFunction(GameObject btn)
    {
        Reset();
        MainLobby.Instance.ShowHome();
    }

    /// <summary>
    /// The pool key must match the one used in MakeCompetitionSlot, or the rows are not returned to
    /// the same pool.
    /// </summary>
    private void Reset()
    {
        foreach (var item in m_slotObjects)
            PoolManager.Instance.Despawn("CompetitionList", item);
        
        m_slotObjects.Clear();  
        
        challengeList.Clear();
    }
}
