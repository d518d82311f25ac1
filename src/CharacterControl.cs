/*
 * Fills a character card with either the challenge opponent's data through SetEnemyData or the
 * local player's data through SetMyData. Both show the character art, head and country, equipment,
 * name, and either a score or an in-progress text.
 */
using UnityEngine;

public class CharacterControl : MonoBehaviour {

	public UILabel CharacterName_Label;
	public UITexture CharacterMain_Texture;
	public UITexture CharIcon_Texture;
	public SimplePlayerControl mHeadandCountry;
	public ChestEquipControl mEquip;
	public UILabel PlayerName_Label;
	public UILabel ScoreTitle_Label;
	public UILabel Playing_Label;

	public void SetEnemyData(CSApi.ChallengeInfo minfo){
		CharacterName_Label.text = GalleTec.Localization.GetString("CharName" ,"char_" + minfo.charID);
		CharacterMain_Texture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(minfo.charID);
		CharIcon_Texture.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(minfo.charID);
		mHeadandCountry.SetPlayerInfo(minfo.profileURL , minfo.country,null);
		// The equipment panel takes a CSApi.Equipment, so one is built from the opponent's flat
		// fields. Its sport type comes from the game currently being played.
		CSApi.Equipment mEquip_1 = new CSApi.Equipment();
		mEquip_1.quality = minfo.equipQuality;
		mEquip_1.spriteID = minfo.equipSpriteID;
		mEquip_1.id = minfo.equipID;
		mEquip_1.sportType = (int)GameData.Instance.CurrentGame;
		mEquip.SetEquipInfo(mEquip_1);
		PlayerName_Label.text = minfo.name;
		ScoreTitle_Label.text = GalleTec.Localization.GetString("GameMode", "vs_result");
		// A score of 0 counts as still playing and shows the in-progress text instead.
		if(minfo.score!=0)
			Playing_Label.text = minfo.score.ToString();
		else
			Playing_Label.text = GalleTec.Localization.GetString("GameMode", "vs_progress");
	}
	public void SetMyData(CompetitionResult_Data data = null){
		// The current character and equipment are looked up in the player's info by the index of
		// the current game.
		CharacterName_Label.text = GalleTec.Localization.GetString("CharName" ,"char_" + CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id);
		CharacterMain_Texture.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id);
		CharIcon_Texture.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(CSApi.Instance.GetCurrentInfo().currentChar[(int)GameData.Instance.CurrentGame].id);
		mHeadandCountry.SetPlayerInfo(AccountManager.Instance.ProfileUrl , AccountManager.Instance.Country,null);
		mEquip.SetEquipInfo(CSApi.Instance.GetCurrentInfo().currentEquip[(int)GameData.Instance.CurrentGame]);
		PlayerName_Label.text = AccountManager.Instance.Name;
		ScoreTitle_Label.text = GalleTec.Localization.GetString("GameMode", "vs_result");
		// Without result data, the player's own score is shown as in progress.
		if(data!=null)
			Playing_Label.text = data.myScore.ToString();
		else
			Playing_Label.text = GalleTec.Localization.GetString("GameMode", "vs_progress");
	}
}
