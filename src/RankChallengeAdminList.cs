/*
 * Keeps the admin tab's list of challenge slots, pooled under the "RankChallengeList" key and
 * parented to a grid. MakeChallengeSlots despawns every current slot and rebuilds from
 * ChallengeManager, open missions first and then challenges, with one running index across both.
 * m_ChallengeInfoList mirrors the live slots, and ChangeChallengeInfo and DeleteChallengeInfo find
 * entries in it by uid and challenge id so single rows can be updated or removed without a
 * rebuild.
 */
using UnityEngine;

using System.Collections.Generic;

using static CommonDefine;

public class RankChallengeAdminList : MonoBehaviourObject
{
  public UIPanel          panelChallengelist = null;
  public GameObject       oneSlotOriginalObject = null;

  public  UIGrid  uiGrid  = null;

  /// <summary>
  /// Holds the slots currently spawned by this list; each spawn adds here and each despawn removes
  /// or clears.
  /// </summary>
  List<RankChallengeListOneSlot> m_ChallengeInfoList = new List<RankChallengeListOneSlot>();

  // ------------------------------------------------------------
  public void Play()
  {
    SetActive(true);
    
    MakeChallengeSlots();
  }
  
  // ------------------------------------------------------------
  public void Stop()
  {
    SetActive(false);
  }
   
  // ------------------------------------------------------------
  public void MakeChallengeSlots()
  {
    AllDeleteChallengeInfo();
    
    int slotIndex = 0;
    MissionChallengeInfo[]  arrMissions = ChallengeManager.Instance.GetChallengeMissionlsit();
    foreach (MissionChallengeInfo info in arrMissions)
    {
      // Only missions still in the None state and not past their time get a slot.
      if (info.MissionState == ChallengeMissionState.None && info.IsTimeOver() == false)
      {
        // slotIndex carries on into the challenge loop, e.g. two missions take 0 and 1 and the
        // first challenge gets 2.
        MakeMissionSlot(slotIndex, info.ID, info.Type);
        slotIndex++;
      }
    }

    ChallengeBaseInfo[] arrChallenges = ChallengeManager.Instance.GetChallengelist();
    foreach (ChallengeBaseInfo info in arrChallenges)
    {
      MakeChallengeSlot(slotIndex, info.PlayerUID, info.ID, info.Type);
      slotIndex++;
    }    
    
    RePosition(false);
  }
  
  // ------------------------------------------------------------
  public void ChangeChallengeInfo(string uId, int challengeId, ChallengeType challengeType)
  {
    foreach (RankChallengeListOneSlot rankChallengeOneSlot in m_ChallengeInfoList)
    {
      if (uId == rankChallengeOneSlot.UID && challengeId == (int)rankChallengeOneSlot.ChallengeId)
      {
        // No break here, so every slot matching both uid and id is updated.
        rankChallengeOneSlot.ChangeChallengeState(uId, challengeId, challengeType);
      }
    }
  }
  
  // ------------------------------------------------------------
  public void DeleteChallengeInfo(string uId, int challengeId)
  {
    foreach (RankChallengeListOneSlot rankChallengeOneSlot in m_ChallengeInfoList)
    {
      RankChallengeListOneSlot listSlot = rankChallengeOneSlot.GetComponent<RankChallengeListOneSlot>();
      
      if ((int)listSlot.ChallengeId == challengeId && listSlot.UID == uId)
      {
        // Detached from the grid before despawning so the grid no longer has it as a child when
        // repositioned.
        rankChallengeOneSlot.gameObject.transform.parent = null;
        PoolManager.Instance.Despawn("RankChallengeList", rankChallengeOneSlot.gameObject);
        
        m_ChallengeInfoList.Remove(rankChallengeOneSlot);
        // Leaving the loop right after Remove is required, since continuing a foreach over a list
        // changed inside it throws.
        break;
      }
    }
    RePosition(true);
    
    // Renumbers background sprites by list position, so rows after the removed one get their index
    // shifted down by one.
    ReBackImage();
  }
  
  // ------------------------------------------------------------
  private void MakeChallengeSlot(int slotIndex, string uId, int challengeId, ChallengeType challengeType)
  {
    GameObject rankChallengeOneSlot = PoolManager.Instance.Spawn("RankChallengeList", oneSlotOriginalObject);
    rankChallengeOneSlot.transform.parent = uiGrid.transform;
    // Copies the template's local transform so each pooled object starts with the same placement
    // and scale under the grid regardless of its earlier use.
    rankChallengeOneSlot.transform.localPosition = oneSlotOriginalObject.transform.localPosition;
    rankChallengeOneSlot.transform.localScale = oneSlotOriginalObject.transform.localScale;
    rankChallengeOneSlot.transform.localRotation = oneSlotOriginalObject.transform.localRotation;
    
    rankChallengeOneSlot.SetActive(true);
    // Two-digit zero-padded index, e.g. slot 12 is named 02_challenge_12; the 02 prefix follows
    // the 01 used for mission slots.
    rankChallengeOneSlot.name = string.Format("02_challenge_{0:00}", slotIndex);
    
    RankChallengeListOneSlot challengeSlot = rankChallengeOneSlot.GetComponent<RankChallengeListOneSlot>();
    challengeSlot.PlayChallengeSlot(slotIndex, uId, challengeId, challengeType);
    
    m_ChallengeInfoList.Add(challengeSlot);
  }
  
  // ------------------------------------------------------------
  private void MakeMissionSlot(int slotIndex, int missionId, ChallengeType challengeType)
  {
    GameObject rankChallengeOneSlot = PoolManager.Instance.Spawn("RankChallengeList", oneSlotOriginalObject);
    rankChallengeOneSlot.transform.parent = uiGrid.transform;
    rankChallengeOneSlot.transform.localPosition = oneSlotOriginalObject.transform.localPosition;
    rankChallengeOneSlot.transform.localScale = oneSlotOriginalObject.transform.localScale;
    rankChallengeOneSlot.transform.localRotation = oneSlotOriginalObject.transform.localRotation;
    
    rankChallengeOneSlot.SetActive(true);
    rankChallengeOneSlot.name = string.Format("01_mission_{0:00}", slotIndex);
    
    RankChallengeListOneSlot challengeSlot = rankChallengeOneSlot.GetComponent<RankChallengeListOneSlot>();
    challengeSlot.PlayChallengeMissionSlot(slotIndex, missionId, challengeType);
    
    m_ChallengeInfoList.Add(challengeSlot);
  }
  
  // ------------------------------------------------------------
  private void AllDeleteChallengeInfo()
  {
    foreach (RankChallengeListOneSlot rankChallengeOneSlot in m_ChallengeInfoList)
    {
       rankChallengeOneSlot.gameObject.transform.parent = null;
       PoolManager.Instance.Despawn("RankChallengeList", rankChallengeOneSlot.gameObject);
    }
    
    // Cleared after the loop rather than removing inside it, which would break the enumeration.
    m_ChallengeInfoList.Clear();
  }
  
  // ------------------------------------------------------------
  private void ReBackImage()
  {
    int slotIndex = 0;
    foreach (RankChallengeListOneSlot rankChallengeOneSlot in m_ChallengeInfoList)
    {
      rankChallengeOneSlot.SetBackSprite(slotIndex);
      slotIndex++;
    }
  }
  
  // ------------------------------------------------------------
  private void RePosition(bool isNow)
  {
    uiGrid.Reposition();
  }
}
