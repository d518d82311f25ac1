/*
 * Shows a player's avatar and country flag. It remembers the last country and profile URL, so a
 * repeated call with the same values skips reloading. A new flag loads through a coroutine. A new
 * avatar either uses the texture passed in or downloads from the URL; ProfileLoadComplete then
 * shows the download or falls back to a default sprite.
 */
using UnityEngine;
using GalleTec;

public class SimplePlayerControl : MonoBehaviour {

    public UITexture Country_Texture;
    public UISprite PlayerHead_Sprite;
    public UITexture PlayerHead_Texture;
    private string profileURL;
    private string country;

	// Use this for initialization
	void Start ()
    {
        // Both caches start empty. A SetPlayerInfo call made before Start runs has its cached
        // values cleared here, so its next call loads again.
        profileURL = string.Empty;
        country = string.Empty;
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void SetPlayerInfo(string Profile_URL = "", string Country = null, UnityEngine.Texture2D mTexture = null)
    {
        // Both avatar objects are hidden first, so with a new URL and no texture nothing shows
        // until the download completes.
        PlayerHead_Sprite.gameObject.SetActive(false);
        PlayerHead_Texture.gameObject.SetActive(false);
        
        // A null or empty country leaves the flag's visibility as it was.
        if (string.IsNullOrEmpty(Country) == false)
        {
            if(country != Country)
            {
                country = Country;
                StartCoroutine(AssetBundleManager.Instance.LoadFlag(Country_Texture, Country, () =>
                {
                    SetFlagTexture(true);
                }));
                
            }
            // The flag object is shown immediately; the load callback only sets it active again.
            this.Country_Texture.gameObject.SetActive(true);
        }

        if (string.IsNullOrEmpty(Profile_URL) == false)
        {
            if (profileURL != Profile_URL)
            {
                profileURL = Profile_URL;
                
                if(mTexture != null)
                {
                    PlayerHead_Sprite.gameObject.SetActive(false);
                    PlayerHead_Texture.mainTexture = mTexture;
                    PlayerHead_Texture.gameObject.SetActive(true);
                }
                else
                {
                    WWWManager.Instance.LoadWWWAsync(Profile_URL, ProfileLoadComplete);
                }
                
            }
            else
            {
                // With the same URL as last time, the already loaded texture is simply shown
                // again.
                PlayerHead_Texture.gameObject.SetActive(true);
            }
        }
        else
        {
            PlayerHead_Texture.gameObject.SetActive(false);
            PlayerHead_Texture.mainTexture = null;

            // An empty URL gives the default avatar sprite.
            PlayerHead_Sprite.spriteName = "avatar_0";
            PlayerHead_Sprite.gameObject.SetActive(true);
        }
    }

    public void ClosePlayer()
    {
        // Only the URL cache is cleared, so the same avatar reloads on the next call while the
        // same country does not.
        profileURL = string.Empty;
        PlayerHead_Sprite.gameObject.SetActive(false);
        PlayerHead_Texture.gameObject.SetActive(false);
        Country_Texture.gameObject.SetActive(false);
    }

    private void SetFlagTexture(bool isOn)
    {
        Country_Texture.gameObject.SetActive(isOn);
    }

    public void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
    {
        PlayerHead_Sprite.gameObject.SetActive(false);
        PlayerHead_Texture.gameObject.SetActive(false);

        // A failed download falls back to the same default sprite as an empty URL.
        if (WWWManager.IsSuccessWWWObject(wwwObject) == false)
        {
            PlayerHead_Sprite.spriteName = "avatar_0";
            PlayerHead_Sprite.gameObject.SetActive(true);
            return;
        }

        PlayerHead_Texture.mainTexture = wwwObject.Texture;
        PlayerHead_Texture.gameObject.SetActive(true);
    }
}
