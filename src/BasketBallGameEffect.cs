/*
 * Plays particle effects for the basketball game, polling the combo count each frame and firing a
 * combo effect whenever it rises; the effect chosen grows with the combo.
 */
using UnityEngine;

public class BasketBallGameEffect : MonoBehaviour
{
	public enum EffectType
	{
		None = 0,
		ComboEffect,
		FeverStartEffect,
	}

	public ParticleSystem[] comboEffects;
	public ParticleSystem feverStartEffect;

	public int comboEffectGap = 5;

	private int m_curCombo = 0;

	void Awake()
	{
		m_curCombo = 0;
	}

	// Update is called once per frame
	void Update()
	{
		if (BasketBallGameSystem.Instance.Combo > m_curCombo)
		{
			PlayComboEffect();
		}
		UpdateFeverEffect();

		m_curCombo = BasketBallGameSystem.Instance.Combo;
	}

	private void UpdateFeverEffect()
	{

	}

	public void PlayEffect(EffectType type)
	{
		ParticleSystem effect = GetEffect(type);
		if (effect != null)
		{
			effect.Play();
		}
	}

	public void PlayComboEffect()
	{
		PlayEffect(EffectType.ComboEffect);
	}

	private ParticleSystem GetEffect(EffectType type)
	{
		ParticleSystem effect = null;
		switch (type)
		{
			case EffectType.ComboEffect : effect = ComboToEffectType(BasketBallGameSystem.Instance.Combo); break;
			case EffectType.FeverStartEffect : effect = feverStartEffect; break;
		}

		return effect;
	}

	private ParticleSystem ComboToEffectType(int combo)
	{
		// Scans from the last effect down and returns the first whose threshold i * comboEffectGap
		// the combo reaches: with gap 5 and three effects, combo 7 skips index 2 (which needs 10)
		// and returns index 1.
		for (int i = comboEffects.Length - 1;i >= 0;i--)
		{
			if (combo >= i * comboEffectGap)
			{
				return comboEffects[i];
			}
		}

		return null;
	}
}
