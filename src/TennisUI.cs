/*
 * Shows either the challenge overlay or the tournament overlay at start, depending on the current
 * game mode, so exactly one of them is active.
 */
using UnityEngine;

public class TennisUI : MonoBehaviour
{
    public UIIngameTournament uiIngameTournament;
    public UIIngameChallenge uiIngameChallenge;

    private bool m_isGamePlaying;

    private void Start()
    {
        uiIngameTournament.SetActive(!(GameData.GameMode.Challenge == GameData.Instance.CurrentGameMode));
        uiIngameChallenge.SetActive(GameData.GameMode.Challenge == GameData.Instance.CurrentGameMode);
    }

    private void Update()
    {
    }

    public void PlayItem(CommonDefine.ItemType itemType)
    {
    }

}
