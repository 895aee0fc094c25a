/*
 * Checks the Android scheduler that arms start and stop alarms for tracking on the chosen
 * weekdays. Helpers convert days and times into the stored forms and the Unix-millisecond alarm
 * keys. They tell start alarms from stop alarms by the stop action, and fire alarms while the
 * screen is off. Each test sets the days and times through Schedule, which calls InitScheduler.
 * The tests then compare the armed alarm times and whether tracking runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Android.App;
using Cirrious.CrossCore;
using HealthBattery.Core;
using HealthBattery.Droid;
using Xunit;

namespace HealthBattery.Tests
{
    public class SchedulerTests : PhoneTestBase
    {
        /// <summary>
        /// Converts a local time to Unix milliseconds, the form of the alarm keys.
        /// </summary>
        private static long At(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Stores a time of day as milliseconds since midnight; for example, 10:00 becomes
        /// 36000000.
        /// </summary>
        private static long MillisecondsOfDay(TimeSpan time)
        {
            return (long)time.TotalMilliseconds;
        }

        /// <summary>The first Monday to Friday, from today, on which that time is still ahead.</summary>
        private static long NextWeekday(TimeSpan time)
        {
            // Skips weekend days and any day on which the time has already passed. On a Saturday,
            // or on a Friday after that time, this gives the next Monday.
            var day = DateTime.Today;
            while (day.Add(time) < DateTime.Now || day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                day = day.AddDays(1);
            return At(day.Add(time));
        }

        /// <summary>The stored days, Monday first, with only the given days on.</summary>
        private static ObservableCollection<bool> Only(params DateTime[] days)
        {
            // Adding 6 mod 7 shifts .NET's Sunday-first numbering to Monday first: Monday (1)
            // becomes 0 and Sunday (0) becomes 6.
            var flags = new ObservableCollection<bool>(Enumerable.Repeat(false, 7));
            foreach (var day in days)
                flags[((int)day.DayOfWeek + 6) % 7] = true;
            return flags;
        }

        private static int AlarmIndex(bool stop)
        {
            // Finds the first alarm whose intent action matches, or fails to match, the stop
            // action. It returns -1 when there is none, and AlarmTime then fails on the index.
            return Alarms.Alarms.FindIndex(a => (a.Value.Intent.Action == MovementDetectionServiceDroid.ACTION_STOP_SERVICE) == stop);
        }

        private static long AlarmTime(bool stop)
        {
            return Alarms.Alarms[AlarmIndex(stop)].Key;
        }

        /// <summary>
        /// The values are stored first, so InitScheduler arms the alarms from them. The tests
        /// expect each call to replace the alarms armed before.
        /// </summary>
        private static void Schedule(ObservableCollection<bool> days, TimeSpan start, TimeSpan stop)
        {
            AppSettings.SetAutoStart(true);
            AppSettings.SetDoWs(days);
            AppSettings.SetAutoStartAt(MillisecondsOfDay(start));
            AppSettings.SetAutoStopAt(MillisecondsOfDay(stop));
            Mvx.Resolve<ISchedulerService>().InitScheduler();
        }

        /// <summary>
        /// The screen is turned off while the alarm fires, so the test shows the alarm acts while
        /// the device sleeps.
        /// </summary>
        private static void FireWhileAsleep(bool stop)
        {
            Application.ScreenOff();
            Alarms.Fire(AlarmIndex(stop));
            Application.ScreenOn();
        }

        [Fact]
        public void TheAppArmsTheSchedulerAtStartAFiredAlarmSetsTheNextOnesAndTheSwitchTurnsItOffAndOn()
        {
            // Picking Moderate on the first launch arms the scheduler. The assertions expect the
            // defaults of 10:00 to start and 18:30 to stop on the next weekday each is still
            // ahead.
            Launch();
            Tap("btnModerate");
            var start = NextWeekday(TimeSpan.FromHours(10));
            var stop = NextWeekday(TimeSpan.FromHours(18.5));
            Assert.Equal(start, AlarmTime(false));
            Assert.Equal(stop, AlarmTime(true));

            // Firing either alarm is expected to arm the next pair at the same times again.
            FireWhileAsleep(true);
            Assert.Equal(start, AlarmTime(false));
            Assert.Equal(stop, AlarmTime(true));
            FireWhileAsleep(false);
            Assert.Equal(start, AlarmTime(false));
            Assert.Equal(stop, AlarmTime(true));

            // Turning the scheduling switch off removes both alarms and shows "Disabled". Turning
            // it back on arms the pair again.
            Tap("btnActionBarSettings");
            Tap("switchScheduling");
            Assert.Equal("Disabled", Text("txtSchedulingStatus"));
            Assert.Empty(Alarms.Alarms);
            Tap("switchScheduling");
            Assert.Equal(2, Alarms.Alarms.Count);
        }

        [Fact]
        public void TheStartAlarmStartsTrackingAndTheStopAlarmStopsIt()
        {
            LaterStart();
            Launch();
            var tomorrow = DateTime.Today.AddDays(1);
            // Only tomorrow is enabled, so nothing runs now and both alarms fall on tomorrow.
            Schedule(Only(tomorrow), TimeSpan.FromHours(10), TimeSpan.FromHours(18.5));
            Assert.False(ServiceRunning);
            Assert.Equal(At(tomorrow.AddHours(10)), AlarmTime(false));
            Assert.Equal(At(tomorrow.AddHours(18.5)), AlarmTime(true));

            // The start alarm starts tracking, and shaking then charges the battery past the 50
            // seeded by LaterStart.
            FireWhileAsleep(false);
            Assert.True(ServiceRunning);
            Assert.Equal("red_stop_white_icon", ImageOf("btnPlayStop"));
            Hold(true, 1200);
            Assert.Equal("Charging", Text("txtBatteryStatus"));
            Assert.True(AppSettings.GetBatteryLevel() > 50);

            // The stop alarm stops tracking and clears the status text. 700 ms of shaking
            // afterwards must leave the level unchanged.
            FireWhileAsleep(true);
            Assert.False(ServiceRunning);
            Assert.Equal("stop_button_red_icon", ImageOf("btnPlayStop"));
            Assert.Equal("", Text("txtBatteryStatus"));
            var level = AppSettings.GetBatteryLevel();
            Hold(true, 700);
            Assert.Equal(level, AppSettings.GetBatteryLevel());
        }

        [Fact]
        public void AStartTimePastTodayGoesToTheNextChosenDayOneAheadStaysToday()
        {
            LaterStart();
            Launch();
            var tomorrow = DateTime.Today.AddDays(1);
            // Midnight today has already passed, so the start goes to midnight tomorrow, the next
            // enabled day.
            Schedule(Only(DateTime.Today, tomorrow), TimeSpan.Zero, TimeSpan.FromMinutes(1));
            Assert.Equal(At(tomorrow), AlarmTime(false));

            var ahead = DateTime.Now.AddMinutes(30);
            // The seconds are dropped from the start time. The check only runs when half an hour
            // ahead is still today, so near midnight it is not applied.
            if (ahead.Date == DateTime.Today)
            {
                var startAt = new TimeSpan(ahead.Hour, ahead.Minute, 0);
                Schedule(Only(DateTime.Today), startAt, startAt.Add(TimeSpan.FromMinutes(1)));
                Assert.Equal(At(DateTime.Today.Add(startAt)), AlarmTime(false));
            }

            // With no day enabled, no alarm is armed at all.
            Schedule(Only(), TimeSpan.FromHours(7), TimeSpan.FromHours(8));
            Assert.Empty(Alarms.Alarms);
        }

        [Fact]
        public void SchedulingInsideTodaysWindowStartsTrackingOnlyOnAnEnabledDay()
        {
            LaterStart();
            Launch();
            var now = DateTime.Now.TimeOfDay;
            var allButToday = new ObservableCollection<bool>(Only(DateTime.Today).Select(on => !on));
            // The window around now is open, but today is the one disabled day, so tracking must
            // not start.
            Schedule(allButToday, now - TimeSpan.FromHours(1), now + TimeSpan.FromHours(1));
            Assert.False(ServiceRunning);

            // Today is enabled but the window begins in 30 minutes, so tracking must not start
            // yet.
            Schedule(Only(DateTime.Today), now + TimeSpan.FromMinutes(30), now + TimeSpan.FromHours(1));
            Assert.False(ServiceRunning);

            // Today is enabled and now is inside the window, so arming starts tracking at once.
            Schedule(Only(DateTime.Today), now - TimeSpan.FromHours(1), now + TimeSpan.FromHours(1));
            Assert.True(ServiceRunning);
        }

        [Fact]
        public void AutoStartOrSchedulingOffAndCancellingRemoveTheAlarms()
        {
            LaterStart();
            Launch();
            var scheduler = Mvx.Resolve<ISchedulerService>();
            var tomorrow = DateTime.Today.AddDays(1);
            Schedule(Only(tomorrow), TimeSpan.FromHours(10), TimeSpan.FromHours(11));
            Assert.Equal(2, Alarms.Alarms.Count);
            // Cancelling removes both alarms. The week scheduling calls below then arm start and
            // stop separately, so each can be checked on its own.
            scheduler.CancelAllSchedulerServiceNotifications();
            Assert.Empty(Alarms.Alarms);

            scheduler.ScheduleAutoStartWeekNotifications();
            Assert.Equal(At(tomorrow.AddHours(10)), Alarms.Alarms.Single().Key);
            scheduler.ScheduleAutoStopWeekNotifications();
            Assert.Equal(At(tomorrow.AddHours(11)), AlarmTime(true));

            // InitScheduler arms nothing when auto start is off, or when scheduling is off even
            // with auto start on.
            AppSettings.SetAutoStart(false);
            scheduler.InitScheduler();
            Assert.Empty(Alarms.Alarms);
            AppSettings.SetAutoStart(true);
            AppSettings.SetSchedulingAllowed(false);
            scheduler.InitScheduler();
            Assert.Empty(Alarms.Alarms);
        }
    }
}
