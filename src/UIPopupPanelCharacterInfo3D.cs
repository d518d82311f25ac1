/*
 * Shows the current game character in a popup as a full-size texture and a text block of bonuses
 * and skills. The popup reads the current character again on each OnIn and passes it to
 * ChangeCharacter. ChangeCharacter hides the texture when there is no character, and otherwise
 * builds the text with MakeCharacterText.
 */
using UnityEngine;
using GalleTec;

public class UIPopupPanelCharacterInfo3D : UIPopupPanel
{
    // Inspector
    public UITexture textureCharacter;
    public UILabel textureCharacterInfo;

    void ChangeCharacter(GameCharacter character)
    {
        // With no character only the texture is hidden, and the info label keeps its last text.
        if (null == character)
        {
            textureCharacter.enabled = false;
            return;
        }

        GameCharacterInfo gameCharInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(character.CharacterID);
        // The texture uses the character's own CharacterInfo, while the text uses the info looked
        // up by ID through the manager.
        textureCharacter.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(character.CharacterInfo.AssetID);
        textureCharacter.enabled = true;
        textureCharacterInfo.text = MakeCharacterText(character, gameCharInfo);
    }

    Material CreateMaterial()
    {
        Shader shader = Shader.Find("Unlit/Transparent Colored");
        return new Material(shader);
    }

    Texture2D LoadTexture(string path)
    {
        return Resources.Load(path, typeof(Texture2D)) as Texture2D;
    }

    string MakeCharacterText(GameCharacter character, GameCharacterInfo info)
    {
        string text = string.Empty;

        // A bonus of zero or less adds no score line.
        if (character.ScoreBonus > 0f)
        {
            text = text + GameCharacterInfoManager.Instance.GetScoreText(character.ScoreBonus);
        }

        // Each skill line is preceded by a newline, so with no score bonus the text begins with an
        // empty first line.
        if (info.Skill != GameCharacterInfo.SkillType.None)
        {
            text = text + "\n";
            text = text + GameCharacterInfoManager.Instance.GetSkillText(info.Skill, info.GetSkillEffectValue01(character.Level));
        }

        // The max-level skill line appears only once the character's level reaches the maximum its
        // info allows.
        if (info.IsMaxLevel(character.Level) && (info.MaxLevelSkill != GameCharacterInfo.SkillType.None))
        {
            text = text + "\n";
            text = text + GameCharacterInfoManager.Instance.GetSkillText(info.MaxLevelSkill, info.GetMaxLevelSkillEffectValue01());
        }

        return text;
    }

    override protected void OnIn(bool isFirstCall)
    {
        // Filled on every showing, so a character changed since the last one shows.
        GameCharacter nowCharacter = GameCharacterManager.Instance.GetCurrentGameCharacter();
        ChangeCharacter(nowCharacter);
    }
}
