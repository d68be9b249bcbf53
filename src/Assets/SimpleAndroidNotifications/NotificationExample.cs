/*
 * Schedules return-reminder notifications when the scene starts. It cancels any earlier ones
 * first, so each launch restarts the reminder schedule, and a saved preference can turn the
 * reminders off.
 */
namespace Assets.SimpleAndroidNotifications
{
    using UnityEngine;

    public class NotificationExample : MonoBehaviour
    {
        private void Start()
        {
            NotificationManager.CancelAll();
            // The preference defaults to 1, so reminders stay on until something stores a
            // different value.
            if (PlayerPrefs.GetInt("PushNotificationOn", 1) == 1)
            {
                RegisterPush();
            }
            
        }

        public void CancelAll()
        {
            NotificationManager.CancelAll();
        }

        public void RegisterPush()
        {
            // Delays are counted in seconds at 86400 per day, which places the reminders 1, 3, 6
            // and 28 days after this call.
            NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(1 * 86400), "Word Cookies", "We miss you! Tap here to continue with Word Cookies", new Color(0, 0.6f, 1), NotificationIcon.Message);
            NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(3 * 86400), "Word Cookies", "We miss you! Tap here to continue with Word Cookies", new Color(0, 0.6f, 1), NotificationIcon.Message);
            NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(6 * 86400), "Word Cookies", "We miss you! Tap here to continue with Word Cookies", new Color(0, 0.6f, 1), NotificationIcon.Message);
            NotificationManager.SendWithAppIcon(System.TimeSpan.FromSeconds(28 * 86400), "Word Cookies", "We miss you! Tap here to continue with Word Cookies", new Color(0, 0.6f, 1), NotificationIcon.Message);
        }
    }
}
