using UnityEngine;

/// <summary>
/// The opponent of a challenge before it starts: a friend with the record between the two, or a
/// mission's NPC with its character.
/// </summary>
public class CharacterReadyChallengeInfo : MonoBehaviourObject
{
	public UILabel labelName;
	public UILabel labelRecord;
	public UITexture texPhoto;
	public UITexture texCountry;
	public UITexture texCharacter;

	public void Play(string name, int win, int lose, string profileURL, string country)
	{
		labelName.text = name;
		labelRecord.gameObject.SetActive(true);
		labelRecord.text = GalleTec.Localization.GetString("Original", "ChallengeRecord", win, lose);

		texCharacter.gameObject.SetActive(false);
		texCountry.gameObject.SetActive(true);
		StartCoroutine(AssetBundleManager.Instance.LoadFlag(texCountry, country));

		ProfilePhoto.Load(texPhoto, profileURL);
	}

	public void PlayMission(string npcName, int charID)
	{
		labelName.text = GalleTec.Localization.GetString("CharName", npcName);
		labelRecord.gameObject.SetActive(false);
		texPhoto.gameObject.SetActive(false);
		texCountry.gameObject.SetActive(false);

		GameCharacterInfo info = GameCharacterInfoManager.Instance.GetCharacterInfo(charID);
		texCharacter.gameObject.SetActive(info != null);
		if (info != null)
		{
			texCharacter.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(info.AssetID);
		}
	}
}
