/*
 * Shows the player's equipment as a grid of pooled slot objects, either for one sport or, with -1,
 * for every sport the account has data for, and switches between Normal, Sell and Sort modes.
 * Opening resets state and asks CSApi for equipment info. The OnEquipInfo callback then rebuilds
 * the grid through MakeListByType and MakeEquipList, which pad it with empty slots. EquipList maps
 * slot index to spawned object, and click, sell and refresh code all walk it. The sort type cycles
 * through four values kept in PlayerPrefs, and SortDone blocks further sort changes until the grid
 * reports a reposition.
 */
using UnityEngine;
using System.Collections.Generic;
using CSProtocol;

public class LeftPanel_Equipment : GamePanel
{	
	/// <summary>
	/// SetBtnStatus shows and hides controls for each mode, and OnClickEquip uses the mode to
	/// choose between opening details and toggling sell checks.
	/// </summary>
	public enum EquipStatus
	{
		Normal,
		Sort,
		Sell,
	}

	public UILabel EquipTitle_Label;
	public GameObject Equip_Slot_obj;
	public PopPanel_EquipDetail Equip_PopPanel;

	[SerializeField]
	public UIPanel mEquipmentList_Panel;
	public GameObject BackSprite_Btn;
	public GameObject Back_Btn;
	public UIGrid EquipmentList_Grid;
	[SerializeField]
	public int NowSportType = -1;
	/// <summary>
	/// Holds a value from 1 to 4, cycled by the change-sort button and saved under the PlayerPrefs
	/// key SortType. It picks slot names in MakeEquipList and the grid reposition call in
	/// MakeListByType.
	/// </summary>
	public int SortType = 1;
	public Dictionary<int, List<CSApi.Equipment>> EquipData = new Dictionary<int, List<CSApi.Equipment>>();

    /// <summary>
    /// Keys run from 0 upward in the order MakeEquipList is called, and UpdateEquipList relies on
    /// that order.
    /// </summary>
    private Dictionary<int, GameObject> EquipList = new Dictionary<int, GameObject>();
    
	public UILabel SportTitle_Label;

	public GameObject Sell_btn;
	public UILabel Sell_Label;
	public GameObject SellMode_obj;
	public GameObject ConfirmSell_btn;
	public UILabel ConfirmSell_Label;
	public GameObject CancelSell_btn;
	public UILabel CancelSell_Label;
	public UILabel SelectCount_Label;
	public UILabel SellPriceTitle_Label;
	public UILabel SellPrice_Label;
	public int SellCount = 0;
	public int SellTotalPrice = 0;
	/// <summary>
	/// This class only clears the sell selection fields and sends SellList to the server on
	/// confirm.
	/// </summary>
	public List<int> SellList = new List<int>();

	public GameObject Sort_btn;
	public UILabel Sort_Label;
	public GameObject ChangeSort_btn;
	public UILabel ChangeSort_Label;
	public GameObject SortBar_obj;
	public UILabel SortBar_Label;

	public GameObject Equipment_List;
	[SerializeField]
	public EquipStatus mStatus;
	
	/// <summary>
	/// Completed with SortType to form the sort bar's localization key, e.g. SortType 3 gives
	/// select_replace_3.
	/// </summary>
	public const string SortTypeString = "select_replace_";

	/// <summary>
	/// Goes false on a change-sort click and back to true when the grid's onReposition calls
	/// SetDone, so sort clicks made in between are ignored.
	/// </summary>
	public bool SortDone = true;

	public UILabel CollectRate_Label;

	/// <summary>
	/// Start sets this to SetGridPosition, and it is given as onFinished to every spring the panel
	/// starts.
	/// </summary>
	public SpringPanel.OnFinished OnFinishSpring;


    public override void In(UnityEngine.Events.UnityAction action = null)
    {
		 mStatus = EquipStatus.Normal;
		SortDone = true;

        // Reads the saved sort type with 1 as the default and writes it back, so the key exists
        // after the first open.
        SortType = PlayerPrefs.GetInt("SortType", 1);
        PlayerPrefs.SetInt("SortType", SortType);
		SetBtnStatus(mStatus);

		InitialText();
		
		SellCount = 0;
		NowSportType = -1;

		updateRate();

        base.In(action);
    }

