/*
 * Drives the top bar. Each OnUpdate copies account values from AccountManager into labels and the
 * experience bar, and shows the mail count from GiftItemManager. When the popup level changes, it
 * also enables or disables the shop buttons. OnIn sets shouldLoadProfile, so the next OnUpdate
 * hides the profile picture and requests it through WWWManager; ProfileLoadComplete shows it again
 * only on success. The buttons registered in Awake all go to OnClick, which opens a shop through
 * CashShopManager or a popup through UIPopupPanelManager.
 */
using UnityEngine;


public class UIPopupPanelTopBar : UIPopupPanel
{

    public GameObject mailcount;

    public UIPopupPanelMailBox uiPopupPanelMailBox;

    public UILabel labelMailNum;
    /// <summary>
    /// Starts at -1 so the first OnUpdate sees a difference for any count of zero or more and sets
    /// the badge.
    /// </summary>
    public int m_lastMailCount = -1;
    public GameObject mailNumObject;
    public UILabel mail_Label;
    public GameObject btnGameMoney;
    public GameObject btnDiamond;
    public GameObject btnStamina;
    public GameObject btnRankStore;
    public GameObject btnRankCurrency;
    public GameObject btnMail;


    public UILabel labelPlayerLevel;
    public UILabel labelPlayerExp;
    public UISprite spritePlayerExpBar;
    public UILabel labelGameMoney;
    public UILabel labelCash;
    public UILabel labelStamina;
    public UILabel labelStaminaRemainTime;
    public UILabel labelRankCurrency;
    public UILabel labelRankStore;
    public UILabel labelNews;
    public UILabel name_Label;
    public GameObject staminaClockObject;

    public Collider[] shopButtonColliders;
    public UIPopupPanel[] shopPossiblePanels;
    public GameObject btn_Profile;

    public GameObject profile_Obj;

    public GameObject btn_News;

    public UITexture profile_Texture;

    public UIPopupPanelWebView uiPopupPanelWebView;
    public UIPopupPanelProfile uiPopupPanelProfile;

    /// <summary>
    /// Holds the popup level seen at the last UpdateShopButtons. It starts at 0, so while the level
    /// stays 0 the colliders keep their initial enabled state.
    /// </summary>
    private int m_uiPopupPanelManagerLevel;
    private bool shouldLoadProfile = true;

    void Awake()
    {

        // Every button shares OnClick, which tells them apart by reference.
        UIEventListener.Get(btnGameMoney).onClick += OnClick;
        UIEventListener.Get(btnDiamond).onClick += OnClick;
        UIEventListener.Get(btnStamina).onClick += OnClick;

        UIEventListener.Get(btn_Profile).onClick += OnClick;
        UIEventListener.Get(btn_News).onClick += OnClick;
        UIEventListener.Get(btnRankCurrency).onClick += OnClick;
        UIEventListener.Get(btnMail).onClick += OnClick;
    }



    public  void RefreshProfile()
    {
        string url = AccountManager.Instance.ProfileUrl;
        // With no URL no request is made, so profile_Obj stays hidden after OnUpdate hid it.
        if(!string.IsNullOrEmpty(url))
        WWWManager.Instance.LoadWWWAsync(url, ProfileLoadComplete);
    }

    protected override void OnIn(bool IsFirstCall)
    {

        // Makes every entry into the panel reload the profile picture once.
        shouldLoadProfile = true;
        mail_Label.text = GalleTec.Localization.GetString("Menu", "mailbox");
        labelRankStore.text = GalleTec.Localization.GetString("Menu", "RankStore");
        labelNews.text = GalleTec.Localization.GetString("Menu", "News");

    }

