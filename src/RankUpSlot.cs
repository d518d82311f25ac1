using UnityEngine;

/// <summary>
/// A player's card in the rank-up popup: rank, name, weekly score, flag and photo.
/// </summary>
public class RankUpSlot : MonoBehaviour
{
	public UILabel		labelRank;
	public UILabel		labelName;
	public UILabel		labelScore;
	public UITexture	texPhoto;
	public UITexture	texCountry;

	public void Play(int rank, string profileUrl, string name, int score, string country)
	{
		labelRank.text	= rank.ToString();
		labelName.text	= name;
		labelScore.text	= GalleTec.Localization.GetString("Original", "Number", Mathf.Max(0, score));

		StartCoroutine(AssetBundleManager.Instance.LoadFlag(texCountry, country));

		ProfilePhoto.Load(texPhoto, profileUrl);
	}
}
