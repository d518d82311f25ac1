/*
 * Watches DartGameSystem's score each frame. When the score has gone up, it plays the score combo
 * popup for the gain with the details of the last hit. It also passes the max fever flag to the
 * fever guide every frame.
 */
using static LuckySystem;
using UnityEngine;

public class DartUI : MonoBehaviour
{
    public DartUIScoreCombo dartUIScoreCombo;
    public UIIngameTournament uiIngameTournament;
    public UIIngameChallenge uiIngameChallenge;
    public UIIngameFeverGuide uiIngameFeverGuide;

    #region MonoBehaviour
    // Use this for initialization
    private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
        // A drop in score plays nothing; the baseline is simply reset below.
        if( m_curScore < DartGameSystem.Instance.Score)
        {
            // The gain is truncated to an int, so 12.5 shows as 12.
            int score = (int)(DartGameSystem.Instance.Score - m_curScore);

            bool isBonus = DartGameSystem.Instance.IsLastHitHurdle && DartGameSystem.Instance.LastHurdleType == DartDefine.HurdleType.Bonus;
            dartUIScoreCombo.Play(score, DartGameSystem.Instance.LastHitLineScore, DartGameSystem.Instance.LastScoreBonus, DartGameSystem.Instance.CurrentFever, DartGameSystem.Instance.IsLastHitLineBull, isBonus, DartGameSystem.Instance.LastLuckyType);
        }

        uiIngameFeverGuide.Play(DartGameSystem.Instance.IsMaxFever);

        m_curScore = DartGameSystem.Instance.Score;
    }
    #endregion

    public void PlayItem(CommonDefine.ItemType itemType)
    {
        uiIngameTournament.PlayItem(itemType);
        uiIngameChallenge.PlayItem(itemType);
    }

    private float m_curScore = 0.0f;

    public void Init()
    {
        // Syncing the baseline keeps score already earned from showing as a new gain.
        m_curScore = DartGameSystem.Instance.Score;
    }
}
