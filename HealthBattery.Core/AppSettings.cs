/*
 * Keeps every user setting and piece of battery state in Acr.Settings local storage, one string
 * key per value, behind static Set and Get pairs. Each Get passes its own fallback, which is
 * returned when the key has never been written. SetModeId goes further than storing an id: for the
 * three preset modes it calls eight of the other setters to copy that mode's tuning into storage.
 * MovementDetectionService reads the charge time, drain time and threshold on every level step and
 * writes the level, the charging flag and the snooze count back here. The accelerometer limit is
 * stored under a separate key for each platform.
 */
using System;
using Acr.Settings;
using HealthBattery.Core.Enums;
using System.Collections.ObjectModel;

namespace HealthBattery.Core
{
    /// <summary>
    /// Static facade over Acr.Settings local storage; each pair of methods reads and writes one
    /// key, and a key missing from storage falls back to the default passed to Get.
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// The string values are the storage keys, so renaming a value orphans data already saved
        /// under the old key.
        /// </summary>
        public static string FIRST_START_APP = "FIRST_START_APP";
        public static string DROID_BACK_PRESSED = "DROID_BACK_PRESSED";
        public static string BATTERY_CHARGING = "BATTERY_CHARGING";
        /// <summary>
        /// Holds the battery percentage as a double; MovementDetectionService clamps it to between
        /// 0.01 and 100 before writing it, and Skip writes 100.
        /// </summary>
        public static string BATTERY_LEVEL = "BATTERY_LEVEL";
        /// <summary>
        /// CHARGE_TIME and DRAIN_TIME hold the milliseconds that a full swing between 0 and 100
        /// percent takes, since each step adds or removes interval divided by this time, times 100.
        /// </summary>
        public static string CHARGE_TIME = "CHARGE_TIME";
        public static string DRAIN_TIME = "DRAIN_TIME";
        public static string AUTO_START = "AUTO_START";
        public static string AUTO_START_AT = "AUTO_START_AT";
        public static string AUTO_STOP_AT = "AUTO_STOP_AT";
        public static string NOTIFICATIONS_ALLOWED = "NOTIFICATIONS_ALLOWED";
        public static string NOTIFICATION_SOUND_ALLOWED = "NOTIFICATION_SOUND_ALLOWED";
        public static string NOTIFICATION_VIBRATE_ALLOWED = "NOTIFICATION_VIBRATE_ALLOWED";
        public static string BATTERY_FULL_NOTIFICATION_ALLOWED = "BATTERY_FULL_NOTIFICATION_ALLOWED";
        public static string BATTERY_EMPTY_NOTIFICATION_ALLOWED = "BATTERY_EMPTY_NOTIFICATION_ALLOWED";
        /// <summary>
        /// Holds a DifficultyType value, and SetModeId is the setter that writes it.
        /// </summary>
        public static string MODE_ID = "MODE_ID";
        public static string SKIP_ALLOWED = "SKIP_ALLOWED";
        public static string SNOOZE_ALLOWED = "SNOOZE_ALLOWED";
        /// <summary>
        /// The stored key is spelled differently from the field name; changing it to match loses
        /// any saved visibility flag.
        /// </summary>
        public static string SNOOZE_VISIBLE = "SNOOZE_VISIBIBLE";
        /// <summary>
        /// SNOOZE_NUMBER is the number of snoozes allowed, and SNOOZE_COUNT is how many have been
        /// used since the level last crossed the threshold.
        /// </summary>
        public static string SNOOZE_NUMBER = "SNOOZE_NUMBER";
        public static string SNOOZE_COUNT = "SNOOZE_COUNT";
        /// <summary>
        /// Milliseconds that Snooze adds to the current time to get the scheduled snooze time.
        /// </summary>
        public static string SNOOZE_TIME = "SNOOZE_TIME";
        /// <summary>
        /// The whole weekday collection is stored as a single value under this one key.
        /// </summary>
        public static string AUTO_START_DAYS = "AUTO_START_DAYS";
        public static string INSTANT_CHARGE_ALLOWED = "INSTANT_CHARGE_ALLOWED";
        public static string ACTION_ON_SHAKE = "ACTION_ON_SHAKE";
        /// <summary>
        /// A whole-number percentage that sets how far the level must move away from either end
        /// before that end's alert can fire again.
        /// </summary>
        public static string THRESHOLD = "THRESHOLD";
        public static string SCHEDULING_ALLOWED = "SCHEDULING_ALLOWED";
        public static string ACCEL_REDUCE_SPEED = "ACCEL_REDUCE_SPEED";
        public static string ACCEL_DETECTION_LIMIT_IOS = "ACCEL_DETECTION_LIMIT_IOS";
        /// <summary>
        /// iOS and Android each have their own limit key, so a value saved on one platform is never
        /// read on the other.
        /// </summary>
        public static string ACCEL_DETECTION_LIMIT_DROID = "ACCEL_DETECTION_LIMIT_DROID";
        public static string DEFAULT_SCHEDULING_FIRST_START = "DEFAULT_SCHEDULING_FIRST_START";
        public static string DEFAULT_NOTIFICATION_FIRST_START = "DEFAULT_NOTIFICATION_FIRST_START";
        /// <summary>
        /// GetBatteryLevel falls back to this value, so a level that has never been stored reads as
        /// full.
        /// </summary>
        public static double DEFAULT_BATTERY_LEVEL = 100;
        /// <summary>
        /// One flag per weekday; the first five are on and the last two off, so order matters to
        /// whoever reads the days.
        /// </summary>
        public static ObservableCollection<bool> DEFAULT_AUTO_START_DAYS = new ObservableCollection<bool> { true, true, true, true, true, false, false };
        /// <summary>
        /// IsAutoStart and the notification getters fall back to false rather than to these
        /// constants, so until they are written a fresh install reads all six flags as false.
        /// </summary>
        public static bool DEFAULT_AUTO_START = true;
        public static bool DEFAULT_NOTIFICATIONS_ALLOWED = true;
        public static bool DEFAULT_NOTIFICATION_SOUND_ALLOWED = true;
        public static bool DEFAULT_NOTIFICATION_VIBRATE_ALLOWED = true;
        public static bool DEFAULT_BATTERY_EMPTY_NOTIFICATION_ALLOWED = true;
        public static bool DEFAULT_BATTERY_FULL_NOTIFICATION_ALLOWED = false;
        /// <summary>
        /// Times of day are stored as milliseconds since midnight: 10 h gives 36,000,000.
        /// </summary>
        public static long DEFAULT_AUTO_START_AT = (long)TimeSpan.FromHours(10).TotalMilliseconds;
        /// <summary>
        /// 18 h plus 30 min gives 66,600,000 ms, that is 18:30.
        /// </summary>
        public static long DEFAULT_AUTO_STOP_AT = (long)(TimeSpan.FromHours(18).TotalMilliseconds + TimeSpan.FromMinutes(30).TotalMilliseconds);
        /// <summary>
        /// These defaults copy the MODERATE mode, so changing that mode also changes what a fresh
        /// install reads.
        /// </summary>
        public static long DEFAULT_CHARGE_TIME = Mode.MODERATE.ChargeTime;
        public static long DEFAULT_DRAIN_TIME = Mode.MODERATE.DrainTime;
        public static long DEFAULT_SNOOZE_TIME = Mode.MODERATE.SnoozeTime;
        /// <summary>
        /// Zero means no snoozes have been used yet.
        /// </summary>
        public static int DEFAULT_SNOOZE_COUNT = 0;
        /// <summary>
        /// GetThreshold, IsSnoozeAllowed and IsSkipAllowed fall back to 0 and false, not to these
        /// three constants.
        /// </summary>
        public static int DEFAULT_THRESHOLD = Mode.MODERATE.Threshold;
        public static bool DEFAULT_SNOOZE_ALLOWED = Mode.MODERATE.SnoozeAllowed;
        public static bool DEFAULT_SKIP_ALLOWED = Mode.MODERATE.SkipAllowed;

