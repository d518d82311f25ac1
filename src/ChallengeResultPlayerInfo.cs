/*
 * Fills one side of a result panel for the player, a friend or an NPC. All three go through
 * SetPlayer for the name, the score or waiting mark, and the character and equipment images. They
 * differ only in the bonus label and where the photo comes from.
 */
using UnityEngine;

/// <summary>
/// One side of a challenge result: name, character, equipment, score and photo. The player's side
/// shows the score bonus; a friend who has not played yet shows the waiting mark instead of a score.
/// </summary>
public class ChallengeResultPlayerInfo : MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelScore;
	public UILabel labelScoreBonus;
	public UITexture texCharacter;
	public UITexture texEquipment;
	public UITexture texPhoto;
	public GameObject wait_Obj;

	public void Play(string name, int charID, int equipID, int score, float scoreBonus01, string profileUrl)
	{
		SetPlayer(name, charID, equipID, score, true);

		// scoreBonus01 is a fraction: 0.15 shows as "15%". The label is hidden at zero or below,
		// though its text is still written.
		labelScoreBonus.gameObject.SetActive(scoreBonus01 > 0f);
		labelScoreBonus.text = Mathf.RoundToInt(scoreBonus01 * 100f) + "%";

		ProfilePhoto.Load(texPhoto, profileUrl);
	}

	public void PlayFriend(string name, int charID, int equipID, int score, string profileUrl, bool isShowScore)
	{
		SetPlayer(name, charID, equipID, score, isShowScore);
		labelScoreBonus.gameObject.SetActive(false);

		ProfilePhoto.Load(texPhoto, profileUrl);
	}

	public void PlayNpc(string npcName, int charID, int equipID, int score)
	{
		// For an NPC, the name passed in is a key into the CharName localization table, not a
		// display name.
		SetPlayer(GalleTec.Localization.GetString("CharName", npcName), charID, equipID, score, true);
		labelScoreBonus.gameObject.SetActive(false);

		ProfilePhoto.Load(texPhoto, string.Empty);
	}

	void SetPlayer(string name, int charID, int equipID, int score, bool isShowScore)
	{
		labelName.text = name;

		// The score label and the waiting mark are shown as exact opposites. A friend who has not
		// played gets the mark, and the score text is still written underneath.
		labelScore.gameObject.SetActive(isShowScore);
		wait_Obj.SetActive(!isShowScore);
		// Negative scores are shown as 0.
		labelScore.text = GalleTec.Localization.GetString("Original", "Number", Mathf.Max(0, score));

		GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charID);
		// An unknown character or equipment ID hides that image instead of leaving the previous
		// texture visible.
		texCharacter.gameObject.SetActive(charInfo != null);
		if (charInfo != null)
		{
			texCharacter.mainTexture = GameCharacterResources.Instance.GetFullSizeTexture(charInfo.AssetID);
		}

		EquipmentInfo equipInfo = EquipmentInfoManager.Instance.GetEquipmentInfo(equipID);
		texEquipment.gameObject.SetActive(equipInfo != null);
		if (equipInfo != null)
		{
			texEquipment.mainTexture = EquipmentResources.Instance.GetImageTexture(equipInfo.AssetID);
		}
	}
}
