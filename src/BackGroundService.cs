/*
 * Reacts to the app going to and returning from the background once the game is past the title
 * scene. On pause it records the time. For a logged-in player with push enabled, it also schedules
 * local notifications for tournament end, full stamina and a full gold store, sorted by delay. On
 * resume it cancels local notifications. If the player was away longer than max_background_time,
 * it then sends the game back to the title scene after clearing friend, pool and rank state. The
 * time stamp saved in Background is what Return compares against.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BackGroundService : MonoBehaviour
{
    /// <summary>
    /// One pending notification: delay in seconds from now, display text, and the id passed to
    /// AlarmControl.
    /// </summary>
    public class PushInfo
    {
        public float remainTime;
        public string message;
        public int id;

        public PushInfo(float _remainTime, string _message, int _id)
        {
            remainTime = _remainTime;
            message = _message;
            id = _id;
        }
    }

    #region 기본 설정값

    public const int pushid_tournament = 0;         // 대회 종료
    public const int pushid_stamina = 1;            // 스테미나 충전 완료
    public const int pushid_savegold = 2;           // 저장소 가득참

    public const float max_background_time = 1800f; // 30분 // 타이틀로 이동하는 백그라운드 시간

    public const float tournament_plus_time_min = 28800f; // 8시간, 대회 종료 푸시 시간 nPush = Remain + (RandomRange 8시간, 9시간)
    public const float tournament_plus_time_max = 32400f; // 9시간, 대회 종료 푸시 시간 nPush = Remain + (RandomRange 8시간, 9시간)

    #endregion

    #region private 변수

    /// <summary>
    /// Set on every pause and read on resume to measure the time spent away.
    /// </summary>
    private float m_fLastBackgroundTime;

    private List<PushInfo> m_vPushInfo = new List<PushInfo>();

    #endregion    
    /// <summary>
    /// Unity calls this with true when the app is paused and with false when it resumes.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        //////////////////////////////////////////////////
        /// 타이틀 이전과 타이틀일때는 백그라운드 확인하지 않는다
        /// init을 타이틀에서 하기 때문에 null레퍼런스 익셉션 발생 할수있음
        if (SceneManager.Instance.CurrentScene == SceneManager.Scene.None ||
            SceneManager.Instance.CurrentScene == SceneManager.Scene.Logo ||
            SceneManager.Instance.CurrentScene == SceneManager.Scene.Title)
            return;

        if (isPause)
        {
            Background();
        }
        else
        {
            Return();
        }
    }

    private void Background()
    {
        m_fLastBackgroundTime = TimeHelper.realtimeSinceStartup;

        if (AccountManager.Instance.IsLogin)
            MakePush();
    }

    private void Return()
    {
        // Runs on every resume before anything else, so notifications scheduled at the last pause
        // never stay pending while the game is open; the next pause schedules a fresh set.
        ClearPush();

        //////////////////////////////////////////////////
        /// 하드웨어 자원 의존 문제가 있는건으로 에셋번들이 가장 빨리 언로드되는 씬이 타이틀이다
        if (AccountManager.Instance.IsLogin && m_fLastBackgroundTime + max_background_time < TimeHelper.realtimeSinceStartup)
        {
            // E.g. paused at 100 s and resumed at 2000 s gives 100 + 1800 < 2000, so the return to
            // title starts; GoTitle is handed to ClesOut as a callback rather than called
            // directly.
            TutorialManagerCles.Instance().ClesOut(GoTitle);
        }
    }


    /// <summary>
    /// Repeats the scene guard because it runs later as a callback, not inside OnApplicationPause.
    /// </summary>
    private void GoTitle()
    {
        //////////////////////////////////////////////////
        /// 타이틀 이전과 타이틀일때는 백그라운드 확인하지 않는다
        /// init을 타이틀에서 하기 때문에 null레퍼런스 익셉션 발생 할수있음
        if (SceneManager.Instance.CurrentScene == SceneManager.Scene.None ||
            SceneManager.Instance.CurrentScene == SceneManager.Scene.Logo ||
            SceneManager.Instance.CurrentScene == SceneManager.Scene.Title)
            return;
        GalleTec.API.RefreshToken();
        FriendManager.Instance.ClearAll();
        PoolManager.Instance.ClearAll();
        RankManager.Instance.Reset();
        SceneManager.Instance.ChangeScene(SceneManager.Scene.Title);
    }

    private void MakePush()
    {
        if (!OptionManager.Instance.IsPush)
            return;

        // The list is rebuilt on every pause so entries from an earlier pause never carry over.
        m_vPushInfo.Clear();

        // 대회 종료 푸시
        PushInfo tournamentPush = MakeTournamentPush();
        if (tournamentPush != null)
            m_vPushInfo.Add(tournamentPush);

        // 스테미나 충전 완료 푸시
        PushInfo staminaPush = MakeStaminaPush();
        if (staminaPush != null)
            m_vPushInfo.Add(staminaPush);

        // 저장소 가득 참 푸시
        PushInfo saveGoldPush = MakeSaveGoldMaxPush();
        if (saveGoldPush != null)
            m_vPushInfo.Add(saveGoldPush);

        // 남은 시간순으로 정렬하여 등록
        m_vPushInfo.Sort(ComparePushTime);
        foreach (var push in m_vPushInfo)
            PlayPush(push.remainTime, push.message, push.id);
    }

    private PushInfo MakeTournamentPush()
    {
        float remainTime = AccountManager.Instance.TournamentRemainTime;
        // Adds a random 8 to 9 hours to the remaining tournament time, e.g. 3600 s left plus 30000
        // s puts the notification about 33600 s out.
        remainTime += UnityEngine.Random.Range(tournament_plus_time_min, tournament_plus_time_max);
        string message = GalleTec.Localization.GetString("Original", "Push_TournamentEnd");
        return new PushInfo(remainTime, message, pushid_tournament);
    }

    private PushInfo MakeStaminaPush()
    {
        int currentStamina = AccountManager.Instance.CurrentStaminaCount;
        int maxStamina = AccountManager.Instance.MaxStaminaCount;
        // No notification when stamina is already full.
        if (currentStamina >= maxStamina)
            return null;

        float timeStaminaPlus = CommonDefine.ContentsDefine.i32StaminaRecoverySec;
        float recoverRemainTime = AccountManager.Instance.StaminaRemainTime;
        // The point in progress completes after StaminaRemainTime and each further point takes a
        // full recovery period. E.g. 3 of 5 points, 300 s per point and 120 s left gives (5 - 4) *
        // 300 + 120 = 420 s.
        float remainTime = (maxStamina - (currentStamina + 1)) * timeStaminaPlus + recoverRemainTime;
        string message = GalleTec.Localization.GetString("Original", "Push_StaminaFull");

        return new PushInfo(remainTime, message, pushid_stamina);
    }

    private PushInfo MakeSaveGoldMaxPush()
    {
        // Gold stored so far is the per-minute amount times whole minutes saved; the int cast
        // drops partial minutes, so 150 s counts as 2 minutes.
        int processedGold = SocialPetInfoManager.Instance.GetSocialPetSaveGameMoney() * (int)(AccountManager.Instance.SavedGameMoneyTime / 60f);
        int maxValue = CommonDefine.ContentsDefine.i32GainSaveGameMoneyMax;

        if (processedGold >= maxValue)
            return null;

        // Integer division gives the remaining whole minutes, and the plus one covers the partial
        // minute. E.g. 10 per minute, 20 stored, max 100 gives (80 / 10 + 1) * 60 = 540 s.
        float remainTime = ((maxValue - processedGold) / SocialPetInfoManager.Instance.GetSocialPetSaveGameMoney() + 1) * 60f; //1분의 몇배수 인지 값이어서 60을 곱한다
        string message = GalleTec.Localization.GetString("Original", "Push_SaveGold", maxValue);

        return new PushInfo(remainTime, message, pushid_savegold);
    }



    private void ClearPush()
    {
        AlarmControl.CancelLocalNotification();
    }
    private void PlayPush(float remainTime, string message, int id)
    {
        string gamename = GalleTec.Localization.GetString("Common", "gamename");

        Debug.Log("PlayPush : " + gamename + ":" + message + "(" + DateTime.Now.AddSeconds(remainTime) + ")" + ",(" + id + ")");
        // The int cast truncates the delay to whole seconds.
        AlarmControl.LocalNotification((int)remainTime, gamename, message, id);
    }

    private int ComparePushTime(PushInfo a, PushInfo b)
    {
        return a.remainTime.CompareTo(b.remainTime);
    }
}