        /// <summary>
        /// MovementDetectionService writes this on every status update. It is true during movement
        /// and for the stillness window that follows.
        /// </summary>
        public static  void SetBatteryCharging(bool isBatteryCharging)
		{
		   Settings.Local.Set(BATTERY_CHARGING, isBatteryCharging);
		}
        
        public static bool IsBatteryCharging()
		{
            return Settings.Local.Get (BATTERY_CHARGING, false);
		}
        
        /// <summary>
        /// Stores the value as given with no clamping; the movement service clamps it before
        /// calling.
        /// </summary>
        public static  void SetBatterylevel(double batteryLevel)
		{
		   Settings.Local.Set(BATTERY_LEVEL, batteryLevel);
		}
        
        public static double GetBatteryLevel()
		{
		// A fresh install reads 100 here.
		return Settings.Local.Get(BATTERY_LEVEL, DEFAULT_BATTERY_LEVEL);
		}

        public static  void SetChargeTime(long chargeTime)
		{
		   // The value is in milliseconds. A value of 0 stops movement from charging, and movement
		   // then drains at the drain rate if one is set.
		   Settings.Local.Set(CHARGE_TIME, chargeTime);
		}

        public static  long GetChargeTime()
		{
		// When nothing is stored, this returns the MODERATE mode's charge time.
		return Settings.Local.Get(CHARGE_TIME, DEFAULT_CHARGE_TIME);
		}

