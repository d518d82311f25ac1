using UnityEngine;
using System;

/// <summary>
/// 캐릭터 가챠 시작 팝업창
/// </summary>
public class UIPopupPanelCharacterGachaStart : UIPopupPanel
{
    /// <summary>
    /// Result Reward에 출력할 Type.
    /// None: 없음.
    /// Character : 캐릭터.
    /// Cash : 캐시(캐릭터->캐시만 획득)
    /// Gold : 골드(캐릭터->골드만 획득)
    /// 
    /// Cash->캐릭터, Gold->캐릭터는 None.
    /// </summary>
    public enum RewardResultType
    {
        /// <summary>
        /// The values match the shop's result types by name; the shop sets both popups from the
        /// same server result.
        /// </summary>
        None        = 0,
        Character   = 1,
        Cash        = 2,
        Gold        = 3,
    }

    #region Obj

    public GameObject characterObj = null;
    public GameObject cashObj = null;
    public GameObject gameMoneyObj = null;

    public UISprite spriteGrade = null;
    public UISprite spriteSport = null;
    public UISprite spriteSportName = null;

    public UISprite spriteNormal = null;
    public UISprite spriteSpecial = null;
    public UITexture texCharacter = null;
    #endregion

    #region 데이터 관련
    private CommonDefine.GachaType m_GachaType = CommonDefine.GachaType.Char_Normal_1;                          // 어떤 가챠인지
    private RewardResultType m_RewardResultType = RewardResultType.None;                                        // 획득한 보상 종류
    private CommonDefine.Game m_GameType = CommonDefine.Game.None;                                              // 게임 종목
    private int m_iCharId = -1;                                                                                 // 획득한 캐릭터 Id
    #endregion

    /// <summary>
    /// 가챠시 정보 초기화
    /// </summary>
    /// <param name="gachaType">어떤 뽑기인가</param>
    /// <param name="type">무엇을 획득했나</param>
    /// <param name="gameType">게임 종목</param>
    /// <param name="charId">캐릭터 Id</param>
    public void InitPopup(CommonDefine.GachaType gachaType, RewardResultType type, CommonDefine.Game gameType, int charId)
    {
        // This only stores the data; the display changes when OnIn runs. So InitPopup has to be
        // called before the popup is played.
        m_GachaType = gachaType;
        m_RewardResultType = type;
        m_GameType = gameType;
        m_iCharId = charId;
    }

    #region 게임 프로세스
    protected override void OnIn(bool isFirstCall)
    {
        UpdateInfo();
    }

    #endregion

    #region 게임 작동 부분
    /// <summary>
    /// 오브젝트들의 정보 갱신
    /// </summary>
    private void UpdateInfo()
    {
        #region 결과창 보여주기
        //-----------------------------------------------------------------------------
        characterObj.SetActive(RewardResultType.Character == m_RewardResultType);
        cashObj.SetActive(RewardResultType.Cash == m_RewardResultType);
        gameMoneyObj.SetActive(RewardResultType.Gold == m_RewardResultType);
        #endregion

        #region 버튼 종류에 따른 처리
        // The single and 11-pull variants of each gacha share the same banner sprite.
        spriteNormal.gameObject.SetActive( m_GachaType == CommonDefine.GachaType.Char_Normal_1 || m_GachaType == CommonDefine.GachaType.Char_Normal_11);
        spriteSpecial.gameObject.SetActive( m_GachaType == CommonDefine.GachaType.Char_Special_1 || m_GachaType == CommonDefine.GachaType.Char_Special_11);
        #endregion
        //-----------------------------------------------------------------------------

        #region 캐릭터 선물을 받았을 경우 처리
        if (characterObj.activeSelf == true)
        {
            // 캐릭터 정보.
            UpdateCharacterInfo();
        }
        #endregion
    }

    /// <summary>
    /// 획득 캐릭터 처리
    /// </summary>
    private void UpdateCharacterInfo()
    {
        GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(m_iCharId);
        // If the character id is unknown, the grade, sport and texture keep whatever the previous
        // gacha left there.
        if (characterInfo != null)
        {
            // 캐릭터 등급, 스포츠 종류
            spriteGrade.spriteName = SpriteNames.GetCharacterGrade(characterInfo.Grade);
            spriteSport.spriteName = SpriteNames.GetSportIcon(m_GameType);
            spriteSportName.spriteName = SpriteNames.GetSportFont(m_GameType);

            // 전신 이미지
            Texture2D tex = GameCharacterResources.Instance.GetFullSizeTexture(characterInfo.AssetID);
            ChangeTexture(tex);
        }
    }
    /// <summary>
    /// 캐릭터 이미지 변경
    /// </summary>
    /// <param name="tex">변경시킬 텍스쳐</param>
    private void ChangeTexture(Texture2D tex)
    {
        // A missing texture keeps the previous image instead of clearing it.
        if (tex == null) {
            return;
        }
        texCharacter.mainTexture = tex;
        texCharacter.MakePixelPerfect();
    }
    #endregion
}
