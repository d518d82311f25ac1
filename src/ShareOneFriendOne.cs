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

		ProfilePhoto.Load(texPhoto, profileUrl);
	}
}
