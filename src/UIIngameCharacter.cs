/*
 * Shows the player's character head texture and, once the account profile photo has downloaded,
 * the photo itself. The photo stays hidden from Start until ProfileLoadComplete succeeds. A failed
 * or skipped load keeps it hidden.
 */
using UnityEngine;

public class UIIngameCharacter : MonoBehaviour
{
	public UITexture texCharacter;

	public UITexture texPhoto;

	private void Start()
	{
		this.texPhoto.gameObject.SetActive(false);
		if (!string.IsNullOrEmpty(AccountManager.Instance.ProfileUrl))
		{
			WWWManager.Instance.LoadWWWAsync(AccountManager.Instance.ProfileUrl, new WWWManager.CallbackLoadComplete(this.ProfileLoadComplete));
		}
	}

	public void Play(GameCharacter character)
	{
		// A null character is ignored and the previous texture stays.
		if (character == null)
		{
			return;
		}
		this.texCharacter.mainTexture = GameCharacterResources.Instance.GetHeadSizeTexture(character.CharacterInfo.AssetID);
		this.PlaySkill(character);
	}

	private void PlaySkill(GameCharacter character)
	{
		string empty = string.Empty;
		GameCharacterInfo characterInfo = character.CharacterInfo;
		// Descriptions are looked up by the key "SkillDesc_" plus the skill enum name, with the
		// effect value truncated to int as the format argument.
		if (characterInfo.Skill != GameCharacterInfo.SkillType.None)
		{
			empty = GalleTec.Localization.GetString("Original", "SkillDesc_" + characterInfo.Skill, (int)characterInfo.GetActiveSkillEffectValueView(character.Level));
		}
		if (characterInfo.MaxLevelSkill != GameCharacterInfo.SkillType.None && characterInfo.IsMaxLevel(character.Level))
		{
			empty += "\n";
			empty = GalleTec.Localization.GetString("Original", "SkillDesc_" + characterInfo.MaxLevelSkill, (int)characterInfo.GetMaxLevelSkillEffectValue01());
		}
	}

	private void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
	{
		if (!WWWManager.IsSuccessWWWObject(wwwObject))
		{
			return;
		}
		this.texPhoto.mainTexture = wwwObject.Texture;
		this.texPhoto.gameObject.SetActive(true);
	}
}
