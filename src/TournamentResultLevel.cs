/*
 * Shows the level number and animates the experience gauge and percent label from a start fraction
 * to a target fraction. The move takes one second and begins after a half-second delay, and Update
 * recomputes it every frame.
 */
using UnityEngine;

public class TournamentResultLevel : MonoBehaviour
{
	public UILabel labelLevel;

	public UILabel labelExpPercent;

	public UISprite spriteChangeGauge;

	public const float expStartTime = 0.5f;

	public const float expMoveTime = 1f;

	private float m_startTime;

	private float m_expPercent01;

	private float m_startExpPercent01;

	private void Update()
	{
		UpdatePercent();
	}

	public void Play(int level, float expPercent01, float startExpPercent01, int charID, int equipID, bool isExpSuperItem)
	{
		labelLevel.text = level.ToString();
		m_expPercent01 = expPercent01;
		m_startExpPercent01 = startExpPercent01;
		m_startTime = TimeHelper.realtimeSinceStartup + 0.5f;
		UpdatePercent();
	}

	private void UpdatePercent()
	{
		float realtimeSinceStartup = TimeHelper.realtimeSinceStartup;
		// Elapsed time since the delayed start is divided by the one-second move time and clamped
		// to 0..1. For example, start 0.2 and target 0.8 at 0.5 s in gives f = 0.5, shown as 50%.
		float num = Mathf.Clamp01((realtimeSinceStartup - m_startTime) / 1f);
		float f = m_startExpPercent01 + (m_expPercent01 - m_startExpPercent01) * num;
		labelExpPercent.text = GalleTec.Localization.GetString("Original", "Number", ((int)(f * 100f)).ToString() + "%");
		spriteChangeGauge.fillAmount = f;
	}
}
