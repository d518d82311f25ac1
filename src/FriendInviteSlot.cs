/*
 * Fills one friend row with profile, name, rank sprite and score, and sends a friendly invite to
 * that friend's id when its button is clicked. SetFriendInfo resets the row to white and not
 * invited. A click grays the row at once, while the server callback marks it invited only on
 * success.
 */
using UnityEngine;
using GalleTec;
using CSProtocol;
using CodeStage.AntiCheat.ObscuredTypes;

public class FriendInviteSlot : MonoBehaviour
{
	public SimplePlayerControl mPlayerControl;
	public UILabel PlayerName_Label;
	public UISprite Grade_Sprite;
	public UILabel RankPoint_Label;
	public UISprite InviteBg_Sprite;
	public UISprite InviteIcon_Sprite;
	public UILabel Invite_Label;
	public GameObject Invite_Btn;

	/// <summary>
	/// Set only by a successful invite response. SetFriendInfo clears it, so a reused row can
	/// invite again.
	/// </summary>
	bool hasinvite;
	string muid;

	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(Invite_Btn).onClick 			+= OnClickFunction;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SetFriendInfo(GameFriendInfo minfo)
	{
		hasinvite = false;
		mPlayerControl.SetPlayerInfo(minfo.ProfileURL,minfo.Country);
		PlayerName_Label.text = minfo.Name;
		// The rank level picks the sprite by name; e.g. level 3 gives Qualifying_3.
		Grade_Sprite.spriteName = "Qualifying_"+minfo.RankLevel;
		RankPoint_Label.text = minfo.RankScore.ToString("N0");
		muid = minfo.FBID;
		
		InviteBg_Sprite.color 	= Color.white;
		InviteIcon_Sprite.color 	= Color.white;
		Invite_Label.color 		= Color.white;

		Invite_Label.text 		= GalleTec.Localization.GetString( "GameMode","vs_invite");
	}
	
	
	public void OnClickFunction(GameObject btn)
	{
		if(btn == Invite_Btn && !hasinvite && !string.IsNullOrEmpty (muid) )
		{
			CSApi.Instance.FriendlyInvite(muid,OnFriendlyInvite);
			InviteBg_Sprite.color 	= Color.gray;
			InviteIcon_Sprite.color 	= Color.gray;
			Invite_Label.color 		= Color.gray;
		}
	}

	public void OnFriendlyInvite(bool isSuccess,object mobj)
	{
		if(isSuccess)
		{
			hasinvite = true;
			
		}
	}
}
