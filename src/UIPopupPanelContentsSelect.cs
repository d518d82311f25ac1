/*
 * Hosts the character and equipment selection lists for the current game as two tabs. Callers
 * choose the starting tab with SetContentsType before the popup plays, and OnIn applies it through
 * ChangeTab. ChangeTab shows one list and hides the other, rebuilds the shown list, swaps the tab
 * sprites and reorders the tab depths. Tab clicks call ChangeTab directly, and OnFocus refreshes
 * the shown list when the panel regains focus.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Contents Select 팝업창
/// </summary>
public class UIPopupPanelContentsSelect : UIPopupPanel
{
    #region Enum Values
    /// <summary>
    /// These values double as indexes into spriteTaps, so that array must list the tabs in this
    /// order.
    /// </summary>
    public enum ContentsType
    {
        Character = 0,
        Equipment
    }

    #endregion

    #region UIPopupPanel Objects
    // TabGameObject
    public GameObject btnCharacater = null;
    public GameObject btnEquipment = null;

    // Tab Sprites
    public UISprite spriteCharacter = null;
    public UISprite spriteEquipment = null;

    // SelectGameObject
    public ContentsSelectCharacter selectCharacter = null;
    public ContentsSelectEquipment selectEquipment = null;

    // Dependency Objects
    public UIPopupPanel uiPopupPanelInvite = null;
    #endregion

    #region UILabel
    public UILabel tabCharacter_Label = null;
    public UILabel tabEquipment_Label = null;
    #endregion

    #region 실제 뷰 변경을 위한용도
    private Vector3 m_PanelMovePos      = new Vector3(10000.0f, 0.0f, 0.0f);    // 숨기는 위치
    private Vector3 m_PanelOriginPos    = new Vector3(0.0f, 0.0f, 0.0f);        // 현재 보여주는 위치
    #endregion

    #region 타입별 스프라이트 색깔 변화용
    /// <summary>
    /// Index 0 marks the active tab, whose label gets an outline; index 1 marks the inactive tab.
    /// </summary>
    public string[] tabSprites = { "HOME_Paging_R", "HOME_Paging_G" };      // Paging Sprite Name
    public UISprite[] spriteTaps = null;                                    // 몇개의 Tap이 있는지.(뎁스값 처리)
    #endregion

    #region 게임 변수
    private List<AudioClip> m_PlaySoundClip = new List<AudioClip>();    // 동시에 출력되는 사운드 방지중
    /// <summary>
    /// Keeps the tab clicks from being subscribed twice, since OnIn may call Awake itself.
    /// </summary>
    private bool m_isAwake = false;                                     // Awake 호출 여부
    private ContentsType m_contentsType = ContentsType.Character;       // 보여줄 컨텐츠 타입
    #endregion
    /// <summary>
    /// 컨텐츠 타입
    /// </summary>
    public void SetContentsType(ContentsType type)
    {
        m_contentsType = type;
    }

    #region Game Phase

    void Awake()
    {
        if (m_isAwake == false)
        {
            UIEventListener.Get(btnCharacater).onClick += OnClick;
            UIEventListener.Get(btnEquipment).onClick += OnClick;
            m_isAwake = true;
        }
    }
    private void OnClick(GameObject go)
    {
        if (go == btnCharacater)
        {
            ChangeTab(ContentsType.Character);
        }
        else if (go == btnEquipment)
        {
            ChangeTab(ContentsType.Equipment);
        }
    }
    protected override void OnIn(bool isFirstCall)
    {
        // 각 객체의 Awake는 OnIn -> SetActive를 사용하는데 문제가 있어
        // 강제 호출 시키는 코드
        if (m_isAwake == false)
        {
            Awake();
        }

        // 보여둘 Contents를 키기전에 미리 강제로 처리하는 코드
        ChangeTab(m_contentsType);

        

        LanguageCheck();
    }
    private void LanguageCheck()
    {
        //텍스트 변환 코드
        tabCharacter_Label.text = GalleTec.Localization.GetString("ContentShop", "tab_character");
        tabEquipment_Label.text = GalleTec.Localization.GetString("ContentShop", "tab_equipment");
    }

    protected override void OnOut()
    {
    }

    protected override void OnFocus()
    {
        // Dependency Popup에서 돌아왔을때 갱신해야 되는 정보 갱신
        if (m_contentsType == ContentsType.Character)
        {
            selectCharacter.Refresh();
        }
        else if (m_contentsType == ContentsType.Equipment)
        {
            selectEquipment.Refresh();
        }
    }

    protected override void OnLostFocus()
    {
    }
    #endregion

    #region 객체 초기화
    /// <summary>
    /// 어떤 Tab이 활성화 되어 있는지
    /// </summary>
    /// <param name="tab"></param>
    private void ChangeTab(ContentsType tab)
    {
        #region 컨텐츠별 초기화
        // Stored so that OnFocus refreshes the list that is actually showing.
        m_contentsType = tab;
        switch (tab)
        {
            case ContentsType.Character:
                selectCharacter.SetActive(true);
                selectEquipment.SetActive(false);
                selectCharacter.MakeCharacterInfos(GameData.Instance.CurrentGame);
                SetButtonState(0, 1);
                break;
            case ContentsType.Equipment:
                selectCharacter.SetActive(false);
                selectEquipment.SetActive(true);
                selectEquipment.MakeEquipmentInfos(GameData.Instance.CurrentGame);
                SetButtonState(1, 0);
                break;
            default:
                break;
        }
        #endregion

        #region 오브젝트 정렬순서 변경
        // Gives the active tab the highest depth, tapCount, and gives every other tab tapCount
        // minus its distance from the active one. With two tabs and Equipment active (index 1),
        // spriteTaps[1] gets 2 and spriteTaps[0] gets 1.
        int activeIdx = (int)tab;
        int tapCount = spriteTaps.Length;
        for (int i = 0; i < tapCount; i++)
        {
            if (i == 0)
            {
                spriteTaps[activeIdx].depth = tapCount;
            }
            else
            {
                if (activeIdx - i >= 0) spriteTaps[activeIdx - i].depth = tapCount - i;
                if (activeIdx + i < tapCount) spriteTaps[activeIdx + i].depth = tapCount - i;
            }
        }
        #endregion
    }
    /// <summary>
    /// 버튼을 누르면 발생하는 버튼 종류별 처리.
    /// </summary>
    /// <param name="character">캐릭터</param>
    /// <param name="equipment">장비</param>
    private void SetButtonState(int character, int equipment)
    {
        // Both arguments are indexes into tabSprites. ChangeTab passes 0 for the active tab and 1
        // for the other.
        spriteCharacter.spriteName = tabSprites[character];
        spriteEquipment.spriteName = tabSprites[equipment];

        // Compares the assigned sprite name back to tabSprites[0], so only the active tab's label
        // gets an outline.
        tabCharacter_Label.effectStyle = (spriteCharacter.spriteName == tabSprites[0] ? UILabel.Effect.Outline : UILabel.Effect.None);
        tabEquipment_Label.effectStyle = (spriteEquipment.spriteName == tabSprites[0] ? UILabel.Effect.Outline : UILabel.Effect.None);
    }
    #endregion
}
