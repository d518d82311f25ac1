/*
 * Pops up the score meter. Each Play activates it, writes the score into every score label and a
 * meter or skill text, restarts the fever animation, and shows or hides the lucky bonus.
 */
using UnityEngine;

public class FigureUIScoreMeter : MonoBehaviour {

    public UILabel[] scoreLabels;
    public UILabel[] meterLabels;
    public UILabel skillLabels;

    public string[] feverAnimations;

    private float lastScore;

    public GameObject LuckyObj;
    public UISprite spriteLucky;
    public AudioClip audioLucky1;
    public AudioClip audioLucky2;


    public void Play(int score, int meter, int fever, LuckySystem.LuckyType luckyType)
    {
        if (false == gameObject.activeSelf) gameObject.SetActive(true);

        // During max fever, gains add up, so gains of 30 and 20 show 50. The total starts from the
        // last shown value: 10 followed by a fever gain of 30 shows 40. Otherwise only the latest
        // gain is shown.
        if (FigureGameSystem.Instance.IsMaxFever == true)
        {
            lastScore += score;
        }
        else
        {
            lastScore = score;
        }
        string text = lastScore.ToString();
        foreach (UILabel label in scoreLabels)
        {
            label.text = text;
        }

        string text2 = this.MeterText(meter);
        foreach (UILabel label2 in meterLabels)
        {
            label2.text = text2;
        }

        this.PlayAnimation(fever);

        PlayLucky(luckyType);
    }

    public void Play(int score, string strSkill, int fever, LuckySystem.LuckyType luckyType)
    {
        if (false == gameObject.activeSelf) gameObject.SetActive(true);

        if (FigureGameSystem.Instance.IsMaxFever == true)
        {
            lastScore += score;
        }
        else
        {
            lastScore = score;
        }
            
        string text = lastScore.ToString();
        foreach (UILabel label in scoreLabels)
        {
            label.text = text;
        }

        this.PlaySkill(strSkill);

        this.PlayAnimation(fever);

        PlayLucky(luckyType);
    }

    private void PlaySkill(string strSkillName)
    {
        skillLabels.text = strSkillName;
    }

    private void PlayAnimation(int fever)
    {
        GetComponent<Animation>().Stop();
        // fever indexes feverAnimations and must be within its length. Stopping first makes the
        // clip restart even if it is already playing.
        GetComponent<Animation>().Play(this.feverAnimations[fever]);
    }

    private string MeterText(int meter)
    {
        return meter.ToString() + "m";
    }

    void PlayLucky(LuckySystem.LuckyType luckyType)
    {
        // Lucky 
        if(LuckySystem.LuckyType.None != luckyType)
        {
            // A lucky type other than None, TypeA or TypeB shows the object without changing its
            // sprite or playing audio.
            LuckyObj.SetActive(true);

            if (LuckySystem.LuckyType.TypeA == luckyType)
            {
                spriteLucky.spriteName = "Ingame_LuckyBonus1";
                AudioManager.Instance.PlayAudioClip(audioLucky1);
            }
            else if (LuckySystem.LuckyType.TypeB == luckyType)
            {
                spriteLucky.spriteName = "Ingame_LuckyBonus2";
                AudioManager.Instance.PlayAudioClip(audioLucky2);
            }
        }
        else
        {
            LuckyObj.SetActive(false);
        }

    }

}
