/*
 * Shows one friend in the gift list and loads their profile photo lazily. Play stores the uid and
 * photo URL and hides the photo. Each Update starts one async load once the slot is visible, no
 * load has started, a URL is set and realtime has passed the moment it became visible. The loaded
 * texture is shown only on success. Disabling the object resets the flag, clears the URL and hides
 * the photo, so a reused slot needs Play again before it loads anything.
 */
using UnityEngine;

public class GiftFriendOneSlot : MonoBehaviourObject
{
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Public
	//
	////////////////////////////////////////////////////////////////////////////////////
	public	UIPopupPanelGiftFriend			uiPopupPanelGiftFriend;

	public	UITexture						texPhoto;
	public	UILabel							labelName;
	public	GameObject						btnGift;

    public const float profileLoadDelay = 0f;

	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Private
	//
	////////////////////////////////////////////////////////////////////////////////////
	private		string						m_uid;
	private		string						m_profileUrl;

	/// <summary>
	/// Set as soon as a load starts, so each enable cycle requests the URL at most once.
	/// </summary>
	private		bool						m_isLoadProfile;
	
	private		bool						m_isVisiable;
	/// <summary>
	/// Realtime at which the slot last became visible.
	/// </summary>
	private		float						m_fVisiableTime;

	private		bool						IsLoadProfileTime
	{
		get
		{
			// Strict less-than, so the load waits until realtime has moved past the moment of
			// becoming visible.
			return m_fVisiableTime < TimeHelper.realtimeSinceStartup;
		}
	}
	
	////////////////////////////////////////////////////////////////////////////////////
	//
	//  Internal
	//
	////////////////////////////////////////////////////////////////////////////////////
	void							Awake()
	{		
		UIEventListener.Get( btnGift ).onClick															+= OnClickFunction;
	}

    void                            Update()
    {
        UpdateProfile();
    }

    public void                     Play(string uId, string nickName, string profileUrl)
	{
		m_uid				= uId;
		m_profileUrl		= profileUrl;
		
		texPhoto.gameObject.SetActive(false);
		labelName.text		= nickName;
	}

    void                            UpdateProfile()
    {
		// All four conditions must hold together. A slot that is off-screen or has an empty URL
		// never starts a request.
		if ( m_isVisiable 
			&& false == m_isLoadProfile			
			&& IsLoadProfileTime 			
			&& false == string.IsNullOrEmpty( m_profileUrl ) 
			)
		{

			WWWManager.Instance.LoadWWWAsync( m_profileUrl, ProfileLoadComplete );
			// Set right after the request starts, before the callback arrives, so later Updates do
			// not start a second request.
			m_isLoadProfile = true;
		}
	}

	private	void							OnDisable()
	{
		// Clearing the URL blocks any load until Play supplies a new one.
		m_isLoadProfile						= false;
		m_profileUrl						= string.Empty;

		texPhoto.gameObject.SetActive(false);
		texPhoto.mainTexture				= null;
	}
	
	/// <summary>
	/// Unity calls this when a renderer on this object becomes visible to any camera.
	/// </summary>
	private void							OnBecameVisible()
	{
		m_isVisiable						= true;
		m_fVisiableTime						= TimeHelper.realtimeSinceStartup;
	}
	
	private void							OnBecameInvisible()
	{
		m_isVisiable						= false;
	}

    private void                            ProfileLoadComplete(WWWManager.WWWObject wwwObject)
    {
		// A failed load leaves the photo hidden.
		if ( false == WWWManager.IsSuccessWWWObject(wwwObject) )
			return;

		texPhoto.mainTexture				= wwwObject.Texture;
		texPhoto.gameObject.SetActive(true);
	}

	private void							OnClickFunction(GameObject go)
	{
		if (btnGift == go)
		{
			// Opens the gift shop for this friend's uid.
			uiPopupPanelGiftFriend.OpenGiftCashShop(m_uid);
		}
	}
}
