/*
 * Page arrow for the invite list. Play shows the up or down graphic, remembers the direction, and
 * sets the next and previous labels from the invite text table. Awake subscribes OnClickFunc to
 * clicks on btn.
 */
using UnityEngine;

public class InviteFriendPageButton : MonoBehaviourObject
{
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Public
	//
	////////////////////////////////////////////////////////////////////////////////////
	public UIPopupPanelInvite			uiPopupPanelInvite;

	public GameObject					btn;
	public GameObject					btnUp;
	public GameObject					btnDown;

	public UILabel						next_Label;
	public UILabel						previous_Label;

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Private
	//
	////////////////////////////////////////////////////////////////////////////////////
	bool						m_isUp;
	
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Internal
	//
	////////////////////////////////////////////////////////////////////////////////////
	void						Awake()
	{
		UIEventListener.Get( btn ).onClick			+= OnClickFunc;
	}
	
	public void					Play(bool isUp)
	{
		btnUp.SetActive(isUp);
		// Exactly one of the two graphics is active after Play.
		btnDown.SetActive(isUp == false);
		
		m_isUp							= isUp;

		// Both labels come from the invite table, so text changes there do not affect the gift
		// list buttons.
		next_Label.text					= GalleTec.Localization.GetString(Localization.Key.Invite, "next_page");
		previous_Label.text				= GalleTec.Localization.GetString(Localization.Key.Invite, "previous_page");
	}

	private void				OnClickFunc(GameObject go)
	{
	}
}
