/*
 * Shows the outcome of a reward using one of two character slots or an item slot, with a localized
 * heading. A caller first passes every value to InitPopup, which only stores them. When the popup
 * opens, OnIn builds the display from those stored values and plays the result sound. On close,
 * the level-up slot is reset if it was the one shown.
 */
using UnityEngine;

/// <summary>
/// 포상 결과 팝업.
/// </summary>
public class UIPopupPanelSocialPetRewardResult : UIPopupPanel {

    public enum RewardResultType : int
    {
        None = 0,
        Character,          // 잠금 해제 캐릭터
        CharacterLevUp,     // 레벨업 캐릭터
        ConsumeItem,        // 소비 아이템
        Cash,               // 캐쉬
        Gold,               // 골드
        Stamina             // 스테미너
    }

    public UIPopupPanel uiPopupPanelSocialPetInfo;

    public RewardResultCharacterSlot characterInfo;                     // 캐릭터 정보
    public RewardResultUpgradeCharacterSlot characterLevUpInfo;         // 레벨업 캐릭터 정보
    public RewardResultItemSlot itemInfo;                               // 아이템 정보
    public AudioClip audioResult;

    public UILabel state_Label;

    /// <summary>
    /// Decides which slot InitRewardResult shows. It is set only through InitPopup.
    /// </summary>
    private RewardResultType m_RewardResultType;

    /// <summary>
    /// Read only for ConsumeItem, where it is cast to a consume item type. The currency cases
    /// ignore it.
    /// </summary>
    private int m_iItemId;                 // 아이템 아이디
    private int m_iOffsetCnt;              // 추가 개수
    private int m_iRemainCnt;              // 남은 개수
    private CommonDefine.Game m_GameType;
    /// <summary>
    /// Character id and level default to -1 in InitPopup and are passed only to the two character
    /// slots.
    /// </summary>
    private int m_iCharId;
    private int m_iLev;

    protected override void OnIn(bool isFirstCall)
    {
        // Runs on every opening, so the display reflects whatever InitPopup last stored. Opening
        // without an earlier InitPopup uses the None default.
        InitRewardResult();

        AudioManager.Instance.PlayAudioClip(audioResult);
    }

    protected override void OnOut()
    {
        // Only the level-up slot is reset on close; the other slots are left as they are.
        if (characterLevUpInfo.gameObject.activeSelf)
        {
            characterLevUpInfo.Reset();
        }
    }

	/// <summary>
    /// 팝업 초기화.
    /// type = 보상결과 타입.
    /// itemId = 아이템 아이디.
    /// </summary>
    public void InitPopup(RewardResultType type, int itemId, int offsetCnt, int remainCnt, CommonDefine.Game gameType, int charId = -1, int lev = -1)
    {
        m_RewardResultType = type;
        m_iItemId = itemId;
        m_iOffsetCnt = offsetCnt;
        m_iRemainCnt = remainCnt;
        m_GameType = gameType;
        m_iCharId = charId;
        m_iLev = lev;
    }

    /// <summary>
    /// 보상 결과 초기화.
    /// </summary>
    private void InitRewardResult()
    {
        // At most one character slot ends up active. The item slot is hidden first and turned back
        // on only in the final else branch.
        characterInfo.SetActive(RewardResultType.Character == m_RewardResultType);
        characterLevUpInfo.SetActive(RewardResultType.CharacterLevUp == m_RewardResultType);
        itemInfo.SetActive(false);

        // The branch is chosen from the active states just set above, so it follows
        // m_RewardResultType.
        if (characterInfo._activeSelf == true)
        {
            state_Label.text = GalleTec.Localization.GetString("LevelUp", "character_get");
            characterInfo.Play(m_GameType, m_iCharId, m_iLev);
        }
        else if (characterLevUpInfo._activeSelf == true)
        {
            state_Label.text = GalleTec.Localization.GetString("LevelUp", "character_level_up");
            characterLevUpInfo.Play(m_GameType, m_iCharId, m_iLev);
        }
        else
        {
            itemInfo.SetActive(true);

            // None has no case here, so for None the item slot is shown but neither the heading
            // nor the slot is updated.
            switch (m_RewardResultType)
            {
                case RewardResultType.ConsumeItem:
                    state_Label.text = GalleTec.Localization.GetString("LevelUp", "item_item");
                    // Only consumable items pass the item id and the extra true argument. The
                    // currency cases pass a shop type instead.
                    itemInfo.Play((ConsumeItemManager.ConsumeItemType)m_iItemId, m_iOffsetCnt, m_iRemainCnt, true);
                    break;

                case RewardResultType.Gold:
                    state_Label.text = GalleTec.Localization.GetString("LevelUp", "item_gold");
                    itemInfo.Play(CommonDefine.CashShopType.GameMoney, m_iOffsetCnt, m_iRemainCnt);
                    break;

                case RewardResultType.Cash:
                    state_Label.text = GalleTec.Localization.GetString("LevelUp", "item_diamond");
                    itemInfo.Play(CommonDefine.CashShopType.Cash, m_iOffsetCnt, m_iRemainCnt);
                    break;

                case RewardResultType.Stamina:
                    state_Label.text = GalleTec.Localization.GetString("LevelUp", "item_stamina");
                    itemInfo.Play(CommonDefine.CashShopType.Stamina, m_iOffsetCnt, m_iRemainCnt);
                    break;
            }
        }
    }
}
