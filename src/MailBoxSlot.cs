/*
 * Shows one mail entry for a gift id. Play fills the message text, the reward icon, the sender
 * photo group and the optional expiry countdown from GiftItemManager, and the receive button
 * passes the gift id to uiPopupPanelMailBox.ReceiveGift. The sender photo is fetched once through
 * WWWManager when the row becomes visible. OnDisable resets the URL and photo, so a pooled row
 * must be played again. Update refreshes the countdown every frame, and gifts whose sender UID
 * matches a fixed string are treated as sent by the game.
 */
using UnityEngine;

public class MailBoxSlot : MonoBehaviourObject 
{
	public UIPopupPanelMailBox	uiPopupPanelMailBox;
	
	public GameObject			btnReceive;
	public GameObject			itemIcon;
	public GameObject			friendObj;
	
	public UILabel				labelMail;
	public UILabel				labelLimitTime;
	
	public UILabel				receive_Label;
	
	public UISprite				spriteItemIcon;
	public UITexture			texPhoto;

	int							m_iGiftId;
	
	bool						m_isLoadProfile	= false;
	string						m_strProfileUrl;
	
	public string[] spriteIconName = { "IconReward_Stamina",
									   "IconReward_Coin",
									   "IconReward_Diamond",
									   "IconReward_ItemTime",
									   "IconReward_ItemFeverUp",
									   "IconReward_ItemBox",
									   "IconReward_ItemFeverStart",
									   string.Empty,
									   "IconReward_ItemEquipment2",
									   "IconReward_ItemEquipment1",
									   "IconReward_ItemGift",
									   "IconReward_Admin",
									   "IconReward_Admin",
									   "Reward_Gift"
									 };

	/// <summary>
	/// Indexed directly by gift item id in SetItemIconInfo; ids at or past its length use
	/// final_gift-icon.
	/// </summary>
	public string[] spriteIconName_New = { "mailbox_stamina",
									   	   "mailbox_coin",
									   	   "mailbox_diamond",
									   	   "final_gift-icon",
									   	   "final_gift-icon",
									   	   "final_gift-icon",
									   	   "final_gift-icon",
									   	   "final_gift-icon",
									   	   "final_gift-icon",
									   	   "final_gift-icon",
									   	   "final_gift-icon",
									   	   "final_gift-icon",
									   	   "final_gift-icon",
									   	   "final_gift-icon"
									 };
		
	public string spriteGameMaster = "IconReward_Admin";

	#region UNITY MESSAGE
	void Awake()
	{
		UIEventListener.Get( btnReceive ).onClick += OnClickFunc;
	}
	
	void Update()
	{
		UpdateLimitTime();
	}
	#endregion
	
	public void Play( int giftId, bool backCross )
	{
		m_iGiftId = giftId;

		SetGiftItemInfo( giftId );
		SetItemIconInfo( giftId );
		SetFriendPhotoInfo( giftId );
		
		SetGiftItemLimitTime( giftId );

		receive_Label.text		= GalleTec.Localization.GetString("Mail", "receive");
	}
	
