/*
 * Builds the rank-currency shop list and handles purchases from it. MakeInfo spawns one pooled
 * slot per shop entry under the grid and binds each slot's buy button to OnClickFunction. It keeps
 * the slots in m_slotObjects so that clicks can be matched back to a slot and Reset can unbind
 * them and return them to the pool. A buy click checks the local balance, asks for confirmation,
 * then calls the server, and OnBuyShopItem applies the returned balance and consumable counts.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class CashShopRankCurrency : MonoBehaviour {
	public UIPopupPanelCashShop uiPopupPanelCashShop;
	public UIPopupPanelRankStoreInfo uiPopupPanelRankStoreInfo;
	public GameObject original_Obj;
	public UIGrid uiGrid;

	List<RankShopOneSlot> m_slotObjects = new List<RankShopOneSlot>();

	/// <summary>
	/// Only keys 0 through info.Count − 1 are visited, in ascending order, so slots appear in key
	/// order; the grid is repositioned once after all of them are added.
	/// </summary>
	public void MakeInfo(Dictionary<int, ShopItemInfo> info) {
		m_slotObjects.Clear();
		
		for (int i = 0; i < info.Count; i++) {
			if (info.ContainsKey(i)) {
				MakeItem(info[i]);
			}
		}
		
		uiGrid.Reposition();
	}
	public void Reset() {
		foreach (RankShopOneSlot slot in m_slotObjects) {
			UIEventListener.Get(slot.btn_Buy).onClick -= OnClickFunction;
			UIEventListener.Get(slot.btn_Info).onClick -= OnClickFunction;
			PoolManager.Instance.Despawn("ShopItem", slot.gameObject);	
		}
		
		m_slotObjects.Clear();
	}
	void MakeItem(ShopItemInfo info) {
		GameObject objItem = PoolManager.Instance.Spawn("ShopItem", original_Obj);
		objItem.transform.parent = uiGrid.transform;
		objItem.name = info.index.ToString();
		objItem.transform.localPosition = original_Obj.transform.localPosition;
		objItem.transform.localScale = original_Obj.transform.localScale;
		objItem.transform.localRotation = original_Obj.transform.localRotation;
		objItem.SetActive(true);
		
		RankShopOneSlot uiSlot = objItem.GetComponent<RankShopOneSlot>();
		uiSlot.info = info;
		uiSlot.Play(info);
		UIEventListener.Get(uiSlot.btn_Buy).onClick += OnClickFunction;
		
		m_slotObjects.Add(uiSlot);
	}
	void OnClickFunction(GameObject go) {
		for (int i = 0; i < m_slotObjects.Count; i++) {
			if (m_slotObjects[i].btn_Buy == go) {
				// The balance check is local: with a balance of 900 and a price of 1,000 the
				// insufficient message shows and no request is sent.
				if (AccountManager.Instance.RankCurrency >= m_slotObjects[i].m_Price) {
					MessageBoxManager.Instance.PlayOkCancelPopup(GalleTec.Localization.GetString("Message", "rankstore_purchase", m_slotObjects[i].m_Price.ToString("N0")),
                   	() =>
					   	{
                   			CSApi.Instance.BuyShopItem(m_slotObjects[i].m_UID, OnBuyShopItem);
						}
						, null);
				} else {
					MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Chips", "chips_insufficient"));
				}
				// The scan stops at a matched buy button; a match on an info button does not stop
				// it.
				break;
			} else if (m_slotObjects[i].btn_Info == go) {
				OpenInfo(m_slotObjects[i].info);
			}
		}
	}
	void OnBuyShopItem(bool isSuccess, int errorCode, string responseData) {
		if (!isSuccess) {
			return;
		}

		Dictionary<string, object> dictJson = (Dictionary<string, object>)Json.Deserialize(responseData);
		if(dictJson.ContainsKey("ShopCoin")){
			int returnValue = System.Convert.ToInt32(dictJson["ShopCoin"]);
			AccountManager.Instance.SetRankCurrency(returnValue);
		}
		
		LoadConsumeItem(dictJson);

		// The shop is queried again only after the success message is dismissed.
		MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Chips", "chips_buy"), () => {
        	uiPopupPanelCashShop.QueryShop();
			});
	}
	void LoadConsumeItem(Dictionary<string, object> dictJson) {
		if(!dictJson.ContainsKey("x08")) {
			return;
		}
		
		List<object> itemList = (List<object>)dictJson["x08"];
		foreach(object obj in itemList) {
			Dictionary<string, object> itemData = ((Dictionary<string, object>)obj);
			ConsumeItemManager.ConsumeItemType type = (ConsumeItemManager.ConsumeItemType)System.Convert.ToInt32(itemData["a56"]);
			int amount = System.Convert.ToInt32(itemData["a57"]);
			// Only positive amounts are applied; an entry with zero or a negative amount leaves
			// the stored count unchanged.
			if (amount > 0)
				ConsumeItemManager.Instance.SetStoreItemCount(type, amount);
		}
	}

	public void OpenInfo(ShopItemInfo tempInfo) {
		uiPopupPanelRankStoreInfo.info = tempInfo;
		UIPopupPanelManager.PlayPopup(uiPopupPanelRankStoreInfo);
	}
}
