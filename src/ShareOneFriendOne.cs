using UnityEngine;

/// <summary>
/// The friend shown in the single-friend boast popup: name, rank, weekly score and photo.
/// </summary>
public class ShareOneFriendOne : MonoBehaviour
{
	public UILabel		labelName;
	public UILabel		labelRank;
	public UILabel		labelScore;
	public UITexture	texPhoto;

	public void Play(string name, int rank, int score, string profileUrl)
	{
		labelName.text	= name;
		labelRank.text	= rank.ToString();
		labelScore.text	= GalleTec.Localization.GetString("Original", "Number", Mathf.Max(0, score));

		texPhoto.gameObject.SetActive(false);
		if (!string.IsNullOrEmpty(profileUrl))
		{
			WWWManager.Instance.LoadWWWAsync(profileUrl, ProfileLoadComplete);
		}
	}

	void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
	{
		if (false == WWWManager.IsSuccessWWWObject(wwwObject))
			return;

		texPhoto.gameObject.SetActive(true);
		texPhoto.mainTexture = wwwObject.Texture;
	}
}
