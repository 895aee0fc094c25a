/*
 * An Android service that turns motion samples into a simulated battery level: it charges while
 * the device moves and drains while it rests. Each update is stored in AppSettings and published
 * as a BatteryLevelMessage. Start and Stop attach and detach the detector's OnMotion handler,
 * which throttles updates and decides the charging state. ProcessBatteryLevel applies the rates,
 * clamps the level and runs the full and empty events with hysteresis. Commands arrive as intent
 * actions from the detection factory and the scheduler's alarms.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Core;
using Cirrious.CrossCore.IoC;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Plugins.Messenger;
using HealthBattery.Core;
using HealthBattery.Core.Services.Interfaces;
using PluginLoader = Cirrious.MvvmCross.Plugins.Messenger.PluginLoader;

namespace HealthBattery.Droid
{
    [Service]
    public class MovementDetectionServiceDroid : Service
    {
        public static string ACTION_STOP_SERVICE = "ACTION_STOP_SERVICE";
        public static string ACTION_SKIP = "ACTION_SKIP";
        public static string ACTION_FULL_CHARGE = "ACTION_FULL_CHARGE";
        public static string ACTION_SNOOZE = "ACTION_SNOOZE";
        public static string ACTION_REINIT = "ACTION_REINIT";

        private bool _isServiceRunning;
        private IMovementDetector _movementDetector;
        private INotificationService _notificationService;
        private bool _isMovement;
        private bool _isEmpty;
        /// <summary>
        /// Both times are in milliseconds taken from DateTime ticks: the last level update and the
        /// last sample that reported motion.
        /// </summary>
        private double _lastUpdateTime;
        private double _lastChargeTime;
        /// <summary>
        /// This is the minimum gap between level updates, 500 ms. A sample closer than this to the
        /// last update is ignored, except for the switch from rest to motion.
        /// </summary>
        private double UPDATING_INTERVAL = TimeSpan.FromMilliseconds(500).TotalMilliseconds;
        /// <summary>
        /// After the last motion sample, charging keeps on for 1500 ms before the state falls back
        /// to resting.
        /// </summary>
        private double INERT_CHARGE_INTERVAL = TimeSpan.FromMilliseconds(1500).TotalMilliseconds;
        /// <summary>
        /// These are hysteresis flags. The bottom one arms once the level rises above the
        /// threshold, and the top one once it falls below 100 minus the threshold. Each must be
        /// armed for its empty or full event to fire, and firing disarms it.
        /// </summary>
        private bool _bottomThresholdOvercome;
        private bool _topThresholdOvercome;

        private MovementBinder _binder;

        private IMvxMessenger _messenger ;
        
        public MovementDetectionServiceDroid()
        {
            // If the service is created before any MvvmCross setup has run, it builds the IoC
            // container, loads the messenger plugin and registers the types itself, so the
            // resolves below can succeed.
            if (MvxSingleton<IMvxIoCProvider>.Instance == null)
            {
                var iocProvider = MvxSimpleIoCContainer.Initialize();
                Mvx.RegisterSingleton<IMvxIoCProvider>(iocProvider);

                var loader = new PluginLoader();
                loader.EnsureLoaded();
                Setup.RegisterTypes();
            }

            _messenger = Mvx.Resolve<IMvxMessenger>();
			_notificationService = Mvx.Resolve<INotificationService>();
            _movementDetector = Mvx.Resolve<IMovementDetector>();
            _isServiceRunning = false;
        }

        public void Init()
        {
        }

        public override IBinder OnBind(Intent intent)
        {
            // One binder is created on the first bind and reused for every later bind.
            return _binder ?? (_binder = new MovementBinder(this));
        }

        public override void OnCreate()
        {
            base.OnCreate();
            
        }
        
        [Obsolete("deprecated")]
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // A plain start starts detection and each action runs its method. The service lives
            // only while it tracks: the stop action, or an action sent while nothing is tracked,
            // ends it.
            var action = intent == null ? null : intent.Action;
            if (action == ACTION_STOP_SERVICE)
            {
                Stop();
            }
            else if (action == ACTION_SKIP)
            {
                Skip();
            }
            else if (action == ACTION_SNOOZE)
            {
                Snooze();
            }
            else if (action == ACTION_FULL_CHARGE)
            {
                InstantFullCharge();
            }
            else if (action == ACTION_REINIT)
            {
                ReInit();
            }
            else if (!_isServiceRunning)
            {
                Start();
            }
            if (!_isServiceRunning)
            {
                StopSelf();
            }
            if (action == null || action == ACTION_STOP_SERVICE)
            {
                // The scheduler's start and stop alarms arrive here: the next ones are set again.
                Mvx.Resolve<ISchedulerService>().InitScheduler();
            }
            return base.OnStartCommand(intent, flags, startId);
        }

        public override void OnDestroy()
        {
            // StopService ends detection as well as the service.
            Stop();
            base.OnDestroy();
        }

        public bool IsServiceRunning()
        {
            return _isServiceRunning;
        }

        public bool IsBatteryEmpty()
        {
            return _isEmpty;
        }

        public void Start()
        {
            _lastUpdateTime = (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
            _lastChargeTime = _lastUpdateTime;
            
            _movementDetector.Start();

            _isServiceRunning = true;

            // OnStartCommand only calls Start while the running flag is false, so a repeated plain
            // start doesn't add this handler twice.
            _movementDetector.OnMotion += OnMovementDetection;
        }

        public void Stop()
        {
            _movementDetector.Stop();

            _isServiceRunning = false;

            _movementDetector.OnMotion -= OnMovementDetection;
        }

        /// <summary>
        /// Each level update charges or drains for the time since the last update using the
        /// previous state (_isMovement), then records the new state. Example, at rest with the last
        /// update 400 ms ago: a resting sample does nothing, while a motion sample drains for 400
        /// ms and switches to moving at once. Once moving, a resting sample 600 ms later charges
        /// for 600 ms, and the state turns resting only after 1500 ms have passed since the last
        /// motion sample.
        /// </summary>
        private void OnMovementDetection(object sender, bool isMovement)
        {
            var now = (DateTime.Now.Ticks/TimeSpan.TicksPerMillisecond);
            var intervalFromLastUpdate = now - _lastUpdateTime;
            var intervalFromLastCharge = now - _lastChargeTime;

            if (isMovement)
            {
                if (_isMovement)
                {
                    if (intervalFromLastUpdate > UPDATING_INTERVAL)
                    {
                        ProcessBatteryLevel(_isMovement, intervalFromLastUpdate);
                        UpdateBatteryStatus(true, now);
                    }
                }
                else
                {
                    ProcessBatteryLevel(_isMovement, intervalFromLastUpdate);
                    UpdateBatteryStatus(true, now);
                }
                // Every motion sample restarts the 1500 ms inert charge window.
                _lastChargeTime = now;
            }
            else
            {
                if (_isMovement)
                {
                    if (intervalFromLastUpdate > UPDATING_INTERVAL)
                    {
                        ProcessBatteryLevel(_isMovement, intervalFromLastUpdate);
                        UpdateBatteryStatus(true, now);
                    }
                    if (intervalFromLastCharge > INERT_CHARGE_INTERVAL)
                    {
                        // This switches the state to resting and resets the update time without
                        // changing the level.
                        UpdateBatteryStatus(false, now);
                    }
                }
                else
                {
                    if (intervalFromLastUpdate > UPDATING_INTERVAL)
                    {
                        ProcessBatteryLevel(_isMovement, intervalFromLastUpdate);
                        UpdateBatteryStatus(false, now);
                    }
                }
            }
        }

        private void ProcessBatteryLevel(bool isMovement, double interval)
        {
            var battLvl = AppSettings.GetBatteryLevel();

            if (isMovement)
            {
                // Rates are percent per interval: with a charge time of 60000 and an interval of
                // 600, the level rises by 600 / 60000 * 100 = 1. With no charge time set, motion
                // drains instead, and with neither time set the level stays as it is.
                if (AppSettings.GetChargeTime() > 0)
                {
                    battLvl += interval / AppSettings.GetChargeTime() * 100;
                }
                else if (AppSettings.GetDrainTime() > 0)
                {
                    battLvl -= (interval / AppSettings.GetDrainTime()) * 100;
                }
                // Motion clears the empty flag before the floor check, which sets it again if the
                // level is still at or below zero.
                _isEmpty = false;
            }
            else
            {
                if (AppSettings.GetDrainTime() > 0)
                {
                    battLvl -= (interval / AppSettings.GetDrainTime()) * 100;
                }
            }

            // The full event fires on the first clamp after the top flag was armed. OnBatteryFull
            // disarms it, so later updates at 100 stay quiet until the level drops below 100 minus
            // the threshold.
            if (battLvl >= 100)
            {
                battLvl = 100;
                if (_topThresholdOvercome)
                {
                    OnBatteryFull();
                }
            }
            if (battLvl <= 0)
            {
                _isEmpty = true;
                // The floor is 0.01, the value the factory's IsBatteryEmpty treats as empty.
                battLvl = 0.01;
                if (_bottomThresholdOvercome)
                {
                    OnBatteryEmpty();
                }
            }

            // With a threshold of 10, rising above 10 re-arms the empty event, resets the snooze
            // count and shows snooze again; falling below 90 re-arms the full event.
            if (!_bottomThresholdOvercome && battLvl > AppSettings.GetThreshold())
            {
                _bottomThresholdOvercome = true;
                AppSettings.SetSnoozeCount(0);
                SetSnoozeVisibility(true);
                _notificationService.CancelEmptyBatteryNotification();
            }
            if (!_topThresholdOvercome && battLvl < (100 - AppSettings.GetThreshold()))
            {
                _topThresholdOvercome = true;
                _notificationService.CancelEmptyBatteryNotification();
            }
            if (battLvl < (100 - AppSettings.GetThreshold()))
            {
                _topThresholdOvercome = true;
            }

            AppSettings.SetBatterylevel(battLvl);

            _messenger.Publish(new BatteryLevelMessage(this, battLvl));

            // Above the threshold the action buttons are hidden on every update; within this
            // class, only OnBatteryEmpty shows them again.
            if (battLvl > AppSettings.GetThreshold())
            {
                SetActionsStatus(false);
            }
        }

        private void UpdateBatteryStatus(bool isMovement, double now)
        {
            _lastUpdateTime = now;
            _isMovement = isMovement;
            AppSettings.SetBatteryCharging(_isMovement);
        }

        private void OnBatteryEmpty()
        {
            _isEmpty = true;
            // The notification and its repeat are sent only when both notification settings allow
            // it; the event disarms the flag and shows the actions either way.
            if (_bottomThresholdOvercome && (AppSettings.IsNotificationsAllowed() && AppSettings.IsBatteryEmptyNotificationAllowed()))
            {
                _notificationService.SendOnBatteryEmptyNotification();

                _notificationService.ScheduleEmptyBatteryNotification();
            }
            _bottomThresholdOvercome = false;
            SetActionsStatus(true);
        }

        private void OnBatteryFull()
        {
            if (_topThresholdOvercome && (AppSettings.IsNotificationsAllowed() && AppSettings.IsBatteryFullNotificationAllowed()))
            {
                _notificationService.SendOnBatteryFullNotification();
            }
            _topThresholdOvercome = false;
        }

        /// <summary>
        /// This sets the stored level to full directly; the next ProcessBatteryLevel reads 100 from
        /// settings and continues from there.
        /// </summary>
        public void Skip()
        {
            AppSettings.SetBatterylevel(100);
            _notificationService.CancelEmptyBatteryNotification();
            SetActionsStatus(false);
            _isEmpty = false;
        }

        public void Snooze()
        {
            // With a snooze number of 3, the third snooze reaches the count and hides snooze. The
            // count returns to 0 and snooze shows again once the level rises above the threshold.
            var snoozeCount = AppSettings.GetSnoozeCount();
            snoozeCount++;
            AppSettings.SetSnoozeCount(snoozeCount);

            if (AppSettings.GetSnoozeCount() >= AppSettings.GetSnoozeNumber())
            {
                SetSnoozeVisibility(false);
            }
            _notificationService.CancelEmptyBatteryNotification();
            _notificationService.ScheduleEmptyBatteryNotification();
            SetActionsStatus(false);
        }

        public void InstantFullCharge()
        {
            Skip();
        }

        private void OnSnooze()
        {
        }

        public void ReInit()
        {
            _movementDetector.ReInit(AppSettings.GetAccelReduceSpeed(), AppSettings.GetAccelDetectionLimit());
        }

        /// <summary>
        /// Shows or hides the snooze, skip and charge actions; snooze shows only while its stored
        /// visibility flag allows it.
        /// </summary>
        public void SetActionsStatus(bool value)
        {
            _messenger.Publish(new ActionsStatusMessage(this, value && AppSettings.IsSnoozeVisible(), value, value));
        }

        public void SetSnoozeVisibility(bool value)
        {
            // This only stores the flag; SetActionsStatus reads it the next time actions are
            // published.
            AppSettings.SetSnoozeVisible(value);
        }

	    public void AddBattery(double value)
	    {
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

        /// <summary>
        /// Lets a bound client reach this service instance directly through Service.
        /// </summary>
        public class MovementBinder : Binder
        {
            private MovementDetectionServiceDroid _service;

            public MovementBinder(MovementDetectionServiceDroid service)
            {
                _service = service;
            }

            public MovementDetectionServiceDroid Service
            {
                get
                {
                    return _service;
                }
            }
        }
    }
}
