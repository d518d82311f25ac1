using UnityEngine;

/// <summary>
/// The score and coin bonus of the player's character, equipment and supporter together, shown
/// as whole percents (0.15 reads 15%).
/// </summary>
public class CharacterReadyCharacterInfo : MonoBehaviourObject
{
	public UILabel labelScoreBonus;
	public UILabel labelCoinBonus;

	public void Play(float scoreBonus01, float coinBonus01)
	{
		labelScoreBonus.text	= Mathf.RoundToInt(scoreBonus01 * 100f) + "%";
		labelCoinBonus.text		= Mathf.RoundToInt(coinBonus01 * 100f) + "%";
	}
}