        public static  void SetDrainTime(long drainTime)
		{
		   // A value of 0 stops the level from dropping while the device is still.
		   Settings.Local.Set(DRAIN_TIME, drainTime);
		}

        public static  long GetDrainTime()
		{
		// When nothing is stored, this returns the MODERATE mode's drain time.
		return Settings.Local.Get(DRAIN_TIME, DEFAULT_DRAIN_TIME);
		}
        
        public static  void SetNotificationsAllowed(bool allow)
		{
		   Settings.Local.Set(NOTIFICATIONS_ALLOWED, allow);
		}

        /// <summary>
        /// Many Get methods fall back to false, not to the matching DEFAULT_ constant, so those
        /// defaults only apply if something writes them first.
        /// </summary>
        public static  bool IsNotificationsAllowed()
		{
			return Settings.Local.Get(NOTIFICATIONS_ALLOWED, false);
		}

        public static void SetBatteryFullNotificationAllowed(bool allowed)
        {
            Settings.Local.Set(BATTERY_FULL_NOTIFICATION_ALLOWED, allowed);
        }

        public static bool IsBatteryFullNotificationAllowed()
        {
            return Settings.Local.Get(BATTERY_FULL_NOTIFICATION_ALLOWED, false);
        }

        public static void SetBatteryEmptyNotificationAllowed(bool allowed)
        {
            Settings.Local.Set(BATTERY_EMPTY_NOTIFICATION_ALLOWED, allowed);
        }

        public static bool IsBatteryEmptyNotificationAllowed()
        {
            return Settings.Local.Get(BATTERY_EMPTY_NOTIFICATION_ALLOWED, false);
        }

        public static void SetNotificationSoundAllowed(bool allowed)
        {
            Settings.Local.Set(NOTIFICATION_SOUND_ALLOWED, allowed);
        }

        public static bool IsNotificationSoundAllowed()
        {
            return Settings.Local.Get(NOTIFICATION_SOUND_ALLOWED, false);
        }

        public static void SetNotificationVibrateAllowed(bool allowed)
        {
            Settings.Local.Set(NOTIFICATION_VIBRATE_ALLOWED, allowed);
        }

        public static bool IsNotificationVibrateAllowed()
        {
            return Settings.Local.Get(NOTIFICATION_VIBRATE_ALLOWED, false);
        }
        
        public static  void SetAutoStart(bool autoStart)
		{
		   Settings.Local.Set(AUTO_START, autoStart);
		}

        /// <summary>
        /// The stored value is returned as is, or false when it is missing.
        /// </summary>
        public static  bool IsAutoStart()
		{
			return Settings.Local.Get(AUTO_START, false);
		}

        public static  void SetAutoStartAt(long autoStartAt)
		{
		   Settings.Local.Set(AUTO_START_AT, autoStartAt);
		}

