/*
 * Soccer scene entry. Start binds SoccerGameSystem to this scene before InitGame, each play frame
 * updates items and the soccer item box, and used items also play on the soccer UI.
 */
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

    protected override void UpdatePlay()
    {
        UpdateItems();
        UpdateItemBox(soccerItemBox);
    }

    protected override void DoItem(CommonDefine.ItemType itemType)
    {
        base.DoItem(itemType);
        soccerUI.PlayItem(itemType);
    }
}
