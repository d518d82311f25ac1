/*
 * Fills in and plays the popup for one hit. It shows the score text, the sector number unless the
 * hit was a bull, and the hurdle bonus marker. It plays an animation picked by fever level and a
 * bull, double bull, double or triple badge with its sound. It also shows a lucky marker with its
 * sound.
 */
using static LuckySystem;
using UnityEngine;

public class DartUIScoreCombo : MonoBehaviour
{
    public UILabel[] scoreLabels;
    public UILabel[] hitLineLabels;
    public GameObject[] hitLineBacks;
    public GameObject hurdleBonus;

    public string[] feverAnimations;

    public GameObject LuckyObj;
    public UISprite spriteLucky;

    public UIAnimation bullObject;
    public UIAnimation doubleBullObject;
    public UIAnimation doubleObject;
    public UIAnimation tripleObject;

    public AudioClip playCheckAudioClip;

    public AudioClip doubleBullAudioClip;
    public AudioClip bullAudioClip;
    public AudioClip doubleAudioClip;
    public AudioClip tripleAudioClip;
    public AudioClip hurdleBonusAudioClip;

    public AudioClip audioLucky1;
    public AudioClip audioLucky2;
    private float lastScore = 0.0f;

    public void Play(int score, float hitLineScore, float scoreBonus, int fever, bool isBull, bool isHurdleBonus, LuckyType luckyType)
    {
        if( false == gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        if (DartGameSystem.Instance.IsMaxFever)
        {
            // During max fever gains add up across hits, so 40 then 60 shows 100; otherwise each
            // hit shows only its own gain.
            lastScore += score;
        }
        else
        {
            lastScore = score;
        }

        string scoreText = lastScore.ToString();

        foreach (UILabel label in scoreLabels)
        {
            label.text = scoreText;
        }

        string hitLineText = HitLineText(hitLineScore, isBull);

        foreach(UILabel label in hitLineLabels)
        {
            label.text = hitLineText;
        }

        foreach( GameObject hitLineBack in hitLineBacks)
        {
            // A bull hit has no sector number, so the label backing is hidden.
            hitLineBack.SetActive(!isBull);
        }
        
        hurdleBonus.SetActive(isHurdleBonus);

        if (isHurdleBonus)
        {
            AudioManager.Instance.PlayAudioClip(hurdleBonusAudioClip);
        }

        // fever is used as an index into feverAnimations and must lie within that array.
        PlayAnimation(fever);

        // A bull always picks a bull badge; other hits need a multiplier of at least 2. The triple
        // ring (3) therefore shows the triple badge, and a single ring (1) calls neither helper.
        if(isBull)
        {
            PlayBullObject(scoreBonus);
        }
        else if( scoreBonus >= 2.0f)
        {
            PlayDoubleObject(scoreBonus);
        }

        PlayLucky(luckyType);
    }

    private void PlayBullObject(float scoreBonus)
    {
        // The non-bull badges are hidden before a bull badge plays.
        doubleObject.SetActive(false);
        tripleObject.SetActive(false);

        if( scoreBonus >= 2.0f)
        {
            doubleBullObject.Play();
            bullObject.SetActive(false);
            PlayAudioClip(doubleBullAudioClip);
        }
        else
        {
            doubleBullObject.SetActive(false);
            bullObject.Play();
            PlayAudioClip(bullAudioClip);
        }
    }

    private void PlayDoubleObject(float scoreBonus)
    {
        doubleBullObject.SetActive(false);
        bullObject.SetActive(false);

        if (scoreBonus >= 3.0f)
        {
            tripleObject.Play();
            doubleObject.SetActive(false);
            PlayAudioClip(tripleAudioClip);
        }
        else
        {
            doubleObject.Play();
            tripleObject.SetActive(false);
            PlayAudioClip(doubleAudioClip);
        }
    }

    private void PlayAudioClip(AudioClip clip)
    {
        // Badge sounds are skipped while playCheckAudioClip is playing; the hurdle bonus and lucky
        // sounds do not go through this check.
        if (AudioManager.Instance.IsPlaying(playCheckAudioClip) )
        {
            return;
        }

        AudioManager.Instance.PlayAudioClip(clip);
    }

    private void PlayAnimation(int fever)
    {
        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play(feverAnimations[fever]);
    }

    private string HitLineText(float hitLine, bool isBull)
    {
        if( isBull)
        {
            return string.Empty;
        }

        // Sector scores are shown as whole numbers, so 20.0 shows as 20.
        return ((int)hitLine).ToString();
    }

    private void PlayLucky(LuckyType luckyType)
    {      
        // The marker shows for any type but None; only TypeA and TypeB have sounds here.
        LuckyObj.SetActive(LuckyType.None != luckyType);
        if (LuckyType.TypeA == luckyType)
        {
            AudioManager.Instance.PlayAudioClip(audioLucky1);
        }
        else if (LuckyType.TypeB == luckyType)
        {
            AudioManager.Instance.PlayAudioClip(audioLucky2);
        } 
    }
}