        public static  long GetAutoStartAt()
		{
			return Settings.Local.Get (AUTO_START_AT, DEFAULT_AUTO_START_AT);
		}

        public static void SetAutoStopAt(long autoStopAt)
		{
		   Settings.Local.Set(AUTO_STOP_AT, autoStopAt);
		}

        public static long GetAutoStopAt()
		{
			// With nothing stored this returns 66,600,000, that is 18:30.
			return Settings.Local.Get(AUTO_STOP_AT, DEFAULT_AUTO_STOP_AT);
		}
        
        public static  void SetSchedulingAllowed(bool allow)
		{
		   Settings.Local.Set(SCHEDULING_ALLOWED, allow);
		}

        public static  bool IsSchedulingAllowed()
		{
			return Settings.Local.Get(SCHEDULING_ALLOWED, false);
		}

        public static  void SetSnoozeAllowed(bool allow)
		{
		   Settings.Local.Set(SNOOZE_ALLOWED, allow);
		}

        public static  bool IsSnoozeAllowed()
		{
			return Settings.Local.Get(SNOOZE_ALLOWED, false);
		}

        public static  void SetSnoozeVisible(bool visible)
		{
		   // Snooze clears this flag once the allowed count is reached. The movement service sets
		   // it again when the level climbs past the threshold.
		   Settings.Local.Set(SNOOZE_VISIBLE, visible);
		}

        public static  bool IsSnoozeVisible()
		{
			// SetActionsStatus reads this flag to decide whether the snooze action may be shown.
			return Settings.Local.Get(SNOOZE_VISIBLE, false);
		}

        public static  void SetInstantChargeAllowed(bool allow)
		{
		   Settings.Local.Set(INSTANT_CHARGE_ALLOWED, allow);
		}

        public static  bool IsInstantChargeAllowed()
		{
			return Settings.Local.Get(INSTANT_CHARGE_ALLOWED, false);
		}

        public static  void SetSkipAllowed(bool allow)
		{
		   Settings.Local.Set(SKIP_ALLOWED, allow);
		}

        public static  bool IsSkipAllowed()
		{
			return Settings.Local.Get(SKIP_ALLOWED, false);
		}

        public static  void SetSnoozeTime(long snoozeTime)
		{
		   // A new value only affects snoozes taken later, because Snooze turns it into a fixed
		   // time at the moment it is called.
		   Settings.Local.Set (SNOOZE_TIME, snoozeTime);
		}

        public static  long GetSnoozeTime()
		{
		return Settings.Local.Get (SNOOZE_TIME, DEFAULT_SNOOZE_TIME);
		}
        
		/// <summary>
		/// Storing a preset mode also overwrites every tuning value with that mode's preset; Custom
		/// and any other value only store the id and leave the current values as they are.
		/// </summary>
		public static  void SetModeId(DifficultyType modeId)
		{
		   // The id is stored first, so it is saved even for Custom, whose case below writes
		   // nothing else.
		   Settings.Local.Set(MODE_ID, modeId);
		   switch (modeId) 
		   {
		       // Each preset case rewrites the same eight keys in the same order. SnoozeNumber and
		       // InstantChargeAllowed have no DEFAULT_ constant, so a preset is what normally
		       // writes them.
		       case DifficultyType.Easy:
		           SetChargeTime(Mode.EASY.ChargeTime);
		           SetDrainTime(Mode.EASY.DrainTime);
		           // This passes through SetThreshold, so a fractional preset threshold is stored
		           // without its fraction.
		           SetThreshold(Mode.EASY.Threshold);
		           SetSnoozeAllowed(Mode.EASY.SnoozeAllowed);
		           SetSkipAllowed(Mode.EASY.SkipAllowed);
		           SetSnoozeTime(Mode.EASY.SnoozeTime);
		           // SNOOZE_COUNT is not reset here, so snoozes already used still count against
		           // the new limit.
		           SetSnoozeNumber(Mode.EASY.SnoozeNumber);
		           SetInstantChargeAllowed(Mode.EASY.InstantChargeAllowed);
		           break;
		       case DifficultyType.Moderate:
			       SetChargeTime(Mode.MODERATE.ChargeTime);
		           SetDrainTime(Mode.MODERATE.DrainTime);
		           SetThreshold(Mode.MODERATE.Threshold);
		           SetSnoozeAllowed(Mode.MODERATE.SnoozeAllowed);
		           SetSkipAllowed(Mode.MODERATE.SkipAllowed);
		           SetSnoozeTime(Mode.MODERATE.SnoozeTime);
		           SetSnoozeNumber(Mode.MODERATE.SnoozeNumber);
		           SetInstantChargeAllowed(Mode.MODERATE.InstantChargeAllowed);
			       break;
		       case DifficultyType.Active:
			       SetChargeTime(Mode.ACTIVE.ChargeTime);
		           SetDrainTime(Mode.ACTIVE.DrainTime);
		           SetThreshold(Mode.ACTIVE.Threshold);
		           SetSnoozeAllowed(Mode.ACTIVE.SnoozeAllowed);
		           SetSkipAllowed(Mode.ACTIVE.SkipAllowed);
		           SetSnoozeTime(Mode.ACTIVE.SnoozeTime);
		           SetSnoozeNumber(Mode.ACTIVE.SnoozeNumber);
		           SetInstantChargeAllowed(Mode.ACTIVE.InstantChargeAllowed);
			       break;
		   }
		}
        
