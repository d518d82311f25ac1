/*
 * Offers the player a last chance during final fever. OnIn shows the game-money buy button if the
 * balance covers the item price, otherwise the cash button if cash covers it, otherwise only the
 * stamina decoration, and then fills the localized labels. A buy click sends the chosen cost type
 * to the server, and on success the callback applies the returned balances, closes the panel and
 * calls PlayFinalFever on the GameBase. Cancel closes the panel and ends final fever instead. The
 * stamina button opens the child stamina panel, whose completion delegate, wired in Awake, also
 * resumes final fever.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupPanelFinalFever : UIPopupPanel
{
	public UIPopupPanelFinalFeverStamina uiPopupPanelFinalFeverStamina;

	public GameObject btnBuy;
	public GameObject btnBuyCash;
	public GameObject btnCancel;
	public GameObject btnStamina;

	public GameObject StaminaDeco;

	public UILabel labelGameMoney;
	public UILabel labelCash;
	public UILabel title_Label;
	public UILabel des_1_Label;
	public UILabel des_2_Label;
	public UILabel addTime_Label;
	public UILabel feverMax_Label;
	public UILabel cancel_Label;
	public UILabel send_Label;
	public UILabel[] buy_Labels;

	/// <summary>
	/// Set by SetGameBase. Cancel, purchase success and stamina completion all dereference it, so
	/// it must be assigned before the popup is used.
	/// </summary>
	private GameBase m_gameBase = null;

	private void Awake()
	{
		UIEventListener.Get(btnBuy).onClick += OnClickFunction;
		UIEventListener.Get(btnBuyCash).onClick += OnClickFunction;
		UIEventListener.Get(btnCancel).onClick += OnClickFunction;
		UIEventListener.Get(btnStamina).onClick += OnClickFunction;

		// Registers StaminaComplete as the stamina panel's completion delegate, so a successful
		// stamina send in that panel continues final fever here.
		uiPopupPanelFinalFeverStamina.SetStaminaComplete(StaminaComplete);
	}

	protected override void OnIn(bool isFirstCall)
	{
		// Game money takes priority. When both balances cover their prices, only btnBuy is shown
		// and btnBuyCash stays hidden.
		if (AccountManager.Instance.GameMoney >= CommonDefine.ContentsDefine.i32FinalMatchItemGameMoney)
		{
			btnBuy.SetActive(true);
			btnBuyCash.SetActive(false);
			StaminaDeco.SetActive(false);

			labelGameMoney.text = GalleTec.Localization.GetString("Original", "Number", CommonDefine.ContentsDefine.i32FinalMatchItemGameMoney);
		}
		else if (AccountManager.Instance.Cash >= CommonDefine.ContentsDefine.i32FinalMatchItemCash)
		{
			btnBuy.SetActive(false);
			btnBuyCash.SetActive(true);
			StaminaDeco.SetActive(false);

			labelCash.text = GalleTec.Localization.GetString("Original", "Number", CommonDefine.ContentsDefine.i32FinalMatchItemCash);
		}
		else
		{
			// Neither balance covers its price, so no buy button shows and the stamina route is
			// highlighted instead.
			btnBuy.SetActive(false);
			btnBuyCash.SetActive(false);
			StaminaDeco.SetActive(true);
		}
		LanguageCheck();
	}

	private void LanguageCheck()
	{
		title_Label.text = GalleTec.Localization.GetString("Fever", "finalfever_title");
		des_1_Label.text = GalleTec.Localization.GetString("Fever", "game_not_over");
		des_2_Label.text = GalleTec.Localization.GetString("Fever", "last_item");
		addTime_Label.text = GalleTec.Localization.GetString("Fever", "add_time");
		feverMax_Label.text = GalleTec.Localization.GetString("Fever", "max_fever");

		send_Label.text = GalleTec.Localization.GetString("Fever", "send_stamina");

		GalleTec.Localization.UpdateLabels(buy_Labels, "Common", "buy");
	}

	public void SetGameBase(GameBase gameBase)
	{
		m_gameBase = gameBase;
	}

	private void OnClickFunction(GameObject go)
	{
		if (go == btnBuy)
		{
			CSApi.Instance.BuyFinalMatchItem(CommonDefine.CostType.GameMoney, BuyCallback);
		}
		else if (go == btnBuyCash)
		{
			CSApi.Instance.BuyFinalMatchItem(CommonDefine.CostType.Cash, BuyCallback);
		}
		else if (go == btnCancel)
		{
			// The panel closes before final fever is ended on the game.
			Out();
			m_gameBase.EndFinalFever();
		}
		else if (go == btnStamina)
		{
			UIPopupPanelManager.PlayPopup(uiPopupPanelFinalFeverStamina);
		}
	}

	private void BuyCallback(bool isSuccess, int errorCode, string responseData)
	{
		// On failure the panel stays open and the balances are left untouched.
		if (!isSuccess)
		{
			return;
		}

		Dictionary<string, object> receivedData = MiniJSON.Json.Deserialize(responseData) as Dictionary<string, object>;

		// Each balance is updated only if its key is present, so a response carrying just one
		// currency leaves the other unchanged.
		if (receivedData.ContainsKey("a74"))
		{
			int nChangeGameMoney = System.Convert.ToInt32(receivedData["a74"]);
			AccountManager.Instance.SetGameMoney(nChangeGameMoney, false);
		}
		if (receivedData.ContainsKey("a75"))
		{
			int nChangeCash = System.Convert.ToInt32(receivedData["a75"]);
			AccountManager.Instance.SetCash(nChangeCash);
		}

		Out();
		m_gameBase.PlayFinalFever();
	}

	private void StaminaComplete()
	{
		Out();
		m_gameBase.PlayFinalFever();
	}
}
