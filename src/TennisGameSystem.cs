/*
 * Gives typed access to the stored GameSystemBase instance and two score helpers: shots pass true
 * with their fever flag and lucky type, while hurdle hits pass false, false and no lucky type.
 */
using UnityEngine;


public class TennisGameSystem : GameSystemBase
{
    public static TennisGameSystem Instance
    {
        get
        {
            // The as cast yields null if the stored instance is another GameSystemBase subclass.
            return m_instance as TennisGameSystem;
        }
    }

    protected override void OnInit()
    {
    }

    // point, isfeverpoint
    public void AddScore(float score, bool isfever, LuckySystem.LuckyType luckyType)
    {
        AddScore(score, true, isfever, luckyType);
    }

    public void HitHurdle(int point)
    {
        AddScore(point, false, false, LuckySystem.LuckyType.None);
    }
}
