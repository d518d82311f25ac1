/*
 * One row of the country list. Play shows a name, highlights the row if its code matches the
 * account's country, and loads the flag asynchronously. A click asks for confirmation and sends
 * the code to the server. Only when the server accepts it does the row store the code as the
 * account's country; each outcome is reported in a popup.
 */
using UnityEngine;

public class CountryListOneSlot : MonoBehaviourObject
{
    public GameObject btnSelect;
    public UILabel name_Label;
    public UITexture flag_Texture;
    public UISprite background_Sprite;
    
    private string m_code;
    private string m_name;
    
    
    bool m_isVisiable = false;
    float m_fVisiableTime = 0.0f;
    
    void Awake()
    {
        // Awake runs once per object, so reusing a pooled slot through Play does not add the click
        // handler again.
        UIEventListener.Get(btnSelect).onClick += OnClickFunction;
    }
    
    
    // VISIABLE -------------------------------------------
    void OnBecameVisible() { m_isVisiable = true; m_fVisiableTime = TimeHelper.realtimeSinceStartup;  }
    void OnBecameInvisible() { m_isVisiable = false; }
   
   
    
    public void Play(string name, string code)
    {		
		// The flag stays hidden until its load callback fires, so a reused slot does not show the
		// previous country's flag in the meantime.
		SetFlagTexture(false);
		
        name_Label.text = name;
        m_name = name;
        m_code = code;
        
        background_Sprite.color = m_code == AccountManager.Instance.Country ? Color.yellow : Color.white;
        
        StartCoroutine( AssetBundleManager.Instance.LoadFlag( flag_Texture, code, () => {
			SetFlagTexture(true);
		}));

    }
    

    private void SetFlagTexture(bool isOn)
    {
		flag_Texture.gameObject.SetActive(isOn);
    }
    
    private void OnClickFunction(GameObject go)
    {
        MessageBoxManager.Instance.PlayOkCancelPopup( GalleTec.Localization.GetString("Message", "country_change_free", m_name),
                                                     ChangeCountry,
                                                     null);
    }
    private void ChangeCountry()
    {
        CSApi.Instance.ChooseCountry( m_code, OnChooseCountry);
    }
    /// <summary>
    /// Error code 15 gets its own message; any other failure shows the common error.
    /// </summary>
    private void OnChooseCountry(bool isSuccess, int errorCode, string responseData)
    {
        if (isSuccess)
        {
            AccountManager.Instance.SetCountry( m_code );
            
            // ok message 
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Message", "country_ok"));
        } 
        else if (errorCode == 15)
        {
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Message", "country_change"));
        } 
        else 
        {
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Message", "common_error"));
        }
    }
}
