/*
 * Loads the rank banner image from a local file path when the component wakes and puts it on
 * texBanner only if the download succeeds.
 */
using UnityEngine;

public class RankBanner : MonoBehaviour
{
  public UITexture  texBanner = null;
  
  private void Awake()
  {
    Debug.Log(CommonDefine.GetRankBannerImagePath());

    WWWManager.Instance.LoadWWWAsync("file:///" + CommonDefine.GetRankBannerImagePath(), LoadImageCallback);
  }
  
  private void LoadImageCallback(WWWManager.WWWObject wwwObject)
  {
    if (WWWManager.IsSuccessWWWObject(wwwObject) == true)
    {
      texBanner.mainTexture = wwwObject.Texture;
    }
  }
}
