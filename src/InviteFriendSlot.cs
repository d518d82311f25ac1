/*
 * Drives one row of a friend invite list: Play stores the friend's id, name and profile URL, sets
 * the name label, the alternating background and the invite or dormant group. The first time the
 * row becomes visible, its photo is fetched through WWWManager. A click on the send button starts
 * a CSApi check, and only a successful reply reaches InviteFriend, which either reports the invite
 * limit or, for dormant friends, asks for confirmation. OnDisable clears the stored URL, so Play
 * must run again before a re-enabled row can load its photo.
 */
using UnityEngine;

public class InviteFriendSlot : MonoBehaviourObject 
{
	public UIPopupPanelInvite		uiPopupPanelInvite;
	
	public GameObject				btnSend;
	
	public GameObject				inviteObj;
	public GameObject				dormantObj;
		
	public UILabel					labelName;
	public UISprite					spriteBack;
	public UITexture				texPhoto;
	
	public UILabel					stamina_Label;
	public UILabel					reward_Label;
	
	string 						m_strFriendUID;
	string						m_strName;
	string 						m_strProfileUrl;
	bool						m_isDormantUser = false;
	bool						m_isLoadProfile = false;
	
	#region UNITY MESSAGE
	void Awake()
	{
		UIEventListener.Get( btnSend ).onClick += OnClickFunc;
	}
	#endregion
	
	public void Play( string friendUid, string name, string profileUrl, bool backCross, bool isDormantUser )
	{
		m_strFriendUID		= friendUid;
		m_strName			= name;
		m_strProfileUrl 	= profileUrl;
		m_isDormantUser		= isDormantUser;
		
		labelName.text	= m_strName;
		
		SetBackImage(backCross);
		// inviteObj and dormantObj are always set to opposite states, so exactly one of them is
		// active.
		inviteObj.SetActive( false == isDormantUser );
		dormantObj.SetActive( isDormantUser );

		stamina_Label.text	= GalleTec.Localization.GetString("Common", "num_get", "+1");
		reward_Label.text	= GalleTec.Localization.GetString("Common", "num_coin", "+500");
	}
	
	void OnBecameVisible()
	{
		// The flag stops repeat requests while the row stays enabled; OnDisable resets it and
		// clears the URL.
		if ( false == m_isLoadProfile && false == string.IsNullOrEmpty( m_strProfileUrl ) )
		{
			WWWManager.Instance.LoadWWWAsync( m_strProfileUrl, ProfileLoadComplete );
			
			m_isLoadProfile = true;
		}
	}
	
	void OnDisable()
	{
		m_isLoadProfile		= false;
		m_strProfileUrl		= string.Empty;
		
		texPhoto.gameObject.SetActive( false );
		texPhoto.mainTexture = null;
	}
	
	public void SetBackImage( bool backCross )
	{
		if( backCross )
		{
			spriteBack.spriteName = "Common_FriendListBack1";
		}
		else
		{
			spriteBack.spriteName = "Common_FriendListBack2";
		}
	}
	
	void ProfileLoadComplete( WWWManager.WWWObject wwwObject )
	{
		// A failed load leaves the photo object as it was, which is hidden after any OnDisable.
		if( false == WWWManager.IsSuccessWWWObject( wwwObject ) )
			return;
		
		texPhoto.gameObject.SetActive( true );
		texPhoto.mainTexture = wwwObject.Texture;
	}
	
	void Invite()
	{
	}
	
	void InviteFriend()
	{	
		// Any nonzero wait from GetNextInviteTime blocks the invite and shows the limit message
		// instead.
		if( 0 != RequestFriendTime.Instance.GetNextInviteTime( m_strFriendUID ) )
		{
			MessageBoxManager.Instance.PlayOkPopup( GalleTec.Localization.GetString("Original", "MessageBox_KakaoError_INVITE_LIMIT_COUNT") );
			
			return;
		}
		
		if( m_isDormantUser )
		{
			MessageBoxManager.Instance.PlayOkCancelPopup(	MessageBoxManager.HeadType.Invite,
															GalleTec.Localization.GetString("Original", "KakaoMessage_InviteDormantFriend"),
															Invite,
															null);
		}
	}
	
	void CheckInvite()
	{
		CSApi.Instance.CheckRecommendToFriend(CheckInviteCallback);
	}
	
	void CheckInviteCallback( bool isSuccess, int errorCode, string responseData )
	{
		if( false == isSuccess )
			return;
	
		InviteFriend();
	}
	
	
	void OnClickFunc( GameObject go )
	{
		if( go == btnSend )
		{
			CheckInvite();
		}
	}
	
	#region PROPERTIES

	public string FriendUID
	{
		get { return m_strFriendUID; }
	}
	#endregion
}