        /// <summary>
        /// With no stored value this returns the enum's default value, whatever member that is.
        /// </summary>
        public static DifficultyType GetModeId()
		{
			return Settings.Local.Get(MODE_ID, default(DifficultyType));
		}

        /// <summary>
        /// Returns an empty string for a mode outside the four listed cases.
        /// </summary>
        public static string GetModeString()
        {
            // When no mode has been stored, this is the enum's default value, and the switch below
            // maps it to a name if it matches one of the four cases.
            DifficultyType mode = GetModeId();
            var modeStr = "";
		    switch (mode)
		    {
		       case DifficultyType.Easy:
			       modeStr = "Easy";
			       break;
		       case DifficultyType.Moderate:
			       modeStr = "Moderate";
			       break;
		       case DifficultyType.Active:
			       modeStr = "Active";
			       break;
		       case DifficultyType.Custom:
			       modeStr = "Custom";
			       break;
		    }
		    return modeStr;
		}
        	
		public static  void SetSnoozeNumber(int snoozeNumber)
		{
		   // Snooze compares SNOOZE_COUNT against this value after each increment.
		   Settings.Local.Set (SNOOZE_NUMBER, snoozeNumber);
		}
		
		public static  int GetSnoozeNumber()
		{
		// With the fallback of 0, the first snooze already hides the snooze action, because a
		// count of 1 is at least 0.
		return Settings.Local.Get (SNOOZE_NUMBER, 0);
		}

        public static  int GetSnoozeCount()
		{
			return Settings.Local.Get(SNOOZE_COUNT, DEFAULT_SNOOZE_COUNT);
		}

        public static  void SetSnoozeCount(int snoozeCount)
		{
		   // The movement service resets this to 0 when the level climbs past the threshold, and
		   // Snooze increments it.
		   Settings.Local.Set(SNOOZE_COUNT, snoozeCount);
		}
        
        /// <summary>
        /// The value is truncated to an int before storing, so 7.9 is saved as 7.
        /// </summary>
        public static  void SetThreshold(float threshold)
		{
		   Settings.Local.Set(THRESHOLD, (int)threshold);
		}
        
        public static  int GetThreshold()
		{
			// With the fallback of 0, the bottom alert re-arms as soon as the level is above 0,
			// and the top alert re-arms as soon as it is below 100.
			return Settings.Local.Get (THRESHOLD, 0);
		}
        
        public static  void SetAccelReduceSpeed(float reduceSpeed)
		{
		   // MovementDetectionService.ReInit reads this back together with the detection limit and
		   // passes both to the movement detector.
		   Settings.Local.Set(ACCEL_REDUCE_SPEED, reduceSpeed);
		}

