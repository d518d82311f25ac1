using UnityEngine;

/// <summary>
/// The game money collected so far in the game.
/// </summary>
public class TournamentGold : MonoBehaviour
{
	public GameSystemBase gameSystemBase;
	public UILabel labelGold;

	private int m_lastGold = -1;

	void Update()
	{
		int gold = gameSystemBase.TotalGameMoney;
		if (gold != m_lastGold)
		{
			labelGold.text = GalleTec.Localization.GetString("Original", "Number", gold);
			m_lastGold = gold;
		}
	}
}
