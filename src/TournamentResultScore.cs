/*
 * Counts the tournament score up on the result label and can then count again to a bonus-adjusted
 * score with a pulse. Play fills the best-score and bonus labels and schedules a sequence: after
 * one second setrunscoreStart turns on the counter, and one second later the result popup's
 * ChangeToSpinCheck is called. While isStart is set, Update interpolates m_score each frame and
 * then snaps it to final_score. checkBouns starts a second count from the current m_score and sets
 * isFinished when its scale pulse ends.
 */
using UnityEngine;
public class TournamentResultScore : MonoBehaviour
{
    public UILabel labelScore;
    public UILabel labelScoreBonus;
    public UILabel labelScoreBonusPercent;
    public UILabel labelWeeklyBestScore;
    public UILabel labelBestScore;

    public float default_score;
    public float final_score;
    public float m_score;
    public bool isFinished;
    public string m_string;
    public UIPopupPanelTournamentResult uipopuppaneltournamentresult;
    /// <summary>
    /// The interpolation parameter is static, so every instance shares it; Update resets it to 0
    /// when a count ends.
    /// </summary>
    private static float t = 0;
    public bool isStart;

    public void Play(int score, int scoreBonus, float scoreBonusPercent01, int weeklyBestScore, int bestScore)
    {
        // The localized number string is kept as a format pattern and is applied with
        // string.Format to every score label.
        m_string = GalleTec.Localization.GetString("Original", "Number");


        labelScore.text = string.Format(m_string, m_score);

        labelWeeklyBestScore.text = string.Format(m_string, Mathf.Max(0, weeklyBestScore));
        labelBestScore.text = string.Format(m_string, Mathf.Max(0, bestScore));
        // Adding 0.0051 before truncating lets a value like 0.0999 display as 10% instead of 9%.
        labelScoreBonusPercent.text = GalleTec.Localization.GetString("Original", "TournamentResultScoreBonusPercent", ((int)((scoreBonusPercent01 + 0.0051f) * 100f)).ToString() + "%");
        setFinish(false);
        ShowScore(score);
    }

    void ShowScore(int score)
    {
        default_score = 0;
        final_score = score;


        CocosAction.RunAction(gameObject, CCSequence.Create(

          CCDelayTime.Create(1.0f),
          CCCallFunc.Create(gameObject, "setrunscoreStart", true),
          CCDelayTime.Create(1.0f),
          CCCallFunc.Create(uipopuppaneltournamentresult.gameObject, "ChangeToSpinCheck", null)


          ));
    }

    void Update()
    {
       

        if (isStart)
        {
            // The target is 110% of final_score. From 0 toward 1000 the lerp aims at 1100 and
            // would reach 1000 at t ≈ 0.91, but the 0.8 cap below ends the count first, at 880.
            m_score = Mathf.Lerp(default_score, final_score + final_score / 10, t);

            labelScore.text = string.Format(m_string, m_score);
           
            t += Time.deltaTime;
        }


        if (isStart)
        {
            // Either condition ends the count, and the value is then forced to exactly final_score
            // so the overshoot target never shows.
            if (t > 0.8f || m_score >= final_score)
            {
                isStart = false;
                m_score = final_score;
                labelScore.text = string.Format(m_string, m_score);
                t = 0;
            }
        }
    }
    public void checkBouns(int score, int scoreBonus, float scoreBonusPercent01, int weeklyBestScore, int bestScore)
    {

        // Starting from the currently shown value makes the second count continue from where the
        // first one stopped.
        default_score = m_score;
        final_score = score;
        m_string = GalleTec.Localization.GetString("Original", "Number");
        labelWeeklyBestScore.text = GalleTec.Localization.GetString("Original", "Number",Mathf.Max(0,weeklyBestScore));
        labelBestScore.text = GalleTec.Localization.GetString("Original", "Number",Mathf.Max(0,bestScore));
        labelScoreBonusPercent.text = GalleTec.Localization.GetString("Original", "TournamentResultScoreBonusPercent", ((int)((scoreBonusPercent01 + 0.0051f) * 100f)).ToString() + "%");
        // The spawn runs the counter start together with the label's 0.3 s grow to double size and
        // 0.3 s shrink back; setFinish(true) follows after both are done.
        CocosAction.RunAction(gameObject,CCSequence.Create(
            CCSpawn.Create(CCCallFunc.Create(gameObject, "setrunscoreStart", true)
                   ,
               
               CCSequence.Create(
                CCScaleTo.Create(labelScore.gameObject, 0.3f, 2),
                CCScaleTo.Create(labelScore.gameObject, 0.3f, 1)
                    )
            ),
            CCCallFunc.Create(gameObject,"setFinish",true)
            ));
    }
    public void setrunscoreStart(bool value)
    {
        isStart = value;
    }
    public void setFinish(bool value)
    {
        isFinished = value;
    }
    /// <summary>
    /// The incoming value is truncated to a whole number before it is stored as the displayed
    /// score.
    /// </summary>
    public void runscore(double value)
    {
        m_score = (int)value;
    }
}
