/*
 * Popup that explains stamina and offers two actions: the stamina button opens the stamina shop
 * through CashShopManager, and any invite button opens the invite popup. Each opening hides both
 * experience views and refills the labels from the Message localization table.
 */
using UnityEngine;

public class UIPopupPanelStaminaDetail : UIPopupPanel
{
    public UIPopupPanelInvite uiPopupPanelInvite;
    public GameObject btnStamina;
    public GameObject[] btnInvites;
    public StaminaDetailExperience staminaDetailExperience;
    public GameObject noExperienceObject;

    public UILabel title_Label;
    public UILabel des_1_Label;
    public UILabel des_2_Label;
    public UILabel buy_Label;
    public UILabel invite_Label;

    void Awake()
    {
        // One handler serves every button, and OnClickFunc tells them apart by reference.
        UIEventListener.Get(btnStamina).onClick += OnClickFunc;
        foreach (var button in btnInvites)
        {
            UIEventListener.Get(button).onClick += OnClickFunc;
        }
    }

    void Destroy()
    {
        // Removes the same handlers that Awake added.
        UIEventListener.Get(btnStamina).onClick -= OnClickFunc;
        foreach (var button in btnInvites)
        {
            UIEventListener.Get(button).onClick -= OnClickFunc;
        }
    }

    protected override void OnIn(bool isFirstCall)
    {
        PlayExperience();
        LanguageCheck();
    }

    void LanguageCheck()
    {
        title_Label.text = GalleTec.Localization.GetString("Message", "stamina_title");
        des_1_Label.text = GalleTec.Localization.GetString("Message", "stamina_des_1");
        des_2_Label.text = GalleTec.Localization.GetString("Message", "stamina_des_2");
        buy_Label.text = GalleTec.Localization.GetString("Message", "stamina_buy");
        invite_Label.text = GalleTec.Localization.GetString("Message", "stamina_invite");
    }

    void BuyStamina()
    {
		CashShopManager.Instance.PlayShopStamina();
    }

    void Invite()
    {
        UIPopupPanelManager.PlayPopup(uiPopupPanelInvite);
    }

    void PlayExperience()
    {
        // Both views are hidden on every open; nothing in this class shows either of them again.
        staminaDetailExperience.SetActive(false);
        noExperienceObject.SetActive(false);
    }

    private void OnClickFunc(GameObject go)
    {
        if (go == btnStamina)
        {
            BuyStamina();
        }
        // Checked after the stamina test without an else; the loop stops at the first matching
        // invite button.
        foreach (var button in btnInvites)
        {
            if (button == go)
            {
                Invite();
                break;
            }
        }
    }
}
