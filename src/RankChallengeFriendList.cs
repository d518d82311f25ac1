/*
 * Builds the friend tab's ranking: from all total ranks it keeps the signed-in user and anyone
 * found in the game friend list, orders them by challenge wins then name, and spawns one pooled
 * slot per entry. The spawned objects go into RankChallengeList.m_slotObjects, which
 * RankChallengeList despawns and empties when it stops.
 */
using UnityEngine;

using System.Collections.Generic;

using static CommonDefine;

public class RankChallengeFriendList : MonoBehaviourObject
{
  public GameObject oneSlotOriginalObject = null;
  public UIGrid     uiGrid                = null;
  

  // ------------------------------------------------------------
  public void Play()
  {
    SetActive(true);
  }
  
  // ------------------------------------------------------------
  public void Stop()
  {
    SetActive(false);
  }

  // ------------------------------------------------------------
  public void MakeChallengeSlots()
  {
    List<RankInfo> rankInfos = new List<RankInfo>();
    
    RankInfo[] arrTotalRanks = RankManager.Instance.GetTotalRanks();
    
    foreach (RankInfo rankInfo in arrTotalRanks)
    {
      GameFriendInfo fInfo = FriendManager.Instance.GetGameFriend(rankInfo.uid);

      if (rankInfo.uid == AccountManager.Instance.UID || fInfo != null)
      {
        rankInfos.Add(rankInfo);
      }
    }

    // Descending challengeWin, ties by name: wins 5 and 3 give 3 - 5 = -2, so the 5-win entry
    // comes first.
    rankInfos.Sort(CompareRankInfo);
    
    int rank = 1;
    foreach (RankInfo rankInfo in rankInfos)
    {
      // Rank is the 1-based position after sorting, and the challenge id passed is always 0.
      MakeChallengeSlot(rank, rankInfo.uid, 0);
      rank++;
    }
    
    uiGrid.Reposition();
  }

  // ------------------------------------------------------------
  private void MakeChallengeSlot(int rank, string uId, int challengeId)
  {
    GameObject rankChallengeOneSlot = PoolManager.Instance.Spawn("RankChallengeFriendList", oneSlotOriginalObject);
    rankChallengeOneSlot.transform.parent = uiGrid.transform;
    rankChallengeOneSlot.transform.localPosition = oneSlotOriginalObject.transform.localPosition;
    rankChallengeOneSlot.transform.localScale = oneSlotOriginalObject.transform.localScale;
    rankChallengeOneSlot.transform.localRotation = oneSlotOriginalObject.transform.localRotation;
  
    // Five-digit padded rank, e.g. rank 7 becomes 00007, so names keep rank order when compared as
    // text.
    rankChallengeOneSlot.name     = string.Format("{0:00000}", rank);
    rankChallengeOneSlot.SetActive(true);
    
    RankChallengeListOneSlot challengeSlot = rankChallengeOneSlot.GetComponent<RankChallengeListOneSlot>();
    challengeSlot.PlayChallengeFrinedSlot(rank, uId);

    RankChallengeList.m_slotObjects.Add(rankChallengeOneSlot);

    uiGrid.Reposition();
  }
  
  // ------------------------------------------------------------
  private int CompareRankInfo(RankInfo info1, RankInfo info2)
  {
    if ( info1.challengeWin == info2.challengeWin)
    {
      return info1.name.CompareTo(info2.name);
    }
    else
    {
      return info2.challengeWin - info1.challengeWin;
    }
  }
}
