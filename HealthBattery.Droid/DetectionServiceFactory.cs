/*
 * Drives the movement detection service from shared code. Each command builds an explicit intent
 * for MovementDetectionServiceDroid, sets one of its action strings and starts it, so the work
 * runs in the service's OnStartCommand. Running state is found by scanning the system's running
 * services, and the battery level is read and changed through AppSettings. Snooze timing lives in
 * two fields of this instance: Snooze sets them, Skip clears them and IsSnoozeReady reads them.
 */
using System;
using Android.App;
using Android.Content;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using HealthBattery.Core;
using HealthBattery.Core.Services.Interfaces;

namespace HealthBattery.Droid
{
    public partial class DetectionServiceFactory : IMovementDetectionService
    {
        private Context _context;
        private bool _isWaitingForSnoozeNotification;
        private DateTime? _scheduledSnoozeTime;

        public DetectionServiceFactory()
        {
            _context = Android.App.Application.Context;
        }

        public bool IsServiceRunning()
        {
            var manager = (ActivityManager)_context.GetSystemService(Context.ActivityService);
            foreach (var service in manager.GetRunningServices(Int32.MaxValue))
            {
                // This matches the simple class name after a dot, so a service class with that
                // name in any package also counts as running.
                if (service.Service.ClassName.EndsWith("." + typeof(MovementDetectionServiceDroid).Name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The service holds the stored level just above zero while the battery is empty.
        /// </summary>
        public bool IsBatteryEmpty()
        {
            return AppSettings.GetBatteryLevel() <= 0.01;
        }

        public void Start()
        {
            _context.StartService(new Intent(_context, typeof(MovementDetectionServiceDroid))); 
        }

        public void Stop()
        {
            _context.StopService(new Intent(_context, typeof(MovementDetectionServiceDroid)));
        }

        public void Skip()
        {
            var intent = new Intent(_context, typeof(MovementDetectionServiceDroid));
            intent.SetAction(MovementDetectionServiceDroid.ACTION_SKIP);
            _context.StartService(intent);
            // Skipping ends any pending snooze, so IsSnoozeReady stays false until the next
            // Snooze.
            _isWaitingForSnoozeNotification = false;
            _scheduledSnoozeTime = null;
        }

        public void Snooze()
        {
            var intent = new Intent(_context, typeof(MovementDetectionServiceDroid));
            intent.SetAction(MovementDetectionServiceDroid.ACTION_SNOOZE);
            _context.StartService(intent);
            // Records the moment the snooze ends; a snooze time of 300000 ms at 10:00:00 gives
            // 10:05:00.
            _scheduledSnoozeTime = DateTime.Now.AddMilliseconds(AppSettings.GetSnoozeTime());
            _isWaitingForSnoozeNotification = true;
        }

        public void InstantFullCharge()
        {
            var intent = new Intent(_context, typeof(MovementDetectionServiceDroid));
            intent.SetAction(MovementDetectionServiceDroid.ACTION_FULL_CHARGE);
            _context.StartService(intent);
        }

        public void SetActionsStatus(bool status)
        {
        }

        /// <summary>
        /// Snooze shows only while the stored visibility flag still allows it.
        /// </summary>
        public void SetActionsStatus(bool isSnoozeVisible, bool isSkipVisible, bool isChargeVisible)
        {
            var isSnooze = isSnoozeVisible && AppSettings.IsSnoozeVisible();
            // Views learn of the change only through this messenger message; skip and charge are
            // passed through as given.
            Mvx.Resolve<IMvxMessenger>().Publish(new ActionsStatusMessage(this, isSnooze, isSkipVisible, isChargeVisible));
        }

        public bool IsWaitingForSnoozeNotification()
        {
            return _isWaitingForSnoozeNotification;
        }

        public void SetWaitingForSnoozeNotification(bool isWaiting)
        {
            _isWaitingForSnoozeNotification = isWaiting;
        }

        public bool IsSnoozeReady()
        {
            // This is false when no snooze was recorded, and true only strictly after the recorded
            // time.
            return _scheduledSnoozeTime.HasValue && DateTime.Now > _scheduledSnoozeTime.Value;
        }

        public void ReInit()
        {
            var intent = new Intent(_context, typeof(MovementDetectionServiceDroid));
            intent.SetAction(MovementDetectionServiceDroid.ACTION_REINIT);
            _context.StartService(intent);
        }

	    public void AddBattery(double value)
	    {
		    // The sum isn't bounded here; a level of 95 plus 10 is stored as 105 until the
		    // service's next level update clamps it to 100.
		    var battLvl = AppSettings.GetBatteryLevel();
			battLvl += value;
			AppSettings.SetBatterylevel(battLvl);
	    }

	    public void RemoveBattery(double value)
	    {
		    var battLvl = AppSettings.GetBatteryLevel();
		    battLvl -= value;
		    AppSettings.SetBatterylevel(battLvl);
	    }
    }
}
