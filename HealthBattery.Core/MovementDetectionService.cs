/*
 * Simulates a battery that charges while a movement detector reports motion and drains while it is
 * still. The level is stored through AppSettings and published as a BatteryLevelMessage. Start
 * subscribes to the detector's OnMotion event and Stop unsubscribes. Each motion event runs
 * OnMovementDetection, which throttles updates, calls ProcessBatteryLevel to change the level, and
 * calls UpdateBatteryStatus to record the time and the charging state. Threshold flags give
 * hysteresis for the full and empty events, and snooze, skip and charge actions are shown or
 * hidden through ActionsStatusMessage.
 */
using System;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Platform;
using HealthBattery.Core.Services.Interfaces;
using Cirrious.MvvmCross.Plugins.Messenger;


namespace HealthBattery.Core
{
	public class MovementDetectionService : IMovementDetectionService
	{
		/// <summary>
		/// Set by Snooze and cleared by Skip, or when the level rises above the threshold.
		/// </summary>
		private bool _isWaitingForSnoozeNotification;
		/// <summary>
		/// Moment after which IsSnoozeReady returns true; null when no snooze is pending.
		/// </summary>
		private DateTime? _scheduledSnoozeTime;
		
		private bool _isServiceRunning;
		private IMovementDetector _movementDetector;
		private INotificationService _notificationService;
		
		private bool _isMovement;
		private bool _isEmpty;
		
		/// <summary>
		/// Milliseconds derived from DateTime ticks; _lastUpdateTime marks the last level change,
		/// and _lastChargeTime marks the last motion event.
		/// </summary>
		private double _lastUpdateTime;
		private double _lastChargeTime;

		/// <summary>
		/// Hysteresis flags. The bottom flag is set once the level rises above the threshold and
		/// cleared after an empty event. The top flag is set once the level falls below 100 minus
		/// the threshold and cleared after a full event. Each event therefore fires at most once
		/// per crossing.
		/// </summary>
		private bool _bottomThresholdOvercome;
		private bool _topThresholdOvercome;

		private readonly IMvxMessenger _messenger;

		/// <summary>
		/// Minimum gap between level updates, so that each event in a burst of motion events is not
		/// applied separately.
		/// </summary>
		private double UPDATING_INTERVAL = TimeSpan.FromMilliseconds(500).TotalMilliseconds;
		/// <summary>
		/// After the last motion event, charging continues for this long before the battery is
		/// switched to draining.
		/// </summary>
		private double INERT_CHARGE_INTERVAL = TimeSpan.FromMilliseconds(1500).TotalMilliseconds;
		
		public MovementDetectionService()
		{
			_messenger = Mvx.Resolve<IMvxMessenger>();
			_notificationService = Mvx.Resolve<INotificationService>();
			_movementDetector = Mvx.Resolve<IMovementDetector>();
			_isServiceRunning = false;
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

		    // Both clocks start now, so the first event's interval is counted only from Start.
		    _lastUpdateTime = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
		   _lastChargeTime = _lastUpdateTime;
			_movementDetector.Start ();
			_isServiceRunning = true;
		    _movementDetector.OnMotion += OnMovementDetection;
		}
		
		public void Stop()
		{
		   _movementDetector.Stop ();
			_isServiceRunning = false;
			_movementDetector.OnMotion -= OnMovementDetection;
			_notificationService.CancelEmptyBatteryNotification();
		}
		
