/*
 * Collects every hit effect found on this object or its children when it wakes and hands them out
 * in turn, so a fixed set of effects is reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AFootballHitEffectManager : MonoBehaviour
{
    private AFootballHitEffect m_nextHitEffect = null;
    private Queue<AFootballHitEffect> m_hitEffects = new Queue<AFootballHitEffect>();

    void Awake()
    {
        m_nextHitEffect = null;

        AFootballHitEffect[] l_hitEffects = this.GetComponentsInChildren<AFootballHitEffect>();
        foreach (AFootballHitEffect l_hitEffect in l_hitEffects)
        {
            this.m_hitEffects.Enqueue(l_hitEffect);
        }
    }

    /// <summary>
    /// Moves the front effect to the back and returns it: with children A, B, C, calls return A, B,
    /// C, A. With no effects, Dequeue throws.
    /// </summary>
    public AFootballHitEffect NextEffect()
    {
        this.m_nextHitEffect = this.m_hitEffects.Dequeue();
        this.m_hitEffects.Enqueue(this.m_nextHitEffect);
        return this.m_nextHitEffect;
    }
}
