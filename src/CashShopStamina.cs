using UnityEngine;

/// <summary>
/// Cash shop tab selling stamina for cash, with the current and maximum stamina and the
/// button that raises the maximum.
/// </summary>
public class CashShopStamina : CashShopTab
{
	public UILabel				labelStamina;
	public UILabel				labelMaxStaminaPrice;
	public GameObject			btnMaxStamina;

	protected override CommonDefine.CashShopType ShopType
	{
		get { return CommonDefine.CashShopType.Stamina; }
	}

	protected override string IconSpriteName
	{
		get { return "Shop_ItemStamina"; }
	}

	void Awake()
	{
		UIEventListener.Get(btnMaxStamina).onClick += OnClickFunction;
	}

	public override void MakeInfo()
	{
		Play();
		base.MakeInfo();
	}

	/// <summary>
	/// Shows the stamina and the maximum; raising the maximum is offered until it reaches the cap.
	/// </summary>
	public void Play()
	{
		labelStamina.text = string.Format("{0}/{1}", AccountManager.Instance.CurrentStaminaCount, AccountManager.Instance.MaxStaminaCount);
		labelMaxStaminaPrice.text = GalleTec.Localization.GetString("Original", "Number", CommonDefine.ContentsDefine.i32CashShop_IncrementMaxStaminaCashCost);
		btnMaxStamina.SetActive(AccountManager.Instance.MaxStaminaCount < CommonDefine.ContentsDefine.i16MaxStaminaCnt);
	}

	protected override void OnClickFunction(GameObject go)
	{
		if (go == btnMaxStamina)
		{
			uiPopupPanelCashShop.BuyMaxStamina();
			return;
		}

		base.OnClickFunction(go);
	}

	protected override void Buy(string productId, int index)
	{
		uiPopupPanelCashShop.BuyStamina(productId);
	}
}
