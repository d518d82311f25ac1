/*
 * Shows the character and equipment tied to an experience entry and opens a free-play popup for
 * it. Play with -1 hides the whole object; any other id is looked up and drives both a character
 * head texture with its grade sprite and an equipment image. The id is stored even when it is -1,
 * and the button's click handler passes that stored id to the popup. Awake registers the click
 * handler.
 */
using UnityEngine;
using GalleTec;

public class StaminaDetailExperience : MonoBehaviourObject 
{
    public UITexture						    texCharacter;
    public UISprite					            spriteGrade;

    public UITexture						    texEquip;

    public GameObject                           btnExperience;

    public UIPopupPanelFreePlay                 uiPopupPanelFreePlay;
    /////////////////////////////////////////////////////////////////////////////////////////////////////
    private int                                 m_charID = 0;

    void Awake()
    {
        // The handler is added with +=, so each Awake run adds one more subscription.
        UIEventListener.Get(btnExperience).onClick              += OnClickFunction;
    }

    public void Play(int charID)
    {
        if(charID != -1)
        {
            PlayExperience(charID);
        }
        else
        {
            // -1 means no entry: the object is hidden and nothing is looked up.
            SetActive(false); 
        }
        // Stored after either branch, so -1 is kept too and reaches the popup on a later click.
        m_charID                                                    = charID;
    }

    private void PlayExperience(int charID)
    {
        // The experience entry carries separate character and equipment ids, and each is resolved
        // by its own manager below.
        ExperienceInfo.ExperienceChar		experienceChar			= ExperienceInfo.Instance.GetExperienceChar(charID);
        PlayCharacter(experienceChar.characterId);
        PlayEquip(experienceChar.equipmentId);
    }

    private void PlayCharacter(int charID)
    {
        GameCharacterInfo			characterInfo                   = GameCharacterInfoManager.Instance.GetCharacterInfo(charID);
        if(characterInfo != null)
        {
            texCharacter.gameObject.SetActive(true);
            ChangeTexture(GameCharacterResources.Instance.GetHeadSizeTexture(characterInfo.AssetID), texCharacter);
            // The grade sprite is only set when the character is found; otherwise it keeps its
            // previous name while the texture is hidden.
            spriteGrade.spriteName                                  = SpriteNames.GetCharacterGrade(characterInfo.Grade);
        }
        else
        {
            texCharacter.gameObject.SetActive(false);
        }
    }

    private void PlayEquip(int equipID)
    {
        EquipmentInfo				    equipInfo                   = EquipmentInfoManager.Instance.GetEquipmentInfo(equipID);
        if(equipInfo != null)
        {
            texEquip.gameObject.SetActive(true);
            ChangeTexture(EquipmentResources.Instance.GetImageTexture(equipInfo.AssetID), texEquip);
        }
        else
        {
            texEquip.gameObject.SetActive(false);
        }
    }

    private void ChangeTexture(Texture2D tex, UITexture uiTexture)
    {
        // A null texture leaves the previous texture in place, even though the caller has already
        // activated the UITexture.
        if (tex != null)
        {
            uiTexture.mainTexture                                   = tex;
            uiTexture.MakePixelPerfect();
        }
    }

    private void OnClickFunction(GameObject go)
    {
        if (btnExperience                                               == go)
        {
            // The popup gets the id before it is played, so it is set up by the time it shows.
            uiPopupPanelFreePlay.InitPopup(m_charID);
            UIPopupPanelManager.PlayPopup(uiPopupPanelFreePlay);
        }
    }
}
