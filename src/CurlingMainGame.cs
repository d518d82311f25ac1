using UnityEngine;

public class CurlingMainGame : SportMainGame
{
    private void Start()
    {
        CurlingGameSystem.Instance.Init(this);
        SetGameSystemBase(CurlingGameSystem.Instance);

        InitGame();
    }

    private void Update()
    {
        if (CurrentGameState == GameState.Play)
        {
            UpdatePlay();
        }
    }

    private void UpdatePlay()
    {
        if (IsGameOver)
        {
            EndGame();
        }

        // Curling_stone shows the item boxes; a box the stone hits is applied here.
        UpdateItems();
    }
}
