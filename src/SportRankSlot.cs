using UnityEngine;

/// <summary>
/// One row of a sport's ranking: rank, name, score, character, flag and photo. The player's own
/// row is tinted.
/// </summary>
public class SportRankSlot : MonoBehaviour
{
	public UILabel		labelRank;
	public UILabel		labelName;
	public UILabel		labelScore;
	public UITexture	texCharacter;
	public UITexture	texPhoto;
	public UITexture	texCountry;
	public UISprite		spriteBack;

	public void PlayRankSlot(int slotIdx, string name, int rank, int score, string profileUrl, int charID, bool isMe, string country)
	{
		// Zero-padded so the grid keeps the rows in order, e.g. 7 gives "00007".
		gameObject.name	= string.Format("{0:00000}", slotIdx);

		labelRank.text	= rank.ToString();
		labelName.text	= name;
		labelScore.text	= GalleTec.Localization.GetString("Original", "Number", Mathf.Max(0, score));

		GameCharacterInfo charInfo = GameCharacterInfoManager.Instance.GetCharacterInfo(charID);
		texCharacter.gameObject.SetActive(charInfo != null);
		if (charInfo != null)
		{
			texCharacter.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(charInfo.AssetID);
		}

		spriteBack.color = isMe ? Color.yellow : Color.white;

		StartCoroutine(AssetBundleManager.Instance.LoadFlag(texCountry, country));

		ProfilePhoto.Load(texPhoto, profileUrl);
	}
}
