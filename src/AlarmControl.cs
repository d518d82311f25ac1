/*
 * Static wrappers that pass a notification title, content and iSecond value to GalleTec.API to
 * register a notification, and ask it to clear notifications.
 */
using UnityEngine;

public class AlarmControl : MonoBehaviour
{
    public static void LocalNotification( int iSecond, string strTitle, string strContent, int iAlarmId )
    {
        GalleTec.API.RegisterLocalNotification( strTitle, strContent, iSecond );
    }

    public static void CancelLocalNotification()
    {
        GalleTec.API.ClearLocalNotification();
    }
}
