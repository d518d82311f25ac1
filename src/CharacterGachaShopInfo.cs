using UnityEngine;

/// <summary>
/// Price panel of one character gacha: the buy button of the cost type with its price. The
/// special gacha has only the cash button.
/// </summary>
public class CharacterGachaShopInfo : MonoBehaviour
{
	public GameObject	btnBuyCash;
	public GameObject	btnBuyGameMoney;
	public UILabel		labelCashPrice;
	public UILabel		labelGameMoneyPrice;

	private CommonDefine.CostType	m_costType = CommonDefine.CostType.None;
	private int						m_price;

	public void Play(CommonDefine.CostType costType, int price)
	{
		m_costType	= costType;
		m_price		= price;

		string strPrice = GalleTec.Localization.GetString("Original", "Number", price);

		btnBuyCash.SetActive(costType == CommonDefine.CostType.Cash);
		labelCashPrice.text = strPrice;

		if (btnBuyGameMoney != null)
		{
			btnBuyGameMoney.SetActive(costType == CommonDefine.CostType.GameMoney);
			labelGameMoneyPrice.text = strPrice;
		}
	}

	public CommonDefine.CostType CostType
	{
		get { return m_costType; }
	}

	public int Price
	{
		get { return m_price; }
	}
}
