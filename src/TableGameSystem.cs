/*
 * Table-game version of GameSystemBase. Instance casts the shared base instance, and Shot adds
 * 6500 points times the ball's bonus and counts a shot. Miss breaks the combo, counts a miss and
 * plays a random miss clip. The ball manager reads the ObscuredInt counters to adjust pacing.
 */
using UnityEngine;

public class TableGameSystem : GameSystemBase
{
    public static new TableGameSystem Instance
    {
        get
        {
            return (TableGameSystem)GameSystemBase.m_instance;
        }
    }

    public AudioClip[] missAudioClips;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_iShotCount;
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_iMissCount;

    public void Shot(float scoreBonus, LuckySystem.LuckyType luckyType)
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat score = TableDefine.OneScore;
        // Example: a bonus of 1.5 gives 9750 points.
        score *= scoreBonus;
        m_iShotCount++;
        AddScore(score, true, true, luckyType);
    }

    public void Miss()
    {
        StopCombo();
        m_iMissCount++;

        if (missAudioClips.Length > 0)
        {
            AudioManager.Instance.PlayAudioClip(missAudioClips[Random.Range(0, missAudioClips.Length)]);
        }
    }
    #region Inherted
    protected override void OnInit()
    {
    }
    #endregion

    public int ShotCount
    {
        get
        {
            return m_iShotCount;
        }
    }

    public int MissCount
    {
        get
        {
            return m_iMissCount;
        }
    }
}
