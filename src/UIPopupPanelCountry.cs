/*
 * Popup that starts the country list on each open and fills its title and two description labels
 * with localized text; the list builds its slots only when none exist.
 */
using UnityEngine;

public class UIPopupPanelCountry : UIPopupPanel
{
    public CountryList      countryList;
    
    public UILabel          title_Label;
    public UILabel          des_1_Label;
    public UILabel          des_2_Label;
    
    protected override void OnIn(bool isFirstCall)
    {
        countryList.Play();
		
		LanguageCheck();
    }
    
    
    private void LanguageCheck()
    {
        title_Label.text = GalleTec.Localization.GetString("Setting", "country_title");
        des_1_Label.text = GalleTec.Localization.GetString("Setting", "country_des_1");
        des_2_Label.text = GalleTec.Localization.GetString("Setting", "country_des_2");
    }
}
