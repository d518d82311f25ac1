/*
 * Fills one row of a per-sport score list. Play hides the sport icon, sets the rank and medal, the
 * character thumbnail and the background, then starts an asset-bundle load whose completion
 * callback shows the icon again. The rank is the user's position in RankManager's list for that
 * sport. Play is a coroutine, so the score label is written only after it resumes from its yield.
 */
using UnityEngine;
using System.Collections;

public class ProfileScoreSlot : MonoBehaviourObject
{
  public UILabel        labelRank;
  public UILabel        labelRankNoMedal;
  public UILabel        labelScore;
  public UISprite       spriteMedal;
  public UITexture      spriteSport;
  public UISprite       spriteBack;
  public UISprite       grade_Sprite;
  public UITexture      texCharacter;

  public string[] spriteRanks = {"Medal_Gold", "Medal_Silver", "Medal_Bronze"};

  //----------------------------------------------------------------  
  public IEnumerator Play(string uid, CommonDefine.Game gameType, int wbScore, int characterId, int iIndex)
  {
    SetSportIconActive(false);

    SetRank(uid, gameType);
    SetCharacter(characterId);
    SetBackImage(iIndex % 2 == 0);
    
    // Negative scores display as zero.
    int iWBScore = wbScore < 0 ? 0 : wbScore;
    
    // The icon is looked up by the game's numeric enum value as text, e.g. a game whose value is 3
    // loads "3".
    string type = ((int)gameType).ToString();

    StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(spriteSport, type, delegate()
      {
        SetSportIconActive(true);
      }));  
      
    yield return spriteSport.mainTexture;
    labelScore.text = GalleTec.Localization.GetString("Original", "Number", iWBScore);
  }

  //----------------------------------------------------------------
  private void SetSportIconActive(bool bIsOn)
  {
    spriteSport.gameObject.SetActive(bIsOn);
  }
  
  //----------------------------------------------------------------
  private void SetRank(string uid, CommonDefine.Game gameType)
  {
    // Rank is one plus the number of entries before the matching uid, e.g. a uid at index 0 is
    // rank 1; a uid not in the list gets the list length plus one.
    int     rank      = 1;
    RankInfo[]  arrSportRanks = RankManager.Instance.GetSportRanks(gameType);

    foreach (RankInfo rankInfo in arrSportRanks)
    {
      if (rankInfo.uid == uid)
      {
        break;
      }
      
      ++rank;
    }
    
    //  3등까지는 Medal Sprite를 표시 하고 나머지는 Rank만 출력
    int medalCount = spriteRanks.Length;
    // With the default three sprite names, ranks 1 to 3 show a medal and the medal label, and
    // higher ranks show only the plain rank label.
    if (rank > medalCount)
    {
      labelRank.gameObject.SetActive(false);
      labelRankNoMedal.gameObject.SetActive(true);
      spriteMedal.gameObject.SetActive(false);
      labelRankNoMedal.text = GalleTec.Localization.GetString("Original", "Rank", rank);
    }
    else
    {
      labelRank.gameObject.SetActive(true);
      labelRankNoMedal.gameObject.SetActive(false);
      spriteMedal.gameObject.SetActive(true);
      
      // Rank 1 to 3 pick index 0 to 2, e.g. rank 2 uses Medal_Silver.
      spriteMedal.spriteName  = spriteRanks[rank - 1];
      labelRank.text = GalleTec.Localization.GetString("Original", "Rank", rank);
    }
  }
  
  //----------------------------------------------------------------
  private void SetCharacter(int characterId)
  {
    GameCharacterInfo gameCharacterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(characterId);
    
    // An unknown character id leaves the thumbnail and grade sprite as they were.
    if (gameCharacterInfo != null)
    {
      texCharacter.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(gameCharacterInfo.AssetID);
      grade_Sprite.spriteName = SpriteNames.GetCharacterGrade(gameCharacterInfo.Grade);
    }
  }
  
  //----------------------------------------------------------------
  public void SetBackImage(bool backCross)
  {
  }
}
