/*
 * Fills a profile panel for one user: Play writes level and name, both scores and the three medal
 * counts, and starts an asynchronous photo download. The name and photo address come from the
 * signed-in account when the uid matches it, otherwise from the game friend list. The photo object
 * stays hidden until ProfileLoadComplete receives a successful download, so a failed or still
 * pending load leaves the panel without a picture.
 */
using UnityEngine;

public class ProfileInfo : MonoBehaviourObject
{
  public GameObject  groupLabelRank;
  public UILabel[]   labelRanks;
  public UILabel		labelName;
  public UILabel		labelLevel;
  public UILabel		labelBScore;
  public UILabel		labelWBScore;
  public UILabel		labelGoldMedal;
  public UILabel		labelSilverMedal;
  public UILabel		labelBronzeMedal;
  public UISprite		spriteMedal;
  public UITexture	texPhoto;
  
  public string[] spriteRanks = {"Medal_Gold", "Medal_Silver", "Medal_Bronze"};
  
  //----------------------------------------------------------------
  public void Play(string uid, int level, int wbScore, int  bScore, int goldMedal, int silverMedal, int bronzeMedal)
  {
    SetCommonInfo(uid, level);
    SetScore(wbScore, bScore);
    
    SetMedal(goldMedal, silverMedal, bronzeMedal);
  }
  
  //----------------------------------------------------------------
  private void SetCommonInfo(string uid, int level)
  {
    string photoURL = string.Empty;
    string name = string.Empty;
    if (AccountManager.Instance.UID == uid)
    {
      photoURL  = AccountManager.Instance.ProfileUrl;
      name = AccountManager.Instance.Name;
    }
    else
    {
      FriendInfo friendInfo = FriendManager.Instance.GetGameFriend(uid);
      photoURL = friendInfo.ProfileURL;
      name     = friendInfo.Name;
    }
   
    labelLevel.text = level.ToString();
    labelName.text  = name;
    
    // Hidden first so a texture from an earlier Play is not shown while the new photo loads; only
    // ProfileLoadComplete turns it back on.
    texPhoto.gameObject.SetActive(false);
    WWWManager.Instance.LoadWWWAsync(photoURL, ProfileLoadComplete);
  }
  
  
  //----------------------------------------------------------------
  private void SetScore(int wbScore, int bScore)
  {
    // Negative scores are shown as zero, e.g. -5 displays as 0; medal counts in SetMedal are
    // passed through without this clamp.
    int setWBScore = wbScore < 0 ? 0 : wbScore;
    int setBScore  = bScore < 0 ? 0 : bScore;
    
    labelWBScore.text = GalleTec.Localization.GetString("Original", "Number", setWBScore);
    labelBScore.text  = GalleTec.Localization.GetString("Original", "Number", setBScore);
  }
  
  //----------------------------------------------------------------
  private void SetMedal(int goldMedal, int silverMedal, int brozeMedal)
  {
    labelGoldMedal.text    = GalleTec.Localization.GetString("Original", "Count", goldMedal);
    labelSilverMedal.text  = GalleTec.Localization.GetString("Original", "Count", silverMedal);
    labelBronzeMedal.text  = GalleTec.Localization.GetString("Original", "Count", brozeMedal);
  }
  
  //----------------------------------------------------------------
  public void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
  {
    // On a failed download the photo object keeps the hidden state set in SetCommonInfo.
    if (WWWManager.IsSuccessWWWObject(wwwObject) == false)
    {
      return;
    }
    
    texPhoto.mainTexture  = wwwObject.Texture;

    texPhoto.gameObject.SetActive(true);
  }
}
