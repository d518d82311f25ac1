/*
 * Lets the player pick one of four leagues for the sport game given to InitPopup. Awake wires each
 * league slot's click to OnClickFunc, which maps the clicked object to a league and passes it to
 * StartSportGame. If that league counts as unlocked, the callback from SetStartFunc receives the
 * stored game and the league, and the popup closes. Otherwise the lock popup is set up and shown.
 * OnIn refreshes slots, icon and labels on each opening and may start a tutorial step on the
 * beginner slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupPanelSportLeague : UIPopupPanel
{
    /// <summary>
    /// Callback type that receives the chosen game and league.
    /// </summary>
    public delegate void OnStart(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague);

    public UIPopupPanelSportLeagueLock uiPopupPanelSportLeagueLock;
    public UIPopupPanel uiPopupPanelSportSelect;

    public UITexture sport_Texture;
    public SportLeagueSlotInfo sportBeginner;
    public SportLeagueSlotInfo sportAmature;
    public SportLeagueSlotInfo sportPro;
    public SportLeagueSlotInfo sportAllStar;

    public UILabel title_Label;
    public UILabel beginner_Label;
    public UILabel amateur_Label;
    public UILabel pro_Label;
    public UILabel allstar_Label;

    private OnStart m_OnStart;
    private CommonDefine.Game m_Game;

    private void Awake()
    {
        // Registered once in Awake. All four slots share one handler, which tells them apart by
        // their game object.
        UIEventListener.Get(sportBeginner.gameObject).onClick += OnClickFunc;
        UIEventListener.Get(sportAmature.gameObject).onClick += OnClickFunc;
        UIEventListener.Get(sportPro.gameObject).onClick += OnClickFunc;
        UIEventListener.Get(sportAllStar.gameObject).onClick += OnClickFunc;
    }

    protected override void OnIn(bool isFirstCall)
    {
        sportBeginner.Play(m_Game, CommonDefine.GameSportLeague.Beginner, true);
        sportAmature.Play(m_Game, CommonDefine.GameSportLeague.Amateur, true);
		// Beginner and Amateur always pass true as the third argument. Pro passes whether Amateur
		// is unlocked, and AllStar passes whether Pro is.
		sportPro.Play(m_Game, CommonDefine.GameSportLeague.Pro, GameSportManager.Instance.IsUnlock(m_Game, CommonDefine.GameSportLeague.Amateur));
		sportAllStar.Play(m_Game, CommonDefine.GameSportLeague.AllStar, GameSportManager.Instance.IsUnlock(m_Game, CommonDefine.GameSportLeague.Pro));
        InitInfo();

        title_Label.text = GalleTec.Localization.GetString("SportMenu", m_Game.ToString());
		LanguageCheck();

		PlayTutorial_3();
    }

	/// <summary>
	/// 튜토리얼 3번 체크.
	/// </summary>
	private void PlayTutorial_3()
	{
		// Runs only while tutorial 100 is not completed. Its single step, keyed 0, is anchored on
		// the beginner slot, and its callback acts as a click on that slot, which starts the
		// beginner league.
		if (AccountManager.Instance.HasCompletedTutorial(100) == false)
		{
			string str = GalleTec.Localization.GetString("Tutorial", 103.ToString());
			Tutorial tutorial = new Tutorial(sportBeginner.transform, str, new Vector2(360, 360), new Vector2(-214, 165), false, false, () => { OnClickFunc(sportBeginner.gameObject); });

			Dictionary<int, Tutorial> tutorials = new Dictionary<int, Tutorial>();
			tutorials.Add(0, tutorial);
			TutorialManagerCles.Instance().SetTutorial(tutorials);
			TutorialManagerCles.Instance().ShowTutorial(false);
		}
	}

	/// <summary>
	/// 언어별 체크.
	/// </summary>
	private void LanguageCheck()
	{
		beginner_Label.text = GalleTec.Localization.GetString("Difficulty", "beginner");
		amateur_Label.text = GalleTec.Localization.GetString("Difficulty", "amateur");
		pro_Label.text = GalleTec.Localization.GetString("Difficulty", "pro");
		allstar_Label.text = GalleTec.Localization.GetString("Difficulty", "allstar");
	}

    public void SetStartFunc(OnStart onStart)
    {
        m_OnStart = onStart;
    }

    public void InitPopup( CommonDefine.Game game )
    {
        m_Game = game;
    }

    /// <summary>
    /// The game argument drives the unlock check and the lock popup, but the callback receives the
    /// stored m_Game. OnClickFunc passes m_Game, so the two agree.
    /// </summary>
    public void StartSportGame(CommonDefine.Game game, CommonDefine.GameSportLeague sportLeague)
    {
        bool bUnlock = false;
        // A league that IsUnlock rejects leaves bUnlock false and leads to the lock popup.
        if (GameSportManager.Instance.IsUnlock(game, sportLeague))
        {
            if (sportLeague == CommonDefine.GameSportLeague.Special)
            {
                int playCountPro = 0;

                if (playCountPro < 2)
                {
                    bUnlock = false;
                }
                else
                {
                    bUnlock = true;
                }
            }
            else
            {
                bUnlock = true;
            }
        }

        if (bUnlock)
        {
            // With no callback set, an unlocked choice still closes the popup without starting
            // anything.
            if (m_OnStart != null)
            {
                m_OnStart(m_Game, sportLeague);
            }
            Out();
        }
        else
        {
            uiPopupPanelSportLeagueLock.InitPopup(game, sportLeague);
            UIPopupPanelManager.PlayPopup(uiPopupPanelSportLeagueLock);
        }
    }

    private void InitInfo()
    {
        // The icon is looked up by the game's numeric enum value as text. For example, a game
        // whose value is 3 loads "3".
        string sportImagePath = ((int)m_Game).ToString();
        StartCoroutine(AssetBundleManager.Instance.LoadSportIcon(sport_Texture, sportImagePath, null));
    }

    private void OnClickFunc( GameObject go )
    {
		// Clicks on anything other than the four slots are ignored.
		if (go == sportBeginner.gameObject)
		{
			StartSportGame(m_Game, CommonDefine.GameSportLeague.Beginner);
		}
		else if (go == sportAmature.gameObject)
		{
			StartSportGame(m_Game, CommonDefine.GameSportLeague.Amateur);
		}
		else if (go == sportPro.gameObject)
		{
			StartSportGame(m_Game, CommonDefine.GameSportLeague.Pro);
		}
		else if (go == sportAllStar.gameObject)
		{
			StartSportGame(m_Game, CommonDefine.GameSportLeague.AllStar);
		}
    }
}
