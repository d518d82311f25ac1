/*
 * Turns rises in the basketball game system's score into popups. Each frame it compares score and
 * combo with copies cached the frame before and plays the combo and clean-shot widgets only when
 * the score went up. It then passes the max-fever flag to the fever guide.
 */
using UnityEngine;

public class BasketBallUI : MonoBehaviour 
{
    #region Variables

    public BasketBallUICombo basketBallUICombo;
    public BasketBallUICleanShot basketBallUICleanShot;

    public UIIngameTournament uiIngameTournament;
    public UIIngameChallenge uiIngameChallenge;
    public UIIngameFeverGuide uiIngameFeverGuide;

    private float m_curScore = 0;
    /// <summary>
    /// -1 makes the first scoring frame count as a combo change unless Init has copied the real
    /// combo.
    /// </summary>
    private int m_curCombo = -1;
    #endregion

    #region Unity
    void Start()
    {
       
    }

    void Update()
    {
        // Score, Combo UI
        if (m_curScore < BasketBallGameSystem.Instance.Score)
        {
            int deltaScore = (int)(BasketBallGameSystem.Instance.Score - m_curScore);
            // An unchanged combo takes the overload that blanks the combo text.
            if (m_curCombo != BasketBallGameSystem.Instance.Combo)
            {
                basketBallUICombo.Play(deltaScore, BasketBallGameSystem.Instance.Combo, (int)BasketBallGameSystem.Instance.LastGoalFever, BasketBallGameSystem.Instance.LastLuckyType);
            }
            else
            {
                basketBallUICombo.Play(deltaScore, (int)BasketBallGameSystem.Instance.LastGoalFever, BasketBallGameSystem.Instance.LastLuckyType);
            }

            if (BasketBallGameSystem.Instance.LastGoalType == BasketBallDefine.GoalType.Clean)
            {
				// Truncated after scaling, e.g. a base of 10 times a multiplier of 1.5 gives 15.
				int bonusScore = (int)((float)BasketBallDefine.score_clean_bonus * (float)BasketBallGameSystem.Instance.LastGoalScoreBonus );
                basketBallUICleanShot.Play(bonusScore);
            }
        }

        // Cached every frame, so a score drop is absorbed and the next rise is measured from the
        // lower value.
        m_curScore = BasketBallGameSystem.Instance.Score;
        m_curCombo = BasketBallGameSystem.Instance.Combo;

        // Fever
        uiIngameFeverGuide.Play(BasketBallGameSystem.Instance.IsMaxFever);
    }
    #endregion

    #region Methods
    public void PlayItem(CommonDefine.ItemType itemType)
    {
        this.uiIngameTournament.PlayItem(itemType);
        this.uiIngameChallenge.PlayItem(itemType);
    }

    public void Init()
    {
        m_curScore = BasketBallGameSystem.Instance.Score;
        m_curCombo = BasketBallGameSystem.Instance.Combo;
    }
    #endregion
}
