/*
 * Fills a scrollable grid with one slot per entry of the localization "Country" tab, drawing slot
 * objects from PoolManager under the "CountryList" pool type. Play shows the list and builds the
 * slots only when none are built yet, then scrolls back to the start. Stop hides it and returns
 * every slot, so the next Play rebuilds from the table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CountryList : MonoBehaviourObject
{
	public GameObject oneSlotOriginalObject;
	public UIGrid uiGrid;
	public UIScrollView draggablePanel;
	/// <summary>
	/// Set once the slots are built and reset by ClearCountrySlots, so repeated Play calls reuse
	/// the current slots instead of spawning more.
	/// </summary>
	private bool m_isMade;
	private List<GameObject> m_slotObjects = new List<GameObject>();
	
	
	public void Play()
	{
		this.SetActive(true);
		
		if (m_isMade == false)
		{
			MakeCountrySlots();
			m_isMade = true;
		}
		
		draggablePanel.ResetPosition();
		
	}
	
	public void Stop()
	{
		this.SetActive(false);
		
		ClearCountrySlots();
	}
	
	private void MakeCountrySlots()
	{
		Hashtable nameTable = GalleTec.Localization.GetTabTable("Country");
		
		List<string> keyList = new List<string>();
		foreach (string key in nameTable.Keys)
		{
			keyList.Add (key);
		}
		
		// Hashtable key order is unspecified, so the keys are sorted to give a stable alphabetical
		// slot order.
		keyList.Sort ();
		                       
		for (int i=0; i<keyList.Count; i++)
		{
			string code = GalleTec.Localization.GetStringWithLanguage("Country", keyList[i], "code");
			MakeCountrySlot(keyList[i], code);
		}
		
		
		uiGrid.Reposition();
	}
	private void MakeCountrySlot(string name, string code)
	{
		GameObject go = PoolManager.Instance.Spawn("CountryList", oneSlotOriginalObject);
		go.name = code;
		go.transform.parent = uiGrid.transform;
		go.transform.localPosition = oneSlotOriginalObject.transform.localPosition;
		go.transform.localScale = oneSlotOriginalObject.transform.localScale;
		go.transform.localRotation = oneSlotOriginalObject.transform.localRotation;
		
		go.SetActive(true);
		
		CountryListOneSlot countryListOneSlot = go.GetComponent<CountryListOneSlot>();
		countryListOneSlot.Play(name, code);
		
		m_slotObjects.Add(go);
	}
	private void ClearCountrySlots()
	{
		foreach (GameObject go in m_slotObjects)
		{
			PoolManager.Instance.Despawn("CountryList", go);
		}
		
		m_isMade = false;
		m_slotObjects.Clear();
	}
}
