/*
 * Shows one consumable item row on the ready screen. SetItemInfo fills its texts, cost and type.
 * Each click toggles the row, adds or subtracts the item cost on the linked RightPanel_GameReady
 * total, and keeps ConsumeItemManager's selection in step through SetStatus.
 */
using UnityEngine;
using GalleTec;

public class ItemControl : MonoBehaviour
{
	public RightPanel_GameReady mGameReady;

	public UISprite ItemKind_Sprite;
	public UILabel ItemTitle_Label;
	public UILabel ItemDes_Label;
	public GameObject ItemSelect_Btn;
	public UILabel ItemBuy_Label;
	public GameObject NotBuy_obj;
	public UILabel Price_Label;
	public UISprite ItemSelectBg_Sprite;
	public UILabel ItemSelect_Label;
	public UISprite Check_Sprite;

	public int mCurrentItemIndex;
	public bool isselect;
	public ConsumeItemManager.ConsumeItemType mtype;

	// Use this for initialization
	void Start () {
		UIEventListener.Get(ItemSelect_Btn).onClick += OnClickFinction;
		// Brings the visuals and ConsumeItemManager's selection in line with the serialized
		// isselect value.
		SetStatus(isselect);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void SetItemInfo(int index, string spriteName, string mItem_title , string mItem_des)
	{
		ItemBuy_Label.text = GalleTec.Localization.GetString("Common" , "purchase");
		NotBuy_obj.SetActive(true);
		ItemSelect_Label.gameObject.SetActive(false);
		// The index doubles as the item type, so it must be a valid ConsumeItemType value;
		// mCurrentItemIndex holds the same number.
		mtype = (ConsumeItemManager.ConsumeItemType)index;
		ItemKind_Sprite.spriteName = spriteName;
		
		ItemTitle_Label.text = mItem_title;
		ItemDes_Label.text = mItem_des;

		mCurrentItemIndex = index;

		Price_Label.text = ConsumeItemManager.Instance.GetItemCost(mtype).ToString("N0");

		// Registers the index in ConsumeItemManager's selection, and SetStatus later adds or
		// removes the same index according to isselect.
		ConsumeItemManager.Instance.AddSelected(index);
	}

	public void OnClickFinction(GameObject mobj)
	{

		// Clicks are ignored while teaching. For an item costing 300 with a total of 0, selecting
		// gives 300 and deselecting returns the total to 0.
		if(mobj == ItemSelect_Btn && !MainLobby.Instance.IsTeaching)
		{
			isselect = !isselect;

			if(isselect)
			{
				mGameReady.TotalCoin += ConsumeItemManager.Instance.GetItemCost(mtype);
				mGameReady.SetCoin(mGameReady.TotalCoin);
			}
			else
			{
				mGameReady.TotalCoin -= ConsumeItemManager.Instance.GetItemCost(mtype);
				mGameReady.SetCoin(mGameReady.TotalCoin);
			}
			SetStatus(isselect);
		}
	}
	
	public void SetStatus(bool ison)
	{
		Check_Sprite.gameObject.SetActive(ison);
		NotBuy_obj.SetActive(!ison);
		ItemSelect_Label.gameObject.SetActive(ison);

		if (ison)
		{
			ConsumeItemManager.Instance.AddSelected((int)mtype);
		}
		else
		{
			ConsumeItemManager.Instance.RemoveSelected((int)mtype);
		}
	}
}
