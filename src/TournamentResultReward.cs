/*
 * Writes the total game money into its label through the localized number format.
 */
using UnityEngine;

public class TournamentResultReward : MonoBehaviour
{
    public UILabel labelTotalGameMoney;
    public void Play(int gameMoney, int coinGameMoney, int totalGameMoney, int charID, int equipID, bool isGameMoneySuperItem)
    {
        labelTotalGameMoney.text = GalleTec.Localization.GetString("Original", "Number", totalGameMoney);
    }
}
