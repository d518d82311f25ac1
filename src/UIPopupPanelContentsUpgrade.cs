/*
 * Drives the upgrade popup: it shows either the character or the equipment selection sub-panel,
 * sends level-up requests through CSApi, and writes the server response into the account,
 * character and equipment managers. InitPopup must be called before the popup opens, because OnIn
 * reads the stored type and ID to pick and start a sub-panel. After a successful level-up, each
 * callback fills in and plays the shared result popup, and closes this popup when the returned
 * level is the maximum. A failed request with error code 8 opens the game-money shop and code 9
 * opens the cash shop.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using GalleTec;

public class UIPopupPanelContentsUpgrade : UIPopupPanel
{
	public enum eUpgradeType
	{
		None = 0,
		Character,
		Equipment,
	}

	public UIPopupPanelContentsUpgradeResult	uiPopupPanelUpgradeResult;
	public ContentsSelectUpgradeChar			selectCharacter;
	public ContentsSelectUpgradeEquip			selectEquip;

	public UILabel[]	progress_Labels;
	public UILabel		bonus_Label;
	public UILabel		item_Label;
	public UILabel		enchant_Label;
	public UILabel		upgrade_Label;

	public Transform	black_Transform;
	public Transform	blue_Transform;

	public ParticleSystem	starParticle;

	/// <summary>
	/// Set only by InitPopup; None matches no branch, so ChangePageInfo and Refresh leave both
	/// sub-panels untouched.
	/// </summary>
	private eUpgradeType	m_type;
	private int				m_iUpgradeObjID;
	
	/// <summary>
	/// Runs on every opening, not only the first, so the page is rebuilt each time from the latest
	/// InitPopup values.
	/// </summary>
	protected override void OnIn( bool isFirstCall )
	{
		ChangePageInfo( m_type );
		LanguageCheck();
	}

	private void LanguageCheck()
	{
		Localization.UpdateLabels( progress_Labels, "ContentShop", "enchant_progress" );
		bonus_Label.text = Localization.GetString( "ContentShop" , "bonus_rate" );
		item_Label.text = Localization.GetString( "ContentShop" , "item_rate" );
		enchant_Label.text = Localization.GetString( "ContentShop" , "enchant" );
		upgrade_Label.text = Localization.GetString( "ContentShop" , "upgrade" );
	}
	
	/// <summary>
	/// Both sub-panels are told to stop sound, whichever one is active.
	/// </summary>
	protected override void OnOut()
	{
		selectCharacter.StopSound();
		selectEquip.StopSound();
	}

	/// <summary>
	/// Refreshing on focus lets the active sub-panel redraw from current manager state when this
	/// popup regains focus.
	/// </summary>
	protected override void OnFocus()
	{
		starParticle.Play();
		Refresh();
	}
	
	protected override void OnLostFocus()
	{
		starParticle.Stop();
	}

	/// <summary>
	/// Only stores the values; nothing changes on screen until the next OnIn.
	/// </summary>
	public void InitPopup( eUpgradeType type, int iID )
	{
		m_type = type;
		m_iUpgradeObjID = iID;
	}

	public void LevUpChar( int characterID )
	{
		CSApi.Instance.LevUpChar( characterID, LevUpCharCallBack );
	}

	public void LevUpCharCallBack( bool isSuccess, int errorCode, string responseData )
	{
		// Failure codes other than 8 and 9 return without any message.
		if( isSuccess == false )
		{
			if( errorCode == 8 )
			{
				CashShopManager.Instance.PlayShopGameMoney( true );
			}
			else if( errorCode == 9 )
			{
				CashShopManager.Instance.PlayShopCash( true );
			}
			return;
		}

		// The response must parse as a JSON object; a missing key throws KeyNotFoundException from
		// the dictionary indexer.
		var dic = (Dictionary<string, object>)Json.Deserialize( responseData );
		int charId = System.Convert.ToInt32(dic["a40"]);
		int level = System.Convert.ToInt32(dic["a05"]);
		int gameMoney = System.Convert.ToInt32(dic["a74"]);
		AccountManager.Instance.SetGameMoney( gameMoney, false );

		var gameChar = GameCharacterManager.Instance.GetCharacter( GameData.Instance.CurrentGame, charId );
		gameChar.LevelUp( level );
		
		// The result popup is played before the max-level check, so at the maximum level the
		// result still shows while this popup closes.
		uiPopupPanelUpgradeResult.InitPopup( UIPopupPanelContentsUpgradeResult.eResultType.Character, charId );
		UIPopupPanelManager.PlayPopup( uiPopupPanelUpgradeResult );
		if (GameCharacterInfoManager.Instance.GetCharacterInfo (charId).IsMaxLevel (level)) {
			Out ();
		}
	}

	public void LevUpEquip( int equipID, bool checkAssistLevUp )
	{
		CSApi.Instance.LevUpEquip( equipID, false, checkAssistLevUp, LevUpEquipCallback );
	}

	public void LevUpEquipCallback( bool isSuccess, int errorCode, string responseData )
	{
		if( isSuccess == false )
		{
			if( errorCode == 8 )
			{
				CashShopManager.Instance.PlayShopGameMoney( true );
			}
			else if( errorCode == 9 )
			{
				CashShopManager.Instance.PlayShopCash( true );
			}
			return;
		}

		var dic = (Dictionary<string, object>)Json.Deserialize( responseData );
		int result = System.Convert.ToInt32(dic["a93"]);
		int equipId = System.Convert.ToInt32(dic["a49"]);
		int level = System.Convert.ToInt32(dic["a05"]);
		int durability = System.Convert.ToInt32(dic["a50"]);
		int gameMoney = System.Convert.ToInt32(dic["a74"]);
		int cash = System.Convert.ToInt32(dic["a75"]);
		int preventLevDownCount = System.Convert.ToInt32(dic["b24"]);
		int assistLevUpCount = System.Convert.ToInt32(dic["b25"]);

		AccountManager.Instance.SetGameMoney( gameMoney, false );
		AccountManager.Instance.SetCash( cash );
		EquipmentManager.Instance.SetPreventLevDownCount( preventLevDownCount );
		EquipmentManager.Instance.SetAssistLevUpCount( assistLevUpCount );

		var equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo( equipId );
		var equip = EquipmentManager.Instance.GetEquipment( GameData.Instance.CurrentGame, equipId );
		// The previous level is read before LevelUp overwrites it, so the failed view can show the
		// level the equipment had before the attempt.
		int prevLevel = equip.Level;
		equip.LevelUp( level );
		equip.SetDurability( durability );
		
		// Result 0 shows success; 1 and 2 both show the failed view with the previous level; any
		// other value plays no result popup, but the state updates and the max-level check still
		// run.
		if( result == 0 )
		{
			uiPopupPanelUpgradeResult.InitPopup( UIPopupPanelContentsUpgradeResult.eResultType.EquipmentSuccess, equipId );
			UIPopupPanelManager.PlayPopup( uiPopupPanelUpgradeResult );
		}
		else if( result == 1 )
		{
			uiPopupPanelUpgradeResult.InitPopup( UIPopupPanelContentsUpgradeResult.eResultType.EquipmentFailed, equipId );
			uiPopupPanelUpgradeResult.SetPrevLevel( prevLevel );
			UIPopupPanelManager.PlayPopup( uiPopupPanelUpgradeResult );
		}
		else if( result == 2 )
		{
			uiPopupPanelUpgradeResult.InitPopup( UIPopupPanelContentsUpgradeResult.eResultType.EquipmentFailed, equipId );
			uiPopupPanelUpgradeResult.SetPrevLevel( prevLevel );
			UIPopupPanelManager.PlayPopup( uiPopupPanelUpgradeResult );
		}
		// The check uses the server-returned level, not the level before the attempt.
		if (EquipmentInfoManager.Instance.IsMaxLevel (equipInfo.EquipType, level)) {
			Out ();
		}
	}

	private void Refresh()
	{
		if( m_type == eUpgradeType.Character )
		{
			selectCharacter.Refresh();
		}
		else if( m_type == eUpgradeType.Equipment )
		{
			selectEquip.Refresh();
		}
	}

	/// <summary>
	/// The equipment page stretches both backgrounds vertically, by 1.16 and 1.17, and the
	/// character page sets them back to 1.0; exactly one sub-panel is left active and started with
	/// the stored ID.
	/// </summary>
	private void ChangePageInfo( eUpgradeType type )
	{
		if( type == eUpgradeType.Character )
		{
			black_Transform.localScale = new Vector3( 1f, 1.0f, 1f );
			blue_Transform.localScale = new Vector3( 1f, 1.0f, 1f );

			selectCharacter.SetActive( true );
			selectEquip.SetActive( false );
			selectCharacter.Play( m_iUpgradeObjID );
		}
		else if( type == eUpgradeType.Equipment )
		{
			black_Transform.localScale = new Vector3( 1f, 1.16f, 1f );
			blue_Transform.localScale = new Vector3( 1f, 1.17f, 1f );

			selectCharacter.SetActive( false );
			selectEquip.SetActive( true );
			selectEquip.Play( m_iUpgradeObjID );
		}
	}
}
