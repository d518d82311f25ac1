/*
 * Builds and maintains the mail list. MakeMail despawns any existing rows, then spawns one pooled
 * MailBoxSlot row under the grid for each gift id from GiftItemManager, and finally repositions
 * the grid and scroll view. DeleteMail returns a single row to the pool and lays out the rest
 * again. m_mailInfolist tracks the spawned rows so they can be returned to the "MailNormal" pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class MailBoxCommon : MonoBehaviourObject 
{
	public UIPanel					panelMaillist;
	
	public UIScrollView				panelMaillistDraggable;
	
	public UIPopupPanelMailBox		uiPopupPanelMailBox;
	
	public GameObject				mailOrginalObject;

	public UIGrid					uiGrid;
		
	List<GameObject> 				m_mailInfolist = new List<GameObject>();
	
	public void Play()
	{
		MakeMail();
	}
	
	public void Reset()
	{
		AllDeleteMail();
	}
	
	public void MakeMail()
	{
		AllDeleteMail();
		
		int[] iGiftId = GiftItemManager.Instance.GetTotalGiftId();
		
		// Backgrounds alternate starting with true: the first row gets true, the second false, the
		// third true.
		bool mailBackCross = true;
		
		foreach( int id in iGiftId )
		{
			MakeMailInfo( id, mailBackCross );
			
			mailBackCross = !mailBackCross;
		}
		
		RePosition( false );
	}

	public void DeleteMail( int giftId )
	{
		foreach( GameObject mailObj in m_mailInfolist )
		{
			MailBoxSlot info = mailObj.GetComponent<MailBoxSlot>();
			
			if( info.GiftId == giftId )
			{
				// The row is detached from the grid before it is despawned. The break right after
				// Remove is required, because continuing a foreach over a List that has been
				// modified throws.
				mailObj.transform.parent = null;
				PoolManager.Instance.Despawn( "MailNormal", mailObj );
				m_mailInfolist.Remove( mailObj );
	
				break;			
			}
		}
		
		RePosition( true );
		ReBackImage();
	}
	
	void MakeMailInfo( int giftId, bool bBackCross )
	{
		GameObject mailObj = PoolManager.Instance.Spawn( "MailNormal", mailOrginalObject);
		mailObj.transform.parent = uiGrid.transform;
		mailObj.transform.localPosition = mailOrginalObject.transform.localPosition;
		mailObj.transform.localScale    = mailOrginalObject.transform.localScale;
		mailObj.transform.localRotation = mailOrginalObject.transform.localRotation;

		MailBoxSlot info = mailObj.GetComponent<MailBoxSlot>();
		info.Play(giftId, bBackCross);
		
		mailObj.SetActive( true );

		m_mailInfolist.Add( mailObj );
	}
	
	void AllDeleteMail()
	{
		foreach( GameObject mailObj in m_mailInfolist )
		{
			mailObj.transform.parent = null;
			PoolManager.Instance.Despawn( "MailNormal", mailObj );
		}
		
		m_mailInfolist.Clear();
	}
	
	void Test()
	{
		// Deactivating each row runs MailBoxSlot.OnDisable, which clears that row's profile URL
		// and hides its photo before the row is activated again.
		foreach( GameObject obj in m_mailInfolist )
		{
			obj.SetActive( false );
			obj.SetActive( true );
		}
	}
	
	void RePosition( bool isNow )
	{
		uiGrid.Reposition();
		panelMaillistDraggable.ResetPosition();
		
		Test();
		
		// After a deletion, the panel's widgetsAreStatic flag is cleared and the panel is
		// refreshed so that moved rows are redrawn.
		if( isNow )
		{
			panelMaillist.widgetsAreStatic = false;
			panelMaillist.Refresh();
		}
	}
	
	void ReBackImage()
	{
		bool backCross = true;
		foreach( GameObject mailObj in m_mailInfolist )
		{
			MailBoxSlot backInfo = mailObj.GetComponent<MailBoxSlot>();
			
			backCross = !backCross;
		}
	}	
}
