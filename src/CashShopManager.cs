/*
 * Opens the cash shop popup on a chosen tab from anywhere in the game, and reuses the popup if it
 * is already shown. The diamond and coin paths can first show an OK/Cancel message box that offers
 * the invite panel before the shop. The shared instance is whichever component ran Awake last, so
 * Instance is null until one has awoken.
 */
using UnityEngine;

public class CashShopManager : MonoBehaviour
{
    public UIPopupPanelCashShop uiPopupPanelCashShop;
    public UIPopupPanelInvite uiPopupPanelInvite;

    private static CashShopManager m_instance;
    public static CashShopManager Instance
    {
        get { return m_instance; }
    }

    private void Awake()
    {
        m_instance = this;
    }

    public void PlayShopCash(bool shouldAsk = true)
    {
        string message = GalleTec.Localization.GetString("Message", "diamond_insufficient");

        // An already visible shop only switches tabs; a hidden one gets its type set first and is
        // then opened.
        if(uiPopupPanelCashShop._activeSelf)
        {
            Ask(shouldAsk, message, () =>
            {
                uiPopupPanelCashShop.ChangeTab(UIPopupPanelCashShop.CashShopType.Cash);
            });
        }
        else
        {
            // The type is set before asking, so it is already in place whichever button the player
            // picks.
            uiPopupPanelCashShop.InitShopType(UIPopupPanelCashShop.CashShopType.Cash);

            Ask(shouldAsk, message, () =>
            {
                UIPopupPanelManager.PlayPopup(uiPopupPanelCashShop);
            });
        }
    }

    /// <summary>
    /// With shouldAsk, the first message box callback opens the invite panel and the second runs
    /// action; without it, action runs at once.
    /// </summary>
    private void Ask(bool shouldAsk, string message, OnAction action)
    {
        if (shouldAsk)
        {
            MessageBoxManager.Instance.PlayOkCancelPopup(MessageBoxManager.HeadType.Invite, message, () =>
            {
                UIPopupPanelManager.PlayPopup(uiPopupPanelInvite);
            }, () =>
            {
                action();
            });
        }
        else
        {
            action();
        }
    }

    public void PlayShopGameMoney(bool shouldAsk = true)
    {
        string message = GalleTec.Localization.GetString("Message", "coin_insufficient");

        if(uiPopupPanelCashShop._activeSelf)
        {
            Ask(shouldAsk, message, () =>
            {
                uiPopupPanelCashShop.ChangeTab(UIPopupPanelCashShop.CashShopType.GameMoney);
            });
        }
        else
        {
            uiPopupPanelCashShop.InitShopType(UIPopupPanelCashShop.CashShopType.GameMoney);

            Ask(shouldAsk, message, () =>
            {
                UIPopupPanelManager.PlayPopup(uiPopupPanelCashShop);
            });
            
        }
    }

    /// <summary>
    /// Stamina and rank currency open without the message box prompt.
    /// </summary>
    public void PlayShopStamina()
    {
        if (uiPopupPanelCashShop._activeSelf)
        {
            uiPopupPanelCashShop.ChangeTab(UIPopupPanelCashShop.CashShopType.Stamina);
        }
        else
        {
            uiPopupPanelCashShop.InitShopType(UIPopupPanelCashShop.CashShopType.Stamina);

            UIPopupPanelManager.PlayPopup(uiPopupPanelCashShop);
        }
    }

    public void PlayShopRankCurrency()
    {
        if (uiPopupPanelCashShop._activeSelf)
        {
            uiPopupPanelCashShop.ChangeTab(UIPopupPanelCashShop.CashShopType.RankCurrency);
        }
        else
        {
            uiPopupPanelCashShop.InitShopType(UIPopupPanelCashShop.CashShopType.RankCurrency);

            UIPopupPanelManager.PlayPopup(uiPopupPanelCashShop);
        }
    }

    public delegate void OnAction();
}
