using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A cash shop tab listing one row per row of the shop table of its type.
/// Each row is a pooled copy of original_Obj (pooled under the tab's class name) with the children
/// "Count", "Price", "Icon" and "BtnBuy"; a row's buy button buys that row.
/// </summary>
public abstract class CashShopTab : MonoBehaviour
{
	public UIPopupPanelCashShop	uiPopupPanelCashShop;
	public GameObject			original_Obj;
	public UIGrid				uiGrid;

	private List<GameObject>	m_slotObjects = new List<GameObject>();

	protected abstract CommonDefine.CashShopType ShopType { get; }

	// The icon sprite is this name followed by the row's icon index.
	protected abstract string IconSpriteName { get; }

	public virtual void MakeInfo()
	{
		Reset();

		int count = CashShopInfoManager.Instance.GetShopInfoCnt(ShopType);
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
			PoolManager.Instance.Despawn(GetType().Name, obj);
		}

		m_slotObjects.Clear();
	}

	void MakeItem(int index)
	{
		GameObject obj = PoolManager.Instance.Spawn(GetType().Name, original_Obj);
		obj.transform.parent = uiGrid.transform;
		// Named by the shop index, so the click finds its row again.
		obj.name = index.ToString();
		obj.transform.localPosition = original_Obj.transform.localPosition;
		obj.transform.localScale = original_Obj.transform.localScale;
		obj.transform.localRotation = original_Obj.transform.localRotation;
		obj.SetActive(true);

		obj.transform.FindChild("Count").GetComponent<UILabel>().text = GalleTec.Localization.GetString("Original", "Number", CashShopInfoManager.Instance.GetShopItemCnt(ShopType, index));
		obj.transform.FindChild("Price").GetComponent<UILabel>().text = GetPriceText(index);

		UISprite icon = obj.transform.FindChild("Icon").GetComponent<UISprite>();
		icon.spriteName = string.Format("{0}{1}", IconSpriteName, CashShopInfoManager.Instance.GetShopIconIndex(ShopType, index));
		icon.MakePixelPerfect();

		UIEventListener.Get(obj.transform.FindChild("BtnBuy").gameObject).onClick += OnClickFunction;

		m_slotObjects.Add(obj);
	}

	protected virtual string GetPriceText(int index)
	{
		return GalleTec.Localization.GetString("Original", "Number", CashShopInfoManager.Instance.GetShopPrice(ShopType, index));
	}

	protected virtual void OnClickFunction(GameObject go)
	{
		int index = System.Convert.ToInt32(go.transform.parent.name);
		Buy(CashShopInfoManager.Instance.GetShopProductId(ShopType, index), index);
	}

	protected abstract void Buy(string productId, int index);
}
