/*
 * Builds the friend event ranking list from a server response. Play requests the data once per
 * build cycle, and the callback fills the guide and spawns one slot per shown entry. Stop hides
 * the list, destroys the slots and resets the build flag, so the next Play fetches fresh data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

public class RankEventList : MonoBehaviourObject
{
	public RankEventGuide rankEventGuide = null;

	public GameObject oneSlotOriginalObject;
    public UIGrid uiGrid;

	bool m_isMade = false;
    List<GameObject> m_slotObjects = new List<GameObject>();

	public void Play()
	{
		SetActive(true);
		rankEventGuide.SetActive(true);

		if (m_isMade == false)
		{
			CSApi.Instance.FriendEventRank(FriendEventRankCallback);
			// Set as soon as the request is sent, not when it completes, so repeated Play calls
			// before the response do not send duplicate requests.
			m_isMade = true;
		}
	}

	public void Stop()
	{
		SetActive(false);
		rankEventGuide.SetActive(false);
        ClearRankSlots();
	}

	void FriendEventRankCallback(bool isSuccess, int errorCode, string responseData)
	{
		if (isSuccess == false)
		{
			return;
		}

		Dictionary<string, object> dicJson = (Dictionary<string, object>)Json.Deserialize(responseData);

		int eventRank = Convert.ToInt32(dicJson["b28"]);
		int addFriendRank = Convert.ToInt32(dicJson["b29"]);

		rankEventGuide.Play(FriendManager.Instance.GetGameFriendCount(), eventRank, addFriendRank);

		// The entry list is optional: without it the guide is still filled and the grid is
		// repositioned with no slots.
		if (dicJson.ContainsKey("x16"))
		{
	        List<object> infoList = (List<object>)dicJson["x16"];
			
			int slotIdx = 0;
	        foreach (object info in infoList)
	        {
				Dictionary<string, object> dicInfo = (Dictionary<string, object>)info;

				int rank = Convert.ToInt32(dicInfo["b26"]);
				string profileUrl = Convert.ToString(dicInfo["a66"]);
				string name = Convert.ToString(dicInfo["a67"]);
				int friendCount = Convert.ToInt32(dicInfo["b27"]);

				var buttonState = Convert.ToBoolean(dicInfo["v05"]);

                // Only entries whose flag is true get a slot. slotIdx counts only the slots
                // actually created.
                if (buttonState)
                {
					MakeRankSlot(slotIdx, rank, profileUrl, name, friendCount);
					slotIdx++;
				}
			}
		}

		// Lays out the new children once, after all slots are added.
		uiGrid.Reposition();
	}

	void MakeRankSlot(int slotIdx, int rank, string profileUrl, string name, int friendCount)
	{
		// A fresh copy of the template is placed under the grid with the template's local
		// transform, so every row matches it.
		GameObject oneSlot = UnityEngine.Object.Instantiate(oneSlotOriginalObject) as GameObject;
		oneSlot.transform.parent = uiGrid.transform;
		oneSlot.transform.localPosition = oneSlotOriginalObject.transform.localPosition;
		oneSlot.transform.localScale = oneSlotOriginalObject.transform.localScale;
		oneSlot.transform.localRotation = oneSlotOriginalObject.transform.localRotation;
		oneSlot.SetActive(true);

		RankListOneSlot rankSlot = oneSlot.GetComponent<RankListOneSlot>();

		m_slotObjects.Add(oneSlot);
	}

    void ClearRankSlots()
    {
        // Pending downloads, such as profile photos, are stopped before their slots are destroyed.
        WWWManager.Instance.StopAllLoadWWW();
        foreach (GameObject oneSlot in m_slotObjects)
        {
			UnityEngine.Object.DestroyImmediate(oneSlot);
        }

        // Resetting the flag lets the next Play request and build the list again.
        m_isMade = false;
        m_slotObjects.Clear();
    }
}
