/*
 * Drives one friend row in the competition list. SetInfo copies the friend's profile, score, rank
 * and challenge record into fields and labels and starts the flag and profile downloads. It then
 * picks one of the button states through ChangeButtonStatus and applies it through ChangeButton.
 * The chosen state decides which of the send, accept, waiting and result buttons is active, and
 * the Accept, Progress and Result states schedule a timer named after the friend, which Update
 * reads for the countdown label. Clicks pass the friend's UID and challenge data to
 * ChallengeManager and GameData before another lobby screen opens, and the result button waits for
 * a server reply, which it copies into the shared PopPanel_ChallengeInfo.Result.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using GalleTec;
using GalleTec.Web;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using MiniJSON;

public class CompetitionOneSlot : MonoBehaviour 
{
    /// <summary>
    /// Button state of the row: None (-1) means no open challenge and shows the send button. Count
    /// equals the number of states from Accept (0) to Revenge (3).
    /// </summary>
    public enum adminBtnType
    {
        Accept = 0,
        Progress,
        Result,
        Revenge,

        None = -1,
        Count = 4,
    }

    public UITexture profile_Texture;
    public UITexture country_Texture;    
    public UISprite grade_Sprite;
    public UISprite background_Sprite;
    public UISprite sport_Sprite;
    
    public UILabel name_Label;
    public UILabel rankPoint_Label;
    public UILabel challenge_Label;    
    public UILabel winRate_Label;
    public UILabel coolTime_Label;

    public GameObject rankView;
    public GameObject SportEventView;
    public GameObject challengeView;

    public GameObject SendChallenge_btn;
    public GameObject GetChallenge_btn;
    public GameObject Waiting_btn;
    public GameObject Result_btn;

    /// <summary>
    /// Seconds after m_fVisiableTime that must pass before IsLoadProfileTime or IsLoadFlagTime
    /// turns true.
    /// </summary>
    private const float profileLoadDelay = 1.0f;
    private const float flagLoadDelay = 1.0f;

    private string m_Uid;
    private string m_ProfileUrl;
    private string m_country;
    private string m_Name;
    private ObscuredInt m_iScore;
    private ObscuredInt m_iCharId;
    private ObscuredInt m_iChallengeWin;
    private ObscuredInt m_iChallengeLose;

    /// <summary>
    /// Written only when SetInfo receives challenge data; the public challengeId field gets the
    /// same ID and is the one the click handlers use.
    /// </summary>
    private ObscuredInt m_ChallengeId;
    
    private ObscuredFloat    m_fVisiableTime;
    /// <summary>
    /// Copied from the send or receive record in InitChallengeInfo and passed to
    /// Utilities.ScheduleTimer by the Accept and Progress branches of ChangeButton.
    /// </summary>
    private ObscuredFloat    m_RemainDeleteTime;

    private CommonDefine.ChallengeType m_ChallengeType;
    private CommonDefine.ChallengeState m_ChallengeState;
    private CommonDefine.Game m_ChallengeGame;

    public int NowSelectSprot;

    private adminBtnType btnType = adminBtnType.None;
    public int challengeId;

    private bool isReceiveChallenge;
    private bool m_isChallengeInfo;
    private bool m_isReceiveChallenge;
    private bool m_isLoadProfile;
    private bool m_isVisiable;

    /// <summary>
    /// True once real time passes m_fVisiableTime plus the delay; e.g. a value of 10.0 makes it
    /// true just after 11.0 seconds since startup.
    /// </summary>
    private bool IsLoadProfileTime { get { return m_fVisiableTime + profileLoadDelay < TimeHelper.realtimeSinceStartup; } }
    private bool IsLoadFlagTime { get { return m_fVisiableTime + flagLoadDelay < TimeHelper.realtimeSinceStartup; } }

    public string UID { get { return m_Uid; } }
    public ObscuredInt ChallengeId { get { return m_ChallengeId; } }
 
    private void Start()
    {
        // Start runs once per component, so each handler is added once even though SetInfo may run
        // many times on the same row.
        UIEventListener.Get(SendChallenge_btn).onClick += OnSendChellange;
        UIEventListener.Get(GetChallenge_btn).onClick += OnGetChallenge;
        UIEventListener.Get(Result_btn).onClick += OnShowResult;
    }

    private void Update()
    {
        // A countdown is shown only in the Progress state, and a timer value of -1 is skipped. The
        // timer name is the friend's name plus a suffix, so it matches the timer that ChangeButton
        // scheduled.
        if (Utilities.GetTimerInterval(m_Name + "_Time") != -1
            && btnType == adminBtnType.Progress)
        {
            double time = Utilities.GetTimerInterval(m_Name + "_Time");

            // Adding the seconds to now and subtracting now again gives the interval as a
            // TimeSpan; e.g. 3725 seconds gives 1 hour, 2 minutes and 5 seconds.
            System.DateTime time2 = System.DateTime.Now.AddSeconds(time);
            System.TimeSpan interval = time2.Subtract(System.DateTime.Now);

            // Only the hour and minute parts are shown, and a part equal to zero is dropped, so
            // for the 3725-second example the label shows the 1-hour and 2-minute texts, and under
            // one minute it is empty.
            coolTime_Label.text = (interval.Hours == 0 ? string.Empty : Localization.GetString("Common", "time_hr", interval.Hours)) +
                                  (interval.Minutes == 0 ? string.Empty : Localization.GetString("Common", "time_min", interval.Minutes));

            // When the remaining time reaches zero, the slot falls back to the
            // send-challenge state.
            if(interval.TotalSeconds <= 0 )
            {
                btnType = adminBtnType.None;
                challengeView.SetActive(true);
                ChangeBtnStatus(true, false, false, false);
            }
        }
    }

    /// <summary>
    /// Order matters here. InitPlayerInfo must fill the win, lose and profile fields before
    /// SetWinningRate and UpdateProfile read them, and InitChallengeInfo must set the challenge
    /// type and state before ChangeButtonStatus reads them.
    /// </summary>
    public void SetInfo(GameFriendInfo info, ChallengeBaseInfo challenge_info = null)
    {
        m_isChallengeInfo = false;

		m_Uid = info.UID;
        m_Name = info.Name;

        InitPlayerInfo(info);
        SetBaseInfo(info.Name);       
        SetWinningRate(m_iChallengeWin, m_iChallengeLose);
        ChangeRank(info);
        UpdateProfile();


        if(challenge_info != null)
                challengeId = challenge_info.ID;

        InitChallengeInfo(m_Uid, challenge_info);
        ChangeButtonStatus();
        ChangeButton();
    }

    /// <summary>
    /// Both branches first set the state to None, and only a NewChallenge record replaces it; an
    /// Accept record keeps None, but ChangeButtonStatus tests the Accept type first, so that record
    /// still gets the Accept button. Each lookup is also stored in a static field of
    /// PopPanel_ChallengeInfo, so the last row set up with a record is the one left there.
    /// </summary>
    private void InitChallengeInfo(string uId, ChallengeBaseInfo challenge_info = null)
    {
        if (challenge_info == null)
        {
            m_ChallengeState = CommonDefine.ChallengeState.None;
            m_ChallengeType = CommonDefine.ChallengeType.None;
        }
        else
        {
            m_ChallengeType = challenge_info.Type;
            m_ChallengeId = challenge_info.ID;

            m_ChallengeState = CommonDefine.ChallengeState.None;

            if (challenge_info.Type == CommonDefine.ChallengeType.NewChallenge)
            {
                // The record is used without a null check, so ChallengeManager must already hold a
                // send record for this ID and UID; LeftPanel_CompetitionList fills those records
                // before it spawns rows.
                PopPanel_ChallengeInfo.sendChallengeInfo = ChallengeManager.Instance.GetSendChallengeInfo(challenge_info.ID, uId);
                m_RemainDeleteTime = PopPanel_ChallengeInfo.sendChallengeInfo.RemainDeleteTime;
                m_ChallengeState = PopPanel_ChallengeInfo.sendChallengeInfo.ChallengeState;
                m_ChallengeGame = PopPanel_ChallengeInfo.sendChallengeInfo.SportType;
            }
            else if(challenge_info.Type == CommonDefine.ChallengeType.Accept)
            {
                PopPanel_ChallengeInfo.receiveChallengeInfo = ChallengeManager.Instance.GetReceiveChallengeInfo(challenge_info.ID, uId);
                m_ChallengeGame = PopPanel_ChallengeInfo.receiveChallengeInfo.SportType;

                m_RemainDeleteTime = PopPanel_ChallengeInfo.receiveChallengeInfo.RemainDeleteTime;
            }
        }
    }

    private void InitPlayerInfo(GameFriendInfo info)
    {
        m_Uid = info.UID;
        m_ProfileUrl = info.ProfileURL;
        m_country = info.Country;
        m_isReceiveChallenge = info.IsReceiveChallenge;
       
        m_Name = info.Name;
        m_iScore = (int)info.WeeklyBestScore;
        m_iCharId = info.LastPlayCharID;

        m_iChallengeWin = info.ChallengeWin;
        m_iChallengeLose = info.ChallengeLose;

        // The flag load runs as a coroutine on this component, and Unity stops such coroutines
        // when the row's object is deactivated.
        StartCoroutine(AssetBundleManager.Instance.LoadFlag(country_Texture, m_country));        
    }


    private void SetBaseInfo(string name)
    {
        name_Label.text = name;        
    }

    private void ChangeBtnStatus(bool sendbtn_flag, bool getbtn_flag, bool waiting_flag, bool result_flag)
    {
        SendChallenge_btn.SetActive(sendbtn_flag);
        GetChallenge_btn.SetActive(getbtn_flag);
        Waiting_btn.SetActive(waiting_flag);
        Result_btn.SetActive(result_flag);
    }
    private void ChangeRank(GameFriendInfo info)
    {
        // The rank level's string form is appended to the name; e.g. a level that prints as 3
        // selects the sprite Qualifying_3.
        grade_Sprite.spriteName = "Qualifying_" + info.RankLevel.ToString();
    }

    /// <summary>
    /// Accept wins over any state. Any other state than ChallengeProgress or ChallengeEnd gives None,
    /// so a pooled slot does not keep the button of the friend it showed before.
    /// </summary>
    public void ChangeButtonStatus()
    {	
        if (m_ChallengeType == CommonDefine.ChallengeType.Accept)
            btnType = adminBtnType.Accept;        
        else if (m_ChallengeState == CommonDefine.ChallengeState.ChallengeProgress)
            btnType = adminBtnType.Progress;
        else if (m_ChallengeState == CommonDefine.ChallengeState.ChallengeEnd)
            btnType = adminBtnType.Result;
        else
            btnType = adminBtnType.None;
    }

    /// <summary>
    /// Applies btnType to the views. Accept and Progress restart the named timer from
    /// m_RemainDeleteTime, Result schedules it with 0, and None schedules nothing. Only the Accept
    /// branch changes the background sprite and shows the sport view instead of the rank view.
    /// </summary>
    public void ChangeButton()
    {
        if (btnType == adminBtnType.None)
        {
            challengeView.SetActive(true);

            ChangeBtnStatus(true, false, false, false);
        }
        else if (btnType == adminBtnType.Accept)
        {
            Utilities.ScheduleTimer(m_Name + "_Time", m_RemainDeleteTime);

            background_Sprite.spriteName = "Friends_list_item_R";
            sport_Sprite.spriteName = GetSportIcon();
            rankView.SetActive(false);
            SportEventView.SetActive(true);
            ChangeBtnStatus(false, true, false, false);
        }
        else if (btnType == adminBtnType.Progress)
        {
            Utilities.ScheduleTimer(m_Name + "_Time", m_RemainDeleteTime);

            challengeView.SetActive(false);
            ChangeBtnStatus(false, false, true, false);
        }
        else if (btnType == adminBtnType.Result)
        {
            challengeView.SetActive(false);
            Utilities.ScheduleTimer(m_Name + "_Time", 0);
            ChangeBtnStatus(false, false, false, true);
        }
    }

    /// <summary>
    /// Any game not listed, such as None, gives null, and the Accept branch of ChangeButton assigns
    /// that value to the sport sprite as it is.
    /// </summary>
    public string GetSportIcon()
    {
        switch (m_ChallengeGame)
        {
            case CommonDefine.Game.AFootball:
                return "Icon_s_AFootball";

            case CommonDefine.Game.Baseball:
                return "Icon_s_Baseball";

            case CommonDefine.Game.BasketBall:
                return "Icon_s_BasketBall";
            case CommonDefine.Game.Bowling:
                return "Icon_s_Bowling";
            case CommonDefine.Game.ClayShooting:
                return "Icon_s_ClayShooting";
            case CommonDefine.Game.Archery:
                return "Icon_s_Archery";
            case CommonDefine.Game.Dart:
                return "Icon_s_Dart";
            case CommonDefine.Game.Golf:
                return "Icon_s_Golf";
        }

        return null;
    }

    private void UpdateProfile()
    {
        if (!string.IsNullOrEmpty(m_ProfileUrl))
        {
            //download profile file from the url.
            WWWManager.Instance.LoadWWWAsync(m_ProfileUrl, ProfileLoadComplete);
            m_isLoadProfile = true;
        }
    }

    private void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
    {
        // On a failed download, or one for a player the pooled row no longer shows, the profile
        // texture is not shown or replaced.
        if (!WWWManager.IsSuccessWWWObject(wwwObject) || wwwObject.url != m_ProfileUrl)
        {
            return;
        }


        // The profile texture object is made active only after a successful download for the URL
        // the row still holds.
        profile_Texture.gameObject.SetActive(true);
        profile_Texture.mainTexture = wwwObject.Texture;
    }

    /// <summary>
    /// The rate is a percentage cut to an int; e.g. 2 wins and 1 loss give 3 games and 66.67, shown
    /// as 66. With no games the rate is 0, so there is no division by zero.
    /// </summary>
    private void SetWinningRate(int win, int lose)
    {
        int totalGame = win + lose;
        float winRate = totalGame > 0 ? (((float)win / totalGame) * 100.0f) : 0;

        challenge_Label.text = Localization.GetString("Friend","friend_wincount", totalGame);
        winRate_Label.text = Localization.GetString("Friend", "friend_winpercent", (int)winRate);
    }

    /// <summary>
    /// A new challenge is registered with ID 0 and game None, so the game is left for a later step
    /// to set.
    /// </summary>
    public void OnSendChellange(GameObject go)
    {
        GameData.Instance.ChangeGameMode(GameData.GameMode.Friend);
        ChallengeManager.Instance.SetChallengeInfo(m_Uid, CommonDefine.ChallengeType.NewChallenge, 0, CommonDefine.Game.None);
        GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Friend);
        MainLobby.Instance.ShowCompetitionSelect();
    }

    /// <summary>
    /// Accepts using the challengeId stored by SetInfo and the game from the receive record, and
    /// also sets GameData's CurrentGame to that game before the ready screen is shown.
    /// </summary>
    public void OnGetChallenge(GameObject go)
    {
        GameData.Instance.ChangeGameMode(GameData.GameMode.Friend);
        ChallengeManager.Instance.SetChallengeInfo(m_Uid, CommonDefine.ChallengeType.Accept, challengeId, m_ChallengeGame);
        GameData.Instance.ChangeGameSportLeague(CommonDefine.GameSportLeague.Friend);

        GameData.Instance.CurrentGame = m_ChallengeGame;
        MainLobby.Instance.ShowCompetitionReady();
    }

    public void OnShowResult(GameObject go)
    {
        // The result popup opens only from the callback, after the server answers.
        CSApi.Instance.CheckSendChallenge(challengeId, CheckSendChallengeCallback);        
    }

    /// <summary>
    /// On failure nothing changes and no popup opens. On success the reply is copied into the
    /// shared PopPanel_ChallengeInfo.Result, which is created on first use and reused afterwards.
    /// The row then returns to the send state, the matching receive record is removed, and the
    /// popup opens in result mode. The reply must contain every key read, because the dictionary
    /// indexer throws on a missing key.
    /// </summary>
    public void CheckSendChallengeCallback(bool isSuccess, int errorCode, string responseData)
    {
        if(!isSuccess)
            return;

        Dictionary<string, object> packet = (Dictionary<string, object>)Json.Deserialize(responseData);

        int iStatus = System.Convert.ToInt32(packet["b64"]);

        if(PopPanel_ChallengeInfo.Result == null)
            PopPanel_ChallengeInfo.Result = new CompetitionResult_Data();

        PopPanel_ChallengeInfo.Result.challengeId = System.Convert.ToInt32(packet["b65"]);
        PopPanel_ChallengeInfo.Result.targetUID = System.Convert.ToString(packet["b53"]);
        PopPanel_ChallengeInfo.Result.challengeState = (CommonDefine.ChallengeState)System.Convert.ToInt32(packet["b54"]);
        PopPanel_ChallengeInfo.Result.game = (CommonDefine.Game)System.Convert.ToInt32(packet["a39"]);
        PopPanel_ChallengeInfo.Result.myScore = System.Convert.ToInt32(packet["b55"]);
        PopPanel_ChallengeInfo.Result.targetScore = System.Convert.ToInt32(packet["b56"]);
        
        btnType = CompetitionOneSlot.adminBtnType.None;
        m_ChallengeState = CommonDefine.ChallengeState.None;
        m_ChallengeType = CommonDefine.ChallengeType.None;
        m_isChallengeInfo = false;

        challengeView.SetActive(true);
        ChangeBtnStatus(true, false, false, false);

        // The removal uses the target UID taken from the reply, not this row's m_Uid.
        ChallengeManager.Instance.RemoveReceiveChallengeInfo(challengeId, PopPanel_ChallengeInfo.Result.targetUID);

        PopPanel_ChallengeInfo.Type = PopPanel_ChallengeInfo.InfoType.result;
        MainLobby.Instance.ShowChallengeInfo();
    }
}
