/*
 * Stops the screen from sleeping once started, and passes notification requests to a static
 * setNotification on an Android Java receiver, disposing the handle afterwards.
 */
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public static void SetNotification(int ID, string title, string description, int delayInMinutes)
    {
        using AndroidJavaObject alarmReceiver =
            new AndroidJavaObject("com.myawesomenotifications.AlarmReceiver");
        alarmReceiver.CallStatic("setNotification",
                            ID, title, description, delayInMinutes);
    }
}
