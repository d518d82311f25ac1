/*
 * Loads a profile image from a URL through WWWManager and shows it on the texture. The texture is
 * left as it is when the URL is empty or the load fails.
 */
using UnityEngine;

public class LoadProfile : MonoBehaviour 
{
    public UITexture profile_Texture;
    
    public void LoadTexture(string url)
    {
        if (string.IsNullOrEmpty(url) == false)
        {
            WWWManager.Instance.LoadWWWAsync(url, ProfileLoadComplete);
        }
    }
    
    public void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
    {
        if (WWWManager.IsSuccessWWWObject(wwwObject) == false)
        {
            return;
        }  
        
        profile_Texture.mainTexture = wwwObject.Texture; 
        
        profile_Texture.gameObject.SetActive(true);
    } 
}
