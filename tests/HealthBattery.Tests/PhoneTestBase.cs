/*
 * Installs the Android app in a fresh, in-process Android environment and drives it as a user
 * would. Views are found by resource id name in the top activity and then read, tapped or checked
 * for visibility. Accelerometer readings are fed in real time through the sensor manager. The
 * alarm and notification managers, and the set of running services, are exposed for assertions.
 * Dispose stops every started service and deletes this test's settings file.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore.Core;
using HealthBattery.Core;
using HealthBattery.Droid;

namespace HealthBattery.Tests
{
    /// <summary>
    /// The Android app installed on the Android stand-in with a settings file of its own, used as the
    /// device uses it: views tapped by id, accelerometer readings fed in real time.
    /// </summary>
    public abstract class PhoneTestBase : IDisposable
    {
        /// <summary>
        /// The GUID keeps each test's settings apart, and Dispose deletes the file.
        /// </summary>
        protected readonly string SettingsFile = Path.Combine(Path.GetTempPath(), "hb-phone-" + Guid.NewGuid() + ".json");

        protected PhoneTestBase()
        {
            // The path is set once per test, so every Launch within that test shares one settings
            // file.
            Acr.Settings.Settings.FilePath = SettingsFile;
        }

        /// <summary>A fresh process: nothing running, then the launcher starts the app.</summary>
        protected Activity Launch()
        {
            // Clearing the singletons and installing again makes each call a new process start.
            // The settings file persists, so anything stored by an earlier launch still applies.
            MvxSingleton.ClearAllSingletons();
            Application.Install(typeof(Setup).Assembly, Path.Combine(AppContext.BaseDirectory, "Resources"), "com.healthbattery.droid");
            return Application.StartMainLauncher();
        }

        /// <summary>Settings of a later start, with times short enough to watch the battery move.</summary>
        protected void LaterStart(double level = 50, long drainTime = 2000)
        {
            // The level defaults to 50 and the drain time to 2000 ms, so a still battery empties
            // within seconds. The 60000 ms charge time keeps charging slow by comparison. Snooze
            // allows 2 snoozes of 600000 ms each, and the days are Monday to Friday.
            AppSettings.SetFirstStart(true);
            AppSettings.SetSchedulingAllowed(true);
            AppSettings.SetDoWs(new ObservableCollection<bool> { true, true, true, true, true, false, false });
            AppSettings.SetBatterylevel(level);
            AppSettings.SetChargeTime(60000);
            AppSettings.SetDrainTime(drainTime);
            AppSettings.SetThreshold(10);
            AppSettings.SetNotificationsAllowed(true);
            AppSettings.SetBatteryEmptyNotificationAllowed(true);
            AppSettings.SetNotificationSoundAllowed(true);
            AppSettings.SetSnoozeAllowed(true);
            AppSettings.SetSkipAllowed(true);
            AppSettings.SetInstantChargeAllowed(true);
            AppSettings.SetSnoozeNumber(2);
            AppSettings.SetSnoozeTime(600000);
        }

        protected static Activity Top
        {
            get { return Application.TopActivity; }
        }

        /// <summary>
        /// The id name is resolved through the app's resources and looked up in the current top
        /// activity, so it reflects whichever screen is showing at the time of the call.
        /// </summary>
        protected static T Find<T>(string id) where T : View
        {
            return Top.FindViewById<T>(Application.Context.Resources.GetIdentifier(id, "id", null));
        }

        protected static string Text(string id)
        {
            return Find<TextView>(id).Text;
        }

        /// <summary>
        /// Only Visible counts, so both Invisible and Gone read as hidden.
        /// </summary>
        protected static bool Shows(string id)
        {
            return Find<View>(id).Visibility == ViewStates.Visible;
        }

        protected static void Tap(string id)
        {
            Find<View>(id).PerformClick();
        }

        /// <summary>
        /// The row index is passed as both the position and the item id.
        /// </summary>
        protected static void TapRow(string listId, int row)
        {
            var list = Find<ListView>(listId);
            list.PerformItemClick(list.GetChildAt(row), row, row);
        }

        /// <summary>
        /// Returns the resource entry name of the drawable shown, such as "red_stop_white_icon", so
        /// icons can be compared by name.
        /// </summary>
        protected static string ImageOf(string id)
        {
            return Application.Context.Resources.GetResourceEntryName(Find<ImageView>(id).Drawable.ResourceId);
        }

        /// <summary>Lying still (gravity alone) or shaken, at 20 readings a second.</summary>
        protected static void Hold(bool moving, int milliseconds)
        {
            var sensors = (SensorManager)Application.Context.GetSystemService(Context.SensorService);
            // The loop feeds one reading per 50 ms and drops any remainder, so 1230 ms gives 24
            // readings. Lying still is gravity alone at 9.81. Shaking alternates 16 and 4 on the
            // same axis.
            for (var i = 0; i < milliseconds / 50; i++)
            {
                sensors.Feed(0, 0, moving ? (i % 2 == 0 ? 16f : 4f) : 9.81f);
                Thread.Sleep(50);
            }
        }

        protected static AlarmManager Alarms
        {
            get { return (AlarmManager)Application.Context.GetSystemService(Context.AlarmService); }
        }

        protected static NotificationManager Notifications
        {
            get { return (NotificationManager)Application.Context.GetSystemService(Context.NotificationService); }
        }

        protected static bool ServiceRunning
        {
            // Tracking counts as running when the Droid movement detection service type is among
            // the started services.
            get { return Application.Services.Keys.Any(t => t == typeof(MovementDetectionServiceDroid)); }
        }

        public void Dispose()
        {
            // The keys are copied first, so stopping services does not change the collection being
            // looped over.
            foreach (var service in Application.Services.Keys.ToList())
                Application.Context.StopService(new Intent(Application.Context, service));
            File.Delete(SettingsFile);
        }
    }
}
