using System;
using System.Collections.ObjectModel;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Cirrious.CrossCore;
using HealthBattery.Core;
using Java.Lang;
using Java.Util;
using Object = Java.Lang.Object;

namespace HealthBattery.Droid
{
	public class SchedulerHelper
	{
		protected static Context _context;
		protected AppSettings AppSettings;

		public void CheckSchedule(out Calendar autoStartAt, out Calendar autoStopAt)
		{
			Mvx.TryResolve(out AppSettings);

			var daysOfWeek = new ObservableCollection<DayOfWeekViewModel>();
			// Monday comes first because FindNearestAlarmTime indexes this list with Monday as 0;
			// the defaults are weekdays on and weekend off.
			daysOfWeek.Add(new DayOfWeekViewModel { Day = "Monday", IsChecked = true, DayId = DayOfWeeks.Monday, });
			daysOfWeek.Add(new DayOfWeekViewModel { Day = "Tuesday", IsChecked = true, DayId = DayOfWeeks.Tuesday, });
			daysOfWeek.Add(new DayOfWeekViewModel { Day = "Wednesday", IsChecked = true, DayId = DayOfWeeks.Wednesday, });
			daysOfWeek.Add(new DayOfWeekViewModel { Day = "Thursday", IsChecked = true, DayId = DayOfWeeks.Thursday, });
			daysOfWeek.Add(new DayOfWeekViewModel { Day = "Friday", IsChecked = true, DayId = DayOfWeeks.Friday, });
			daysOfWeek.Add(new DayOfWeekViewModel { Day = "Saturday", IsChecked = false, DayId = DayOfWeeks.Saturday, });
			daysOfWeek.Add(new DayOfWeekViewModel { Day = "Sunday", IsChecked = false, DayId = DayOfWeeks.Sunday, });

			var daysSelected = new DayOfWeekScheduleHelper().GetDaysOfWeek(daysOfWeek);

			var days = new ObservableCollection<bool>();
			foreach (DayOfWeekViewModel item in daysSelected)
			{
				days.Add(item.IsChecked);
			}

			// Start and stop times are found separately, so either can be null when no day is
			// enabled.
			autoStartAt = FindNearestAlarmTime(AppSettings.GetAutoStartAt(), days);
			autoStopAt = FindNearestAlarmTime(AppSettings.GetAutoStopAt(), days);
		}

		private Calendar FindNearestAlarmTime(long millis, ObservableCollection<bool> days)
		{
			// Set up the calendar to today at midnight, then add the time of day
			var target = Calendar.GetInstance(Java.Util.TimeZone.Default);
			target.Set(CalendarField.HourOfDay, 0);
			target.Set(CalendarField.Minute, 0);
			target.Set(CalendarField.Second, 0);
			target.Set(CalendarField.Millisecond, 0);
			// The time of day is in milliseconds from midnight, for example 9:00 is 32400000; the
			// cast to int holds for any value within one day.
			target.Add(CalendarField.Millisecond, (int)millis);

			// If we're past the time, add one day to move it forward.
			if (target.Before(Calendar.GetInstance(Java.Util.TimeZone.Default)))
				target.Add(CalendarField.DayOfYear, 1);

			// Find the next day of the week we've enabled
			for (int i = 0; i < 7; i++)
			{
				/*
                 * The Calendar Days of the week return a weird range:
                 * 
                 * Calendar.Sunday 		== 1
                 * Calendar.Monday 		== 2
                 * Calendar.Tuesday 		== 3
                 * Calendar.Wednesday 	== 4
                 * Calendar.Thursday 	== 5
                 * Calendar.Friday 		== 6
                 * Calendar.Saturday 	== 7
                 * 
                 * The days collection has 7 elements with the "zeroth" element representing
                 * Monday. This is what the "-2" is for. If the index goes below 0, we add 7. So Monday
                 * becomes (2 - 2 + 7) % 7 = 0... Sunday is (1 - 2 + 7) % 7 = 6.
                 */
				var calIndex = (target.Get(CalendarField.DayOfWeek) - 2 + 7) % 7;

				// Then test the day
				if (days[calIndex])
				{
					return target;
				}
				target.Add(CalendarField.DayOfYear, 1);
			}

			// Null is returned only when no day is enabled.
			return null;
		}
	}

