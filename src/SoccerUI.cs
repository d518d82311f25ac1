/*
 * Drives the in-game HUD by polling SoccerGameSystem each frame. When the score has grown since
 * the last frame, the gain, combo, fever level and lucky type go to the score popup, and a goal-in
 * popup follows when GoginGudgment is set. The fever guide is refreshed every frame, and item and
 * miss notices are passed on when requested.
 */
using UnityEngine;

public class SoccerUI : MonoBehaviour
{
    public UIIngameTournament uiIngameTournament;
    public UIIngameChallenge uiIngameChallenge;
    public SoccerUIScoreCombo uiIngameScoreCombo;
    public UIIngameFeverGuide uiIngameFeverGuide;
    public SoccerUIGoalin uiIngameGoalin;
    public UIIngameSimpleInfo uiIngameMiss;
    private float m_curScore = 0;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (m_curScore < SoccerGameSystem.Instance.Score)
        {
            int score = (int)(SoccerGameSystem.Instance.Score - m_curScore);
            uiIngameScoreCombo.Play(score, SoccerGameSystem.Instance.Combo, SoccerGameSystem.Instance.CurrentFever, SoccerGameSystem.Instance.LastLuckyType);
            if (SoccerGameSystem.Instance.GoginGudgment)
            {
                uiIngameGoalin.Play(SoccerGameSystem.Instance.CurrentFever);
            }
        }
        uiIngameFeverGuide.Play(SoccerGameSystem.Instance.IsMaxFever);
        // Cached every frame so each score increase triggers the popup only once.
        m_curScore = SoccerGameSystem.Instance.Score;
    }

    public void PlayItem(CommonDefine.ItemType itemType)
    {
        uiIngameTournament.PlayItem(itemType);
        uiIngameChallenge.PlayItem(itemType);
    }

    public void PlayMiss()
    {
        uiIngameMiss.Play();
    }

    public void Init()
    {
        // Syncing here keeps a score already present at start from showing as a gain.
        m_curScore = SoccerGameSystem.Instance.Score;
    }
}
