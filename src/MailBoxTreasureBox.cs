/*
 * Keeps a list of mail entries spawned from the pooled "MailSpecial" template under a UIGrid, and
 * returns them all to the pool on Reset. MakeMail and DeleteMail both re-lay the grid and rewind
 * the scroll view. Only the delete path also marks the panel's widgets as non-static and refreshes
 * it, so rows that moved get redrawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MailBoxTreasureBox : MonoBehaviourObject
{
	// Game Object
	public UIPanel panelMaillist;
	public UIScrollView panelMaillistDraggable;
	public UIPopupPanelMailBox uiPopupPanelMailBox;
	
	public GameObject mailOrginalObject;
	public UIGrid uiGrid;

	// Member variable
	private List<GameObject> m_treasureBoxlist = new List<GameObject>();
	
	public void Play()
	{
		// Mail making
		MakeMail();
	}
	
	public void Reset()
	{
		// 初期化
		AllDeleteMail();
	}
    
	#region Treasure Box
	public void MakeMail()
	{
		RePosition(false);
	}
	
	public void DeleteMail(int treasureItemId)
	{
		RePosition(true);
	}
	
	private void MakeMailInfo(int treasureItemId)
	{
		GameObject mailSpecial = PoolManager.Instance.Spawn("MailSpecial", mailOrginalObject);
		mailSpecial.transform.parent = uiGrid.transform;
		// The template's local transform is copied after reparenting, so the copy matches the
		// template inside the grid until Reposition lays it out.
		mailSpecial.transform.localPosition = mailOrginalObject.transform.localPosition;
		mailSpecial.transform.localScale = mailOrginalObject.transform.localScale;
		mailSpecial.transform.localRotation = mailOrginalObject.transform.localRotation;
		mailSpecial.SetActive(true);
		
		m_treasureBoxlist.Add(mailSpecial);
	}
	
	private void AllDeleteMail()
	{
		foreach (GameObject item in m_treasureBoxlist)
		{
			// The entry is detached from the grid before despawning, so a later uiGrid.Reposition
			// no longer counts it.
			item.transform.parent = null;
			PoolManager.Instance.Despawn("MailSpecial", item);
		}
		m_treasureBoxlist.Clear();
	}
	
	private void RePosition(bool isNow)
	{
		uiGrid.Reposition();
		panelMaillistDraggable.ResetPosition();
		
		if(isNow == true)
		{
			panelMaillist.widgetsAreStatic = false;
			panelMaillist.Refresh();
		}
	}
	#endregion

}
