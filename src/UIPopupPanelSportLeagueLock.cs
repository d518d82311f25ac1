/*
 * Shows why a chosen league is still locked. The sport league popup calls InitPopup with the game
 * and league, then shows this popup. OnIn then marks the matching league, fills its slot and
 * writes how many more plays of that sport are needed. Only Amateur, Pro and AllStar have a marker
 * here, so any other league shows no marker but still gets the count text.
 */
using UnityEngine;

public class UIPopupPanelSportLeagueLock : UIPopupPanel
{
    public GameObject lockObject;
    public GameObject lockAmateur;
    public GameObject lockPro;
    public GameObject lockAllStar;

    public UILabel labelSportPlay;
    public UILabel labelSportRemain;
    public UILabel labelLevel;
    public GameObject checkLevel;
    public GameObject completeLevel;
    public UILabel labelPlay;
    public GameObject checkPlay;
    public GameObject completePlay;

    public SportLeagueSlotInfo amateur_Info;
	public SportLeagueSlotInfo pro_Info;
	public SportLeagueSlotInfo allStar_Info;

    public UILabel amateur_Label;
    public UILabel pro_Label;
    public UILabel allstar_Label;

	private CommonDefine.Game m_Game;
	private CommonDefine.GameSportLeague m_GameSportLeague;

    public void InitPopup(CommonDefine.Game game, CommonDefine.GameSportLeague gameSportLeague)
    {
        m_Game = game;
		m_GameSportLeague = gameSportLeague;
    }

    protected override void OnIn(bool isFirstCall)
    {
        int conditionPlayCnt = GameSportManager.Instance.GetConditionPlayCnt(m_Game, m_GameSportLeague);
        int conditionLevel = (int)GameSportManager.Instance.GetConditionLevel(m_Game, m_GameSportLeague);

        UpdatePlayCount(m_Game, m_GameSportLeague);
		LanguageCheck();
    }

	/// <summary>
	/// 언어별 체크.
	/// </summary>
	private void LanguageCheck()
	{
		amateur_Label.text = GalleTec.Localization.GetString("Difficulty", "amateur");
		pro_Label.text = GalleTec.Localization.GetString("Difficulty", "pro");
		allstar_Label.text = GalleTec.Localization.GetString("Difficulty", "allstar");
	}

    private void UpdatePlayCount(CommonDefine.Game game, CommonDefine.GameSportLeague gameSportLeague)
    {
        // Exactly one marker becomes active for Amateur, Pro or AllStar. The else-if chain below
        // fills only the slot that belongs to that marker.
        lockAmateur.SetActive(gameSportLeague == CommonDefine.GameSportLeague.Amateur);
        lockPro.SetActive(gameSportLeague == CommonDefine.GameSportLeague.Pro);
        lockAllStar.SetActive(gameSportLeague == CommonDefine.GameSportLeague.AllStar);

        if (lockAmateur.activeSelf)
        {
            amateur_Info.Play(game, gameSportLeague, true);
        }
        else if (lockPro.activeSelf)
        {
            pro_Info.Play(game, gameSportLeague, true);
        }
        else if (lockAllStar.activeSelf)
        {
            allStar_Info.Play(game, gameSportLeague, true);
        }

        int conditionPlayCnt = GameSportManager.Instance.GetConditionPlayCnt(game, gameSportLeague);
        // Remaining plays are the required count minus the player's total plays of this sport,
        // floored at zero. A requirement of 10 with 7 plays shows 3; with 12 plays it shows 0
        // rather than -2.
        int myPlayCount = Mathf.Max(conditionPlayCnt - AccountManager.Instance.GetSportTotalPlayCount(game), 0);
        string strSportName = GalleTec.Localization.GetString("Original", game.ToString());

        // The localized sport name and the remaining count are passed as arguments to localized
        // format strings.
        labelSportPlay.text = GalleTec.Localization.GetString("Original", "SportLeague_LockSportName", strSportName);
        labelSportRemain.text = GalleTec.Localization.GetString("Original", "SportLeague_LockSportCount", myPlayCount);
    }
}
