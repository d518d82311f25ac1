/*
 * Counts up the displayed jump distance. Start picks a random target between the table minimum for
 * the current gauge level and accuracy and 5 more, and Update shows that target interpolated by
 * the player's LineCollisionTimer, truncated to an integer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkiJumpMoveDistanceUI : MonoBehaviour
{
    private float m_TargetKm;

    private bool m_Start;

    public UILabel m_KmText;

    private void Awake()
    {
        this.Remove();
    }

    private void Update()
    {
        if (m_Start)
        {
            // Mathf.Lerp clamps t to 0–1, so the text stops at the target. Example: target 120.7
            // at timer 0.5 shows 60.
            m_KmText.text = ((int)Mathf.Lerp(0f, m_TargetKm, SkiJumpGameSystem.Instance.m_Player.LineCollisionTimer)).ToString();
        }
    }

    /// <summary>
    /// Start is also a Unity message, so besides explicit calls it runs once automatically after
    /// Awake.
    /// </summary>
    public void Start()
    {
        float num = SkiJumpDefine.GLIDE_DISTANCE_MIN[(int)SkiJumpGameSystem.Instance.JumpGaugeLevel, (int)SkiJumpGameSystem.Instance.Accuracy];
        m_TargetKm = UnityEngine.Random.Range(num, num + 5f);
        if (!m_Start)
        {
            m_Start = true;
        }
    }

    public void AddJumpScore()
    {
        // The score comes from the same level and accuracy indices as the distance table.
        SkiJumpGameSystem.Instance.AddEventScore(SkiJumpDefine.JUMP_SCORE[(int)SkiJumpGameSystem.Instance.JumpGaugeLevel, (int)SkiJumpGameSystem.Instance.Accuracy]);
    }

    public void Remove()
    {
        m_Start = false;
        m_TargetKm = 0f;
        m_KmText.text = "0";
    }
}
