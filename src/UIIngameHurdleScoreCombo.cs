/*
 * Pops up the score gained in the hurdle game on each Play call, tagged with its cause: fever, a
 * judged hurdle pass, a meter, a lost defence or plain points. It reads the shared
 * HurdleGameSystem instance and compares it with counters cached by Init and refreshed at the end
 * of every Play. Without Init, the first call compares against default zeros. Every display path
 * resets the tag objects, writes the number to each label, plays the clip for the current fever
 * level and updates the lucky badge.
 */
using UnityEngine;

public class UIIngameHurdleScoreCombo : MonoBehaviour
{
    public UILabel[] scoreLabels;
    public string[] feverAnimations;
    public GameObject[] bonusScoreObject;
    public GameObject feverObject;
    public GameObject meterObject;
    public GameObject hitDefenceObject;
    public GameObject LuckyObj;
    public UISprite spriteLucky;

    public AudioClip meterAudioClip;
    public AudioClip feverAudioClip;
    public AudioClip audioLucky1;
    public AudioClip audioLucky2;

    private bool m_isMaxFever;
    private float m_curScore;

    private int m_meterCount;
    private int m_hurdlePassCount;
    private int m_hitDefenceCount;
    private int m_lastViewScore;
	public void Init()
	{
        m_hurdlePassCount = HurdleGameSystem.Instance.HurdlePassCount;
        m_meterCount = HurdleGameSystem.Instance.MeterCount;
        m_hitDefenceCount = HurdleGameSystem.Instance.HitDefenceCount;
		this.m_curScore = HurdleGameSystem.Instance.Score;
		this.m_isMaxFever = HurdleGameSystem.Instance.IsMaxFever;
	}

	public void Play()
	{
        // This is the gain since the previous Play, truncated to int; for example, 1250.7 after
        // 1000 gives 250.
        int scoreDiff = (int)(HurdleGameSystem.Instance.Score - m_curScore);
        int viewScore = scoreDiff;

        if (scoreDiff > 0)
        {
            // During max fever, successive gains add up on screen, so gains of 100 then 150 show
            // 100 then 250. Outside fever each gain shows alone, and m_lastViewScore restarts from
            // it.
            if (HurdleGameSystem.Instance.IsMaxFever)
            {
                viewScore = m_lastViewScore + scoreDiff;
            }
            else
            {
                viewScore = scoreDiff;
            }
            m_lastViewScore = viewScore;
        }

        // The fever sound fires only on the call where max fever switches on.
        if (!m_isMaxFever && HurdleGameSystem.Instance.IsMaxFever)
        {
            PlayFeverStart();
        }

		// Branches are tested in this order and only the first match shows, so a scoring hurdle
		// pass during max fever is shown as fever.
		if (scoreDiff > 0 && HurdleGameSystem.Instance.IsMaxFever)
		{
			PlayFever(viewScore, HurdleGameSystem.Instance.CurrentFever);
		}
        else if (this.m_hurdlePassCount < HurdleGameSystem.Instance.HurdlePassCount)
        {
            
            PlayHurdlePass(viewScore, HurdleGameSystem.Instance.CurrentFever, HurdleDefine.GetJudgmentType(HurdleGameSystem.Instance.LastHurdlePassScoreBonus), HurdleGameSystem.Instance.LastHurdlePassJumpCount);
        }
        else if (m_meterCount < HurdleGameSystem.Instance.MeterCount)
        {
            PlayMeter(viewScore, HurdleGameSystem.Instance.CurrentFever);
        }
        else if (m_hitDefenceCount > HurdleGameSystem.Instance.HitDefenceCount)
        {
            // This case fires when the defence count has dropped since the last call.
            PlayHitDefence(viewScore, HurdleGameSystem.Instance.CurrentFever);
        }
        else if (scoreDiff > 0)
        {
            PlayOther(viewScore, HurdleGameSystem.Instance.CurrentFever);
        }

        // Caches are refreshed even when nothing was shown, so each change is reported at most
        // once.
        m_hurdlePassCount = HurdleGameSystem.Instance.HurdlePassCount;
        m_meterCount = HurdleGameSystem.Instance.MeterCount;
        m_hitDefenceCount = HurdleGameSystem.Instance.HitDefenceCount;
        this.m_curScore = HurdleGameSystem.Instance.Score;
        m_isMaxFever = HurdleGameSystem.Instance.IsMaxFever;
	}

    private void PlayFeverStart()
    {
        AudioManager.Instance.PlayAudioClip(feverAudioClip);
    }

    private void PlayFever(int score, int fever)
	{
		this.ResetObjects();
		this.feverObject.SetActive(true);
		this.PlayScore(score, fever);
	}

    private void PlayHurdlePass(int score, int fever, HurdleDefine.JudgmentType judgmentType, int jumpCount)
    {
        this.ResetObjects();
        // The judgment's integer value indexes bonusScoreObject, so the array needs a slot for
        // each judgment; a null slot shows no tag.
        if (bonusScoreObject[(int)judgmentType] != null)
        {
            bonusScoreObject[(int)judgmentType].SetActive(true);
        }
        this.PlayScore(score, fever);
    }

    private void PlayMeter(int score, int fever)
    {
        this.ResetObjects();
        this.meterObject.SetActive(true);
        this.PlayScore(score, fever);
        AudioManager.Instance.PlayAudioClip(meterAudioClip);
    }

    private void PlayHitDefence(int score, int fever)
    {
        this.ResetObjects();
        this.hitDefenceObject.SetActive(true);
        this.PlayScore(score, fever);
    }

    private void PlayOther(int score, int fever)
    {
        this.ResetObjects();
        this.PlayScore(score, fever);
    }

    private void PlayScore(int score, int fever)
    {
        if (!base.gameObject.activeSelf)
        {
            base.gameObject.SetActive(true);
        }
        string text = score.ToString();
        foreach (UILabel uILabel in this.scoreLabels)
        {
            uILabel.text = text;
        }
        this.PlayAnimation(fever);
        PlayLucky(HurdleGameSystem.Instance.LastLuckyType);
    }

    private void PlayAnimation(int fever)
    {
        base.GetComponent<Animation>().Stop();
        // feverAnimations is indexed by the fever level directly; stopping first makes a repeated
        // clip restart.
        base.GetComponent<Animation>().Play(this.feverAnimations[fever]);
    }

    private void ResetObjects()
	{
		foreach (GameObject gameObject in this.bonusScoreObject)
		{
			if (gameObject == null)
			{
				continue;
			}
			gameObject.SetActive(false);
		}
		this.feverObject.SetActive(false);
        this.meterObject.SetActive(false);
        this.hitDefenceObject.SetActive(false);
    }

    private void PlayLucky(LuckySystem.LuckyType luckyType)
    {
        // The badge is hidden for None. TypeA and TypeB each set their own sprite and sound, and
        // any other value shows the badge without changing it.
        LuckyObj.SetActive(!(LuckySystem.LuckyType.None == luckyType));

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
}
