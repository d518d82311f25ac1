/*
 * Each frame compares the last seen score with TableGameSystem's score and, when it rose, plays
 * the score and combo popup with the gain, combo, fever and last lucky type. Init sets the
 * baseline so an existing score is not shown as a gain.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TableUI : MonoBehaviour
{
    public UIIngameTournament uiIngameTournament;
	public UIIngameChallenge uiIngameChallenge;
    public UIIngameScoreCombo uiIngameScoreCombo;

    private float m_curScore;

    void Start()
    {
    }

    void Update()
    {
        if(m_curScore < TableGameSystem.Instance.Score)
        {
            // Example: 1500 before and 2300 now gives a popup of 800; the cast drops any
            // fractional part.
            int scorePlus = (int)(TableGameSystem.Instance.Score - m_curScore);
            uiIngameScoreCombo.Play(scorePlus, TableGameSystem.Instance.Combo, TableGameSystem.Instance.CurrentFever, TableGameSystem.Instance.LastLuckyType);
        }
        // Stored every frame, even when the score drops, so a drop never shows a popup and the
        // next gain is measured from the lower value.
        m_curScore = TableGameSystem.Instance.Score;
    }

    public void PlayItem(CommonDefine.ItemType itemType)
    {
        uiIngameTournament.PlayItem(itemType);
		uiIngameChallenge.PlayItem(itemType);
    }

    public void Init()
    {
        m_curScore = TableGameSystem.Instance.Score;
    }
}
