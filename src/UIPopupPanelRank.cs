using UnityEngine;

/// <summary>
/// Friend ranking screen with its challenge lists. Starting a challenge hands the chosen
/// challenge's sport to the function the main menu set.
/// </summary>
public class UIPopupPanelRank : UIPopupPanel
{
	public delegate void OnStart(CommonDefine.Game game);

	public RankChallengeList rankChallengeList;

	private OnStart m_OnStart;

	protected override void OnIn(bool isFirstCall)
	{
		rankChallengeList.Play();
	}

	protected override void OnOut()
	{
		rankChallengeList.Stop();
	}

	public void SetStartFunc(OnStart onStart)
	{
		m_OnStart = onStart;
	}

	/// <summary>
	/// Shows the challenges the player received.
	/// </summary>
	public void GoChallengeAdmin()
	{
		rankChallengeList.ChangeTap(RankChallengeList.ChallengeTap.Admin);
	}

	/// <summary>
	/// The challenge is already set in ChallengeManager by the slot.
	/// </summary>
	public void StartChallengeGame()
	{
		if (m_OnStart != null)
		{
			m_OnStart(ChallengeManager.Instance.PlayChallengeGame);
		}
	}
}