		private void OnMovementDetection(object sender, bool isMovement)
		{
		    // Wall-clock milliseconds, in the same unit as both stored times.
		    long now = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
		    var interval = now - _lastUpdateTime;
		    var intervalFromLastCharge = now - _lastChargeTime;
		
		    if (isMovement)
		    {
		       // Already charging: charge for the elapsed interval only once it exceeds 500 ms.
		       if (_isMovement)
		       {
		          if (interval > UPDATING_INTERVAL)  {
		              ProcessBatteryLevel(true, interval);
		              UpdateBatteryStatus(true, now);
		          }
		       }
		       else
		       {
		          // Motion after stillness: first drain for the still gap, then switch to
		          // charging.
		          ProcessBatteryLevel(false, interval);
		          UpdateBatteryStatus(true, now);
		       }
		
		       // Every motion event restarts the 1500 ms inertia window, even when the level was
		       // not updated.
		       _lastChargeTime = now;
		       return;
		    }
		
		    // No motion while charging: keep charging until 1500 ms have passed since the last
		    // motion, then stop charging.
		    if (_isMovement)
		    {
		       if (interval > UPDATING_INTERVAL)
		       {
		          ProcessBatteryLevel(true, interval);
		          UpdateBatteryStatus(true, now);
		       }
		       if (intervalFromLastCharge > INERT_CHARGE_INTERVAL)
		       {
		           UpdateBatteryStatus(false, now);
		       }
		    }
		    else
		    {
		       // Still and not charging: drain once 500 ms or more have elapsed.
		       if (interval > UPDATING_INTERVAL)
		       {
		           ProcessBatteryLevel(false, interval);
		           UpdateBatteryStatus(false, now);
		       }
		    }		
		}
		
		/// <summary>
		/// The level is a percentage, and a full charge or drain takes ChargeTime or DrainTime in
		/// the same unit as interval; for example, 600 ms with a charge time of 300000 adds 600 /
		/// 300000 * 100 = 0.2 points.
		/// </summary>
		private void ProcessBatteryLevel(bool isMovement, double interval)
		{		    
		     var batteryLvl = AppSettings.GetBatteryLevel();
		     if (isMovement)
		     {
		        // With no charge time, motion drains instead of charging; with neither time set,
		        // the level is unchanged.
		        if (AppSettings.GetChargeTime() > 0)
		        {
		           batteryLvl = batteryLvl + interval / AppSettings.GetChargeTime() * 100;
		        } else if (AppSettings.GetDrainTime() > 0)
		        {
		           batteryLvl = batteryLvl - interval / AppSettings.GetDrainTime() * 100;
		        }
				_isEmpty = false;
		     } else
		     {
		        if (AppSettings.GetDrainTime() > 0)
		        {
		           batteryLvl = batteryLvl - interval / AppSettings.GetDrainTime() * 100;
		        }
		     }
		    
		    if (batteryLvl >= 100)
		    {
		        batteryLvl = 100;
		        if (_topThresholdOvercome)
		        {
		            OnBatteryFull();
		        }
		    }
		    if (batteryLvl <= 0)
		    {
		        _isEmpty = true;
		        // The level is floored at 0.01 rather than zero, while the battery is still marked
		        // empty.
		        batteryLvl = 0.01;
		
		        if (_bottomThresholdOvercome) 
		        {
		           OnBatteryEmpty();
		        }
		    }

            // Threshold check
		    if (!_bottomThresholdOvercome && batteryLvl > AppSettings.GetThreshold())
		    {
		       // Rising above the threshold re-arms the empty event and resets the snooze count
		       // and visibility for the next empty cycle.
		       _bottomThresholdOvercome = true;
                AppSettings.SetSnoozeCount(0);
                AppSettings.SetSnoozeVisible(true);
                _notificationService.CancelEmptyBatteryNotification();
		    }
		   
		    if (!_topThresholdOvercome && batteryLvl < 100 - AppSettings.GetThreshold())
		    {
		        // Falling below 100 minus the threshold re-arms the full event; with a threshold
		        // of 10, the level must fall below 90.
		        _topThresholdOvercome = true;
                _notificationService.CancelEmptyBatteryNotification();
            }
		
		    if (batteryLvl < 100 - AppSettings.GetThreshold())
		    {
		       _topThresholdOvercome = true;
		    }
		
		    // The clamped level is saved and published on every call, including calls that left it
		    // unchanged.
		    AppSettings.SetBatterylevel(batteryLvl);
		    // Send messages
		    _messenger.Publish(new BatteryLevelMessage(this, batteryLvl));

		    // Above the threshold, all actions are hidden and any pending snooze is dropped.
		    if (batteryLvl > AppSettings.GetThreshold()) 
		    {
		      SetActionsStatus(false, false, false);
		      _isWaitingForSnoozeNotification = false;
		      _scheduledSnoozeTime = null;
		    }
		}
		
