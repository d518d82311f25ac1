/*
 * Builds and drives the character selection list. MakeCharacterInfos returns the previous slots to
 * the pool, then spawns one pooled slot per trial character (skipped in Challenge mode) and per
 * owned or in-store character under uiGrid, and records each slot in m_gameInfolist. Purchases and
 * selections go to CSApi with callbacks that update AccountManager and GameCharacterManager and
 * then call Refresh, which redraws every active slot. Slots call back into this object to buy,
 * choose, or open the upgrade, free-play and gacha popups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ContentsSelectCharacter : MonoBehaviourObject
{
	public UIScrollView					panelContentsList;
	public UIPopupPanelContentsUpgrade		uiPopupPanelUpgrade;
	public UIPopupPanelContentsUpgradeResult	uiPopupPanelUpgradeResult;
	public UIPopupPanelFreePlay				uiPopupPanelFreePlay;
	public UIPopupPanelCharacterGachaShop	uiPopupPanelCharacterGacha;
	public GameObject						characterGachaObject;

	public GameObject						selCharOrginalObject;
	public UIGrid							uiGrid;
	public UIPanel							self_Panel;

	public AudioClip						paidAudioClip;

	private float							m_fChooseDelayTime;
	private int								m_iChooseCharacterID	= -1;
	private List<GameObject>				m_gameInfolist	= new List<GameObject>();

    void Awake()
    {
        // Width factor relative to a 16:9 portrait screen: a 1080x1920 screen gives 1, and a
        // 1080x2340 screen gives 1.7778/2.1667 ≈ 0.82, so the clip width becomes about 886.
        float screenBalanceChk = 1.7777778f / ((float)Screen.height / (float)Screen.width);
        
        self_Panel.clipRange = new Vector4(
            0f,
            135f,
            1080f * screenBalanceChk,
            1115f);
    }

    public void MakeCharacterInfos( CommonDefine.Game gameType )
	{
		// Old slots are despawned first, so calling this again rebuilds the list without
		// duplicating it.
		AllDestoryGameInfo();

		// 전체
		m_iChooseCharacterID = GameCharacterManager.Instance.GetCurrentCharacterID( gameType );

		// 체험존
		if( GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge )
		{
			// 챌린지 모드에서는 보상이외에는 체험존은 제외시킨다
		}
		else
		{
			// Nothing here removes a trial character that also appears in the total list below, so
			// one character can get both a trial slot and a normal slot.
			int[] gameCharacterIDs = ExperienceInfo.Instance.GetPlayExperienceCharId( gameType );
			foreach( int characterID in gameCharacterIDs )
			{
				// The info is used without a null check, so an id with no info throws here.
				GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterID);
				MakeCharacterInfo( characterID, characterInfo.StoreIndex, true );
			}
		}

		// 전체 캐릭터			
		int[] totalCharacterIDs = GameCharacterInfoManager.Instance.GetGameTotalCharacterId( gameType );
		foreach( int characterID in totalCharacterIDs )
		{
			bool my = GameCharacterManager.Instance.IsMyCharacter( gameType, characterID );
			GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( characterID );
			// A character that is neither owned nor in the store gets no slot.
			if( my || characterInfo.IsInStore )
			{
				MakeCharacterInfo( characterID, characterInfo.StoreIndex, false );
			}
		}

		// The scroll position is reset before the grid lays out the slots that were just spawned.
		RePosition();
	}


	public void Refresh()
	{
		foreach( GameObject gameObj in m_gameInfolist )
		{
			// Despawned or hidden slots are skipped, and only visible cards re-read their state.
			if( gameObj.activeSelf )
			{
				ContentsSelectCharacterSlot contentsSelectCharacterSlot = gameObj.GetComponentInChildren<ContentsSelectCharacterSlot>();
				contentsSelectCharacterSlot.Refresh();
			}
		}
	}


	public void RePosition()
	{
		panelContentsList.ResetPosition();
		uiGrid.Reposition();
	}

	void MakeCharacterGachaInfo()
	{
		// Moves the gacha entry under the grid with the template's local transform and gives it a
		// "00_" name prefix, ahead of the slot prefixes used below.
		characterGachaObject.transform.parent = uiGrid.transform;
		characterGachaObject.transform.localPosition = selCharOrginalObject.transform.localPosition;
		characterGachaObject.transform.localScale = selCharOrginalObject.transform.localScale;
		characterGachaObject.transform.localRotation = selCharOrginalObject.transform.localRotation;
		characterGachaObject.SetActive( true );
		
		characterGachaObject.transform.name = string.Format( "00_CharacterGacha" );
	}
	
	void MakeCharacterInfo( int characterID, int storeIndex,  bool experince )
	{
		// Spawns a pooled copy of the template and copies its local position, scale and rotation,
		// so every card starts where the template sits before the grid moves it.
		GameObject gameObj = PoolManager.Instance.Spawn( "GameCharacter", selCharOrginalObject );
		gameObj.transform.parent = uiGrid.transform;
		gameObj.transform.localPosition = selCharOrginalObject.transform.localPosition;
		gameObj.transform.localScale = selCharOrginalObject.transform.localScale;
		gameObj.transform.localRotation = selCharOrginalObject.transform.localRotation;
		gameObj.SetActive(true);
		
		ContentsSelectCharacterSlot m_contentsSelectCharacterSlot = gameObj.GetComponentInChildren<ContentsSelectCharacterSlot>();
		// Play must run after SetActive(true), because the slot's Refresh works on an active card.
		m_contentsSelectCharacterSlot.Play( characterID, experince );
		
		// The name prefix marks the group and the store index is zero-padded to three digits: a
		// normal character with store index 7 becomes "03_CharacaterSlot_007", and the last tested
		// one uses "02_".
		if( experince )
			gameObj.transform.name = string.Format( "01_CharacaterSlot_{0:000}", storeIndex );
		else if( characterID == GameCharacterManager.Instance.LastPlayerTestGameCharID )
			gameObj.transform.name = string.Format( "02_CharacaterSlot_{0:000}", storeIndex );
		else
			gameObj.transform.name = string.Format( "03_CharacaterSlot_{0:000}", storeIndex );
		
		// Tracking the slot here is what lets AllDestoryGameInfo and Refresh reach it later.
		m_gameInfolist.Add( gameObj );
		
		
	}
	
	void AllDestoryGameInfo()
	{
		foreach( GameObject gameObj in m_gameInfolist )
		{
			// The parent is cleared before despawning, so pooled objects leave the grid.
			gameObj.transform.parent = null;
			PoolManager.Instance.Despawn( "GameCharacter", gameObj );
		}		
		// The list is cleared so that Refresh never touches objects already returned to the pool.
		m_gameInfolist.Clear();	
	}	
	
	
	
	public void BuyChar( int characterID, CheerySportsCommon.eConditionCheckType conditionType )
	{
		// The server answer arrives in BuyCharCallback.
		CSApi.Instance.BuyChar( characterID, conditionType, this.BuyCharCallback );
	}
	
	public void BuyCharCallback( bool isSuccess, int errorCode, string responseData )
	{
		if( isSuccess == false )
		{
			// Shortage of game money opens the game-money shop and shortage of cash opens the cash
			// shop. Any other error returns without a message and changes nothing.
			if( errorCode == (int)CheerySportsCommon.eErrorCode.eErrorCode_Failed_Not_Enough_Point )
			{
				// 돈 부족 골드
				CashShopManager.Instance.PlayShopGameMoney(true);
			}			
			else if ( errorCode == (int)CheerySportsCommon.eErrorCode.eErrorCode_Failed_Not_Enough_Cash )	
			{
				CashShopManager.Instance.PlayShopCash(true);
			}
			
			return;
		}

		// The response is a JSON object read by fixed keys. A missing key throws
		// KeyNotFoundException from the dictionary indexer.
		Dictionary<string, object> data = (Dictionary<string,object>)(MiniJSON.Json.Deserialize(responseData));
		int updatedPoint = Convert.ToInt32( data["a74"] );
		int updatedCash = Convert.ToInt32( data["a75"] );
		int updatedGiftPoint = Convert.ToInt32( data["a76"] );


		CommonDefine.Game gameType = (CommonDefine.Game)Convert.ToInt32( data["a39"] );
		int characterID = Convert.ToInt32( data["a40"] );
		int point = Convert.ToInt32( data["a05"] );

		// Spent amounts are taken from the old balances before they are overwritten below. For
		// example, GameMoney 5000 and updatedPoint 3000 log 2000 spent with currency code "0", and
		// cash is logged with "1".
		int spentGameMoney = AccountManager.Instance.GameMoney - updatedPoint;
		int spentCash = AccountManager.Instance.Cash - updatedCash;
		
		if (spentGameMoney > 0)
		{
			GalleTec.API.EventLog("PURCHASE_ITEM", "0", spentGameMoney.ToString(), "Char_" + characterID.ToString());
		}

		if (spentCash > 0)
		{
			GalleTec.API.EventLog("PURCHASE_ITEM", "1", spentCash.ToString(), "Char_" + characterID.ToString());
		}

		// Balances are replaced with the server's values rather than adjusted locally.
		AccountManager.Instance.SetGameMoney( updatedPoint, false );
		AccountManager.Instance.SetCash( updatedCash );
		AccountManager.Instance.SetGiftPoint( updatedGiftPoint );
		
		// The bought character is added and made current before Refresh, so its card redraws as
		// Selected.
		GameCharacterManager.Instance.AddCharacter( gameType, characterID, point );
		GameCharacterManager.Instance.ChangeCurrentCharacter( gameType, characterID );
		
		Refresh();
		

		MessageBoxManager.Instance.PlayOkPopup( MessageBoxManager.HeadType.BuyCharacter, GalleTec.Localization.GetString("Original", "MessageBox_BuyCharacter_Success"));

		AudioManager.Instance.PlayAudioClip( paidAudioClip );
	}



	// 선택하려는 아이템
	public void ChooseChar( int characterID )
	{
		// 로비와 캐릭터 선택창을 왔다갔다할 때 서버에 자주 호출하지 
		// 않도록 일정 Time 을 주기로함
		if( ( TimeHelper.realtimeSinceStartup - m_fChooseDelayTime ) > 0.5f )
		{
			// Stored only with the request, so the callback applies the character that was sent;
			// a call skipped within 0.5 s changes nothing.
			m_iChooseCharacterID = characterID;
			CSApi.Instance.ChooseChar( characterID, this.ChooseCharCallback );
			
			// The timestamp is taken only when a request is sent. With a request at 10.0 s, a call
			// at 10.3 s is dropped and one at 10.6 s is sent.
			m_fChooseDelayTime = Time.realtimeSinceStartup;
		}
	}

   	/// <summary>
   	/// On failure the current character is left unchanged.
   	/// </summary>
   	public void ChooseCharCallback( bool isSuccess, int errorCode, string responseData )
	{
		if( !isSuccess )
		{
			return;
		}

		// -1 is the field's initial value, meaning no character has been chosen yet.
		if (m_iChooseCharacterID != -1)
		{
			// 선택되어진 캐릭터에 관한 부분을 모두 초기화해줌..
			GameCharacterManager.Instance.ChangeCurrentCharacter(GameData.Instance.CurrentGame, m_iChooseCharacterID);

			Refresh();	
		}
	}

	public void PlayPopupUpgrade(int iCharacterId)
	{	
		// The popup is initialised with the character before it is shown, so it opens on that
		// character.
		uiPopupPanelUpgrade.InitPopup(UIPopupPanelContentsUpgrade.eUpgradeType.Character, iCharacterId);
		UIPopupPanelManager.PlayPopup(uiPopupPanelUpgrade);
	}

	public void PlayPopupFreePlay(int iCharacterId)
	{	
		uiPopupPanelFreePlay.InitPopup(iCharacterId);
		
		UIPopupPanelManager.PlayPopup(uiPopupPanelFreePlay);
	}

	public void PlayPopupCharacterGacha()
	{
		UIPopupPanelManager.PlayPopup(uiPopupPanelCharacterGacha);
	}
}
