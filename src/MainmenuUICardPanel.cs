/*
 * Sets the card panel's title sprite and card-set sprite from sprite names assigned in the
 * inspector for three sports. SelectedGame runs the same game switch twice, once for each sprite.
 * Any game other than basketball, bowling or clay shooting leaves both names as string.Empty.
 */
using UnityEngine;

//*****************************************//
//   当ファイルでは、Cardの詳細情報を管理。   *
//*****************************************//

public class MainmenuUICardPanel : MonoBehaviour
{
    public UISprite titleSprite;
    public string basketballSpriteName;
    public string bowlingSpriteName;
    public string clayshootingSpriteName;
    
    /// <summary>
    /// Shows the card-set board; its names follow the same three cases as the title.
    /// </summary>
    public UISprite cardsetSprite;
    public string basketballCardSetSpriteName;
    public string bowlingCardSetSpriteName;
    public string clayshootingCardSetSpriteName;
    
    /// <summary>
    /// 選択したゲームに合わせてタイトルとカードセットの画像を変更する関数
    /// </summary>
    public void SelectedGame(CommonDefine.Game game)
    {
        // 1.タイトル
        string titleTexture = string.Empty;
        switch(game)
        {
            case CommonDefine.Game.BasketBall:
                titleTexture = basketballSpriteName;
                break;
            case CommonDefine.Game.Bowling:
                titleTexture = bowlingSpriteName;
                break;
            case CommonDefine.Game.ClayShooting:
                titleTexture = clayshootingSpriteName;
                break;
        }
        // Assigned even when no case matched, so the name left from an earlier game is always
        // replaced.
        titleSprite.spriteName = titleTexture;
        
        // 2.カードセッ看板
        string cardsetTexture = string.Empty;
        switch(game)
        {
            case CommonDefine.Game.BasketBall:
                cardsetTexture = basketballCardSetSpriteName;
                break;
            case CommonDefine.Game.Bowling:
                cardsetTexture = bowlingCardSetSpriteName;
                break;
            case CommonDefine.Game.ClayShooting:
                cardsetTexture = clayshootingCardSetSpriteName;
                break;
        }
        // Set the same way as the title, so both sprites always change together for one game.
        cardsetSprite.spriteName = cardsetTexture;
    }
}