		private void UpdateBatteryStatus(bool isMovement, double now)
		{
		      // Every level change restarts the 500 ms throttle from now.
		      _lastUpdateTime = now;
		      _isMovement = isMovement;
		      AppSettings.SetBatteryCharging(_isMovement);
		}
		
		private void OnBatteryEmpty()
		{
		      _isEmpty = true;

            if (_bottomThresholdOvercome && AppSettings.IsNotificationsAllowed() && AppSettings.IsBatteryEmptyNotificationAllowed())
            {
               _notificationService.SendOnBatteryEmptyNotification();
               _notificationService.ScheduleEmptyBatteryNotification();
		    }

		   // Disarmed until the level rises back above the threshold, so the empty notification is
		   // not repeated on every update.
		   _bottomThresholdOvercome = false;
                   // Snooze is offered only while AppSettings still allows it, as checked in
                   // SetActionsStatus.
                   SetActionsStatus(true, true, true);
		}

		private void OnBatteryFull()
		{
		   if (_topThresholdOvercome && AppSettings.IsNotificationsAllowed() && AppSettings.IsBatteryFullNotificationAllowed())
		   {
		       _notificationService.SendOnBatteryFullNotification();
		   }
		   // Disarmed until the level falls below 100 minus the threshold again.
		   _topThresholdOvercome = false;
		}
		
		public void Skip()
		{
			// Jumps straight to full and clears the empty state and any pending snooze; the
			// threshold flags are left as they are.
			AppSettings.SetBatterylevel(100.0);
			_notificationService.CancelEmptyBatteryNotification();
			SetActionsStatus(false, false, false);
			_isEmpty = false;
			_isWaitingForSnoozeNotification = false;
			_scheduledSnoozeTime = null;
		}

		public void Snooze()
		{
			int snoozeCount = AppSettings.GetSnoozeCount();
			snoozeCount++;
			AppSettings.SetSnoozeCount(snoozeCount);
			// Once the count reaches the configured SnoozeNumber, for example 3, snooze stays
			// hidden until the level next rises above the threshold.
			if (AppSettings.GetSnoozeCount() >= AppSettings.GetSnoozeNumber())
			{
				AppSettings.SetSnoozeVisible(false);
			}

			_notificationService.CancelEmptyBatteryNotification();
			_notificationService.ScheduleEmptyBatteryNotification();
			// Records the deadline that IsSnoozeReady compares against.
			_scheduledSnoozeTime = DateTime.Now.AddMilliseconds(AppSettings.GetSnoozeTime());

			SetActionsStatus(false, false, false);
			_isWaitingForSnoozeNotification = true;
		}

		public void InstantFullCharge()
		{
			Skip();
		}
		
		public void ReInit()
		{
			// Passes the stored reduce-speed and detection-limit values to the detector.
			float speed = AppSettings.GetAccelReduceSpeed();
			float limit = AppSettings.GetAccelDetectionLimit();
			_movementDetector.ReInit(speed, limit);
		}
		
		public void SetActionsStatus(bool isSnoozeVisible, bool isSkipVisible, bool isChargeVisible)
		{
		    // Snooze is shown only when requested and the stored snooze-visible flag is still set.
		    var isSnooze = isSnoozeVisible && AppSettings.IsSnoozeVisible();
		    _messenger.Publish(new ActionsStatusMessage(this, isSnooze, isSkipVisible, isChargeVisible));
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
			// True only after the scheduled moment has passed; false when no snooze was scheduled.
			if (_scheduledSnoozeTime.HasValue && DateTime.Now > _scheduledSnoozeTime.Value)
			{
				return true;
			}
			return false;
		}
	}
}
