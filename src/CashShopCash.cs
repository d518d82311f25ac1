using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cash shop tab selling cash (gems) for real money, one row per row of the shop table.
/// Each row is a pooled copy of original_Obj with the children "Count", "Price", "Icon" and
/// "BtnBuy"; a row's buy button buys that row.
/// </summary>
public class CashShopCash : MonoBehaviour
{
	public UIPopupPanelCashShop	uiPopupPanelCashShop;
	public GameObject			original_Obj;
	public UIGrid				uiGrid;

	private const string		poolKey = "CashShopCash";
	private List<GameObject>	m_slotObjects = new List<GameObject>();

	public void MakeInfo()
	{
		Reset();

		int count = CashShopInfoManager.Instance.GetShopInfoCnt(CommonDefine.CashShopType.Cash);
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

		CommonDefine.CashShopType type = CommonDefine.CashShopType.Cash;
		obj.transform.FindChild("Count").GetComponent<UILabel>().text = GalleTec.Localization.GetString("Original", "Number", CashShopInfoManager.Instance.GetShopItemCnt(type, index));
		obj.transform.FindChild("Price").GetComponent<UILabel>().text = "$ " + CashShopInfoManager.Instance.GetShopCashPrice(type, index).ToString("N2");

		UISprite icon = obj.transform.FindChild("Icon").GetComponent<UISprite>();
		icon.spriteName = string.Format("{0}{1}", "Shop_ItemDiamond", CashShopInfoManager.Instance.GetShopIconIndex(type, index));
		icon.MakePixelPerfect();

		UIEventListener.Get(obj.transform.FindChild("BtnBuy").gameObject).onClick += OnClickFunction;

		m_slotObjects.Add(obj);
	}

	void OnClickFunction(GameObject go)
	{
		int index = System.Convert.ToInt32(go.transform.parent.name);
		string productId = CashShopInfoManager.Instance.GetShopProductId(CommonDefine.CashShopType.Cash, index);
		uiPopupPanelCashShop.BuyCash(productId, CashShopInfoManager.Instance.GetShopCashPrice(CommonDefine.CashShopType.Cash, index));
	}
}
