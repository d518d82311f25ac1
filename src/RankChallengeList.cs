/*
 * Drives the challenge screen with two tabs, a friend ranking and an admin list of missions and
 * challenges. Play opens the friend tab and builds its slots once; Stop hides both lists and
 * despawns the friend slots so the next Play rebuilds them. The admin button first requests the
 * challenge list from the server, and only its successful callback refills ChallengeManager and
 * switches to the admin tab. CheckSendChallenge asks the server for one sent challenge's result
 * and updates the admin list, gold and result pop-up, and the alarm badge is refreshed after each
 * of these.
 */
using UnityEngine;

using System.Collections.Generic;

using static CommonDefine;

public class RankChallengeList : MonoBehaviourObject
{
  // 도전 하기 Popup
  public UIPopupPanelChallengeMainMenuResult uiPopupPanelChallengeMainMenuResult;
  
  public GameObject   btnFriendlist           = null;
  public GameObject   btnChallengeAdminlist   = null;
  
  public GameObject   cahllengeAlarmObject    = null;
  public UILabel      labelChallengeNum       = null;
  
  public RankChallengeFriendList  rankChallengeFriendList = null;
  public RankChallengeAdminList   rankChallengeAdminList  = null;

  /// <summary>
  /// None is not handled separately by ChangeTap; any value other than Friend opens the admin tab.
  /// </summary>
  public enum ChallengeTap
  {
    None = -1,
    Friend,
    Admin,
  }  

  /// <summary>
  /// Static, so one list is shared by every instance; RankChallengeFriendList adds each friend slot
  /// it spawns and ClearRankSlots despawns them.
  /// </summary>
  public static List<GameObject> m_slotObjects = new List<GameObject>();
  /// <summary>
  /// True once the friend slots exist; reset by ClearRankSlots so a later Play builds them again.
  /// </summary>
  private bool m_isMade = false;

  // ------------------------------------------------------------
  void Awake()
  {
    UIEventListener.Get(btnFriendlist).onClick        += OnClickFunc;
    UIEventListener.Get(btnChallengeAdminlist).onClick += OnClickFunc;

  }

  // ------------------------------------------------------------
  public void Play()
  {
    SetActive(true);
    
    ChangeTap(ChallengeTap.Friend);
    
    if (m_isMade == false)
    {
      rankChallengeFriendList.MakeChallengeSlots();
      m_isMade = true;
    }
    UpdateAlarm();
  }

  // ------------------------------------------------------------
  public void Stop()
  {
    SetActive(false);
    
    // Both lists are stopped and the friend slots despawned, so the next Play starts from a fresh
    // build.
    rankChallengeFriendList.Stop();
    rankChallengeAdminList.Stop();
    
    ClearRankSlots();
  }

  // ------------------------------------------------------------
  private void ChallengeList()
  {
    CSApi.Instance.ChallengeList(ChallengeListCallback);
  }

  // ------------------------------------------------------------
  private void ChallengeListCallback(bool isSuccess, int errorCode, string responseData)
  {
    if (isSuccess == false)
    {
      return;
    }

    // Both local lists are emptied first so the response fully replaces them; a missing x21 or x22
    // key leaves that list empty.
    ChallengeManager.Instance.AllRemoveSendChallengeInfo();
    ChallengeManager.Instance.AllRemoveReceiveChallengeInfo();
  
    Dictionary<string, object> receiveData = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
    
    // 보낸도전명단
    if (receiveData.ContainsKey("x21"))
    {
      List<object> nodeList = (List<object>)receiveData["x21"];
      foreach (object node in nodeList)
      {
        Dictionary<string, object> nodeDict = (Dictionary<string, object>)node;

        int     iChallengeUserNo    = System.Convert.ToInt32(nodeDict["b65"]);                //ChallengeUserNo
        string  uId                 = System.Convert.ToString(nodeDict["b53"]);               ////상대방 id
        ChallengeState challengeState  = (ChallengeState)System.Convert.ToInt32(nodeDict["b54"]);//도전 상태
        Game    game                = (Game)System.Convert.ToInt32(nodeDict["a39"]);          ////게임번호
        int     iWinScore           = System.Convert.ToInt32(nodeDict["b55"]);                //내점수
        int     iLoseScore          = System.Convert.ToInt32(nodeDict["b56"]);                //상대방 점수
        int     iCharacterChallengeNo = System.Convert.ToInt32(nodeDict["a59"]);              //도전 캐릭터 번호
        
        ChallengeManager.Instance.AddSendChallengeInfo(iChallengeUserNo, uId, challengeState, game, iWinScore, iLoseScore, iCharacterChallengeNo);
      }
    }

    // 받은도전 명단    
    if (receiveData.ContainsKey("x22"))
    {
      List<object> nodeList = (List<object>)receiveData["x22"];
      foreach (object node in nodeList)
      {
        Dictionary<string, object> nodeDict = (Dictionary<string, object>)node;

        int     iChallengeUserNo    = System.Convert.ToInt32(nodeDict["b65"]);               ////해당테이블 도전번호 (키)
        string  uId                 = System.Convert.ToString(nodeDict["a54"]);                ////도전하는사람 id
        Game    game                = (Game)System.Convert.ToInt32(nodeDict["a39"]);           ////게임번호
        // For received challenges b58 goes into the win-score argument and b59 into the lose-score
        // one, the reverse of the sent list where the first score is the player's own.
        int     iWinScore           = System.Convert.ToInt32(nodeDict["b58"]);                //상대방 점수
        int     iLoseScore          = System.Convert.ToInt32(nodeDict["b59"]);            //내점수
        int     iLevel              = System.Convert.ToInt32(nodeDict["b60"]);            //레벨

        int     iCharacterChallengeNo = System.Convert.ToInt32(nodeDict["a59"]);              //도전 캐릭터 번호
        
        ChallengeManager.Instance.AddReceiveChallengeInfo(iChallengeUserNo, uId, game, iWinScore, iLoseScore, iLevel, iCharacterChallengeNo);
      }
    }   
    
    // The tab switches only here, after the data is in, so a failed request leaves the current tab
    // showing.
    ChangeTap(ChallengeTap.Admin);
    UpdateAlarm();
  }
  
