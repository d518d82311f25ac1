/*
 * Ready/Go popup panel. On each entry it enables exactly one of two sound objects, depending on
 * whether the current game mode is Challenge, and then calls InitReadyGo.
 */
using UnityEngine;

public class UIPopupPanelReadyGo : UIPopupPanel 
{
	public GameObject defaultReady;
	public GameObject sprotLeagueReady;

	public GameObject defaultGo;
	public GameObject sprotLeagueGo;
	
	public GameObject diffcultyIconObj;
	public UISprite spriteDifficulty;

	public GameObject readyGoSoundObj;
	public GameObject readyGoChallengeSoundObj;

	/// <summary>
	/// Five sprite names for the difficulty icons.
	/// </summary>
	private string[] s_difficultyIconNames = {
		"Difficulty_BeginnerIcon",
		"Difficulty_AmateurIcon",
		"Difficulty_ProIcon",
		"Difficulty_AllStarIcon",
		"Difficulty_SpecialIcon",
	};

	protected override void OnIn(bool isFirstCall)
	{
		// Both objects are switched off first, so the challenge sound is enabled only in Challenge
		// mode and the default sound only in other modes.
		readyGoSoundObj.SetActive(false);
		readyGoChallengeSoundObj.SetActive(false);

		readyGoSoundObj.SetActive(GameData.GameMode.Challenge == GameData.Instance.CurrentGameMode ? false : true);
		readyGoChallengeSoundObj.SetActive(GameData.GameMode.Challenge == GameData.Instance.CurrentGameMode ? true : false);

		InitReadyGo();
	}

	private void InitReadyGo()
	{
	}

	private string GetSportLeagueIconName(CommonDefine.GameSportLeague sportLeague){
		string result = string.Empty;
		return result;
	}
}
