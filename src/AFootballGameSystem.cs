/*
 * Keeps the football game's per-round flags, such as miss, goal, target hit and coin bonus, on top
 * of the shared GameSystemBase. It also turns goals, hurdle hits and misses into base-class score
 * and combo calls. Goal is the main path: fever goals break the combo and add to a running fever
 * score, while normal goals scale the score by the next combo step.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class AFootballGameSystem : GameSystemBase
{
    /// <summary>
    /// The singleton is stored by the base class and cast here; other classes reach it for
    /// CurrentTime and scoring.
    /// </summary>
    public static AFootballGameSystem Instance
    {
        get
        {
            return (AFootballGameSystem)m_instance;
        }
    }

    bool m_isMiss;
    bool m_isGoal;
    bool m_isCoin;
    bool m_isHitTarget;

    bool m_prevFever;
    bool m_gameOver;

    ObscuredFloat m_feverScore      = 0f;
    ObscuredFloat m_sportItemEffect = 1f;

    public bool IsMiss
    {
        get { return m_isMiss; }
        set { m_isMiss = value; }
    }

    public bool IsGoal
    {
        get { return m_isGoal; }
        set { m_isGoal = value; }
    }

    public bool IsHitTarget
    {
        get { return m_isHitTarget; }
        set { m_isHitTarget = value; }
    }

    public bool IsCoinBonus
    {
        get { return m_isCoin; }
        set { m_isCoin = value; }
    }

    public ObscuredFloat SportItemEffect
    {
        get { return m_sportItemEffect; }
        set { m_sportItemEffect = value; }
    }
    
    public bool PrevFever
    {
        get { return m_prevFever; }
    }

    public ObscuredFloat FeverScore
    {
        get { return m_feverScore; }
    }

    public ObscuredInt CurrentCombo {
        get {
            return Combo;
        }
    }

    protected override void OnInit()
    {

    }

    void Start() {
        m_isMiss   = false;
        // Records the base fever state at start so PrevFever has a value before the first goal.
        m_prevFever = IsMaxFever;
    }


    public void Goal(float _score, bool _hitTarget, bool _fever, LuckySystem.LuckyType luckyType) {
        bool validCombo = true;

        // PrevFever takes the fever flag of the latest goal.
        m_prevFever                 = _fever;
        m_isHitTarget               = _hitTarget;

        if (_fever)
        {
            validCombo              = false;
            
            if (Combo > 0)
            {
                StopCombo();            
            }

            // The fever score builds up across consecutive fever goals, scaled by 50 and
            // TotalScoreBonus. The first non-fever goal resets it.
            m_feverScore += _score * (_hitTarget ? 50f : 50f) * TotalScoreBonus;
            AddScore(_score * (_hitTarget ? 50f : 50f), false, false, luckyType);
        }
        else
        {
            // Outside fever, a goal that misses the target ends any running combo and scores
            // without a multiplier.
            if (_hitTarget == false)
            {
                validCombo = false;

                if (Combo > 0)
                {
                    StopCombo();
                }
            }
            
            m_feverScore = 0f;
            
            // The multiplier is the next combo step clamped to 1..4. Combo 2 gives ×3, and combo 7
            // gives ×4.
            ObscuredInt combo           = Mathf.Clamp(Combo + 1, 1, AFootballDefine.targetComboScale.Length);
            AddScore(_score * (validCombo ? (int)combo : 1f), validCombo, _fever != true, luckyType);

        }
        m_isGoal                    = true;
    }

    public void HitHurdle()
    {
        // Hurdle hits bypass the combo and lucky-type bonuses.
        AddScore(AFootballDefine.HurdleScore, false, false, LuckySystem.LuckyType.None);
    }

    /// <summary>
    /// Flags the miss and breaks the combo; the fever argument is not read.
    /// </summary>
    public void Miss(bool _fever) {
        m_isMiss = true;
        if (Combo > 0)
        {
            StopCombo();
        }
    }
}
