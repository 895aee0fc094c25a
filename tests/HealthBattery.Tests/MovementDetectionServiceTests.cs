/*
 * Runs the core's movement detection service in-process, fed by the detector double from
 * CoreTestBase. Every service in this class starts with a threshold of 10, a charge time of 6000
 * ms and a drain time of 2000 ms, with notifications on and a snooze number of 2. The tests check
 * the stored level and charging flag, the order of notification calls, and the published action
 * states.
 */
using System.Linq;
using System.Threading;
using HealthBattery.Core;
using Xunit;

namespace HealthBattery.Tests
{
    /// <summary>The core's in-process engine, fed by a detector double; each step waits past the 500 ms update interval.</summary>
    public class MovementDetectionServiceTests : CoreTestBase
    {
        private readonly MovementDetectionService _service;

        /// <summary>
        /// A 2000 ms drain time loses 5 points per 100 ms and a 6000 ms charge time gains about
        /// 1.7, so one 600 ms step moves the level by about 30 or 10 points.
        /// </summary>
        public MovementDetectionServiceTests()
        {
            AppSettings.SetThreshold(10);
            AppSettings.SetChargeTime(6000);
            AppSettings.SetDrainTime(2000);
            AppSettings.SetNotificationsAllowed(true);
            AppSettings.SetBatteryEmptyNotificationAllowed(true);
            AppSettings.SetBatteryFullNotificationAllowed(true);
            AppSettings.SetSnoozeNumber(2);
            _service = new MovementDetectionService();
        }

        /// <summary>
        /// Sleeping 600 ms before raising means more than one 500 ms update interval has passed, so
        /// each step moves the level by a measurable amount.
        /// </summary>
        private void Step(bool isMovement)
        {
            Thread.Sleep(600);
            Motion.Raise(isMovement);
        }

        [Fact]
        public void StillnessDrainsMovementChargesAndEmptyNotifiesAndOffersTheActions()
        {
            // From 60, one still step drains about 30 points. The range 20 to 31 allows for timing
            // jitter.
            AppSettings.SetBatterylevel(60);
            _service.Start();
            Assert.True(_service.IsServiceRunning() && Motion.Started);

            Step(false);
            Assert.InRange(AppSettings.GetBatteryLevel(), 20, 31);
            Assert.False(AppSettings.IsBatteryCharging());

            // The first raise switches to charging. The following 600 ms step adds about 10 points
            // to the roughly 30 left, hence the range 31 to 45.
            Motion.Raise(true);
            Step(true);
            Assert.InRange(AppSettings.GetBatteryLevel(), 31, 45);
            Assert.True(AppSettings.IsBatteryCharging());
            // Stopping the service also stops the detector. The level never reached zero, so no
            // empty notification was sent.
            _service.Stop();
            Assert.False(_service.IsServiceRunning() || Motion.Started);
            Assert.DoesNotContain("empty", Notified.Calls);

            // A second service from 50 drains 60 points over two still steps and empties. The
            // empty level is stored as 0.01. Cancel calls are filtered out before comparing, so
            // the order empty then schedule is what is checked.
            var again = new MovementDetectionService();
            AppSettings.SetBatterylevel(50);
            again.Start();
            Step(false);
            Step(false);
            Assert.True(again.IsBatteryEmpty());
            Assert.Equal(0.01, AppSettings.GetBatteryLevel());
            Assert.Equal(new[] { "empty", "schedule" }, Notified.Calls.Where(c => c != "cancel"));
            var shown = ActionMessages.Last();
            Assert.True(shown.IsSnoozeVisible && shown.IsSkipVisible && shown.IsChargeVisible);
        }

        [Fact]
        public void ReachingFullAfterDroppingBelowTheThresholdNotifiesOnlyWhenAllowed()
        {
            // From 85, two charging steps add about 20 points, and the level is expected to stop
            // at 100 with exactly one full notification.
            AppSettings.SetBatterylevel(85);
            _service.Start();
            Motion.Raise(true);
            Step(true);
            Step(true);
            Assert.Equal(100, AppSettings.GetBatteryLevel());
            Assert.Single(Notified.Calls.Where(c => c == "full"));

            // With the full notification disallowed, a second climb to 100 adds no call, so the
            // count stays at one.
            _service.Stop();
            AppSettings.SetBatteryFullNotificationAllowed(false);
            var other = new MovementDetectionService();
            AppSettings.SetBatterylevel(85);
            other.Start();
            Motion.Raise(true);
            Step(true);
            Step(true);
            Assert.Equal(100, AppSettings.GetBatteryLevel());
            Assert.Single(Notified.Calls.Where(c => c == "full"));
        }

        [Fact]
        public void SnoozeCountsAndHidesAfterTheAllowedNumberSkipFillsUpAndTheClimbResetsTheCount()
        {
            // With a snooze number of 2, the first snooze counts 1 and keeps snooze visible. It
            // cancels any pending reminder before scheduling a new one.
            AppSettings.SetSnoozeVisible(true);
            _service.Snooze();
            Assert.Equal(1, AppSettings.GetSnoozeCount());
            Assert.True(AppSettings.IsSnoozeVisible());
            Assert.True(_service.IsWaitingForSnoozeNotification());
            Assert.Equal(new[] { "cancel", "schedule" }, Notified.Calls);

            // The second snooze reaches the allowed number and hides snooze. A later
            // SetActionsStatus asking for all three still publishes snooze hidden, and
            // IsSnoozeReady turns false.
            _service.Snooze();
            Assert.False(AppSettings.IsSnoozeVisible());
            _service.SetActionsStatus(true, true, true);
            Assert.False(ActionMessages.Last().IsSnoozeVisible);
            Assert.False(_service.IsSnoozeReady());

            // Skip fills to 100, stops waiting for the reminder, publishes skip hidden, and
            // cancels the notification last.
            _service.Skip();
            Assert.Equal(100, AppSettings.GetBatteryLevel());
            Assert.False(_service.IsWaitingForSnoozeNotification());
            Assert.False(ActionMessages.Last().IsSkipVisible);
            Assert.Equal("cancel", Notified.Calls.Last());

            // One running step afterwards resets the snooze count to 0 and shows snooze again.
            _service.Start();
            Step(false);
            Assert.Equal(0, AppSettings.GetSnoozeCount());
            Assert.True(AppSettings.IsSnoozeVisible());
        }
    }
}
