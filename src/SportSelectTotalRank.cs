/*
 * Shows the player's total rank and score in one of three layouts: a no-score object, a medal
 * layout or a plain rank layout. Play treats a negative score as no score and hides both rank
 * layouts. For any other score it writes the score into both layouts' labels and leaves the choice
 * of layout to ChangeRank.
 */
using UnityEngine;
using GalleTec;

public class SportSelectTotalRank : MonoBehaviourObject 
{
    public UILabel							labelMedalRank;
    public UILabel							labelNoMedalRank;
    public UILabel							labelMedalTotalScore;
    public UILabel							labelNoMedalTotalScore;
    public UISprite						    spriteMedal;
    /// <summary>
    /// Order matters: ChangeRank reads element rank - 1, so the first sprite is for rank 1.
    /// </summary>
    public string[]							spriteRanks                                 = new string[] { "Medal_Gold", "Medal_Silver", "Medal_Bronze" };

    public GameObject                       medalRankObject;
    public GameObject                       noMedalRankObject;
    public GameObject                       noScoreObject;
    /////////////////////////////////////////////////////////////////////////////////////////////////////

    public void Play(int rank, int score)
    {
        // Only negatives mean no score; a score of 0 still shows a rank layout.
        if(score < 0)
        {
            noScoreObject.SetActive(true);
            medalRankObject.SetActive(false);
            noMedalRankObject.SetActive(false);
        }
        else
        {
            noScoreObject.SetActive(false);

            // Both score labels get the same text, so the layout that ChangeRank activates already
            // shows the score.
            labelMedalTotalScore.text       = Localization.GetString("Original", "Number", Mathf.Max(0, score));
            labelNoMedalTotalScore.text     = Localization.GetString("Original", "Number", Mathf.Max(0, score));

            ChangeRank(rank);
        }
    }

    /// <summary>
    /// Ranks 1 to spriteRanks.Length get a medal, so rank 2 gives "Medal_Silver". Rank 0, negatives
    /// and ranks past the array use the plain label. Each branch hides the other layout and
    /// activates its own.
    /// </summary>
    private    void    ChangeRank(int rank)
    {
        int                                 iCount                                      = spriteRanks.Length;

        if (rank > iCount || rank <= 0)
        {
            medalRankObject.SetActive(false);
            noMedalRankObject.SetActive(true);
            labelNoMedalRank.gameObject.SetActive(true);

            // The plain label shows the rank as given; with three sprites, rank 5 shows here, and
            // so do 0 and negatives.
            labelNoMedalRank.text                   = GalleTec.Localization.GetString("Original", "Rank", rank);
        }
        else
        {
            noMedalRankObject.SetActive(false);
            medalRankObject.SetActive(true);

            // Safe indexing: this branch only runs for ranks 1 to iCount, so rank 1 reads element
            // 0.
            spriteMedal.spriteName                  = spriteRanks[rank - 1];

            labelMedalRank.text                     = GalleTec.Localization.GetString("Original", "Rank", rank);

            labelNoMedalRank.gameObject.SetActive(false);
        }
    }
}
