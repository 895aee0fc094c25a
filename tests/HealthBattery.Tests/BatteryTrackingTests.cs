/*
 * Drives the Android app end to end, as PhoneTestBase installs it. Each test taps views by id and
 * feeds accelerometer readings in real time, then checks the screens, stored settings, posted
 * notifications and armed alarms. Each test has its own settings file. Most tests call LaterStart
 * first, so the mode screen is passed by and the battery moves fast enough to watch in a few
 * seconds. Launch can be called again within a test to act as a fresh process over the same stored
 * settings.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Cirrious.CrossCore;
using HealthBattery.Core;
using HealthBattery.Core.Enums;
using HealthBattery.Core.Resources;
using HealthBattery.Core.Services.Interfaces;
using HealthBattery.Droid;
using HealthBattery.Droid.Services;
using HealthBattery.Droid.Views;
using Xunit;

namespace HealthBattery.Tests
{
    public class BatteryTrackingTests : PhoneTestBase
    {
        [Fact]
        public void FirstLaunchStoresTheDefaultsShowsTheModesThenTheBatteryAndALaterLaunchTheBatteryDirectly()
        {
            // Only the level is seeded here, so launch takes the first-start path. The test
            // expects the mode selection screen and stored defaults of auto start, notifications
            // on, and days Monday to Friday on with the weekend off.
            AppSettings.SetBatterylevel(40);
            Assert.IsType<StartScreenView>(Launch());
            Assert.Equal(AppRes.Strings.ActiveModeDescription, Text("txtActiveDescription"));
            Assert.Equal(AppRes.Strings.WarningMessageSelection, Text("txtWarning"));
            Assert.True(AppSettings.IsAutoStart() && AppSettings.IsNotificationsAllowed());
            Assert.Equal(new[] { true, true, true, true, true, false, false }, AppSettings.GetDoWs());

            // Picking a mode stores its id and preset drain time, then opens the battery view at
            // full. The level is expected to read "100 %", replacing the 40 seeded above.
            Tap("btnEasy");
            Assert.IsType<BatteryView>(Top);
            Assert.Equal(DifficultyType.Easy, AppSettings.GetModeId());
            Assert.Equal(Mode.EASY.DrainTime, AppSettings.GetDrainTime());
            Assert.Equal("100 %", Text("txtBatteryLevel"));

            // A second Launch clears the singletons like a new process. It still goes straight to
            // the battery because the choice made above is in the settings file.
            Assert.IsType<BatteryView>(Launch());
        }

        [Fact]
        public void PlayTracksToEmptyThenNotifiesOffersTheActionsAndSkipFillsUp()
        {
            // Level 30 with LaterStart's default drain time of 2000 ms and charge time of 60000
            // ms.
            LaterStart(30);
            Launch();
            Tap("btnPlayStop");
            Assert.True(Mvx.Resolve<IMovementDetectionService>().IsServiceRunning());
            Assert.Equal("red_stop_white_icon", ImageOf("btnPlayStop"));
            Assert.Equal("Draining", Text("txtBatteryStatus"));

            // 1.2 s of shaking is 24 readings alternating between 16 and 4. It is expected to
            // switch to charging and lift the level above the seeded 30, slowly, given the 60000
            // ms charge time.
            Hold(true, 1200);
            Assert.Equal("Charging", Text("txtBatteryStatus"));
            Assert.True(AppSettings.GetBatteryLevel() > 30);

            // Four seconds lying still is twice the 2000 ms drain time, so the level reaches zero
            // however much charging came before.
            Hold(false, 4000);
            Assert.Equal("Empty", Text("txtBatteryStatus"));
            Assert.Equal("0 %", Text("txtBatteryLevel"));
            Assert.Equal(192, Find<Android.Widget.ImageView>("imgBatteryFull").LayoutParameters.Height);
            Assert.True(Shows("btnSnooze") && Shows("btnSkip") && Shows("btnCharge"));
            // LaterStart allows notification sound, so the empty notification is expected with the
            // sound default. A single reminder alarm aimed at EmptyBatteryReminderReceiver is
            // expected too.
            var posted = Notifications.Posted[NotificationService.EMPTY_NOTIFICATION_ID];
            Assert.Equal(AppRes.Strings.EmptyBatteryNotification, posted.Text);
            Assert.Equal(NotificationDefaults.Sound, posted.Defaults);
            Assert.Equal(typeof(EmptyBatteryReminderReceiver), Alarms.Alarms.Single().Value.Intent.ComponentType);

            // Skip fills the battery to 100, hides the action buttons, and removes both the
            // reminder alarm and the posted notification.
            Tap("btnSkip");
            Assert.Equal(100, AppSettings.GetBatteryLevel());
            Assert.False(Shows("layoutActions") || Shows("btnSkip"));
            Assert.Empty(Alarms.Alarms);
            Assert.Empty(Notifications.Posted);

            // Stopping ends the service and swaps the icon. The 700 ms still afterwards must leave
            // the level at 100, which shows that nothing drains while stopped.
            Tap("btnPlayStop");
            Assert.False(ServiceRunning);
            Assert.Equal("stop_button_red_icon", ImageOf("btnPlayStop"));
            Hold(false, 700);
            Assert.Equal(100, AppSettings.GetBatteryLevel());
        }

        [Fact]
        public void SnoozeHidesTheActionsTheReminderBringsThemBackAndAfterTheAllowedNumberOnlySkipAndFull()
        {
            // A level of 0.01 counts as empty at launch, so the action buttons show without any
            // tracking first.
            LaterStart(0.01);
            AppSettings.SetSnoozeVisible(true);
            Launch();
            // First snooze: the count becomes 1, the actions hide, tracking stops and one reminder
            // is armed. The reminder lies about LaterStart's 600000 ms ahead, and the lower bound
            // allows for the time between the tap and the check.
            Tap("btnSnooze");
            Assert.Equal(1, AppSettings.GetSnoozeCount());
            Assert.False(Shows("layoutActions") || ServiceRunning);
            var reminder = Alarms.Alarms.Single();
            Assert.InRange(reminder.Key - Java.Lang.JavaSystem.CurrentTimeMillis(), 590000, 600000);

            // Firing the reminder posts the empty notification again and brings back all three
            // actions.
            Alarms.Fire(0);
            Assert.True(Notifications.Posted.ContainsKey(NotificationService.EMPTY_NOTIFICATION_ID));
            Assert.True(Shows("btnSnooze") && Shows("btnSkip") && Shows("btnCharge"));

            // The second snooze reaches LaterStart's snooze number of 2, so snooze is stored as
            // hidden. The next reminder shows only skip and charge, and the snooze button is also
            // disabled.
            Tap("btnSnooze");
            Assert.False(AppSettings.IsSnoozeVisible());
            Alarms.Fire(0);
            Assert.True(Shows("btnSkip") && Shows("btnCharge"));
            Assert.False(Shows("btnSnooze") || Find<Android.Widget.Button>("btnSnooze").Enabled);

            // After skip and play, 700 ms still drains about 35 of the 100 points at a 2000 ms
            // drain time, so the level stays above 50. The snooze count returns to 0 and snooze is
            // visible again.
            Tap("btnSkip");
            Tap("btnPlayStop");
            Hold(false, 700);
            Assert.True(AppSettings.GetBatteryLevel() > 50);
            Assert.Equal(0, AppSettings.GetSnoozeCount());
            Assert.True(AppSettings.IsSnoozeVisible());
        }

        [Fact]
        public void NotificationsFollowTheirSwitches()
        {
            LaterStart(30);
            // With the master switch off, emptying posts nothing and arms no reminder.
            AppSettings.SetNotificationsAllowed(false);
            Launch();
            Tap("btnPlayStop");
            Hold(false, 4000);
            Assert.Equal("Empty", Text("txtBatteryStatus"));
            Assert.Empty(Notifications.Posted);
            Assert.Empty(Alarms.Alarms);
            Tap("btnPlayStop");

            // With the master switch on but the empty switch off, emptying still posts nothing.
            // The battery stays running here, so the charge below continues this session.
            AppSettings.SetNotificationsAllowed(true);
            AppSettings.SetBatteryEmptyNotificationAllowed(false);
            AppSettings.SetBatterylevel(30);
            Tap("btnPlayStop");
            Hold(false, 4000);
            Assert.Equal("Empty", Text("txtBatteryStatus"));
            Assert.Empty(Notifications.Posted);

            // A 1000 ms charge time from 85 reaches 100 within 1.5 s of shaking. LaterStart never
            // allows the full notification, so nothing is posted.
            AppSettings.SetChargeTime(1000);
            AppSettings.SetBatterylevel(85);
            Hold(true, 1500);
            Assert.Equal(100, AppSettings.GetBatteryLevel());
            Assert.Empty(Notifications.Posted);
            Tap("btnPlayStop");

            // Once the full and vibrate switches are on, the same climb posts the full
            // notification with both sound and vibrate defaults.
            AppSettings.SetBatteryFullNotificationAllowed(true);
            AppSettings.SetNotificationVibrateAllowed(true);
            AppSettings.SetBatterylevel(85);
            Tap("btnPlayStop");
            Hold(true, 1500);
            var full = Notifications.Posted[NotificationService.FULL_NOTIFICATION_ID];
            Assert.Equal(AppRes.Strings.FullBatteryNotification, full.Text);
            Assert.Equal(NotificationDefaults.Sound | NotificationDefaults.Vibrate, full.Defaults);
        }

        [Fact]
        public void FullChargesInstantlyAndReInitAppliesTheStoredDetectionLimit()
        {
            // Charge fills to 100 at once, hides its button, and leaves tracking stopped.
            LaterStart(0.01);
            Launch();
            Tap("btnCharge");
            Assert.Equal(100, AppSettings.GetBatteryLevel());
            Assert.False(Shows("btnCharge") || ServiceRunning);

            // A detection limit of 100 is stored and ReInit makes the running service read it
            // again. Shaking between 4 and 16 then stays under the limit and counts as still, so
            // the battery drains. With a drain time of 60000 ms, 1.2 s drains only about 2 points,
            // so the level lands just under 50.
            AppSettings.SetBatterylevel(50);
            AppSettings.SetDrainTime(60000);
            AppSettings.SetAccelReduceSpeed(0.9f);
            AppSettings.SetAccelDetectionLimit(100);
            Tap("btnPlayStop");
            Mvx.Resolve<IMovementDetectionService>().ReInit();
            Hold(true, 1200);
            Assert.Equal("Draining", Text("txtBatteryStatus"));
            Assert.True(AppSettings.GetBatteryLevel() < 50);
        }

        [Fact]
        public void TheDetectorReportsMotionAboveItsLimitAndDecaysWhenStill()
        {
            // Launch only sets up the app and its sensor manager. The detector below is built and
            // wired by hand.
            Launch();
            // 700 ms still feeds 14 readings at gravity alone. The test expects motion reported
            // for the first twelve and not from the thirteenth, which is the decay named in the
            // test.
            var detector = new MovementDetector();
            var seen = new List<bool>();
            detector.OnMotion += (sender, moving) => seen.Add(moving);
            detector.Start();
            Hold(false, 700);
            Assert.True(seen[0]);
            Assert.True(seen[11]);
            Assert.False(seen[12]);

            // After ReInit with reduce speed 0.9 and limit 20, shaking must never report motion.
            detector.ReInit(0.9, 20);
            seen.Clear();
            Hold(true, 300);
            Assert.DoesNotContain(true, seen);

            // 300 ms of shaking gives 6 readings. Exactly 6 events in total shows that the 200 ms
            // after Stop adds none.
            detector.Stop();
            Hold(true, 200);
            Assert.Equal(6, seen.Count);
        }
    }
}
