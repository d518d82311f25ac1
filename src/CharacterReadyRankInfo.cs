using UnityEngine;

/// <summary>
/// The player's standing before a game: rank and weekly best in this sport and over all sports.
/// </summary>
public class CharacterReadyRankInfo : MonoBehaviourObject
{
	public UISprite spriteSport;
	public UILabel labelSportRank;
	public UILabel labelSportWeeklyBestScore;
	public UILabel labelTotalRank;
	public UILabel labelTotalWeeklyBestScore;

	public void Play(CommonDefine.Game game, int sportRank, int sportWeeklyBestScore, int totalRank, int totalWeeklyBestScore)
	{
		spriteSport.spriteName = SpriteNames.GetSportIcon(game);

		labelSportRank.text				= sportRank.ToString();
		labelSportWeeklyBestScore.text	= GalleTec.Localization.GetString("Original", "Number", Mathf.Max(0, sportWeeklyBestScore));
		labelTotalRank.text				= totalRank.ToString();
		labelTotalWeeklyBestScore.text	= GalleTec.Localization.GetString("Original", "Number", Mathf.Max(0, totalWeeklyBestScore));
	}
}
