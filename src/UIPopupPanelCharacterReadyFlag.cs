/*
 * Shows only the sport flag: on opening, it puts the current game's entry from sportsTexture on
 * the flag renderer and keeps the previous texture when that entry is null.
 */
using UnityEngine;

/// <summary>
/// 캐릭터 준비 팝업창
/// </summary>
public class UIPopupPanelCharacterReadyFlag : UIPopupPanel
{
    #region 팝업창 오브젝트
    public Texture2D[] sportsTexture;
    public Renderer flagRenderer;
    #endregion

    private Texture2D GetFlagTexture()
    {
        return sportsTexture[(int)GameData.Instance.CurrentGame];
    }

    #region 게임 프로세스
    protected override void OnIn(bool isFirstCall)
    {
        Texture2D flagTex = GetFlagTexture();
        if (flagTex == null)
        {
            return;
        }
        flagRenderer.material.mainTexture = flagTex;
    }
    #endregion

}
