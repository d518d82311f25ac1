/*
 * Turns changes in the game system's score, combo and fire-lock state into one-shot UI effects.
 * Each frame, Update compares the live values with a snapshot from the previous frame. It plays
 * the score/combo popup and quick-shot popup when the score rose, and the fire-lock bar when the
 * lock turns on. Init should run before updates so that values already present are not treated as
 * new.
 */
using UnityEngine;

public class ClayUI : MonoBehaviour
{
    public ClayUIScoreCombo clayUIScoreCombo;
    public ClayUIQuickShot clayUIQuickShot;
    public ClayUIFireLock clayUIFireLock;

    private bool m_isFireLock = false;
    private float m_curScore = 0;
    /// <summary>
    /// Starts at -1 so the first score gain still counts as a combo change before Init runs.
    /// </summary>
    private int m_curCombo = -1;

    void Start()
    {
    }

    void Update()
    {
        // Only a rise in score triggers popups, and addScore is the gain since the last frame,
        // e.g. 120 to 150 shows 30.
        if (m_curScore < ClayGameSystem.Instance.Score)
        {
            int addScore = (int)(ClayGameSystem.Instance.Score - m_curScore);
            // An unchanged combo uses the overload that blanks the combo labels.
            if (m_curCombo != ClayGameSystem.Instance.Combo)
            {
                clayUIScoreCombo.Play(addScore, ClayGameSystem.Instance.Combo, ClayGameSystem.Instance.CurrentFever, ClayGameSystem.Instance.LastLuckyType);
            }
            else
            {
                clayUIScoreCombo.Play(addScore, ClayGameSystem.Instance.CurrentFever, ClayGameSystem.Instance.LastLuckyType);
            }

            if (ClayGameSystem.Instance.LastShotLevel > 0)
            {
                clayUIQuickShot.Play(ClayGameSystem.Instance.LastShotLevel, ClayGameSystem.Instance.LastQuickShotBonus);
            }
        }


        // fire lock.
        if (!m_isFireLock && ClayGameSystem.Instance.IsFireLock)
        {
            clayUIFireLock.Play();
        }

        // The snapshot is refreshed every frame, even when nothing played, so each change is
        // reported once.
        m_curScore = ClayGameSystem.Instance.Score;
        m_curCombo = ClayGameSystem.Instance.Combo;
        m_isFireLock = ClayGameSystem.Instance.IsFireLock;
    }

    public void PlayItem(CommonDefine.ItemType itemType)
    {

    }

    public void Init()
    {
        m_curScore = ClayGameSystem.Instance.Score;
        m_curCombo = ClayGameSystem.Instance.Combo;
        m_isFireLock = ClayGameSystem.Instance.IsFireLock;
    }
}