	public partial class SchedulerService : Object, ISchedulerService
	{
		protected AppSettings AppSettings;
		protected static Context _context;

		public SchedulerService()
		{
			_context = Application.Context;
		}

		public void InitScheduler()
		{
			Mvx.TryResolve(out AppSettings);

			// Old alarms are always cancelled first, so turning auto start or scheduling off also
			// clears any pending start and stop.
			RemoveAlarms(_context);

			if (!AppSettings.IsAutoStart() || !AppSettings.IsSchedulingAllowed())
			{
				return;
			}

			var daysSelected = GetDaysSelected();

			var days = new ObservableCollection<bool>();
			foreach (var item in daysSelected)
			{
				days.Add(item.IsChecked);
			}

			//Start alarm fires the service intent without an action
			var startTime = FindNearestAlarmTime(AppSettings.GetAutoStartAt(), days);
			// Only the next start and stop are scheduled; the service sets them again when either
			// fires.
			SetAlarm(_context, startTime, BuildServicePendingIntent(_context, false));

			//Stop alarm fires the service intent with ACTION_STOP_SERVICE
			var stopTime = FindNearestAlarmTime(AppSettings.GetAutoStopAt(), days);
			SetAlarm(_context, stopTime, BuildServicePendingIntent(_context, true));

			// Covers the case where scheduling happens inside today's active window, where the
			// start alarm would only fire tomorrow.
			StartServiceIfNeed();
		}

		/// <summary>
		/// Sets the start alarm alone, at the next enabled day's start time.
		/// </summary>
		public void ScheduleAutoStartWeekNotifications()
		{
			var days = new ObservableCollection<bool>(GetDaysSelected().Select(day => day.IsChecked));
			SetAlarm(_context, FindNearestAlarmTime(AppSettings.GetAutoStartAt(), days), BuildServicePendingIntent(_context, false));
		}

		/// <summary>
		/// Sets the stop alarm alone, at the next enabled day's stop time.
		/// </summary>
		public void ScheduleAutoStopWeekNotifications()
		{
			var days = new ObservableCollection<bool>(GetDaysSelected().Select(day => day.IsChecked));
			SetAlarm(_context, FindNearestAlarmTime(AppSettings.GetAutoStopAt(), days), BuildServicePendingIntent(_context, true));
		}

		public void CancelAllSchedulerServiceNotifications()
		{
			RemoveAlarms(_context);
		}

		public void StartServiceIfNeed()
		{
			var daysSelected = GetDaysSelected();

			var startDate = DateTime.Now.Date.AddMilliseconds(AppSettings.GetAutoStartAt());
			var endDate = DateTime.Now.Date.AddMilliseconds(AppSettings.GetAutoStopAt());

			// Uses strict comparisons against today's times, so a stop time earlier than the start
			// time never counts as active.
			if (DateTime.Now > startDate && DateTime.Now < endDate)
			{
				// DayOfWeek runs from Sunday = 0; adding 6 mod 7 maps Monday to 0 and Sunday to 6.
				// This assumes DayOfWeeks is Monday-based from 0.
				if (daysSelected.Any(x => x.IsChecked && (int)x.DayId == ((int)DateTime.Now.DayOfWeek + 6) % 7))
				{
					var manager = (ActivityManager)_context.GetSystemService(Context.ActivityService);
					var isRunning = false;
					foreach (var service in manager.GetRunningServices(Int32.MaxValue))
					{
						if (service.Service.ClassName.EndsWith("." + typeof(MovementDetectionServiceDroid).Name))
						{
							isRunning = true;
							break;
						}
					}

					if (!isRunning)
					{
						_context.StartService(new Intent(_context, typeof(MovementDetectionServiceDroid)));
					}
				}
			}
		}

