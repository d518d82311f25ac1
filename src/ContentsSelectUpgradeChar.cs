/*
 * Shows a character's current level beside the level it would reach, with the level-up price, and
 * opens the upgrade popup when the level-up button is clicked. Play stores the character id,
 * redraws from the character managers for the current game, and plays a random level-up voice
 * clip.
 */
using UnityEngine;
using CheerySportsProtocol;

public class ContentsSelectUpgradeChar : MonoBehaviourObject
{
    public UIPopupPanelContentsUpgrade  uiPopupPanelUpgrade;

    public GameObject                   btnLevelUp;
    public ContentsSelectUpgradeCharSlot  curChararterInfo;
    public ContentsSelectUpgradeCharSlot  upgradeCharaterInfo;
    
    public UILabel                      labelPrice;

    public AudioClip[] AudioVoiceLevelUp;
    
    private int                         m_iCharacterID;
    /// <summary>
    /// Index of the clip last started by PlaySoundLevelUp; StopSound stops that clip.
    /// </summary>
    private int                         m_iVoiceSoundIndex;

    void Awake()
    {
        UIEventListener.Get(btnLevelUp).onClick += OnClick;
    }

    void Destroy()
    {
        UIEventListener.Get(btnLevelUp).onClick -= OnClick;
    }

    // 초기화 & 재생하기
    public void Play(int characterID)
    {
        m_iCharacterID = characterID;
        
        Refresh();

        PlaySoundLevelUp();
    }

    // 클릭
    private void OnClick(GameObject go)
    {
        if (go == btnLevelUp)
        {
            LevelUp();
        }
    }

    // 새로고침
    public void Refresh()
    {
        GameCharacter character = GameCharacterManager.Instance.GetCharacter(GameData.Instance.CurrentGame, m_iCharacterID);
        GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(m_iCharacterID);

        // 최대 레벨 체크
        bool isMaxLevel = characterInfo.IsMaxLevel(character.Level);

        // The price is looked up by grade and current level.
        int levelUpPrice = (int)GameCharacterInfoManager.Instance.GetLevelUpGameMoney(characterInfo.Grade, character.Level);
        labelPrice.text = levelUpPrice.ToString("N0");
        // At max level the collider is disabled so the button cannot be clicked, and the preview
        // shows MaxLevel instead of level+1. With a max of 10, level 4 previews 5 and level 10
        // previews 10.
        btnLevelUp.GetComponent<Collider>().enabled = !isMaxLevel;

        curChararterInfo.Reset();
        upgradeCharaterInfo.Reset();

        curChararterInfo.Play(character.CharacterID, character.Level);
        upgradeCharaterInfo.Play(character.CharacterID, isMaxLevel ? characterInfo.MaxLevel : (character.Level +1));
    }

    // 레벨업
    private void LevelUp()
    {
        GameCharacter character = GameCharacterManager.Instance.GetCharacter(GameData.Instance.CurrentGame, m_iCharacterID);
        GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(m_iCharacterID);

        // 만렙 체크
        bool isMaxLevel = characterInfo.IsMaxLevel(character.Level);
        // Repeats the max-level check at click time, using current data.
        if (isMaxLevel == true)
        { 
            MessageBoxManager.Instance.PlayOkPopup(GalleTec.Localization.GetString("Original", "MessageBox_Error_eErrorCode_Failed_AlreadyMaxLev"));
            return;
        }

        // 팝업 오픈
        uiPopupPanelUpgrade.LevUpChar(m_iCharacterID);        
    }




    // 캐릭터 레벨업 사운드 재생
    private void PlaySoundLevelUp()
    {
        // An empty clip array plays nothing and leaves the stored index unchanged.
        if (AudioVoiceLevelUp.Length > 0)
        {
            m_iVoiceSoundIndex = NGUITools.RandomRange(0, AudioVoiceLevelUp.Length - 1);
            AudioManager.Instance.PlayAudioClip(AudioVoiceLevelUp[m_iVoiceSoundIndex]);
        }
    }

    // 캐릭터 레벨업 사운드 끄기
    public void StopSound()
    {
        // The bounds check keeps StopSound from indexing past the array.
        if (m_iVoiceSoundIndex < AudioVoiceLevelUp.Length)
        {
            AudioManager.Instance.StopAudioClip(AudioVoiceLevelUp[m_iVoiceSoundIndex]);
        }
    }
}
