/*
 * Golf-specific game system: Instance casts the shared base instance, and both score helpers call
 * the four-argument base AddScore, HitHurdle with false flags.
 */
using UnityEngine;

public class GolfGameSystem : GameSystemBase
{
    public static new GolfGameSystem Instance { get { return (GolfGameSystem)m_instance; } }

    protected override void OnInit()
    {
    }

    public void AddScore(float score, bool isfever, LuckySystem.LuckyType luckyType)
    {
        AddScore(score, true, isfever, luckyType);
    }
    public void HitHurdle(int point)
    {
        AddScore(point, false, false, LuckySystem.LuckyType.None);
    }
}
