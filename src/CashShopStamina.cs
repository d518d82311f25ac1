using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cash shop tab selling stamina for cash, with the current and maximum stamina and the
/// button that raises the maximum.
/// Each row is a pooled copy of original_Obj with the children "Count", "Price", "Icon" and
/// "BtnBuy"; a row's buy button buys that row.
/// </summary>
public class CashShopStamina : MonoBehaviour
{
	public UIPopupPanelCashShop	uiPopupPanelCashShop;
	public GameObject			original_Obj;
	public UIGrid				uiGrid;
	public UILabel				labelStamina;
	public UILabel				labelMaxStaminaPrice;
	public GameObject			btnMaxStamina;

	private const string		poolKey = "CashShopStamina";
	private List<GameObject>	m_slotObjects = new List<GameObject>();

	void Awake()
	{
		UIEventListener.Get(btnMaxStamina).onClick += OnClickFunction;
	}

	public void MakeInfo()
	{
		Reset();
		Play();

		int count = CashShopInfoManager.Instance.GetShopInfoCnt(CommonDefine.CashShopType.Stamina);
		for (int i = 0; i < count; i++)
		{
			MakeItem(i);
		}

		uiGrid.Reposition();
	}

	public void Reset()
	{
		foreach (GameObject obj in m_slotObjects)
		{
			UIEventListener.Get(obj.transform.FindChild("BtnBuy").gameObject).onClick -= OnClickFunction;
			PoolManager.Instance.Despawn(poolKey, obj);
		}

		m_slotObjects.Clear();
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

	void MakeItem(int index)
	{
		GameObject obj = PoolManager.Instance.Spawn(poolKey, original_Obj);
		obj.transform.parent = uiGrid.transform;
		// Named by the shop index, so the click finds its row again.
		obj.name = index.ToString();
		obj.transform.localPosition = original_Obj.transform.localPosition;
		obj.transform.localScale = original_Obj.transform.localScale;
		obj.transform.localRotation = original_Obj.transform.localRotation;
		obj.SetActive(true);

		CommonDefine.CashShopType type = CommonDefine.CashShopType.Stamina;
		obj.transform.FindChild("Count").GetComponent<UILabel>().text = GalleTec.Localization.GetString("Original", "Number", CashShopInfoManager.Instance.GetShopItemCnt(type, index));
		obj.transform.FindChild("Price").GetComponent<UILabel>().text = GalleTec.Localization.GetString("Original", "Number", CashShopInfoManager.Instance.GetShopPrice(type, index));

		UISprite icon = obj.transform.FindChild("Icon").GetComponent<UISprite>();
		icon.spriteName = string.Format("{0}{1}", "Shop_ItemStamina", CashShopInfoManager.Instance.GetShopIconIndex(type, index));
		icon.MakePixelPerfect();

		UIEventListener.Get(obj.transform.FindChild("BtnBuy").gameObject).onClick += OnClickFunction;

		m_slotObjects.Add(obj);
	}

	void OnClickFunction(GameObject go)
	{
		if (go == btnMaxStamina)
		{
			uiPopupPanelCashShop.BuyMaxStamina();
			return;
		}

		int index = System.Convert.ToInt32(go.transform.parent.name);
		string productId = CashShopInfoManager.Instance.GetShopProductId(CommonDefine.CashShopType.Stamina, index);
		uiPopupPanelCashShop.BuyStamina(productId);
	}
}
