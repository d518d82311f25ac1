/*
 * Fills a popup describing the month card from CSApi.GetMonthCard each time it opens, with
 * headline, box text and count switching between an offer view and an active-card view on isUsing.
 * The go button opens the shop with 0 and closes this popup; the close button and Escape only
 * close it.
 */
using UnityEngine;
using UnityEngine.Events;
using GalleTec;

public class PopPanel_MonthCard : GamePanel
{
    public UILabel title_Label;
    public UILabel topTitle_Label;
    public UILabel buy_Label;
    public UILabel daily_Label;
    public UILabel item_1_Label;
    public UILabel item_2_Label;
    public UILabel item_3_Label;
    public UILabel count_Label;

    public GameObject close_Btn;
    public GameObject go_Btn;

    public GameObject on_Obj;       //一般為ok圖檔
    
    private CSApi.MonthCard m_Info;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(close_Btn).onClick += OnClicked;
        UIEventListener.Get(go_Btn).onClick += OnClicked;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GamePanelManager.Instance.CurrentPopPanel == this)
                GamePanelManager.Instance.ClosePopup(this);
        }
    }

    public override void In(UnityAction action)
    {
        SetInfo();
        base.In(action);
    }

    public void SetInfo()
    {
        CSApi.MonthCard info = CSApi.Instance.GetMonthCard();
        title_Label.text = Localization.GetString("MonthCard", "card_popup_title_1");

        // End time minus now gives back about the timer interval; e.g. 90,000 seconds shows as 1
        // day and 1 hour, with minutes and seconds dropped.
        System.DateTime RemainTimerEndTime = System.DateTime.Now.AddSeconds(Utilities.GetTimerInterval("MonthCardInfo.remainTime"));
        System.TimeSpan RemainTime = RemainTimerEndTime.Subtract(System.DateTime.Now);

        topTitle_Label.text = !info.isUsing ? Localization.GetString("MonthCard", "card_popup_title_2") :
                                            Localization.GetString("MonthCard", "card_popup_title_3", RemainTime.Days, RemainTime.Hours);
        // The on_Obj marker shows only while the card is in use.
        on_Obj.SetActive(info.isUsing);
        //set item1 
        string giveItemName = string.Empty;

        // Types 3 and 4 build a name key from item_1; a type not listed leaves the name empty, so
        // the label shows only the amount.
        switch (info.bonusType_1)
        {
            case 1: giveItemName = Localization.GetString("Common", "coin"); break;
            case 2: giveItemName = Localization.GetString("Common", "gem"); break;
            case 3: giveItemName = Localization.GetString("ItemName", "itemname_" + info.item_1); break;
            case 4: giveItemName = Localization.GetString("EquipName", "equipname_" + info.item_1); break;
            case 5: giveItemName = Localization.GetString("Common", "box"); break;
            default: break;
        }

        // N0 adds group separators and no decimals, e.g. 12000 becomes "12,000" under an English
        // culture.
        item_1_Label.text = (giveItemName + " " + info.giveAmount_1.ToString("N0"));
        //set item2 text
        item_2_Label.text = Localization.GetString("MonthCard", "card_desc_1");
        //set item3 box 
        item_3_Label.text = (!info.isUsing) ? Localization.GetString("MonthCard", "card_desc_3", info.bonusBox) :
                            Localization.GetString("MonthCard", "card_desc_4");
        //set count Label
        count_Label.text = info.isUsing ? Localization.GetString("MonthCard", "card_box_times", info.todayUsingBox, info.bonusBox) : string.Empty;
        //set buy Lable
        buy_Label.text = Localization.GetString("MonthCard", "btn_buy");
        //Set Button Daily Text
        daily_Label.text = Localization.GetString("MonthCard", "card_popup_tip");
    }

    #region ButtonClickedEvent
    /// <summary>
    /// Both buttons share this handler; go opens the shop before closing this popup.
    /// </summary>
    private void OnClicked(GameObject obj) {
        if (obj == close_Btn) { ClosePopup(); }
        else if (obj == go_Btn)
        {
            MainLobby.Instance.ShowShop(0);
            ClosePopup();
        }
    }
    #endregion
}
