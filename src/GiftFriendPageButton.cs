/*
 * Page arrow for the gift friend list. Play shows the up or down graphic, remembers the direction
 * and sets both localized page labels. A click on btn asks the gift friend popup to change page:
 * true when the button was set as up, false otherwise.
 */
using UnityEngine;

public class GiftFriendPageButton : MonoBehaviourObject
{
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Public
	//
	////////////////////////////////////////////////////////////////////////////////////
	public	UIPopupPanelGiftFriend				uiPopupPanelGiftFriend;

	public	GameObject					btn;
	public	GameObject					btnUp;
	public	GameObject					btnDown;

	public	UILabel						next_Label;
	public	UILabel						previous_Label;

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

		next_Label.text					= GalleTec.Localization.GetString(Localization.Key.GiftFriend, "next_page");
		previous_Label.text				= GalleTec.Localization.GetString(Localization.Key.GiftFriend, "previous_page");
	}

	private void				OnClickFunc(GameObject go)
	{
		if (go == btn)
		{
			// The stored direction picks the page change passed to the popup.
			if (m_isUp)
				uiPopupPanelGiftFriend.ChangePage(true);			// right page
			else
				uiPopupPanelGiftFriend.ChangePage(false);			// left page
		}
	}
}
