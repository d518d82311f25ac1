/*
 * Fills one history row with a sport icon, localized titles, a rank and a best score. SetHistory
 * does all the work and can be called again to refresh the row.
 */
using UnityEngine;
using GalleTec;

public class HistoryControl : MonoBehaviour {
	public UITexture						SportIcon_Texture;
	public UILabel							BestScoreTitle_Label;
	public UILabel							RankTitle_Label;
	public UILabel							ScoerTitle_Label;
	public UILabel							Score_Label;
	public UISprite							Rank_Sprite;
	public UILabel							Rank_Label;	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Sets the history.
	/// </summary>
	/// <param name="mGame">M game.</param>
	/// <param name="mRank">M rank.</param>
	/// <param name="mScore">M score.</param>
	public void SetHistory(CommonDefine.Game mGame, int mRank, int mScore)
	{
		// The icon key is the game's integer enum value as text, and no callback runs after
		// loading.
		StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(SportIcon_Texture ,((int)mGame).ToString(), null));
		BestScoreTitle_Label.text	=	GalleTec.Localization.GetString("Profile", "profile_title_8", mGame.ToString());
		RankTitle_Label.text		=	GalleTec.Localization.GetString("GameMode", "rank_title_1");
		ScoerTitle_Label.text		=	GalleTec.Localization.GetString("GameMode", "rank_title_4");
		// Ranks 1 to 3 show a sprite named after the rank, so 2 gives "match_zipper_NO2". Rank 0,
		// negative ranks and ranks of 4 or more show the number as text instead.
		if(mRank < 4 && mRank != 0)
		{
			Rank_Sprite.gameObject.SetActive(true);
			Rank_Label.gameObject.SetActive (false);
			Rank_Sprite.spriteName		=	"match_zipper_NO"+mRank;

		}else{
			Rank_Sprite.gameObject.SetActive(false);
			Rank_Label.gameObject.SetActive (true);
			Rank_Label.text			=	mRank.ToString("N0");
		}
		// A score of -1 is shown as "0".
		Score_Label.text			=	mScore == -1?"0":mScore.ToString("N0");
	}
}
