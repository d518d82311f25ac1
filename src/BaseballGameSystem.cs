/*
 * Adds baseball scoring on top of GameSystemBase. Hit stores the last distance and home-run flag,
 * scores distance times a freshly drawn MeterToScore (1.2× for two-curve balls), and counts the
 * hit. HitHurdle adds HurdleScore, and Miss ends the combo and counts a miss.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

public class BaseballGameSystem : GameSystemBase {

    ObscuredFloat m_fLastHitMeter;

    bool m_isLastHitHomerun;

    ObscuredInt m_iHitCount;
    int m_iMissCount;

    public static BaseballGameSystem Instance
    {
        // An `as` cast, so this is null when the shared instance is some other game system.
        get { return m_instance as BaseballGameSystem; }
    }

    public void Hit(float meter, bool isHomerun, bool isTwoCurveBall, LuckySystem.LuckyType luckyType)
    {
        m_fLastHitMeter = meter;
        m_isLastHitHomerun = isHomerun;

        // MeterToScore draws a new random factor on each hit; 60 m at factor 4 scores 240, or 288
        // for a two-curve ball.
        ObscuredFloat score = meter * BaseballDefine.MeterToScore;
        if(isTwoCurveBall)
        {
            score *= BaseballDefine.twoCurveBallScoreBonus;
        }

        AddScore(score, true, true, luckyType);

        ++m_iHitCount;
    }

    public void HitHurdle()
    {
        AddScore(BaseballDefine.HurdleScore, false, false, LuckySystem.LuckyType.None);
    }

    public void Miss()
    {
        StopCombo();
        ++m_iMissCount;
    }

    protected override void OnInit()
    {
    }

    public ObscuredInt HitCount
    {
        get { return m_iHitCount; }
    }

    public int MissCount
    {
        get { return m_iMissCount; }
    }

    public bool IsLastHitHomerun
    {
        get { return m_isLastHitHomerun; }
    }

    public ObscuredFloat LastHitMeter
    {
        get { return m_fLastHitMeter; }
    }
}