	void OnBecameVisible()
	{
		// The photo is requested only while the friend group is shown, and at most once until
		// OnDisable resets the flag.
		if ( friendObj.activeSelf && false == m_isLoadProfile && false == string.IsNullOrEmpty( m_strProfileUrl ) )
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
	
	void SetFriendPhotoInfo( int giftId )
	{
		int itemId = GiftItemManager.Instance.GetGiftItemId( giftId );

		if ( IsMaster( giftId ) )
		{
			friendObj.SetActive( false );			
		}
		else
		{
			// Senders other than the game show the friend group for item id 0 or STAMINA_3; gifts
			// sent by the game never show it.
			friendObj.SetActive( 0 == itemId || (int)CommonDefine.GiftItemType.STAMINA_3 == itemId );
		}
		
		if( friendObj.activeSelf )
		{
			string strFriendUID = GiftItemManager.Instance.GetGiftFromUID( giftId );		
		
			GameFriendInfo info = FriendManager.Instance.GetGameFriend( strFriendUID );
				
			// A sender missing from the friend list leaves m_strProfileUrl unchanged.
			if ( null != info )
			{
				m_strProfileUrl = info.ProfileURL;						
			}
		}
	}
	
	void SetItemIconInfo( int giftId )
	{
		int itemId = GiftItemManager.Instance.GetGiftItemId( giftId );
		
		if ( IsMaster( giftId ) )
		{
			itemIcon.SetActive( true );
		}
		else
		{
			// Gifts sent by the game always show an icon; other gifts show one unless the item id
			// is 0 or PROFILE_URL_UPDATE.
			itemIcon.SetActive( 0 != itemId && (int)CommonDefine.GiftItemType.PROFILE_URL_UPDATE != itemId );
		}
		
		if( itemIcon.activeSelf )
		{
			string strSprName = string.Empty;
			
			int type = itemId;
			
			if( type >= spriteIconName_New.Length )
			{
				strSprName = "final_gift-icon";
			}
			else
			{
				strSprName = spriteIconName_New[type];
			}
			
			spriteItemIcon.gameObject.SetActive( false == string.IsNullOrEmpty( strSprName ) );
			spriteItemIcon.spriteName = strSprName;
			spriteItemIcon.MakePixelPerfect();
			
			// The generic gift icon is shrunk to 90% after MakePixelPerfect, so a scale of (1,1,1)
			// becomes (0.9,0.9,1).
			if( strSprName == "final_gift-icon" )
			{
				Vector3 vecScale = spriteItemIcon.transform.localScale;
				spriteItemIcon.transform.localScale = new Vector3( vecScale.x * 0.9f, vecScale.y * 0.9f, 1.0f );
			}
		}
	}
	
	void SetGiftItemInfo( int giftId )
	{
		string strTitle = GiftItemManager.Instance.GetGiftTitleFromID( giftId );
		
		// A gift title, when present, replaces the composed message.
		if ( false == string.IsNullOrEmpty( strTitle ) )
		{
			labelMail.text = strTitle;
		}
		else
		{
			string strFriendUID	= GiftItemManager.Instance.GetGiftFromUID( giftId );		
			int itemId			= GiftItemManager.Instance.GetGiftItemId( giftId );
			int Value			= GiftItemManager.Instance.GetGiftItemAmount( giftId );
			
			string strFriendName = string.Empty;
			
			if( IsMaster( giftId ) )
			{
				strFriendName = GalleTec.Localization.GetString("Common", "gamename");
			}
			else
			{
				GameFriendInfo info = FriendManager.Instance.GetGameFriend( strFriendUID );
				
				if ( null != info )
				{
					strFriendName = info.Name;
				}
			}
			
			// The item text comes from the key GiftItem_ plus the id, so id 2 reads GiftItem_2;
			// this text and the amount feed the general templates.
			string strItemInfo = GalleTec.Localization.GetString("Original", string.Format("GiftItem_{0}", itemId.ToString()));
			
			if( 0 == itemId )
			{
				labelMail.text = GalleTec.Localization.GetString("Original", "MailBox_GiftItemGiftInfo", strFriendName, strItemInfo, Value);
			}
			else if( (int)CommonDefine.GiftItemType.CHARACTER == itemId )
			{
				// For character and equipment gifts the amount is used as the character or
				// equipment id, and the message names it from the CharName or EquipName table.
				GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( Value );
				
				labelMail.text = GalleTec.Localization.GetString("Original", "MailBox_GiftItemChar", strFriendName, GalleTec.Localization.GetString("CharName", characterInfo.Name));
			}
			else if( (int)CommonDefine.GiftItemType.EQUIPMENT == itemId )
			{
				EquipmentInfo equipmentInfo = EquipmentInfoManager.Instance.GetEquipmentInfo( Value );
				
				labelMail.text = GalleTec.Localization.GetString("Original", "MailBox_GiftItemChar", strFriendName, GalleTec.Localization.GetString("EquipName", equipmentInfo.Name));
			}
			else
			{
				labelMail.text = GalleTec.Localization.GetString("Original", "MailBox_GiftItemInfo", strFriendName, strItemInfo, Value);
			}
		}
	}

	void SetGiftItemLimitTime( int giftId )
	{
		CommonDefine.GiftDeleteType deleteType = GiftItemManager.Instance.GetGiftDeleteType( giftId );
		
		// The countdown label is shown only for gifts whose delete type is True.
		labelLimitTime.gameObject.SetActive( CommonDefine.GiftDeleteType.True == deleteType );
		
		UpdateLimitTime();
	}
	
	void UpdateLimitTime()
	{
		// Update calls this every frame; it does nothing while _activeSelf is false or the label
		// is hidden.
		if( !_activeSelf )
			return;
		
		if( labelLimitTime.gameObject.activeSelf )
		{
			int remainTime = ( int )GiftItemManager.Instance.GetRemainDeleteTime( m_iGiftId );

			// Seconds are split into hours modulo 24 and minutes: 5400 gives 01:30, and 90000 (25
			// hours) shows as 01:00.
			int iHour = remainTime / 3600 % 24;
			int iMin  = remainTime / 60 % 60;
			
			labelLimitTime.text = string.Format( "{0:00}:{1:00}", iHour, iMin );
		}
	}
	
	void ProfileLoadComplete( WWWManager.WWWObject wwwObject )
	{
		if( false == WWWManager.IsSuccessWWWObject( wwwObject ) )
			return;
		
		texPhoto.gameObject.SetActive( true );
		texPhoto.mainTexture = wwwObject.Texture;
	}
	
	void OnClickFunc( GameObject go )
	{
		if( go == btnReceive )
		{
			uiPopupPanelMailBox.ReceiveGift( m_iGiftId );
		}
	}
	
	bool IsMaster( int giftId )
	{
		string strFriendUID	= GiftItemManager.Instance.GetGiftFromUID( giftId );		
			
		// Gifts sent by the game are recognised by comparing the sender UID with this fixed
		// string.
		return strFriendUID == "text_valredor";
	}

	#region PROPERTIES
	public int GiftId
	{
		// MailBoxCommon.DeleteMail uses this to find the row for a gift.
		get { return m_iGiftId; }
	}
	#endregion
}
