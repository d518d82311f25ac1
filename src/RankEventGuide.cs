/*
 * Fills the event rank guide label from a friend count, the player's event rank and the rank
 * gained by adding friends, then shows the guide.
 */
using UnityEngine;
using MiniJSON;

	public class RankEventGuide : MonoBehaviourObject
	{
		public UILabel labelGuide = null;

		public void Play(int friendCount, int myRank, int addFriendRank)
		{
			labelGuide.text = GalleTec.Localization.GetString("Original", "Rank_EventRankGuide", friendCount, myRank, addFriendRank);
			SetActive(true);
		}
	}
