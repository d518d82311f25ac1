/*
 * Starts the background audio on wake and, each frame, works out a league-adjusted fever level,
 * calling PlayFever only when that level changes.
 */
using UnityEngine;
using static CommonDefine;

public class BasketBallBackground : MonoBehaviourObject {
	public string[] animations;
	public GameObject[] effects;
	public AudioClip backgroundAudioClip;

	public float animationBlendTime = 0.5f;
	int m_currentFever = 0;

	// Use this for initialization
	void Awake () {
		m_currentFever = 0;
		AudioManager.Instance.PlayAudioClip(backgroundAudioClip);
	}
	
	// Update is called once per frame
	void Update () {
		int fever = GetSportLeageFever(BasketBallGameSystem.Instance.CurrentFever);
		if(m_currentFever != fever) {
			PlayFever(fever);
		}
		m_currentFever = fever;
	}

	void PlayFever(int currentFever) {
	}

	/// <summary>
	/// Raises the fever level to a floor set by the league: at least 1 in Pro and at least 2 in
	/// AllStar, with other leagues unchanged. Example: fever 0 in AllStar gives 2.
	/// </summary>
	int GetSportLeageFever(int currentFever) {
		if(GameData.Instance.CurrentSportLeague == GameSportLeague.Pro) {
			currentFever = currentFever <= 1 ? 1 : currentFever;
		}
		else if(GameData.Instance.CurrentSportLeague == GameSportLeague.AllStar) {
			currentFever = currentFever <= 2 ? 2 : currentFever;
		}
		return currentFever;
	}
}
