/*
 * Shows or hides the event item counter based on the account setting when the object wakes, and
 * fills in the current item count.
 */
using UnityEngine;
using MiniJSON;

public class RankEventItem : MonoBehaviourObject
{
	public UILabel labelCount = null;

	void Awake()
	{
		// Visibility and count are read once here; later changes to the account are not picked up.
		SetActive(AccountManager.Instance.IsShowEventItem);

		UpdateCount();
	}

	void UpdateCount()
	{
		labelCount.text = GalleTec.Localization.GetString("Original", "Number", AccountManager.Instance.EventItemCount);
	}
}
