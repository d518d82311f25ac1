/*
 * Popup for raising the stamina maximum with cash. Tapping buy shows an OK/Cancel box with the
 * cost, and OK calls CSApi.BuyMaxStamina. On failure the callback may open a top-up shop; on
 * success it copies the server's new totals into AccountManager, shows a success message and plays
 * the purchase sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPopupPanelStaminaInfo : UIPopupPanel
{
    public GameObject btnBuy;
    public UILabel price_Label;

	public AudioClip paidAudioClip;

    public UILabel title_Label;
    public UILabel des_1_Label;
    public UILabel des_2_Label;
    public UILabel des_3_Label;
    public UILabel des_4_Label;
    public UILabel des_5_Label;
    public UILabel des_6_Label;

    void Awake()
    {
        UIEventListener.Get(btnBuy).onClick += OnClickFunc;
    }

    void Destroy()
    {
        UIEventListener.Get(btnBuy).onClick -= OnClickFunc;
    }

    void Start()
    {
        // The labels and price are filled once, at Start.
        LanguageGet();
    }

    void LanguageGet()
    {
        // N0 formats with group separators and no decimals, so 1500 shows as 1,500 under an en-US
        // culture.
        price_Label.text = CommonDefine.ContentsDefine.i32CashShop_IncrementMaxStaminaCashCost.ToString("N0");

        title_Label.text = GalleTec.Localization.GetString("Shop", "item_stamina_title");
        des_1_Label.text = GalleTec.Localization.GetString("Shop", "item_stamina_des_1");
        des_2_Label.text = GalleTec.Localization.GetString("Shop", "item_stamina_des_2");
        des_3_Label.text = GalleTec.Localization.GetString("Shop", "item_stamina_des_3");
        des_4_Label.text = GalleTec.Localization.GetString("Shop", "item_stamina_des_4");
        des_5_Label.text = GalleTec.Localization.GetString("Shop", "item_stamina_des_5");
        des_6_Label.text = GalleTec.Localization.GetString("Shop", "item_stamina_des_6");
    }

    void Buy()
    {
        CSApi.Instance.BuyMaxStamina(BuyMaxStaminaCallback);
    }

    void BuyMaxStaminaCallback(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess == false)
        {
			// Error 8 opens the game-money shop and error 9 the cash shop; any other failure
			// returns with no message.
			if (errorCode == 8)
			{
				// 골드 부족 팝업
				CashShopManager.Instance.PlayShopGameMoney(true);
			}
			else if (errorCode == 9)
			{
				// 캐시 부족 팝업
				CashShopManager.Instance.PlayShopCash(true);
			}

            return;
        }

        // MiniJSON returns numbers as long or double, hence Convert.ToInt32 on each field; a
        // missing key throws KeyNotFoundException.
        Dictionary<string, object> responseDic = (Dictionary<string, object>)MiniJSON.Json.Deserialize(responseData);

		int maxStaminaCount = System.Convert.ToInt32(responseDic["a06"]);
		int stamina = System.Convert.ToInt32(responseDic["b09"]);
		int cash = System.Convert.ToInt32(responseDic["a75"]);
        int userGiftPoint = System.Convert.ToInt32(responseDic["a76"]);

        // The four parsed values become the account's max stamina count, stamina, cash and gift
        // point.
        AccountManager.Instance.SetMaxStaminaCount(maxStaminaCount);
        AccountManager.Instance.SetStamina(stamina);
        AccountManager.Instance.SetCash(cash);
        AccountManager.Instance.SetGiftPoint(userGiftPoint);

		MessageBoxManager.Instance.PlayOkPopup(MessageBoxManager.HeadType.None, GalleTec.Localization.GetString("Original", "MessageBox_BuyMaxStaminaSuccess"));
		AudioManager.Instance.PlayAudioClip(paidAudioClip);
    }

    void OnClickFunc(GameObject go)
    {
        if (go == btnBuy)
        {
            string desc = GalleTec.Localization.GetString("Original", "MessageBox_BuyMaxStamina", CommonDefine.ContentsDefine.i32CashShop_IncrementMaxStaminaCashCost);

            // Buy runs only from the OK button.
            MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.None, desc, delegate() { Buy(); });
        }
    }
}
