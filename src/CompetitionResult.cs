/*
 * Shows one player's side of a match. SetInfo fills the character art, equipment, head icon, name
 * and bonus labels and stores the final score. SetRollStart starts a count-up that Update plays,
 * and CheckWinLose shows the win, loss or draw badge. For a new challenge the score label is
 * hidden and a waiting text is shown, so the count-up shows nothing there.
 */
using UnityEngine;

public class CompetitionResult : MonoBehaviour
{
    public UITexture mCharTexture;

    public UILabel ScoreTitle_Label;
    public UILabel Score_Label;
    public UILabel Waiting_Label;

    public UILabel ScoreBonusTitle_Label;
    public UILabel ScoreBonus_Label;

    public ChestEquipControl mEquip;
    public SimplePlayerControl mHead;
    public UILabel UserName_Label;

    public bool isStartRoll = false;

    public GameObject WinLose_obj;
    public UISprite bg_Sprite;
    public UISprite Status_Sprite;
    private float t;
    private float mScore;
    private float mFinalScore ;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (isStartRoll)
        {
            // The lerp aims at 110% of the final score. E.g. for a final score of 1000 it aims at
            // 1100, so near t 0.8 it shows about 880, and the stop check below then sets it to
            // exactly 1000.
            mScore = (int)Mathf.Lerp(0, mFinalScore + mFinalScore/10, t);
            t += Time.deltaTime;
        }
        if (isStartRoll)
        {
            if (t>0.8f || mScore>= mFinalScore)
            {
                isStartRoll = false;
                mScore = mFinalScore;
                t = 0;
            }
        }
        if (Score_Label.gameObject.activeSelf)
            Score_Label.text = mScore.ToString("N0");
    }

    public void SetRollStart()
    {

        isStartRoll = true;
    }

    public void SetInfo(int charID, float score,float scorebonus, CSApi.Equipment mEquipInfo, string mProfileUrl,string country,string username)
    {
        WinLose_obj.SetActive(false);
        mScore = 0;
        mCharTexture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(charID);

        if (ChallengeManager.Instance.PlayChallengeType == CommonDefine.ChallengeType.NewChallenge)
        {
            Score_Label.gameObject.SetActive(false);
            Waiting_Label.text = Localization.GetString("GamePlay", "vs_progress");
        }
        else
        {
            Score_Label.gameObject.SetActive(true);
            Waiting_Label.gameObject.SetActive(false);
            Score_Label.text =mScore.ToString("N0");
            mFinalScore = score;
        }

        // The bonus is a fraction shown as a whole percentage; e.g. 0.15 is shown as 15%.
        ScoreBonus_Label.text = ((scorebonus*100.0f).ToString("N0") +"%");

         mEquip.SetEquipInfo(mEquipInfo);
        mHead.SetPlayerInfo(mProfileUrl, country, null);
        UserName_Label.text = username;

        ScoreTitle_Label.text = Localization.GetString("GamePlay", "score_totle");
        ScoreBonusTitle_Label.text = Localization.GetString("GamePlay", "get_score_plus");
    }

    /// <summary>
    /// A status other than 1, 2 or 3 still makes WinLose_obj visible but leaves both sprites as
    /// they were.
    /// </summary>
    public void CheckWinLose(int status)
    {
        WinLose_obj.SetActive(true);

        //1 승리    2 패배 3 무승부 

        switch (status)
        {
            case 1:
                bg_Sprite.gameObject.SetActive(false);
                Status_Sprite.spriteName = "match_Winner";
               
                break;
            case 2:
                bg_Sprite.gameObject.SetActive(true);
                Status_Sprite.spriteName = "match_Loser";
                break;
            case 3:
                bg_Sprite.gameObject.SetActive(false);
                Status_Sprite.spriteName = "match_Draw";
                break;

        }
    }

}
