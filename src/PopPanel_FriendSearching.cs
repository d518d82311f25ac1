/*
 * A friend-invite popup that lists game friends. Each In spawns one pooled slot per GameFriendInfo
 * from FriendManager under the grid, repositions the grid and then opens. OnOut returns every
 * spawned slot to the "FriendInviteList" pool and clears the list, so the next In starts from an
 * empty list. The close button, or Escape while this is the current popup, closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopPanel_FriendSearching : GamePanel
{
	public GameObject Close_btn ;
	public UILabel TopTitle_Label ;
	public UILabel TopTip_Label;
	public GameObject FriendSlot_obj ;
	public UIGrid FriendList_Grid ;

	/// <summary>
	/// Tracks the spawned slots so that OnOut can return each one to the pool.
	/// </summary>
	public List<GameObject> FriendList = new List<GameObject> ();

	void Start ()
	{
		UIEventListener.Get( Close_btn ).onClick += OnClickFunction ;
	}

	void Update ()
	{
		if ( Input.GetKeyDown ( KeyCode.Escape ) && GamePanelManager.Instance.CurrentPopPanel == this )
		{
			GamePanelManager.Instance.ClosePopup ( this ) ;
		}
	}

	public override void In (UnityEngine.Events.UnityAction action = null)
	{
		TopTitle_Label.text = GalleTec.Localization.GetString("Friend", "invite_page_title");
		TopTip_Label.text = GalleTec.Localization.GetString("GameMode", "room_invite_tip");
		foreach(GameFriendInfo mInfo in FriendManager.Instance.GetGameFriendInfos())
		{
			MakeFriendSlot (mInfo);
		}
		// Runs once after all slots are added, so the grid lays them out in a single pass.
		FriendList_Grid.Reposition ();
		base.In (action);
	}

	public void MakeFriendSlot ( GameFriendInfo minfo )
	{
		GameObject mslot = PoolManager.Instance.Spawn("FriendInviteList", FriendSlot_obj);
		mslot.transform.parent = FriendList_Grid.transform;
		// The parent is set first, so the template's copied local position, scale and rotation
		// apply relative to the grid.
		mslot.transform.localPosition = FriendSlot_obj.transform.localPosition;
		mslot.transform.localScale = FriendSlot_obj.transform.localScale;
		mslot.transform.localRotation = FriendSlot_obj.transform.localRotation;
		mslot.SetActive( true ) ;
		// The slot is activated before SetFriendInfo fills it and before it is tracked for
		// despawn.
		mslot.GetComponent<FriendInviteSlot>().SetFriendInfo(minfo) ;
		FriendList.Add ( mslot ) ;
	}

	public void OnClickFunction ( GameObject btn )
	{
		if ( btn == Close_btn )
		{
			ClosePopup() ;
		}
	}

	protected override void OnOut ()
	{
		foreach(GameObject mobj in FriendList )
		{
			PoolManager.Instance.Despawn( "FriendInviteList" , mobj );
		}
		FriendList.Clear();
	}
}
