/*
 * Posts Android notifications for the empty and full battery states through the app-wide
 * Application.Context. It also manages one RTC wakeup alarm that, once the snooze time has passed,
 * broadcasts to EmptyBatteryReminderReceiver. The receiver reposts the empty notification. If the
 * movement detection service is waiting for a snooze, the receiver clears that flag and re-enables
 * its actions. Cancelling removes both the pending alarm and the posted empty notification.
 */
using Android.App;
using Android.Content;
using Cirrious.CrossCore;
using HealthBattery.Core;
using HealthBattery.Core.Resources;
using HealthBattery.Core.Services.Interfaces;
using Java.Lang;

namespace HealthBattery.Droid.Services
{
    /// <summary>
    /// Posts the empty and full battery notifications, with sound and vibration as the settings
    /// allow; the empty one is posted again by an alarm once the snooze time is over.
    /// </summary>
    public class NotificationService : INotificationService
    {
        /// <summary>
        /// Fixed ids, so posting again with the same id replaces the notification on screen instead
        /// of adding a second one.
        /// </summary>
        public const int EMPTY_NOTIFICATION_ID = 1;
        public const int FULL_NOTIFICATION_ID = 2;

        private Context _context;

        public NotificationService()
        {
            _context = Application.Context;
        }

        public void SendOnBatteryEmptyNotification()
        {
            Post(EMPTY_NOTIFICATION_ID, AppRes.Strings.EmptyBatteryNotification);
        }

        public void SendOnBatteryFullNotification()
        {
            Post(FULL_NOTIFICATION_ID, AppRes.Strings.FullBatteryNotification);
        }

        public void ScheduleEmptyBatteryNotification()
        {
            // The trigger is absolute wall-clock time, so AppSettings.GetSnoozeTime() is added as
            // milliseconds: a snooze of 300000 fires five minutes from now. Setting an alarm with
            // an equal PendingIntent replaces the earlier one, so only one reminder is ever
            // pending.
            GetAlarmManager().Set(AlarmType.RtcWakeup, JavaSystem.CurrentTimeMillis() + AppSettings.GetSnoozeTime(), BuildReminderPendingIntent());
        }

        public void CancelEmptyBatteryNotification()
        {
            // The alarm is matched by an equal PendingIntent, which is why the same receiver and
            // request code 0 are rebuilt here.
            GetAlarmManager().Cancel(BuildReminderPendingIntent());
            GetNotificationManager().Cancel(EMPTY_NOTIFICATION_ID);
        }

        private void Post(int id, string text)
        {
            // Starts with no defaults, so sound and vibration play only when their setting allows
            // them.
            NotificationDefaults defaults = 0;
            if (AppSettings.IsNotificationSoundAllowed())
            {
                defaults |= NotificationDefaults.Sound;
            }
            if (AppSettings.IsNotificationVibrateAllowed())
            {
                defaults |= NotificationDefaults.Vibrate;
            }

            var notification = new Notification.Builder(_context)
                .SetContentTitle(AppRes.Strings.Zenergy)
                .SetContentText(text)
                .SetSmallIcon(Resource.Drawable.icon)
                .SetDefaults(defaults)
                .SetAutoCancel(true)
                .Build();
            GetNotificationManager().Notify(id, notification);
        }

        private PendingIntent BuildReminderPendingIntent()
        {
            // The same request code and receiver are used each time, so scheduling and cancelling
            // refer to one PendingIntent; UpdateCurrent reuses it.
            return PendingIntent.GetBroadcast(_context, 0, new Intent(_context, typeof(EmptyBatteryReminderReceiver)), PendingIntentFlags.UpdateCurrent);
        }

        private AlarmManager GetAlarmManager()
        {
            return (AlarmManager)_context.GetSystemService(Context.AlarmService);
        }

        private NotificationManager GetNotificationManager()
        {
            return (NotificationManager)_context.GetSystemService(Context.NotificationService);
        }
    }

    /// <summary>
    /// Woken by the reminder alarm: posts the empty battery notification again and, once a
    /// snooze is over, brings the empty battery's actions back.
    /// </summary>
    [BroadcastReceiver]
    public class EmptyBatteryReminderReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // The notification is reposted on every alarm, whether or not a snooze is pending.
            new NotificationService().SendOnBatteryEmptyNotification();
            var movementDetectionService = Mvx.Resolve<IMovementDetectionService>();
            if (movementDetectionService.IsWaitingForSnoozeNotification())
            {
                // The flag is cleared before the actions are re-enabled, so a later alarm does not
                // re-enable them again.
                movementDetectionService.SetWaitingForSnoozeNotification(false);
                movementDetectionService.SetActionsStatus(true, true, true);
            }
        }
    }
}
