/*
 * Hands out the arrow for each round from a pool of the child arrows, in turn, or a lucky arrow
 * when the game system's roll picks one. Each returned arrow has already had StartObject run.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArcheryArrowManager : MonoBehaviour
{
    public ArcheryLucky archeryLuckyA;
    public ArcheryLucky archeryLuckyB;

    /// <summary>
    /// Round-robin pool: the front arrow is taken and put back at the end, so with three arrows the
    /// order is A, B, C, A.
    /// </summary>
    private Queue<ArcheryArrow> m_arrows = new Queue<ArcheryArrow>();
    private ArcheryArrow m_nextArrow;

    void Awake()
    {
        ArcheryArrow[] arrows = GetComponentsInChildren<ArcheryArrow>();

        foreach (ArcheryArrow arrow in arrows)
        {
            m_arrows.Enqueue(arrow);
        }
    }

    /// <summary>
    /// 재사용할 화살을 Enqueue 및 Dequeue
    /// </summary>
    /// <returns>호출된 화살 오브젝트</returns>
    public ArcheryArrow NextRound()
    {
        m_nextArrow = m_arrows.Dequeue();
        m_nextArrow.StartObject();
        m_arrows.Enqueue(m_nextArrow);
        return m_nextArrow;
    }

    /// <summary>
    /// Lucky arrows are used directly and never join the queue; if the rolled type's arrow is
    /// unset, a pooled arrow is used instead.
    /// </summary>
    public ArcheryArrow NextRoundLucky()
    {
        LuckySystem.LuckyType luckyType = ArcheryGameSystem.Instance.MakeLuckyType();

        if (archeryLuckyA != null && luckyType == LuckySystem.LuckyType.TypeA)
        {
            m_nextArrow = archeryLuckyA;
        }
        else if (archeryLuckyB != null && luckyType == LuckySystem.LuckyType.TypeB)
        {
            m_nextArrow = archeryLuckyB;
        }
        else
        {
            m_nextArrow = m_arrows.Dequeue();
            m_arrows.Enqueue(m_nextArrow);
        }

        m_nextArrow.StartObject();
        return m_nextArrow;
    }
}
