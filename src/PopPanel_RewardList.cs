/*
 * Lists the rewards of the current daily roulette in a pooled grid. In sets the title and builds
 * one slot per reward from the roulette type held by the linked daily panel. OnOut despawns every
 * slot back to the pool and empties the tracking list, so each opening starts from an empty grid.
 * Slots are pooled copies of a template object, placed under the template's parent.
 */
using UnityEngine;
using GalleTec;
using System.Collections.Generic;

public class PopPanel_RewardList : GamePanel
{
	public PopPanle_DailyRollBonus mPopPanel_Daily;
	public UILabel Title_Label;
	public GameObject Close_btn;
	public GameObject RewardList_obj;
	List<GameObject> m_slotObjects = new List<GameObject>();
	void Start()
	{
		UIEventListener.Get(Close_btn).onClick += OnClickFunction;
	}
	void Update()
	{
		// Escape closes only when this panel is the manager's current popup.
		if( Input.GetKeyDown( KeyCode.Escape) && GamePanelManager.Instance.CurrentPopPanel == this)
		{
			GamePanelManager.Instance.ClosePopup(this);
		}
	}
	public override void In(UnityEngine.Events.UnityAction action = null)
	{
		Title_Label.text = Localization.GetString("Roulette","roulette_reward_info");
		MakeRewardList(mPopPanel_Daily.NowRoulette);
		base.In(action);
	}
	protected override void OnOut()
	{
		foreach (var obj in m_slotObjects)
		{
			PoolManager.Instance.Despawn("RewardList_obj", obj);
		}
		m_slotObjects.Clear();
	}
	void OnClickFunction(GameObject mbtn)
	{
		if(mbtn == Close_btn)
		{
			ClosePopup();
		}
	}

	void MakeRewardList(int type)
	{
		CSApi.RouletteInfo temp = new CSApi.RouletteInfo();
		// Type 1 reads the first roulette entry, and any other value reads the second.
		if(type == 1)
		{
				temp = CSApi.Instance.GetRouletteInfo().mRolettTypeInfo[0];
		}else{
				temp = CSApi.Instance.GetRouletteInfo().mRolettTypeInfo[1];
		}
		for(int i=0; i<temp.RouletteTypeInfo.Count; i++)
		{
			MakeRewardSlot(temp.RouletteTypeInfo[i]);
		}
		// Repositioning runs once, after all slots are added, so the grid lays them out together.
		RewardList_obj.transform.parent.GetComponent<UIGrid>().Reposition();
	}
	void MakeRewardSlot(CSApi.RouletteTypeInfo minfo)
	{
		GameObject temp = PoolManager.Instance.Spawn("RewardList_obj", RewardList_obj);

		// Each spawned slot copies the template's parent and local transform, then is activated,
		// filled and tracked for despawning.
		temp.transform.parent = RewardList_obj.transform.parent;
		temp.transform.localPosition = RewardList_obj.transform.localPosition;
		temp.transform.localScale = RewardList_obj.transform.localScale;
		temp.transform.localRotation = RewardList_obj.transform.localRotation;

		temp.SetActive(true);

		temp.GetComponent<RollRewardListControl>().SetRewardList(minfo);
		m_slotObjects.Add(temp);
	}

}
