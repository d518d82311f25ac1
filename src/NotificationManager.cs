/*
 * Schedules local notifications while the app is out of focus, through a lazily created singleton
 * that survives scene loads. On focus loss it queues a message for each opening chest and one for
 * two days ahead, then registers the queue only when push is enabled. On focus gain it cancels all
 * scheduled notifications and empties the queue. Init also cancels any notifications left over
 * from an earlier run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GalleTec;

public class NotificationManager : MonoBehaviour 
{
    /// <summary>
    /// A message and its delay in seconds, counted from registration.
    /// </summary>
    public class NotificationInfo
    {
        public string message;
        public int delaySecond;
        
        public NotificationInfo(string _message, int _delaySecond)
        {
            message = _message;
            delaySecond = _delaySecond;
        }
    }
    const string GAME_OBJECT_NAME = "_NotificationManager";
    
    private static NotificationManager _instance = null;
    
    private List<NotificationInfo>  m_listNotification = new List<NotificationInfo>();
    
    // Use this for initialization
    public static void Init()
    {
        _instance = NotificationManager.Instance();
        GalleTec.API.ClearLocalNotification();
    }
    
    public static NotificationManager Instance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject(GAME_OBJECT_NAME);
            _instance = go.AddComponent<NotificationManager>();

            DontDestroyOnLoad(go);
        }
            
        return _instance;
    }

    void RegisterNotification(string msg, int delaySecond)
    {
        NotificationInfo info = new NotificationInfo(msg, delaySecond);
        if(!m_listNotification.Contains(info))
        {
            m_listNotification.Add(info);
        }
    }

    void OnApplicationFocus(bool isFocus)
    {
        if(!isFocus)
        {            
            string title = GalleTec.Localization.GetString("Common", "gamename");
            
            //스테미나 completetime - last_register_time
            int left_time = System.Convert.ToInt32(AccountManager.Instance.StaminaRemainTime);
            int left_cnt = AccountManager.Instance.MaxStaminaCount - AccountManager.Instance.CurrentStaminaCount;
            int left_time_sec = left_time + (left_cnt - 1) * 600;
            if(left_time_sec > 0 && left_cnt > 0)
            {
            }
            //출석체크
            int today_attendance = AccountManager.Instance.DailyAttendanceCnt;
            if(today_attendance < 3)
            {
            }
            //크리스탈 상자
            CSApi.Chest[] chests = CSApi.Instance.GetChestInfo().chests;
            // Each chest that is still opening gets a notice due at its remaining time.
            foreach(CSApi.Chest chest in chests)
            {
                if(chest.isOpening)
                {
                    RegisterNotification(Localization.GetString("Notification", "notification_box_cdover"), chest.remainTime);
                }
            }

            // 60 * 60 * 24 * 2 is 172800 seconds, which is two days.
            RegisterNotification(Localization.GetString("Notification", "notification_login48"), 60 * 60 * 24 * 2);

            // With push disabled, the queue stays unregistered until the next focus gain clears
            // it.
            if(OptionManager.Instance.IsPush)
            {
                foreach(NotificationInfo info in m_listNotification)
                {
                    GalleTec.API.RegisterLocalNotification(title, info.message, info.delaySecond);
                }
            }
        }
        else
        {
            // Clearing here keeps queued entries from piling up over repeated focus changes.
            GalleTec.API.ClearLocalNotification();
            m_listNotification.Clear();
        }

    }
}
