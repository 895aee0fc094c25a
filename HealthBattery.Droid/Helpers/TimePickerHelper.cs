using System;
using System.Windows.Input;
using Android.App;

namespace HealthBattery.Droid.Helpers
{
    public static class TimePickerHelper
    {
        /// <summary>
        /// Opens a 24-hour TimePicker at the given time of day (milliseconds); the picked time runs
        /// the command as today's date at that hour and minute.
        /// </summary>
        public static void ShowTimePicker(this Activity activity, long time, ICommand command)
        {
            var timespan = TimeSpan.FromMilliseconds(time);
            var timePickerDialog = new TimePickerDialog(activity, (sender, e) => command.Execute(DateTime.Today.Add(new TimeSpan(e.HourOfDay, e.Minute, 0))), timespan.Hours, timespan.Minutes, true);
            timePickerDialog.Show();
        }
    }
}
