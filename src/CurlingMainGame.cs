using UnityEngine;

public class CurlingMainGame : SportMainGame
{
    private void Start()
    {
        CurlingGameSystem.Instance.Init(this);
        SetGameSystemBase(CurlingGameSystem.Instance);

        InitGame();
    }

    protected override void UpdatePlay()
    {
        // Curling_stone shows the item boxes; a box the stone hits is applied here.
        UpdateItems();
    }
}
