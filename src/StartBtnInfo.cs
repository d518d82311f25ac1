/*
 * Picks which start-button variant to show from the current sport league, the game mode, and
 * whether the account bonus buff is running. normalObj and buffObj are parallel arrays indexed by
 * the enum's integer value; at most one element of the chosen array is active and the other array
 * is fully hidden. Awake shows the plain variant for the current league. Update, in Default and
 * Challenge mode, switches to the buff variant when the grade turns positive, back when the grade
 * or keep time reaches zero, and follows league changes; other modes leave the button as it is.
 */
using UnityEngine;
using GalleTec;

public class StartBtnInfo : MonoBehaviourObject 
{
    /// <summary>
    /// The integer values are array indices: Default 0, Challenge 1, Beginner 2 up to Special 6;
    /// None is -1 and matches no index.
    /// </summary>
    public enum StartBtnType
    {
        None                                        = -1,
        Default                                     = 0,
        Challenge                                   = 1,
        Beginner,
        Amateur,
        Pro,
        AllStar,
        Special,
    };

    public GameObject[]                         normalObj;
    public StartBtnBuffInfo[]                   buffObj;
    /////////////////////////////////////////////////////////////////////////////////////////////////////
    private bool                                m_isBuff                        = false;
    /// <summary>
    /// The variant shown now; together with m_isBuff it lets Update switch only when something
    /// differs.
    /// </summary>
    private StartBtnType                        m_StartBtnType;
    /////////////////////////////////////////////////////////////////////////////////////////////////////

    void Awake()
    {
        CommonDefine.GameSportLeague sportLeague = GameData.Instance.CurrentSportLeague;

        // Always starts without the buff; if one is already running, the first Update in Default
        // or Challenge mode switches to it.
        ChangeBtnType(GetSportLeagueStartBtnType(sportLeague), false);
    }

	void Update()
    {
        if (GameData.GameMode.Default == GameData.Instance.CurrentGameMode)
        {
            UpdateDefaultModeBtn();
        }
        else if (GameData.GameMode.Challenge == GameData.Instance.CurrentGameMode)
        {
            UpdateChallengeModeBtn();
        }
    }

    void ChangeBtnType(StartBtnType btnType, bool isBuff)
    {
        for(int i = 0; i < normalObj.Length; i++)
        {
            if (!isBuff)
            {
                // Only the element whose index equals the type's value is shown; a value past the
                // array's end leaves every element hidden.
                normalObj[i].SetActive((int)btnType == i);
            }
            else
            {
                normalObj[i].SetActive(false);
            }
        }

        for (int i = 0; i < buffObj.Length; i++)
        {
            if (!isBuff)
            {
                buffObj[i].SetActive(false);
            }
            else
            {
                buffObj[i].SetActive((int)btnType == i);
                // Only the element just activated gets its gauge and time label filled.
                if(buffObj[i]._activeSelf)
                {
                    buffObj[i].SettingBuffInfo();
                }
            }
        }

        // Recorded after the objects are switched, so the Update methods compare against what is
        // actually shown.
        m_StartBtnType                      = btnType;
        m_isBuff                            = isBuff;
    }

    void UpdateDefaultModeBtn()
    {
        if (m_isBuff)
        {
            // In buff state the element at this index was the one activated, so its time label is
            // refreshed each frame.
            int                                 iBuffIndex                  = (int)m_StartBtnType;
            buffObj[iBuffIndex].BuffLimitTimeInfo();

            //버프주는 시간 오버.
            if (0 >= AccountManager.Instance.BonusBuffGrade || 0f >= AccountManager.Instance.BonusBuffKeepTime)
            {
                // Buff over: back to the plain variant for the league that is current now.
                ChangeBtnType(GetSportLeagueStartBtnType(GameData.Instance.CurrentSportLeague), false);
            }
            else
            {
                StartBtnType                    newStartBtnType                 = GetSportLeagueStartBtnType(GameData.Instance.CurrentSportLeague);
                // The league changed while the buff runs: switch element but stay in buff state.
                if (newStartBtnType != m_StartBtnType)
                {
                    ChangeBtnType(newStartBtnType, true);
                }
            }
        }
        else
        {
            //버프주는 시간 시작
            if (0 < AccountManager.Instance.BonusBuffGrade)
            {
                // Starting only checks the grade; the keep time is checked on the next frame in
                // the branch above.
                ChangeBtnType(GetSportLeagueStartBtnType(GameData.Instance.CurrentSportLeague), true);
            }
            else
            {
                StartBtnType                    newStartBtnType                 = GetSportLeagueStartBtnType(GameData.Instance.CurrentSportLeague);
                if (newStartBtnType != m_StartBtnType)
                {
                    ChangeBtnType(newStartBtnType, false);
                }
            }
        }
    }

    void UpdateChallengeModeBtn()
    {
        if (m_isBuff)
        {
            int                                 iBuffIndex                  = (int)m_StartBtnType;
            buffObj[iBuffIndex].BuffLimitTimeInfo();

            //버프주는 시간 오버.
            if (0 >= AccountManager.Instance.BonusBuffGrade || 0f >= AccountManager.Instance.BonusBuffKeepTime)
            {
                // Challenge mode always uses the Challenge slot, whatever the league.
                ChangeBtnType(StartBtnType.Challenge, false);
            }
            else
            {
                if (m_StartBtnType != StartBtnType.Challenge)
                {
                    ChangeBtnType(StartBtnType.Challenge, true);
                }
            }
        }
        else
        {
            //버프주는 시간 시작
            if (0 < AccountManager.Instance.BonusBuffGrade)
            {
                ChangeBtnType(StartBtnType.Challenge, true);
            }
            else
            {
                if (m_StartBtnType != StartBtnType.Challenge)
                {
                    ChangeBtnType(StartBtnType.Challenge, false);
                }
            }
        }
    }

    StartBtnType   GetSportLeagueStartBtnType(CommonDefine.GameSportLeague sportLeague)
    {
        // Every switch branch overwrites this start value; a league not listed maps to Default,
        // index 0.
        StartBtnType btnType = StartBtnType.Beginner;
        switch (sportLeague)
        {
            case CommonDefine.GameSportLeague.Beginner:
                btnType = StartBtnType.Beginner;
                break;
            case CommonDefine.GameSportLeague.Amateur:
                btnType = StartBtnType.Amateur;
                break;
            case CommonDefine.GameSportLeague.Pro:
                btnType = StartBtnType.Pro;
                break;
            case CommonDefine.GameSportLeague.AllStar:
                btnType = StartBtnType.AllStar;
                break;
            case CommonDefine.GameSportLeague.Special:
                btnType = StartBtnType.Special;
                break;
            default:
                btnType = StartBtnType.Default;
                break;
        }

        return btnType;
    }
}