    protected override void OnUpdate()
    {
        name_Label.text = AccountManager.Instance.Name;


    

        labelPlayerLevel.text = AccountManager.Instance.Level.ToString();
        // The cast truncates, so an Exp01 of 0.456 gives 45.6, shown as 45%.
        labelPlayerExp.text = ((int)(AccountManager.Instance.Exp01 * 100.0f)).ToString() + "%";
        spritePlayerExpBar.fillAmount = AccountManager.Instance.Exp01;
        labelGameMoney.text = AccountManager.Instance.GameMoney.ToString("N0");
        labelCash.text = AccountManager.Instance.Cash.ToString("N0");
        labelStamina.text = AccountManager.Instance.CurrentStaminaCount.ToString("N0");
        labelRankCurrency.text = AccountManager.Instance.RankCurrency.ToString("N0");

        int remainSec = (int)AccountManager.Instance.StaminaRemainTime;
        // Splits whole seconds into minutes and seconds, so 125 passes 2 and 5 to the format.
        labelStaminaRemainTime.text = GalleTec.Localization.GetString("Original", "TimeMinSec", remainSec / 60, remainSec % 60);

        staminaClockObject.SetActive(!AccountManager.Instance.IsMaxStamina);



        // Recomputed only when the level changes, not every frame.
        if (m_uiPopupPanelManagerLevel != UIPopupPanelManager.CurrentLevel)
        {
            UpdateShopButtons();
        }

       

        if (shouldLoadProfile == true)
        {
            // Hidden until the new picture arrives; the flag is cleared first so the request is
            // made once per OnIn.
            profile_Obj.SetActive(false);
            shouldLoadProfile = false;

            RefreshProfile();
        }

        int mailCount = GiftItemManager.Instance.Count();
        if (m_lastMailCount != mailCount)
        {
            // The badge is hidden when there is no mail; the label and cached count are updated
            // only when the count changes.
            mailcount.SetActive((mailCount > 0));

            labelMailNum.text = mailCount.ToString();
            m_lastMailCount = mailCount;
        }
    }

    public void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
    {
        // On failure the picture stays hidden.
        if (!WWWManager.IsSuccessWWWObject(wwwObject))
            return;



        profile_Texture.mainTexture = wwwObject.Texture;
        profile_Obj.SetActive(true);


    }

    private void UpdateShopButtons()
    {
        bool flag = false;

        // At level 0 the shop buttons are enabled. Above it, they are enabled only when the main
        // popup is, by reference, one of shopPossiblePanels.
        if (UIPopupPanelManager.CurrentLevel > 0)
        {
            UIPopupPanel panel = UIPopupPanelManager.CurrentMainPopupPanel;
            foreach (var item in shopPossiblePanels)
            {
                if (item == panel)
                {
                    flag = true;
                    break;
                }
            }
        }
        else
        {
            flag = true;
        }

        foreach (var item in shopButtonColliders)
        {
            item.enabled = flag;
        }

        m_uiPopupPanelManagerLevel = UIPopupPanelManager.CurrentLevel;
    }

    void OnClick(GameObject btn)
    {
        if (btn == btnGameMoney)
        {
            CashShopManager.Instance.PlayShopGameMoney(false);
        }
        else if (btn == btnDiamond)
        {
            CashShopManager.Instance.PlayShopCash(false);
        }
        else if (btn == btnStamina)
        {
            CashShopManager.Instance.PlayShopStamina();
        }
        else if(btn == btn_News)
        {
            // The announcement page address carries the current language and the account country
            // as query values.
            string m_url = string.Format("http://announcement.example/News/Announcement?language={0}&UserCountry={1}", GalleTec.Localization.GetLanguage(), AccountManager.Instance.Country);
            uiPopupPanelWebView.SetURL(m_url);
            UIPopupPanelManager.PlayPopup(uiPopupPanelWebView);
        }
        else if (btn == btn_Profile)
        {
            // The profile popup is given the account UID and country before it is shown.
            uiPopupPanelProfile.InitProfileUid(AccountManager.Instance.UID,AccountManager.Instance.Country);
            UIPopupPanelManager.PlayPopup(uiPopupPanelProfile);
        }
        else if (btn == btnRankCurrency)
        {
            CashShopManager.Instance.PlayShopRankCurrency();
        }
        else if (btn == btnMail)
        {
            UIPopupPanelManager.PlayPopup(uiPopupPanelMailBox);
        }
        
    }

 
}
