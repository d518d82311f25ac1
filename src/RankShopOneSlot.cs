/*
 * Fills one rank-shop slot from a ShopItemInfo. Play stores the uid and price that the shop list
 * reads on a buy click, then writes the amount and price labels. It picks the visuals by type: 0
 * draws a consumable sprite, 1 a character head with grade and sport icon, and 2 an equipment
 * image.
 */
using UnityEngine;
using MiniJSON;

using ConsumeItemType = ConsumeItemManager.ConsumeItemType;

public class RankShopOneSlot : MonoBehaviour {
	public int m_UID;
	public int m_Price;
	
	public GameObject charEquip_Obj;
	public GameObject item_Obj;
	public UILabel price_Label;
	public UILabel amount_Label;
	
	public UISprite item_Sprite;
	public UISprite percentage_Sprite;
	
	public UITexture charEquip_Texture;
	public UISprite grade_Sprite;
	public UITexture sportIcon_Texture;
	
	public GameObject btn_Buy;
	public GameObject btn_Info;
	
	public ShopItemInfo info;
	public CashShopRankCurrency cashShopRankCurrency;
	
	void Awake() {
	}
	
	public void Play (ShopItemInfo info) {
		m_UID = info.uid;
		m_Price = info.price;
		
		if (info.type == 0) {
			// The amount shows only for consumables, and -1 means no amount; 1500 becomes "X1,500"
			// under a culture that groups digits with commas.
			amount_Label.text = (info.amount == -1) ? string.Empty : "X" + info.amount.ToString("N0");
		} else {
			amount_Label.text = string.Empty;
		}
		
		price_Label.text = info.price.ToString("N0");
		
		switch(info.type) {
		case 0:
			charEquip_Obj.SetActive(false);
			item_Obj.SetActive(true);
			
			ConsumeItemManager.ConsumeItemType type = (ConsumeItemManager.ConsumeItemType)System.Convert.ToInt32(info.itemID);
			string imageName = string.Empty;
			string percentageName = string.Empty;
			switch(type) {
			case ConsumeItemManager.ConsumeItemType.SpinWheel_10:
			case ConsumeItemManager.ConsumeItemType.SpinWheel_30:
			case ConsumeItemManager.ConsumeItemType.SpinWheel_50:
			case ConsumeItemManager.ConsumeItemType.SpinWheel_100:
				imageName = "Reward-Sprites_icon_Turntable-Turn";
				// The suffix after the underscore in the enum name picks the badge sprite:
				// SpinWheel_30 appends "30" to the base sprite name.
				string[] temp = type.ToString().Split('_');
				percentageName = "Reward-Sprites_icon_Turntable-Turn" + temp[1];
				break;
			case ConsumeItemManager.ConsumeItemType.TimeUp:
				imageName = "Pet_time-icon";
				break;
			case ConsumeItemManager.ConsumeItemType.FeverGaugeUp:
				imageName = "Pet_Fever-icon";
				break;
			case ConsumeItemManager.ConsumeItemType.ItemPercentUp:
				imageName = "Pet_box-icon";
				break;
			case ConsumeItemManager.ConsumeItemType.FeverGaugeStartUp:
				imageName = "Pet_Fever-start-icon";
				break;
			}
			
			// A consumable type not listed above leaves the sprite name empty.
			item_Sprite.spriteName = imageName;
			item_Sprite.MakePixelPerfect();
			
			if (!string.IsNullOrEmpty(percentageName)) {
				percentage_Sprite.spriteName = percentageName;
				percentage_Sprite.gameObject.SetActive(true);
				percentage_Sprite.MakePixelPerfect();
			} else {
				percentage_Sprite.gameObject.SetActive(false);
			}
			break;
		case 2:
		case 1:
			charEquip_Obj.SetActive(true);
			item_Obj.SetActive(false);
			// Types 1 and 2 share the texture frame; only characters show a grade and load a sport
			// icon asynchronously.
			grade_Sprite.gameObject.SetActive(info.type == 1);
			if (info.type == 1) {
				charEquip_Texture.mainTexture = GameCharacterResources.Instance.GetHeadSizeTexture(System.Convert.ToInt32(info.itemID));
				
				grade_Sprite.spriteName = SpriteNames.GetCharacterGrade(info.grade);
				StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(sportIcon_Texture, info.sport.ToString(), null));
			} else {
				charEquip_Texture.mainTexture = (EquipmentResources.Instance.GetImageTexture(System.Convert.ToInt32(info.itemID)));
			}
			break;
		}
	}
	/// <summary>
	/// Opens the info popup for this slot's item when the object receives an OnClick message.
	/// </summary>
	void OnClick() {
		cashShopRankCurrency.OpenInfo(info);
	}
}
