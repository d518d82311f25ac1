/*
 * Drives one room slot. SetData shows either an empty plus icon or the player's head and country,
 * plus a host marker, and remembers whether the slot is filled. Clicking the slot opens the friend
 * search popup. When the user is not logged in to Facebook and the account is not under
 * censorship, it asks for a login first.
 */
using UnityEngine;
using GalleTec;
using GalleTec.Events;
using GalleTec.IAP;
using CSProtocol;
using CSProtocol.Constant;
using CodeStage.AntiCheat.ObscuredTypes;

public class FriendPlayerControl : MonoBehaviour
{
	public GameObject RoomHost_obj;
	public GameObject EmptyPlus_obj;
    public GameObject Country_obj;
	public GameObject PlayerHeadSprite_obj;
	public GameObject PlayerHeadTexture_obj;

	public PopPanel_FriendSearching mPopSearching;

	/// <summary>
	/// Written by SetData. When logged in, a filled slot ignores clicks.
	/// </summary>
	bool ishaveplayer;
	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(gameObject).onClick 			+= OnClickFunction;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SetData(bool haveplayer ,bool isHost)
	{
		ishaveplayer = haveplayer;

		RoomHost_obj.SetActive(isHost);
		EmptyPlus_obj.SetActive(!haveplayer);
		PlayerHeadSprite_obj.SetActive(haveplayer);
		PlayerHeadTexture_obj.SetActive(haveplayer);

        Country_obj.SetActive( haveplayer );
	}

	public void OnClickFunction(GameObject btn)
	{
		FBAPI.FBLoginInfo info = FBAPI.GetFBLoginInfo();

        // Without a login, the popup opens only from the login success callback, which runs inside
        // the first callback given to PlayMessage.
        if (!info.isLoggedIn && !AccountManager.Instance.IsCensorship)
		{
			GamePanelManager.Instance.PlayMessage( GalleTec.Localization.GetString( "Common","system"),
			                                      GalleTec.Localization.GetString( "Common","fb_login"),
			                                      delegate{
																FacebookManager.Instance().FacebookLogin(delegate{

                                                                GamePanelManager.Instance.PlayPopup(mPopSearching);

																});
			                                      },null
			                                      );
		}
		else
		{
			// This branch runs when the user is logged in or the account is censored, so a
			// censored account never opens the popup here.
			if(btn == gameObject && !ishaveplayer && !AccountManager.Instance.IsCensorship)
			{                 
                GamePanelManager.Instance.PlayPopup( mPopSearching );
			}
			
			
		}
	}

}
