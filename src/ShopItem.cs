/*
 * Fills one shop section and runs its countdown. SetShopInfo or SetOfferInfo sets the title,
 * passes each entry to the ShopOneSlot at the same index and fixes an end time from the first
 * entry's endTime, counted in seconds from now. Update then redraws the shared countdown every
 * frame.
 */
using System;
using UnityEngine;

public class ShopItem : MonoBehaviour
{
    public UILabel title_Label;
    public UILabel timer_Label;
    public ShopOneSlot[] shop_Infos;
    
    /// <summary>
    /// Keeps its default value until a set method succeeds, and that value lies in the past, so
    /// Update keeps the timer hidden.
    /// </summary>
    private DateTime remainTime;
    
    private void Update()
    {
        TimeSpan t = remainTime.Subtract(DateTime.Now);
        
        if (t.TotalSeconds > 0)
        {
            timer_Label.gameObject.SetActive(true);
            
            string youHave = GalleTec.Localization.GetString("Common", "time_all");
            
            // Each part shows the TimeSpan component, not the total. For 1 day 2 h 30 min 15 s
            // this gives 1 day, 2 h and 30 min, with no seconds because TotalDays exceeds 1. For
            // 45 s, only the seconds show.
            string day = (t.TotalDays > 1) ? " " + GalleTec.Localization.GetString("Common", "time_day", t.Days): string.Empty;
            string hour = (t.TotalHours > 1) ?  " " + GalleTec.Localization.GetString("Common", "time_hr", t.Hours) : string.Empty;
            string minute = (t.TotalMinutes > 1) ?  " " + GalleTec.Localization.GetString("Common", "time_min", t.Minutes) : string.Empty;
            string second = (t.TotalSeconds > 0 && t.TotalDays <= 1) ?  " " + GalleTec.Localization.GetString("Common", "time_sec", t.Seconds) : string.Empty;
            
            timer_Label.text =  youHave + day + hour + minute + second;
        }
        else
            timer_Label.gameObject.SetActive(false);
    }
    
    public void SetShopInfo(CSApi.Shop[] shops)
    {
        // Expects a non-empty array, since the first entry's shopType picks the title key.
        title_Label.text = GalleTec.Localization.GetString("Shop", "shop_title_" + shops[0].shopType);
        
        // Entries and slots must match in count; otherwise only the title changes and the old
        // countdown stays.
        if (CheckLength(shops.Length) == true)
        {
            remainTime = DateTime.Now.AddSeconds(shops[0].endTime);
            
            for (int i = 0; i < shops.Length; i++)
            {
                shop_Infos[i].SetShopInfo(shops[i]);
            }
        }
    }
    
    public void SetOfferInfo(CSApi.Offer[] offers)
    {
        title_Label.text = GalleTec.Localization.GetString("Shop", "shop_title_5");
        
        if (CheckLength(offers.Length) == true)
        {
            remainTime = DateTime.Now.AddSeconds(offers[0].endTime);
            
            for (int i = 0; i < offers.Length; i++)
            {
                shop_Infos[i].SetOfferInfo(offers[i]);
            }
        }
    }
    
    private bool CheckLength(int length)
    {
        if (length == shop_Infos.Length)
            return true;
            
        GalleTec.Utilities.DebugLog("Check to make sure Shop Object has the same length with info");
        return false;
    }
}
