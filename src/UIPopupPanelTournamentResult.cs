using UnityEngine;

/// <summary>
/// Result of a tournament game: the score counts up, then (ChangeToSpinCheck, sent by
/// TournamentResultScore) the game goes on to the spin wheel check.
/// </summary>
public class UIPopupPanelTournamentResult : UIPopupPanel
{
	public TournamentResultScore tournamentResultScore;
	public GameSystemBase gameSystemBase;
	public GameBase gameBase;

	protected override void OnIn(bool isFirstCall)
	{
		CommonDefine.Game game = GameData.Instance.CurrentGame;

		tournamentResultScore.Play(
			(int)gameSystemBase.ResultScore,
			(int)(gameSystemBase.ResultScore - gameSystemBase.Score),
			gameSystemBase.ResultScoreBonus,
			(int)AccountManager.Instance.GetSportWeeklyBestScore(game),
			(int)AccountManager.Instance.GetSportBestScore(game));
	}

	void ChangeToSpinCheck()
	{
		gameBase.CheckSpinWheel();
	}
}
