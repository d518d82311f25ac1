/*
 * Shows the outcome of an upgrade in one of four sub-panels chosen by the result type, and handles
 * follow-up restore and repair requests made from that screen. Callers set the type and object ID
 * through InitPopup before the popup opens, and for a failed equipment result also set the
 * previous level through SetPrevLevel. The restore and repair callbacks write the returned cash,
 * game money, level and durability into the managers and then refresh the active sub-panel. A
 * failed request with error code 8 or 9 opens the game-money or cash shop.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using GalleTec;

public class UIPopupPanelContentsUpgradeResult : UIPopupPanel 
{
	public enum eResultType
	{
		None = 0,
		Character,
		EquipmentSuccess,
		EquipmentFailed,
		EquipmentRepair,
	}

	public ContentsSelectUpgradeResultChar			selectUpgradeResultChar;
	public ContentsSelectUpgradeResultEquipSuccess 	selUpgradeResultEquipSuccess;
	public ContentsSelectUpgradeResultEquipFailed   selUpgradeResultEquipFailed;
	public ContentsSelectUpgradeResultEquipRepair   selUpgradeResultEquipRepair;

	public UILabel[] confirm_Labels;
	public UILabel[] progress_Labels;

	private eResultType m_type;
	private int			m_iResultObjID;
	/// <summary>
	/// Read only by the EquipmentFailed view; InitPopup does not reset it, so it keeps its last
	/// value until SetPrevLevel is called again.
	/// </summary>
	private int			m_iPrevLevel;

	protected override void OnIn( bool isFirstCall )
	{
		ChangePageInfo( m_type );
		LanguageCheck();
	}

	private void LanguageCheck()
	{
		Localization.UpdateLabels( confirm_Labels, "Common" , "confirm" );
		Localization.UpdateLabels( progress_Labels, "ContentShop" , "enchant_progress" );
	}
	
	/// <summary>
	/// The character sub-panel is not stopped here; OnDisable resets it instead.
	/// </summary>
	protected override void OnOut()
	{
		selUpgradeResultEquipSuccess.StopSound();
		selUpgradeResultEquipFailed.StopSound();
		selUpgradeResultEquipRepair.StopSound();
	}

	/// <summary>
	/// Unity calls this whenever the component or its GameObject is disabled.
	/// </summary>
	void OnDisable()
	{
		selectUpgradeResultChar.Reset();
	}

	protected override void OnUpdate()
	{
		if( selUpgradeResultEquipFailed._activeSelf )
		{
		}
	}

	public void InitPopup( eResultType type, int id )
	{
		m_type = type;
		m_iResultObjID = id;
	}

	public void SetPrevLevel( int prevLevel )
	{
		m_iPrevLevel = prevLevel;
	}

	/// <summary>
	/// No equipment ID is passed; the response supplies the game and the equipment ID.
	/// </summary>
	public void RestoreEquip()
	{
		CSApi.Instance.RestoreEquip( RestoreEquipCallback );
	}

	public void RestoreEquipCallback( bool isSuccess, int errorCode, string responseData )
	{
		if( isSuccess )
		{
			var dic = (Dictionary<string, object>)Json.Deserialize( responseData );
			int cash = System.Convert.ToInt32( dic["a75"] );
			// The game comes from the response here, while repair uses GameData's current game.
			CommonDefine.Game game = (CommonDefine.Game)System.Convert.ToInt32( dic["a39"] );
			int equipId = System.Convert.ToInt32( dic["a49"] );
			int level = System.Convert.ToInt32( dic["a05"] );
			int durability = System.Convert.ToInt32( dic["a50"] );
			
			AccountManager.Instance.SetCash( cash );

			var equip = EquipmentManager.Instance.GetEquipment( game, equipId );
			// LevelUp is used to set the restored level taken from the response.
			equip.LevelUp( level );
			equip.SetDurability( durability );

			Refresh();
			
			// The restored level is passed as a format argument to the success message.
			MessageBoxManager.Instance.PlayOkPopup( Localization.GetString( "Original" , "MessageBox_RestoreEquipment_Success", level ) );
		}
		else
		{
			if( errorCode == 8 )
			{
				CashShopManager.Instance.PlayShopGameMoney( true );
			}
			else if( errorCode == 9 )
			{
				CashShopManager.Instance.PlayShopCash( true );
			}
		}
	}

	public void RepairEquip( int equipID )
	{
		CSApi.Instance.RepairEquip( equipID, RepairEquipCallback );
	}

	public void RepairEquipCallback( bool isSuccess, int errorCode, string responseData )
	{
		if( isSuccess )
		{
			var dic = (Dictionary<string, object>)Json.Deserialize( responseData );
			int durability = System.Convert.ToInt32( dic["a50"] );
			int gameMoney = System.Convert.ToInt32( dic["a74"] );
			int equipId = System.Convert.ToInt32( dic["a49"] );
			
			AccountManager.Instance.SetGameMoney( gameMoney, false );

			var equip = EquipmentManager.Instance.GetEquipment( GameData.Instance.CurrentGame, equipId );
			equip.SetDurability( durability );
			
			// After a repair, the repaired item becomes the current equipment for the current
			// game.
			EquipmentManager.Instance.ChangeCurrentEquipment( GameData.Instance.CurrentGame, equipId );

			Refresh();
		}
		else
		{
			if( errorCode == 8 )
			{
				CashShopManager.Instance.PlayShopGameMoney( true );
			}
			else if( errorCode == 9 )
			{
				CashShopManager.Instance.PlayShopCash( true );
			}
		}
	}

	/// <summary>
	/// All four sub-panels are hidden first, so at most one is visible; None leaves all of them
	/// hidden.
	/// </summary>
	private void ChangePageInfo( eResultType type )
	{
		selectUpgradeResultChar.SetActive( false );
		selUpgradeResultEquipSuccess.SetActive( false );
		selUpgradeResultEquipFailed.SetActive( false );
		selUpgradeResultEquipRepair.SetActive( false );

		if( type == eResultType.Character )
		{
			selectUpgradeResultChar.Play( m_iResultObjID );
		}
		else if( type == eResultType.EquipmentSuccess )
		{
			selUpgradeResultEquipSuccess.Play( m_iResultObjID );
		}
		else if( type == eResultType.EquipmentFailed )
		{
			// Only the failed view also receives the level from before the attempt.
			selUpgradeResultEquipFailed.Play( m_iResultObjID, m_iPrevLevel );
		}
		else if( type == eResultType.EquipmentRepair )
		{
			selUpgradeResultEquipRepair.Play( m_iResultObjID );
		}
	}

	private void Refresh()
	{
		if( m_type == eResultType.Character )
		{
			selectUpgradeResultChar.Refresh();
		}
		else if( m_type == eResultType.EquipmentSuccess )
		{
			selUpgradeResultEquipSuccess.Refresh();
		}
		else if( m_type == eResultType.EquipmentFailed )
		{
			selUpgradeResultEquipFailed.Refresh();
		}
		else if( m_type == eResultType.EquipmentRepair )
		{
			selUpgradeResultEquipRepair.Refresh();
		}
	}
}
