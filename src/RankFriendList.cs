/*
 * Shows the total friend ranking. Play builds it once per cycle, pulling entries from RankManager
 * and filling a pooled slot for each. Stop hides it and returns all slots to the pool, so the next
 * Play rebuilds from current data.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

public class RankFriendList : MonoBehaviourObject
{
	public GameObject rankFriendGuide = null;
	public GameObject rankObject = null;

	public GameObject oneSlotOriginalObject;
    public UIGrid uiGrid;
	public UIScrollView draggablePanel;

	bool m_isMade = false;
    List<GameObject> m_slotObjects = new List<GameObject>();

	public void Play()
	{
		SetActive(true);
		// The friend guide is hidden while the account is under censorship.
		rankFriendGuide.SetActive(!AccountManager.Instance.IsCensorship);
		rankObject.SetActive(true);

		if (m_isMade == false)
		{
			MakeRankSlots();
			m_isMade = true;
		}
	}

	public void Stop()
	{
		SetActive(false);
		rankObject.SetActive(false);
		ClearRankSlots();
	}

	void MakeRankSlots()
	{
	    // Ranks are 1-based and follow the order GetTotalRanks returns.
	    int rank = 1;
        RankInfo[] infos = RankManager.Instance.GetTotalRanks();
		foreach (RankInfo info in infos)
        {
			MakeRankSlot(rank, info);
			rank++;
		}

		uiGrid.Reposition();

		// Example: with my rank 10 and 20 entries, 10 - 2 = 8, which is within [0, 17], so the
		// result is 8. With 2 entries, the upper bound is max(-1, 0) = 0.
		int offset = Mathf.Clamp(RankManager.Instance.GetMyTotalRank() - 2, 0, Mathf.Max(infos.Length - 3, 0));
	}

	void MakeRankSlot(int rank, RankInfo info)
	{
		// Slots come from the pool under the "RankFriendList" key. ClearRankSlots returns them
		// under the same key.
		GameObject oneSlot = PoolManager.Instance.Spawn("RankFriendList", oneSlotOriginalObject);
		oneSlot.transform.parent = uiGrid.transform;
		// Each slot object is named after its rank.
		oneSlot.name = rank.ToString();
		oneSlot.transform.localPosition = oneSlotOriginalObject.transform.localPosition;
		oneSlot.transform.localScale = oneSlotOriginalObject.transform.localScale;
		oneSlot.transform.localRotation = oneSlotOriginalObject.transform.localRotation;
		oneSlot.SetActive(true);

		RankListOneSlot slot = oneSlot.GetComponent<RankListOneSlot>();
		// Rank is passed twice, together with the next stamina send time for this friend from
		// RequestFriendTime.
		slot.PlayRankSlot(rank, info.uid, info.fbid, info.name, rank, info.score, info.profileUrl, info.country, info.charID, info.isStaminaReceive,
			RequestFriendTime.Instance.GetNextStaminaSendTime(info.uid), info.isMe, info.isChallengeReceive, info.isDormantUser);

		m_slotObjects.Add(oneSlot);
	}

	void ClearRankSlots()
	{
		// Pending downloads are stopped before their slots go back to the pool, so they are not
		// left running for slots that are no longer shown.
		WWWManager.Instance.StopAllLoadWWW();
		foreach (GameObject oneSlot in m_slotObjects)
		{
			PoolManager.Instance.Despawn("RankFriendList", oneSlot);
		}

		m_isMade = false;
		m_slotObjects.Clear();
	}
}
