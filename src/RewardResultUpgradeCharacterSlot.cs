using UnityEngine;

/// <summary>
/// Reward result for a character that went up a level: the character, its sport, the level
/// before and after and the score bonus at each. Reset clears it for the next reward.
/// </summary>
public class RewardResultUpgradeCharacterSlot : MonoBehaviourObject {
	public UILabel		labelName;
	public UILabel		labelBeforeLevel;
	public UILabel		labelAfterLevel;
	public UILabel		labelBeforeBonus;
	public UILabel		labelAfterBonus;
	public UISprite		spriteGrade;
	public UITexture	sportTexture;
	public UITexture	texCharacter;

	/// <summary>
	/// lev is the new level; the one before is lev - 1.
	/// </summary>
	public void Play(CommonDefine.Game gameType, int characterId, int lev) {
		GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo( characterId );
		if (info == null)
			return;

		labelName.text			= GalleTec.Localization.GetString("CharName", info.Name);
		spriteGrade.spriteName	= SpriteNames.GetCharacterGrade(info.Grade);
		texCharacter.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(info.AssetID);

		StartCoroutine( AssetBundleManager.Instance.LoadSportIcon(sportTexture, ((int)gameType).ToString() ) );

		labelBeforeLevel.text	= (lev - 1).ToString();
		labelAfterLevel.text	= lev.ToString();
		// Shown as whole percents, e.g. 0.15 reads 15%.
		labelBeforeBonus.text	= Mathf.RoundToInt(GameCharacterInfoManager.Instance.GetScoreBonus(info.Grade, lev - 1) * 100f) + "%";
		labelAfterBonus.text	= Mathf.RoundToInt(GameCharacterInfoManager.Instance.GetScoreBonus(info.Grade, lev) * 100f) + "%";
	}

	public void Reset() {
		labelName.text			= string.Empty;
		labelBeforeLevel.text	= string.Empty;
		labelAfterLevel.text	= string.Empty;
		labelBeforeBonus.text	= string.Empty;
		labelAfterBonus.text	= string.Empty;
		texCharacter.mainTexture = null;
	}
}
