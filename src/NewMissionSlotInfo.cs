/*
 * Fills one mission slot with a sport icon, character thumbnail, name, score, and either a reward
 * or a completed mark. Play sets the display fields, then SetReward decides from the mission state
 * which of the reward or the mark appears.
 */
using UnityEngine;

public class NewMissionSlotInfo : MonoBehaviourObject
{
    public UISprite spriteIcon;
    public UITexture texChar;
    public UILabel labelName;
    public UILabel labelScore;
    public UILabel labelRewardPrice;
    
    public GameObject completeObj;
    public GameObject rewardObj;
    public GameObject rewardGameMoney;
    public GameObject rewardDiamond;
    
    public void Play
    (
        CommonDefine.Game game,
        int charId,
        string name,
        int score,
        CommonDefine.ChallengeMissionGrade missionGrade,
        CommonDefine.GiftItemID rewardType,
        int rewardAmount,
        CommonDefine.ChallengeMissionState missionState
    )
    {
        spriteIcon.spriteName = SpriteNames.GetSportIcon(game);
        // Resizes the sprite to the native size of the icon just chosen.
        spriteIcon.MakePixelPerfect();

        GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charId);
        // An unknown character id leaves the previous texture in place, which matters when a slot
        // is filled again.
        if (characterInfo != null)
        {
            texChar.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(characterInfo.AssetID);
        }
        
        labelName.text = name;
        labelScore.text = GalleTec.Localization.GetString("Original", "Number", score);

        SetReward(missionState, rewardType, rewardAmount);
    }

    private void SetReward(CommonDefine.ChallengeMissionState missionState, CommonDefine.GiftItemID rewardType, int rewardAmount)
    {
        // Ing shows the reward and Completed shows the mark; any other state hides both.
        rewardObj.SetActive(CommonDefine.ChallengeMissionState.Ing == missionState);
        completeObj.SetActive(CommonDefine.ChallengeMissionState.Completed == missionState);

        // activeSelf reads the flag set just above, so icons and amount are filled only in the Ing
        // state. A reward type other than GameMoney or Cash hides both icons but still shows the
        // amount.
        if (rewardObj.activeSelf)
        {
            rewardGameMoney.SetActive(CommonDefine.GiftItemID.GameMoney == rewardType);
            rewardDiamond.SetActive(CommonDefine.GiftItemID.Cash == rewardType);
            labelRewardPrice.text = GalleTec.Localization.GetString("Original", "Number", rewardAmount);
        }
    }
}