        public static  float GetAccelReduceSpeed()
		{
			return Settings.Local.Get (ACCEL_REDUCE_SPEED, 0.0f);
		}
        
        /// <summary>
        /// The limit is kept per platform; on a platform other than the two checked, nothing is
        /// stored.
        /// </summary>
        public static  void SetAccelDetectionLimit(float detectionLimit)
		{
		    // The platform is read again on every call, not cached.
		    var platform = Resources.AppRes.Platform;
		    if (platform == HealthBattery.Core.Resources.PlatformType.iOS)
		    {
		       Settings.Local.Set(ACCEL_DETECTION_LIMIT_IOS, detectionLimit);
		    }
		    // These are two separate checks rather than an if-else. A platform matches at most one
		    // of them, so the value is written at most once.
		    if (platform == HealthBattery.Core.Resources.PlatformType.Anroid)
		    {
		       Settings.Local.Set(ACCEL_DETECTION_LIMIT_DROID, detectionLimit);
		    }
		}

        /// <summary>
        /// Returns 0 on platforms other than the two checked, and also when nothing has been stored
        /// yet.
        /// </summary>
        public static float GetAccelDetectionLimit()
        {
            var platform = Resources.AppRes.Platform;
            if (platform == HealthBattery.Core.Resources.PlatformType.iOS)
            {
                return Settings.Local.Get(ACCEL_DETECTION_LIMIT_IOS, 0.0f);
            }
            if (platform == HealthBattery.Core.Resources.PlatformType.Anroid)
            {
                return Settings.Local.Get(ACCEL_DETECTION_LIMIT_DROID, 0.0f);
            }
            // Any platform other than iOS and Anroid falls through to here.
            return 0.0f;
        }

        public static void SetActionOnShake(OnShakeActionEnum actionId)
        {
            // The enum value itself is stored.
            Settings.Local.Set(ACTION_ON_SHAKE, actionId);
        }

        public static OnShakeActionEnum GetActionOnShake()
        {
            // When nothing is stored, this returns the enum's default value, whatever member that
            // is.
            return Settings.Local.Get(ACTION_ON_SHAKE, default(OnShakeActionEnum));
        }

        public static  void SetDoWs(ObservableCollection<bool> days)
		{
		   // The collection is stored exactly as passed, and its length is not checked, although
		   // the default has seven entries.
		   Settings.Local.Set(AUTO_START_DAYS, days);
		}
        
        /// <summary>
        /// Returns null when no days have been saved; DEFAULT_AUTO_START_DAYS is not applied here.
        /// </summary>
        public static  ObservableCollection<bool> GetDoWs()
		{
		// The type argument has to be written out because the null fallback has no type for the
		// compiler to infer it from.
		return Settings.Local.Get<ObservableCollection<bool>>(AUTO_START_DAYS, null);
		}

        public static void SetFirstStart(bool value)
        {
            Settings.Local.Set(FIRST_START_APP, value);
        }

        public static bool IsFirstStart()
        {
            // An install that never wrote this flag reads it as false.
            return Settings.Local.Get(FIRST_START_APP, false);
        }

        public static void SetDroidBackPressed(bool value)
        {
            Settings.Local.Set(DROID_BACK_PRESSED, value);
        }

        public static bool IsDroidBackPressed()
        {
            return Settings.Local.Get(DROID_BACK_PRESSED, false);
        }

        public static void SetDefaultSchedulingFirstStart(bool value)
        {
            Settings.Local.Set(DEFAULT_SCHEDULING_FIRST_START, value);
        }

        public static bool IsDefaultSchedulingFirstStart()
        {
            // This flag and the notification flag below both read as false until they are set.
            return Settings.Local.Get(DEFAULT_SCHEDULING_FIRST_START, false);
        }

        public static void SetDefaultNotificationFirstStart(bool value)
        {
            Settings.Local.Set(DEFAULT_NOTIFICATION_FIRST_START, value);
        }

        public static bool IsDefaultNotificationFirstStart()
        {
            return Settings.Local.Get(DEFAULT_NOTIFICATION_FIRST_START, false);
        }
    }
}