  // ------------------------------------------------------------
  public void ChangeTap(ChallengeTap tap)
  {
    // The button for the active tab is hidden and the other shown, so only the button that
    // switches away is visible.
    if (tap == ChallengeTap.Friend)
    {
      btnFriendlist.SetActive(false);
      btnChallengeAdminlist.SetActive(true);
      
      rankChallengeFriendList.Play();
      rankChallengeAdminList.Stop();
    }
    else
    {
      btnFriendlist.SetActive(true);
      btnChallengeAdminlist.SetActive(false);
      
      rankChallengeFriendList.Stop();
      rankChallengeAdminList.Play();
    }
  }
  
  // ------------------------------------------------------------
  public void CheckSendChallenge(int challengeId)
  {
    CSApi.Instance.CheckSendChallenge(challengeId, CheckSendChallengeCallback);
  }
  
  // ------------------------------------------------------------
  private void CheckSendChallengeCallback(bool isSuccess, int errorCode, string responseData)
  {
    if (isSuccess == false)
    {
      return;
    }
    
    Dictionary<string, object> receiveData = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);
    
    // 보상
    int rewardGold      = System.Convert.ToInt32(receiveData["b64"]);     //보상
    int iChallengeUserNo= System.Convert.ToInt32(receiveData["b65"]);     //해당테이블 도전번호
    string strUID       = System.Convert.ToString(receiveData["b53"]);    //도전/받은 도전 id
    ChallengeState challengeState     = (ChallengeState)System.Convert.ToInt32(receiveData["b54"]);//도전 상태
    Game game           = (Game)System.Convert.ToInt32(receiveData["a39"]);          //게임번호
    int winScore        = System.Convert.ToInt32(receiveData["b55"]);     //내점수
  	int loseScore       = System.Convert.ToInt32(receiveData["b56"]);     //상대방 점수

    // Only a result in the ChallengeIdle state changes anything; other states just refresh the
    // badge.
    if (challengeState == ChallengeState.ChallengeIdle)
    {
      int goldMarks   = System.Convert.ToInt32(receiveData["a74"]);   // Gold
      ChallengeManager.Instance.RemoveSendChallengeInfo(iChallengeUserNo, strUID);
      // A lower own score turns the row into a re-challenge; a tie or win removes it, e.g. 80
      // against 80 deletes the slot.
      if (winScore < loseScore)
      {
        ChallengeManager.Instance.AddRevengeChallengeInfo(iChallengeUserNo, strUID, game);
        rankChallengeAdminList.ChangeChallengeInfo(strUID, iChallengeUserNo, ChallengeType.ReChallenge);
      }
      else
      {
        rankChallengeAdminList.DeleteChallengeInfo(strUID, iChallengeUserNo);
      }
      
      GameFriendInfo fInfo = FriendManager.Instance.GetGameFriend(strUID);
      
      // The result pop-up shows the friend's character, so it opens only for a friend still listed.
      if (fInfo != null)
      {
        uiPopupPanelChallengeMainMenuResult.Play(iChallengeUserNo, strUID, winScore, fInfo.Name, loseScore, game);
        UIPopupPanelManager.Play(uiPopupPanelChallengeMainMenuResult);
      }
      
      // The a74 amount is read and applied only in this idle branch.
      AccountManager.Instance.SetGameMoney(goldMarks, false);
    }
    
    UpdateAlarm();
  }

  // ------------------------------------------------------------
  void OnClickFunc(GameObject go)
  {
    if (go == btnFriendlist)
    {
      ChangeTap(ChallengeTap.Friend);
    }
    else if (go == btnChallengeAdminlist)
    {
      // Does not change tabs directly; ChallengeListCallback switches to the admin tab once the
      // server answers successfully.
      ChallengeList();
    }
  }
  
  // ------------------------------------------------------------
  private void UpdateAlarm()
  {
    // Badge count is total challenges plus missions in progress, e.g. 2 and 1 show 3; a zero total
    // hides the badge and leaves the label as it was.
    int alarmCnt = ChallengeManager.Instance.ChallengeTotalCnt + ChallengeManager.Instance.GetChallengeMissionIngCnt();
    
    cahllengeAlarmObject.SetActive(alarmCnt > 0);

    if (cahllengeAlarmObject.activeSelf)
    {
      labelChallengeNum.text = alarmCnt.ToString();
    }
  }
  
  // ------------------------------------------------------------
  private void ClearRankSlots()
  {
    // Pending downloads are stopped before the slots go back to the pool.
    WWWManager.Instance.StopAllLoadWWW();
    
    foreach (GameObject go in m_slotObjects)
    {
      PoolManager.Instance.Despawn("RankChallengeFriendList", go);
    }
    
    m_isMade = false;
    m_slotObjects.Clear();
  }
  
}
