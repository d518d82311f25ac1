using UnityEngine;

public class SoccerMainGame : SportMainGame
{
    public SoccerUI soccerUI;
    public ItemBoxBase soccerItemBox;

    private void Start()
    {
        SoccerGameSystem.Instance.Init(this);
        SetGameSystemBase(SoccerGameSystem.Instance);

        InitGame();

        soccerUI.Init();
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

        UpdateItems();
        UpdateItemBox(soccerItemBox);
    }

    protected override void DoItem(CommonDefine.ItemType itemType)
    {
        base.DoItem(itemType);
        soccerUI.PlayItem(itemType);
    }
}
