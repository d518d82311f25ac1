/*
 * Drives the pre-game item selection popup: item buttons and buy buttons are wired once in Awake,
 * each tap on an item asks itemSelectItemInfo to record the selection, and BuyBtnInfo and
 * SelectInfo then redraw the price buttons and the description from that selection. A buy goes to
 * the server through CSApi with BuyComsumeItemCallback as the reply handler; the reply updates
 * AccountManager balances and ConsumeItemManager stock, then the panel refreshes. item_ID is set
 * before each request so the callback can tag its purchase log, and a first-time tutorial can lead
 * straight into the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using GalleTec;
using MiniJSON;
using CheerySportsCommon;

public class UIPopupPanelItemSelect : UIPopupPanel
{
	public ItemSelectItemInfo	itemSelectItemInfo;

	public GameObject	btnBuy;
	public GameObject   btnBuyCash;
	public GameObject	btnFree;
	public GameObject   btnBuyRank;
	public GameObject	btnBack;

	public UILabel	labelPrice;
	public UILabel  labelCashPrice;
	public UILabel  labelRankPrice;
	public UILabel	labelSelItemDesc;
	public UILabel	labelName;
	public UISprite	spriteSelItem;

	public ItemSelectNoSelect		itemSelectNoSelect;
	public GameObject			itemInfo_Obj;

	public UILabel[]			buy_Labels;
	public UILabel				free_Label;
	public UILabel				sale_Label;

	public Transform			start_Transform;

	public Mainmenu				mainMenu;

	bool m_isAwake				= false;
	string item_ID				= string.Empty;

	/// <summary>
	/// Indexed by the integer value of the selected ConsumeItemType in SelectInfo, so the entry
	/// order must follow the enum order; adding a type without adding a sprite here at the same
	/// position shows the wrong icon or throws out of range.
	/// </summary>
	static public string[] spriteItems = new string[]{
		"Reward-Sprites_icon_Time",
		"Reward-Sprites_icon_Fever",
		"Reward-Sprites_icon_box",
		"Reward-Sprites_icon_Fever-Start","Reward-Sprites_icon_Time2",
		"Reward-Sprites_icon_Fever2",
		"Reward-Sprites_icon_box2",
		"Reward-Sprites_icon_Fever-Start2",
		"Reward-Sprites_icon_Fever-Exp",
		"Reward-Sprites_icon_Coin",
		"Reward-Sprites_icon_fraction",
		string.Empty,
		"Reward-Sprites-btn",
		"Reward-Sprites_icon_Turntable-Turn",
		"Reward-Sprites_icon_Turntable-Turn",
		"Reward-Sprites_icon_Turntable-Turn",
		"Reward-Sprites_icon_Turntable-Turn",
		// timeUp2 feverGaugeUp2 itemPercentUp2 feverGaugeStartUp2
		"Reward-Sprites_icon_Time", "Reward-Sprites_icon_Fever", "Reward-Sprites_icon_box", "Reward-Sprites_icon_Fever-Start"
	};

	/// <summary>
	/// Indexed by the integer value of GameData's current game rather than by item type, because
	/// the Sport item shows an icon specific to each game.
	/// </summary>
	static public string[] spriteSportItems = new string[]{
		"Reward-Sprites_Exclusive_01",
		"Reward-Sprites_Exclusive_02",
		"Reward-Sprites_Exclusive_03",
		"Reward-Sprites_Exclusive_05",
		"ItemSelect_SportsItem6",
		"ItemSelect_SportsItem2",					// nsItemMinigameStonePower,
		"ItemSelect_SportsItem8",					// nsItemMinigameFeverGauge,
		"ItemSelect_SportsItem7",					// nsItemMinigameBaseGauge,
		"ItemSelect_SportsItem9",
		"ItemSelect_SportsItem10",
		"ItemSelect_SportsItem11",					// nsItemMinigameBonusSpin,
		"Reward-Sprites_Exclusive_04",				// nsItemCoin1ChangeToCoin10,
		"ItemSelect_SportsItem13",					// nsItemCoinChange10PerTry
		"Reward-Sprites_Exclusive_06",			// nsItemGetNormalItemAfterCombo,				
		"ItemSelect_SportItem15",							// nsItemMinigameComboFeverGaugeIncrease,
		"ItemSelect_SportItem16"							// nsItemMinigameComboStoneIncrease,
	};
	
	static public string spriteEmptySuerItem	= "ItemSelect_None";

	/// <summary>
	/// Guarded by m_isAwake because OnIn may call this before Unity does; without the flag every
	/// handler would be added twice and one tap would buy twice.
	/// </summary>
	void Awake()
	{
		if( m_isAwake == false )
		{
			UIEventListener.Get(btnBuy).onClick			+= OnClick;
			UIEventListener.Get(btnBuyCash).onClick		+= OnClick;
			UIEventListener.Get(btnFree).onClick		+= OnClick;
			UIEventListener.Get(btnBuyRank).onClick		+= OnClick;
			UIEventListener.Get(btnBack).onClick		+= OnClick;

			UIEventListener.Get(itemSelectItemInfo.timeUp.gameObject		).onClick			  += OnItemSelect;
			UIEventListener.Get(itemSelectItemInfo.feverGaugeUp.gameObject	).onClick			  += OnItemSelect;
			UIEventListener.Get(itemSelectItemInfo.itemPercentUp.gameObject	).onClick			  += OnItemSelect;
			UIEventListener.Get(itemSelectItemInfo.feverGaugeStartUp.gameObject).onClick		  += OnItemSelect;
			UIEventListener.Get(itemSelectItemInfo.sport.gameObject).onClick 		  += OnItemSelect;
			UIEventListener.Get(itemSelectItemInfo.superItem.gameObject).onClick			  += OnItemSelect;
			UIEventListener.Get(itemSelectItemInfo.spinWheel_10.gameObject).onClick			  += OnItemSelect;
			UIEventListener.Get(itemSelectItemInfo.spinWheel_30.gameObject).onClick			  += OnItemSelect;
			UIEventListener.Get(itemSelectItemInfo.spinWheel_50.gameObject).onClick			  += OnItemSelect;
			UIEventListener.Get(itemSelectItemInfo.spinWheel_100.gameObject).onClick			  += OnItemSelect;
			m_isAwake					 = true;
		}
	}

	/// <summary>
	/// Clears any previous selection first, so the popup always opens with nothing chosen and
	/// BuyBtnInfo and SelectInfo show the empty state until the player taps an item.
	/// </summary>
	override protected void OnIn(bool isFirstCall)
	{
		if( m_isAwake == false )
			Awake();

		ConsumeItemManager.Instance.ClearSelected();

		itemSelectItemInfo.Play();
		// Spin wheel items are hidden in Challenge mode and shown in every other mode.
		if(GameData.Instance.CurrentGameMode == GameData.GameMode.Challenge)
		{
			SetSpinButton(false);
		}
		else
		{
			SetSpinButton(true);
		}

		BuyBtnInfo();
		SelectInfo();

		LanguageCheck();

		PlayTutorial_5();
	}

	void SetSpinButton(bool isOn)
	{
		itemSelectItemInfo.spinWheel_10.gameObject.SetActive(isOn);
		itemSelectItemInfo.spinWheel_30.gameObject.SetActive(isOn);
		itemSelectItemInfo.spinWheel_50.gameObject.SetActive(isOn);
		itemSelectItemInfo.spinWheel_100.gameObject.SetActive(isOn);
	}

	void LanguageCheck()
	{
		GalleTec.Localization.UpdateLabels(buy_Labels, "Item", "buy"); 
		free_Label.text				= GalleTec.Localization.GetString("Item", "free");
		sale_Label.text				= GalleTec.Localization.GetString("Item", "sale");
	}

	/// <summary>
	/// On regaining focus, for example after returning from a shop, stock and prices are redrawn,
	/// but the description is not rebuilt since the selection has not changed.
	/// </summary>
	override protected void OnFocus()
	{
		itemSelectItemInfo.Refresh();

		BuyBtnInfo();
	}

	/// <summary>
	/// While tutorial 100 is not completed, shows a single-step guide anchored at start_Transform;
	/// its completion callback is PlayGame, which marks the tutorial done and starts the game.
	/// </summary>
	void PlayTutorial_5()
	{
		if( AccountManager.Instance.HasCompletedTutorial( 100 ) == false )
		{
			string guideMent				= GalleTec.Localization.GetString("Tutorial", 105.ToString());
			Tutorial	tutorialData		= new Tutorial(start_Transform, guideMent, new Vector2(548f, 548f), new Vector2(0f, -571f), false, false, PlayGame);
			Dictionary<int, Tutorial> data	= new Dictionary<int, Tutorial>();
			data.Add(0, tutorialData);
			TutorialManagerCles.Instance().SetTutorial(data);
			TutorialManagerCles.Instance().ShowTutorial(false);
		}
	}

	void PlayGame()
	{
		AccountManager.Instance.UpdateTutorial(100);

		mainMenu.PlayGame();
	}

	public void OnItemSelect(GameObject go)
	{
		itemSelectItemInfo.SelectObject(go);

		BuyBtnInfo();
		SelectInfo();
	}

	/// <summary>
	/// item_ID is stored here because the asynchronous callback has no other way to know which item
	/// the purchase log should name.
	/// </summary>
	public void BuyConsumeItem(ConsumeItemManager.ConsumeItemType storeConsumeItemID, eConditionCheckType conditionType)
	{
		item_ID			 = storeConsumeItemID.ToString();
		CSApi.Instance.BuyConsumeItem(storeConsumeItemID, conditionType, BuyComsumeItemCallback);
	}

	public void BuyComsumeItemCallback(bool isSuccess, int errorCode, string responseData)
	{
		// On failure nothing is changed locally; error code 8 opens the game-money shop and 9
		// opens the cash shop, and any other code is silently dropped.
		if( !isSuccess )
		{
			if( errorCode == 8 )
				CashShopManager.Instance.PlayShopGameMoney(true);
			else if( errorCode == 9 )
				CashShopManager.Instance.PlayShopCash(true);

			return;
		}

		Dictionary<string, object> dicRes	= (Dictionary<string, object>)Json.Deserialize(responseData);
		int gameMoney			= Convert.ToInt32(dicRes["a74"]); // _a074_a_money
		int cash				= Convert.ToInt32(dicRes["a75"]);// _a075_a_cash;
		int giftPoint			= Convert.ToInt32(dicRes["a76"]);// _a076_a_point
		int rankCurrency		= Convert.ToInt32(dicRes["c10"]);// _c010_a_rank_currency
		// The spent amount is old balance minus new balance, so these differences must be computed
		// before the Set calls below overwrite AccountManager; for example 5000 before and 4200
		// after logs 800 spent with currency kind "0".
		int saveGameMoney		= AccountManager.Instance.GameMoney - gameMoney;
		int saveCash			= AccountManager.Instance.Cash - cash;
		if(saveGameMoney > 0){
			API.EventLog("PURCHASE_ITEM", new string[]{"0", saveGameMoney.ToString(), "Item_"+item_ID});
		}
		
		if(saveCash > 0){
			API.EventLog("PURCHASE_ITEM", new string[]{"1", saveCash.ToString(), "Item_"+item_ID});
		}

		AccountManager.Instance.SetGameMoney(gameMoney, false);
		AccountManager.Instance.SetCash(cash);
		AccountManager.Instance.SetGiftPoint(giftPoint);
		AccountManager.Instance.SetRankCurrency(rankCurrency);
		// Super item replies carry a sale percent and two granted item types instead of a single
		// type and count, so the two reply shapes are parsed separately.
		if( itemSelectItemInfo.SelectConsumeItemID == ConsumeItemManager.ConsumeItemType.SuperItem )
		{
			int salePercent						= Convert.ToInt32(dicRes["a73"]);// _a073_b_salePercent
			ConsumeItemManager.ConsumeItemType type1	= (ConsumeItemManager.ConsumeItemType)Convert.ToInt32(dicRes["a71"]);// _a071_a_superItemType1000
			ConsumeItemManager.ConsumeItemType type2	= (ConsumeItemManager.ConsumeItemType)Convert.ToInt32(dicRes["a72"]);// _a072_a_superItemType1000

			ConsumeItemManager.Instance.SetOverlapSaleCnt(salePercent);
			ConsumeItemManager.Instance.AddSuperItems(type1, type2);
		}
		else
		{
			ConsumeItemManager.ConsumeItemType type	= (ConsumeItemManager.ConsumeItemType)Convert.ToInt32(dicRes["a56"]);// _a056_a_itemType1000
			int count							= Convert.ToInt32(dicRes["a57"]);// _a057_a_count
			ConsumeItemManager.Instance.SetStoreItemCount(type, count);
		}
		// A completed super item purchase ends the first-buy tutorial, which also stops BuyBtnInfo
		// from offering the free button.
		if( TutorialManager.IsShowFirstBuySuperItemTutorial )
		{
			TutorialManager.PlayedFirstBuySuperItemTutorial();
		}

		itemSelectItemInfo.Refresh();
		BuyBtnInfo();
	}

	/// <summary>
	/// Shows exactly one purchase button for a selection: free for a super item during the
	/// first-buy tutorial, rank currency for any spin wheel, cash when the player is below the
	/// item's level limit, otherwise game money at the sale or normal cost. For example, at level 5
	/// with a limit of 10 the cash button shows GetItemCash; at level 12 the game money button
	/// shows the regular cost.
	/// </summary>
	void BuyBtnInfo()
	{
		ConsumeItemManager.ConsumeItemType type	= itemSelectItemInfo.SelectConsumeItemID;
		bool show_Normal		= ConsumeItemManager.ConsumeItemType.None != type;
		if( show_Normal == true )
		{
			if( type == ConsumeItemManager.ConsumeItemType.SuperItem && TutorialManager.IsShowFirstBuySuperItemTutorial )
			{
				btnFree.SetActive(true);
				btnBuy.SetActive(false);
				btnBuyCash.SetActive(false);
				btnBuyRank.SetActive(false);
			}
			else if( type == ConsumeItemManager.ConsumeItemType.SpinWheel_10 ||
					 type == ConsumeItemManager.ConsumeItemType.SpinWheel_30 ||
					 type == ConsumeItemManager.ConsumeItemType.SpinWheel_50 ||
					 type == ConsumeItemManager.ConsumeItemType.SpinWheel_100 )
			{
				btnFree.SetActive(false);
				btnBuy.SetActive(false);
				btnBuyCash.SetActive(false);
				btnBuyRank.SetActive(true);
				labelRankPrice.text = ConsumeItemManager.Instance.GetItemRankCost(type).ToString("N0");
			}
			else
			{
				int levelLimit			= ConsumeItemManager.Instance.GetLevelLimit(type);
				bool isLimitedLevel		= AccountManager.Instance.Level < levelLimit;
				if( isLimitedLevel )
				{
					labelCashPrice.text		= ConsumeItemManager.Instance.GetItemCash(type).ToString("N0");
				}
				else
				{
					// An item on repeat-purchase sale shows the reduced cost instead of the
					// regular one.
					if( ConsumeItemManager.Instance.IsOverlapSaleItem(type) == true )
						labelPrice.text			= ConsumeItemManager.Instance.GetItemSaleCost(type).ToString("N0");//N0 : 세 자리마다 콤마찍고 소숫점 자리 없음
					else
						labelPrice.text			= ConsumeItemManager.Instance.GetItemCost(type).ToString("N0");//N0 : 세 자리마다 콤마찍고 소숫점 자리 없음
				}
				
				btnBuy.SetActive(!isLimitedLevel);
				btnBuyCash.SetActive(isLimitedLevel);
				btnFree.SetActive(false);
				btnBuyRank.SetActive(false);
			}
			
			itemInfo_Obj.SetActive(true);
			itemSelectNoSelect.SetActive(false);
		}
		else
		{
			btnBuy.SetActive(false);
			btnBuyCash.SetActive(false);
			btnFree.SetActive(false);
			btnBuyRank.SetActive(false);
			itemInfo_Obj.SetActive(false);
			itemSelectNoSelect.SetActive(true);
		}
	}

	/// <summary>
	/// Builds the icon, name and description for the selection; the Sport item uses keys with the
	/// current game appended, such as ConsumeItemDesc_Sport_ followed by the game name, while other
	/// items use only the type name.
	/// </summary>
	void SelectInfo()
	{
		CommonDefine.Game nsGame 			= GameData.Instance.CurrentGame;
		ConsumeItemManager.ConsumeItemType eType	= itemSelectItemInfo.SelectConsumeItemID;

		if( eType == ConsumeItemManager.ConsumeItemType.None )
		{
			spriteSelItem.gameObject.SetActive(false);
			labelSelItemDesc.text 	= string.Empty;
			labelName.text			= string.Empty;
		}
		else
		{
			spriteSelItem.gameObject.SetActive(true);
			string spriteName		= string.Empty;
			string itemDesc			= string.Empty;
			string itemName			= string.Empty;

			if(eType == ConsumeItemManager.ConsumeItemType.Sport){
				spriteName			= spriteSportItems[(int)nsGame];
				itemDesc			= string.Format("ConsumeItemDesc_{0}_{1}", eType.ToString(), nsGame.ToString());
				itemDesc			= GalleTec.Localization.GetString("Item", itemDesc);
				itemName			= string.Format("ConsumeItem_{0}_{1}", eType.ToString(), GameData.Instance.CurrentGame);
				itemName			= GalleTec.Localization.GetString("Item", itemName);
			}
			else{
				spriteName			= spriteItems[(int)eType];
				itemDesc			= string.Format("ConsumeItemDesc_{0}", eType.ToString());
				itemDesc			= GalleTec.Localization.GetString("Item", itemDesc);
				itemName			= string.Format("ConsumeItem_{0}", eType.ToString());
				itemName			= GalleTec.Localization.GetString("Item", itemName);
			}

			int levelLimit		= ConsumeItemManager.Instance.GetLevelLimit(eType);
			bool isLimitedLevel	= AccountManager.Instance.Level < levelLimit;
			// A level-locked item keeps its normal description and appends the localized lock text
			// formatted with the required level.
			if( isLimitedLevel )
			{
				string levelLimit_Str	= GalleTec.Localization.GetString("Item", "ConsumeItemDesc_Lock", levelLimit);
				itemDesc				= string.Format("{0} {1}", itemDesc, levelLimit_Str);
			}
			
			spriteSelItem.spriteName = spriteName;
			// Resizes the sprite to its source pixel size, since icons in these tables differ in
			// dimensions.
			spriteSelItem.MakePixelPerfect();
			labelSelItemDesc.text 	= itemDesc;
			labelName.text			= itemName;
		}
	}

	/// <summary>
	/// The level check is repeated here and sent to the server as LIMITED_LEVEL or SUCCESS, which
	/// matches the cash-versus-money button that BuyBtnInfo displayed.
	/// </summary>
	void Buy()
	{
		ConsumeItemManager.ConsumeItemType type	= itemSelectItemInfo.SelectConsumeItemID;
		if( type == ConsumeItemManager.ConsumeItemType.None )
			return;
		
		int levelLimit			= ConsumeItemManager.Instance.GetLevelLimit(type);
		eConditionCheckType eCheckType		= (AccountManager.Instance.Level < levelLimit) ? eConditionCheckType.LIMITED_LEVEL : eConditionCheckType.SUCCESS;
		
		BuyConsumeItem(ConsumeItemManager.Instance.GetItemStoreItemId(type), eCheckType);
	}

	/// <summary>
	/// All four purchase buttons share one path; which currency is charged follows from the
	/// selection and level, not from which button was pressed.
	/// </summary>
	void OnClick(GameObject go)
	{
		if( go == btnBuy || go == btnBuyCash || go == btnFree || go == btnBuyRank )
		{
			bool call_Buy		= false;

			// When a super item already has a repurchase sale percent above zero, the purchase
			// waits for the player to confirm in an OK/Cancel box whose OK action is Buy;
			// cancelling buys nothing.
			if(itemSelectItemInfo.SelectConsumeItemID == ConsumeItemManager.ConsumeItemType.SuperItem)
			{
				int salePercent		= (int)ConsumeItemManager.Instance.GetSalePercent(ConsumeItemManager.ConsumeItemType.SuperItem);
				if( salePercent > 0 )
				{
					string messeage			= GalleTec.Localization.GetString("Original", "MessageBox_SuperItem_Repurchase", salePercent);
					MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None, messeage, Buy);
					call_Buy				= true;
				}
			}

			if( !call_Buy )
				Buy();
		}
		// Back leaves the popup for the character menu without buying anything.
		if( go == btnBack )
			mainMenu.StartPanel(Mainmenu.MenuType.Character);
	}

}