    protected override void OnOut ()
    {
		// clear all equip
        foreach (int mkey in EquipList.Keys)
        {
            // Returns each slot to the EquipSlot pool.
            PoolManager.Instance.Despawn("EquipSlot", EquipList[mkey]);
        }
		EquipData.Clear();

		CSApi.Instance.ClearNewEquipmentCount();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) &&
            GamePanelManager.Instance.CurrentPanel.isFocus
            )
        {
            // Escape does nothing until tutorial 1000 is complete, and acts only while the current
            // panel has focus.
            if (!MainLobby.Instance.HasCompleteTutorial(1000))
            {
                return;
            }
            if (GamePanelManager.Instance.PreviousPanel != null)
            {
                GamePanelManager.Instance.PlayPreviousPanel();
            }
        }
    }

	protected override void OnIn()
	{
		// -1 shows the generic tip title; any other value is cast to CommonDefine.Game, and its
		// enum name is used as the localization key.
		if (NowSportType == -1)
		{
			SportTitle_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_tip");
		}
		else
		{
			SportTitle_Label.text = GalleTec.Localization.GetString("Common", ((CommonDefine.Game)NowSportType).ToString());
		}
		int temp = NowSportType;
		// The grid is rebuilt in OnEquipInfo once CSApi answers, not here; the current sport type
		// goes along as user data.
		CSApi.Instance.EquipInfo(-1, OnEquipInfo, temp);
	}

    void Start()
    {
		// A finished spring snaps the grid back to its fixed start position, and every grid
		// reposition allows sort changes again.
		OnFinishSpring += SetGridPosition;
		EquipmentList_Grid.onReposition += SetDone;
        UIEventListener.Get(Back_Btn).onClick += OnClickFunction;
        UIEventListener.Get(BackSprite_Btn).onClick += OnClickFunction;

		UIEventListener.Get(Sell_btn).onClick += OnClickFunction;
		UIEventListener.Get(ConfirmSell_btn).onClick += OnClickFunction;
		UIEventListener.Get(CancelSell_btn).onClick += OnClickFunction;
		
		UIEventListener.Get(Sort_btn).onClick += OnClickFunction;
		UIEventListener.Get(ChangeSort_btn).onClick += OnClickFunction;
    }

	public void updateRate()
	{
		int equipCount = 0;
		foreach (CSApi.Equipment temp in CSApi.Instance.GetEquipmentInfo().equipments.TryGetValue(-1, out var allSportsEquips) ? allSportsEquips : new List<CSApi.Equipment>())
		{
			if (AccountManager.Instance.SportsData.ContainsKey(temp.sportType.ToString()))
			{
				equipCount++;
			}
		}
		
		int total_Character = 0;
		foreach (CSApi.Character temp in CSApi.Instance.GetCharacterInfo().characters)
		{
			if (temp.isUnlocked)
			{
				total_Character++;
			}
		}

		// The label turns red only when held equipment exceeds capacity; equal counts keep the
		// normal color.
		if (AccountManager.Instance.EquipHaveCount > AccountManager.Instance.EquipSpacelMax)
		{
			CollectRate_Label.color = Color.red;
		}
		else
		{
			CollectRate_Label.color = new Color(0.22352941176470587f, 0.3137254901960784f, 0.4392156862745098f);
		}

		// Shows the held count and the capacity through the void_equip format.
		CollectRate_Label.text = GalleTec.Localization.GetString("CharRoom", "void_equip",
			AccountManager.Instance.EquipHaveCount, AccountManager.Instance.EquipSpacelMax);
	}



	public void InitialText()
	{
		EquipTitle_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_equip");
		Sell_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_sell");
		ConfirmSell_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_sell_confirm");
		CancelSell_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_back");
		SelectCount_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_sell_select", SellCount);
		SellPriceTitle_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_sell_price");
		SellPrice_Label.text = SellTotalPrice.ToString("N0");
		Sort_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_sort");
		ChangeSort_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_replace");
		SortBar_Label.text = GalleTec.Localization.GetString("CharRoom", SortTypeString + SortType);
	}



	public void ChangeTab (int sporttype) //parameter here means whice type of window to show
	{
		// Scrolls the list back to its top offset before rebuilding.
		SpringPanel.Begin(Equipment_List, new Vector3(22,20,0), 50).onFinished = OnFinishSpring;
		SellList.Clear();
		SellCount = 0;
		SellTotalPrice = 0;
		SelectCount_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_sell_select", SellCount);
		SellPrice_Label.text = SellTotalPrice.ToString("N0");
		// A tab change cancels Sell mode but keeps Sort mode, so the sort bar stays open while
		// switching sports.
		if (mStatus != EquipStatus.Sort)
		{
			mStatus = EquipStatus.Normal;
			SetBtnStatus(mStatus);
		}
		foreach (int x in EquipList.Keys)
		{
			EquipList[x].GetComponent<EquipmentControl>().HideSellSelect();
		}

		NowSportType = sporttype;
		MakeListByType(NowSportType);
		if (NowSportType == -1)
		{
			SportTitle_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_tip");
		}
		else
		{
			SportTitle_Label.text = GalleTec.Localization.GetString("Common", ((CommonDefine.Game)NowSportType).ToString());
		}
	}

	public void MakeListByType(int sportType)
	{
		// Returns current slots to the pool and unhooks their click handler before clearing, so a
		// reused pooled object does not gain a second OnClickEquip.
		foreach (int x in EquipList.Keys)
		{
			PoolManager.Instance.Despawn("EquipSlot", EquipList[x]);
			UIEventListener.Get(EquipList[x]).onClick -= OnClickEquip;
		}
		EquipList.Clear();
		Dictionary<int, List<CSApi.Equipment>> allEquips = CSApi.Instance.GetEquipmentInfo().equipments;
		if (sportType != -1)
		{
			int Count = 0;
			// Pads the slot count up to a multiple of four with empty slots. For example, 7 items
			// give (7 + 4) - 3 = 8 slots with one empty, 8 items stay at 8, and 0 items give no
			// slots.
			if (allEquips[sportType].Count % 4 == 0)
			{
				Count = allEquips[sportType].Count;
			}
			else
			{
				Count = (allEquips[sportType].Count + 4) - (allEquips[sportType].Count % 4);
			}
			for (int i = 0; i < Count; i++)
			{
				if (i < allEquips[sportType].Count)
				{
					MakeEquipList(i, allEquips[sportType][i]);
				}
				else
				{
					MakeEquipList(i);
				}
			}
		}
		else
		{

			Dictionary<int, CSApi.Equipment> currentequip = new Dictionary<int, CSApi.Equipment>();
			int equipCount = 0;

			// In the all-sports view, keeps only items whose sportType, as a string, is a key of
			// the account's SportsData. These are renumbered from 0 so the indices stay contiguous
			// for MakeEquipList.
			foreach (CSApi.Equipment temp in CSApi.Instance.GetEquipmentInfo().equipments.TryGetValue(-1, out var allSportsEquips) ? allSportsEquips : new List<CSApi.Equipment>())
			{
				if (AccountManager.Instance.SportsData.ContainsKey(temp.sportType.ToString()))
				{
					currentequip.Add(equipCount, temp);
					equipCount++;
				}
			}

			int Count = 0;
			// Uses the same round-up-to-four padding as the single-sport branch, applied to the
			// filtered count.
			if (currentequip.Count % 4 == 0)
			{
				Count = currentequip.Count;
			}
			else
			{
				Count = (currentequip.Count + 4) - (currentequip.Count % 4);
			}
			for (int i = 0; i < Count; i++)
			{
				if (i < currentequip.Count)
				{
					MakeEquipList(i, currentequip[i]);
				}
				else
				{
					MakeEquipList(i);
				}
			}
		}
		// SortType 1 names slots with the bare maxAttack number and uses IntReverseReposition;
		// types 2 to 4 use names that start with z and use ReverseReposition.
		if (SortType != 1)
		{
			EquipmentList_Grid.ReverseReposition();
		}
		else
		{
			EquipmentList_Grid.IntReverseReposition();
		}
	}

	public void MakeEquipList(int index, CSApi.Equipment minfo = null)
	{
		// Each slot is spawned from the EquipSlot pool with Equip_Slot_obj as the template, then
		// placed under the template's parent with the template's local position, scale and
		// rotation.
		GameObject go = PoolManager.Instance.Spawn("EquipSlot", Equip_Slot_obj);
		if (minfo != null)
		{
			// The name set here is what distinguishes slots for the reposition call in
			// MakeListByType. Types 2 and 4 append the index so that items with equal quality or
			// id still get distinct names, and padding slots are named none.
			switch (SortType)
			{
				case 1:
					go.name = minfo.maxAttack.ToString();
					break;
				case 2:
					go.name = ("z" + minfo.quality.ToString() + "_" + index.ToString());
					break;
				case 3:
					go.name = ("z" + minfo.uid.ToString());
					break;
				case 4:
					go.name = ("z" + minfo.id.ToString() + "_" + index);
					break;
				default:
					break;
			}
		}
		else
		{
			go.name = "none";
		}
		go.transform.parent = Equip_Slot_obj.transform.parent;
		go.transform.localPosition = Equip_Slot_obj.transform.localPosition;
		go.transform.localScale = Equip_Slot_obj.transform.localScale;
		go.transform.localRotation = Equip_Slot_obj.transform.localRotation;
		
		go.SetActive(true);
		if (minfo != null)
		{
			go.GetComponent<BoxCollider>().enabled = true;
			go.GetComponent<EquipmentControl>().SetEquipState(minfo);
		}
		else
		{
			// Empty slots get a placeholder look and lose their collider, so they take no clicks.
			go.GetComponent<EquipmentControl>().ShowNonObject();
			go.GetComponent<BoxCollider>().enabled = false;
		}

		// Add throws on a repeated index, which is why MakeListByType clears EquipList before
		// building.
		EquipList.Add(index, go);
		UIEventListener.Get(go).onClick += OnClickEquip;
	}

	public void UpdateEquipList()
	{
		// Refreshes the shown slots in place without respawning them, using the same SportsData
		// filter as the all-sports build. It expects EquipList to already hold a slot for each
		// index from 0 to count - 1.
		Dictionary<int, CSApi.Equipment> currentequip = new Dictionary<int, CSApi.Equipment>();
		int equipCount = 0;
		
		foreach (CSApi.Equipment temp in CSApi.Instance.GetEquipmentInfo().equipments[NowSportType])
		{
			if (AccountManager.Instance.SportsData.ContainsKey(temp.sportType.ToString()))
			{
				currentequip.Add(equipCount, temp);
				equipCount++;
			}
		}

		for (int i = 0; i < currentequip.Count; i++)
		{
			EquipList[i].GetComponent<EquipmentControl>().SetEquipState(currentequip[i]);
		}
	}

	private void OnEquipInfo(bool isSuccess, object userdata)
	{
		SellList.Clear();
		SellCount = 0;
		SellTotalPrice = 0;
		if (mStatus != EquipStatus.Sort)
		{
			mStatus = EquipStatus.Normal;
			SetBtnStatus(mStatus);
		}
		foreach (int x in EquipList.Keys)
		{
			EquipList[x].GetComponent<EquipmentControl>().HideSellSelect();
		}
		MakeListByType(NowSportType);

		updateRate();
	}

	private void OnClickEquip(GameObject btn)
	{
		// In Normal and Sort modes, opens the detail frame on the clicked slot and closes it on
		// every other slot; in Sell mode, only toggles the clicked slot's sell check.
		if (mStatus == EquipStatus.Normal || mStatus == EquipStatus.Sort)
		{
			foreach (int x in EquipList.Keys)
			{
				if (btn == EquipList[x])
				{
					EquipList[x].GetComponent<EquipmentControl>().ShowDetailFrame();
					// Scrolls so that a slot below y = -220 comes into view. For y = -300 the
					// target y is 20 - (-300 + 220) = 100, while slots at or above -220 keep the
					// target at 20.
					SpringPanel.Begin(Equipment_List, new Vector3(22, 20 - (EquipList[x].transform.localPosition.y < -220 ? (EquipList[x].transform.localPosition.y + 220) : (0)), 0), 8).onFinished = OnFinishSpring;
				}
				else
				{
					EquipList[x].GetComponent<EquipmentControl>().CloseDetailFrame();
				}
			}
		}
		else if (mStatus == EquipStatus.Sell)
		{
			foreach (int x in EquipList.Keys)
			{
				if (btn == EquipList[x])
				{
					EquipList[x].GetComponent<EquipmentControl>().SetCheckSell();
				}
			}
		}
	}

	private void OnClickFunction(GameObject btn)
	{
		if (btn == Sell_btn)
		{
			mStatus = EquipStatus.Sell;
			SetBtnStatus(mStatus);

			foreach (int x in EquipList.Keys)
			{
				EquipList[x].GetComponent<EquipmentControl>().ShowSellSelect();
			}
		}
		else if(btn == ConfirmSell_btn)
		{
			// Copies the selected ids into an array for EquipSell, so an empty selection sends an
			// empty array; the grid is refreshed later in OnSellDone.
			int[] tempSellList = new int[SellList.Count];

			for(int i = 0; i < tempSellList.Length; i++)
			{
				tempSellList[i] = SellList[i];
			}

			CSApi.Instance.EquipSell(tempSellList, OnSellDone);
		}
		else if(btn == CancelSell_btn)
		{
			// Cancel returns to Normal, clears the selection and its labels, and removes the sell
			// checks.
			mStatus = EquipStatus.Normal;
			SellCount = 0;
			SellTotalPrice = 0;
			SellList.Clear();
			SelectCount_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_sell_select", SellCount);
			SellPrice_Label.text = SellTotalPrice.ToString("N0");
			SetBtnStatus(mStatus);
			foreach (int x in EquipList.Keys)
			{
				EquipList[x].GetComponent<EquipmentControl>().HideSellSelect();
			}
		}
		else if (btn == Sort_btn)
		{
			// Toggles between Normal and Sort and swaps the button text; SetBtnStatus hides this
			// button in Sell mode.
			if (mStatus == EquipStatus.Normal)
			{
				Sort_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_back");
				mStatus = EquipStatus.Sort;
				SetBtnStatus(mStatus);
				//change to sort mode
			}
			else
			{
				Sort_Label.text = GalleTec.Localization.GetString("CharRoom", "btn_sort");
				mStatus = EquipStatus.Normal;
				SetBtnStatus(mStatus);
				//leave sort mode
			}
		}
		else if (btn == ChangeSort_btn && SortDone)
		{
			// Cycles SortType 1, 2, 3, 4 and back to 1, saves it, and rebuilds the current tab
			// with the new slot names and reposition call.
			SortDone = false;
			if (SortType < 4)
			{
				SortType += 1;
			}
			else
			{
				SortType = 1;
			}
            PlayerPrefs.SetInt("SortType", SortType);
			SortBar_Label.text = GalleTec.Localization.GetString("CharRoom", SortTypeString + SortType);
			SpringPanel.Begin(Equipment_List, new Vector3(22,20,0), 100).onFinished = OnFinishSpring;
			ChangeTab(NowSportType);
		}
		else if (btn == BackSprite_Btn)
		{
			SetAllDetailOff();
		}
		else if (Back_Btn == btn)
		{
			GamePanelManager.Instance.Play(GamePanelManager.Instance.PreviousPanel);
		}
	}

	private void SetGridPosition()
	{
		// Restores the fixed grid origin whenever a panel spring finishes.
		EquipmentList_Grid.gameObject.transform.localPosition = new Vector3(-329, 200, 0);
	}

	private void SetDone()
	{
		SortDone = true;
	}

	public void SetAllDetailOff()
	{
		foreach (int x in EquipList.Keys)
		{
			EquipList[x].GetComponent<EquipmentControl>().CloseDetailFrame();
		}
	}

	/// <summary>
	/// Sell and Sort modes also close every open detail frame.
	/// </summary>
	public void SetBtnStatus(EquipStatus status)
	{
		switch (status)
		{
			case EquipStatus.Normal:
				Sell_btn.SetActive(true);
				Sort_btn.SetActive(true);
				SellMode_obj.SetActive(false);
				SortBar_obj.SetActive(false);
				break;
			case EquipStatus.Sell:
				Sell_btn.SetActive(false);
				Sort_btn.SetActive(false);
				SellMode_obj.SetActive(true);
				SortBar_obj.SetActive(false);
				SetAllDetailOff();
				break;
			case EquipStatus.Sort:
				Sell_btn.SetActive(false);
				Sort_btn.SetActive(true);
				SellMode_obj.SetActive(false);
				SortBar_obj.SetActive(true);
				SetAllDetailOff();
				break;
			default:
				break;
		}
	}

	void OnSellDone(bool isSuccess, object mobj)
	{
		if (isSuccess)
		{
			// Requests fresh equipment info; its callback rebuilds the grid without the sold
			// items.
			CSApi.Instance.EquipInfo(-1, OnEquipInfo, null);
			SellList.Clear();
			SellCount = 0;
			SellTotalPrice = 0;
			SelectCount_Label.text = GalleTec.Localization.GetString("CharRoom", "equip_sell_select", SellCount);
			SellPrice_Label.text = SellTotalPrice.ToString("N0");

			MainLobby.Instance.UpdateTopInfo();
			updateRate();
			CheckMissionToast();
		}
	}

	void CheckMissionToast()
	{
		// For missions 46, 47 and 48, in both daily tasks and achievements, shows a toast when the
		// reward is not yet received and reach_Point plus SellCount reaches complete_Point, e.g. 8
		// + 2 >= 10.
		foreach (CSApi.Task temp in CSApi.Instance.GetDailyTaskInfo().mTask)
		{
			switch (temp.missionID)
			{
				case 46:
				case 47:
				case 48:
					if (temp.isReceive == 0 && (temp.reach_Point + SellCount >= temp.complete_Point))
					{
						ToastManager.Instance().ToastMessageMission(1, temp.missionID);
					}
					break;
			}
		}
		foreach (CSApi.Task temp in CSApi.Instance.GetDailyTaskInfo().mAchievement)
		{
			switch (temp.missionID)
			{
				case 46:
				case 47:
				case 48:
					if (temp.isReceive == 0 && (temp.reach_Point + SellCount >= temp.complete_Point))
					{
						ToastManager.Instance().ToastMessageMission(1, temp.missionID);
					}
					break;
			}
		}
		// Then asks CSApi for updated daily task info.
		CSApi.Instance.DailyTasksInfo ();
	}
}