		private ObservableCollection<DayOfWeekViewModel> GetDaysSelected()
		{
			var daysOfWeek = new ObservableCollection<DayOfWeekViewModel>
			{
				new DayOfWeekViewModel
				{
					Day = "Monday",
					IsChecked = true,
					DayId = DayOfWeeks.Monday,
				},
				new DayOfWeekViewModel
				{
					Day = "Tuesday",
					IsChecked = true,
					DayId = DayOfWeeks.Tuesday,
				},
				new DayOfWeekViewModel
				{
					Day = "Wednesday",
					IsChecked = true,
					DayId = DayOfWeeks.Wednesday,
				},
				new DayOfWeekViewModel
				{
					Day = "Thursday",
					IsChecked = true,
					DayId = DayOfWeeks.Thursday,
				},
				new DayOfWeekViewModel
				{
					Day = "Friday",
					IsChecked = true,
					DayId = DayOfWeeks.Friday,
				},
				new DayOfWeekViewModel
				{
					Day = "Saturday",
					IsChecked = false,
					DayId = DayOfWeeks.Saturday,
				},
				new DayOfWeekViewModel
				{
					Day = "Sunday",
					IsChecked = false,
					DayId = DayOfWeeks.Sunday,
				}
			};

			return new DayOfWeekScheduleHelper().GetDaysOfWeek(daysOfWeek);
		}

		public void SetContext(object context)
		{
			if (context is Context)
			{
				_context =(Context)context;
			}
		}

		private Calendar FindNearestAlarmTime(long millis, ObservableCollection<bool> days)
		{
			// Today at midnight plus the time of day
			var alarmTime = Calendar.GetInstance(Java.Util.TimeZone.Default);
			alarmTime.Set(CalendarField.HourOfDay, 0);
			alarmTime.Set(CalendarField.Minute, 0);
			alarmTime.Set(CalendarField.Second, 0);
			alarmTime.Set(CalendarField.Millisecond, 0);
			// Same mapping as in SchedulerHelper: the Calendar Sunday = 1 becomes 6 and Monday = 2
			// becomes 0.
			alarmTime.Add(CalendarField.Millisecond, (int)millis);

			// Already past today, so start looking from tomorrow
			if (alarmTime.Before(Calendar.GetInstance(Java.Util.TimeZone.Default)))
				alarmTime.Add(CalendarField.DayOfYear, 1);

			// Walk forward at most a week until an enabled day (Monday first) is found
			for (int dayOffset = 0; dayOffset < 7; dayOffset++)
			{
				var dayIndex = (alarmTime.Get(CalendarField.DayOfWeek) - 2 + 7) % 7;
				if (days[dayIndex])
				{
					return alarmTime;
				}
				alarmTime.Add(CalendarField.DayOfYear, 1);
			}

			return null;
		}

		private void SetAlarm(Context context, Calendar date, PendingIntent pendingIntent)
		{
			if (date == null)
			{
				return;
			}

			// From API 19, Set may be delivered late, so SetExact keeps the time exact; older
			// versions fire at the exact time with Set.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
			{
				GetAlarmManager(context).SetExact(AlarmType.RtcWakeup, date.TimeInMillis, pendingIntent);
			}
			else
			{
				GetAlarmManager(context).Set(AlarmType.RtcWakeup, date.TimeInMillis, pendingIntent);
			}
		}

		private PendingIntent BuildServicePendingIntent(Context context, bool stopService)
		{
			var intent = new Intent(context, typeof(MovementDetectionServiceDroid));

			if (stopService)
				intent.SetAction(MovementDetectionServiceDroid.ACTION_STOP_SERVICE);

			//Return a service PendingIntent to be fired at the alarm time
			return PendingIntent.GetService(context, 0, intent, PendingIntentFlags.UpdateCurrent);
		}

		private AlarmManager GetAlarmManager(Context context)
		{
			return (AlarmManager)context.GetSystemService(Context.AlarmService);
		}

		private void RemoveAlarms(Context context)
		{
			//Build two PendingIntents to cancel the old alarms
			GetAlarmManager(context).Cancel(BuildServicePendingIntent(context, false));
			// Cancel matches by intent equality, so rebuilt intents with the same action cancel
			// the alarms set earlier.
			GetAlarmManager(context).Cancel(BuildServicePendingIntent(context, true));
		}
	}
}
