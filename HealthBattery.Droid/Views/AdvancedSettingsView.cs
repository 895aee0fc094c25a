using System;
using Android.App;
using Android.Content.PM;
using HealthBattery.Core;
using HealthBattery.Core.Helpers;
using HealthBattery.Core.ViewModels;
using HealthBattery.Droid.CustomUI.ActionBar;
using HealthBattery.Droid.CustomUI.Controls.ActionBar;
using HealthBattery.Droid.Helpers;

namespace HealthBattery.Droid.Views
{
    [Activity(Label = "Zenergy", Icon = "@drawable/icon", Theme = "@style/ZenergyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    [ViewModel(typeof (AdvancedSettingsViewModel))]
    public class AdvancedSettingsView : MvxActionBarActivity
    {
        private Android.Widget.TextView txtSnoozeTime;
        private Android.Widget.TextView txtStartAtTime;
        private Android.Widget.TextView txtStopAtTime;
        private Android.Widget.NumberPicker numberPickerPulse;
        public AdvancedSettingsViewModel AdvancedSettingsViewModel
        { 
            get { return (AdvancedSettingsViewModel)ViewModel; }
        }

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.AdvancedSettingsView);

            numberPickerPulse = FindViewById<Android.Widget.NumberPicker>(Resource.Id.numberPickerPulse);
            // The snooze count is limited to 1 to 10.
            numberPickerPulse.MaxValue = 10;
            numberPickerPulse.MinValue = 1;
            // The stored value is read before ValueChanged is attached, so setting it here does
            // not write back to the view model.
            numberPickerPulse.Value = SnoozeNumber;
            numberPickerPulse.ValueChanged += SnoozeCount_NumberPickerCallback;
            // Blocking descendant focus stops the keyboard from opening for the picker's text
            // field.
            numberPickerPulse.DescendantFocusability = Android.Views.DescendantFocusability.BlockDescendants;

            // Settings button which opens the TimePicker for Snooze time in ViewModel
            txtSnoozeTime = FindViewById<Android.Widget.TextView>(Resource.Id.txtSnoozeTime);
            txtSnoozeTime.Click += txtSnoozeTime_Click;
            // show the SnoozeTime text and the snooze count
            UpdateTimeSnoozeTime();

            // The start and stop times open a TimePicker that runs the view model's command
            txtStartAtTime = FindViewById<Android.Widget.TextView>(Resource.Id.txtStartAtTime);
            txtStartAtTime.Click += txtStartAtTime_Click;
            txtStopAtTime = FindViewById<Android.Widget.TextView>(Resource.Id.txtStopAtTime);
            txtStopAtTime.Click += txtStopAtTime_Click;

            ActionBarHelper.InitAppsActionBar(SupportActionBar,"Advanced Settings");
        }

        private void ListClicked(object sender, Android.Content.DialogClickEventArgs e)
        {
            
        }

        private void CancelClicked(object sender, Android.Content.DialogClickEventArgs e)
        {
        }

        protected override void OnStop()
        {
            // Handlers are detached while the activity is stopped and attached again in OnRestart.
            txtSnoozeTime.Click -= txtSnoozeTime_Click;
            numberPickerPulse.ValueChanged -= SnoozeCount_NumberPickerCallback;
            txtStartAtTime.Click -= txtStartAtTime_Click;
            txtStopAtTime.Click -= txtStopAtTime_Click;

            base.OnStop();
        }

        protected override void OnRestart()
        {
            base.OnRestart();

            txtSnoozeTime.Click += txtSnoozeTime_Click;
            numberPickerPulse.ValueChanged += SnoozeCount_NumberPickerCallback;
            txtStartAtTime.Click += txtStartAtTime_Click;
            txtStopAtTime.Click += txtStopAtTime_Click;
        }


        /// <summary>
        /// Numberwheel for Snooze mode 
        /// Event: ValueChanged update viewmodel and Number Wheel 
        /// </summary>
        public int SnoozeNumber
        {
            get { return AdvancedSettingsViewModel.SnoozeNumber; }
            set
            {
                AdvancedSettingsViewModel.SnoozeNumber = value;
                // Writing numberPickerPulse.Value from code does not raise ValueChanged, so the
                // callback and this setter do not loop.
                numberPickerPulse.Value = SnoozeNumber;
            }
        }

        private void UpdateTimeSnoozeTime()
        {
            txtSnoozeTime.Text = AdvancedSettingsViewModel.TextSnoozeTime;
            SnoozeNumber = AdvancedSettingsViewModel.SnoozeNumber;
        }


        /// <summary>
        /// TimePicker for Snooze mode 
        /// Event: TimeSet update viewmodel and SnoozenumberWheel 
        /// </summary>
        public long SnoozeTime
        {
            get { return AdvancedSettingsViewModel.SnoozeTime; }
            set
            {
                AdvancedSettingsViewModel.SnoozeTime = value;
                // Any change to the snooze time switches the view model to custom mode.
                AdvancedSettingsViewModel.SetCustomMode(); 

                UpdateTimeSnoozeTime();
            }
        }
        private void txtSnoozeTime_Click(object sender, EventArgs e)
        {
            // The snooze time is stored in milliseconds; for example, 5,400,000 ms opens the
            // picker at 1 hour 30 minutes.
            var timespan = TimeSpan.FromMilliseconds(SnoozeTime);
            // Hours beyond 23 and any seconds are dropped, because the picker works with a 24-hour
            // clock.
            var timePickerDialog = new TimePickerDialog(this, SnoozeTime_TimePickerCallback, timespan.Hours, timespan.Minutes, true);
            timePickerDialog.Show();
        }

        private void SnoozeTime_TimePickerCallback(object sender, TimePickerDialog.TimeSetEventArgs e)
        {
            // For example, picking 0:15 stores 900,000 ms.
            SnoozeTime = (long)(new TimeSpan(e.HourOfDay, e.Minute, 0).TotalMilliseconds);
        }


        /// <summary>
        /// TimePickers for the auto start and stop times
        /// Event: TimeSet runs the view model's command with the picked time of day
        /// </summary>
        private void txtStartAtTime_Click(object sender, EventArgs e)
        {
            this.ShowTimePicker(AdvancedSettingsViewModel.StartAtTime, AdvancedSettingsViewModel.StartAtTimeValueChangedCommand);
        }

        private void txtStopAtTime_Click(object sender, EventArgs e)
        {
            this.ShowTimePicker(AdvancedSettingsViewModel.StopAtTime, AdvancedSettingsViewModel.EndAtTimeValueChangedCommand);
        }

        private void SnoozeCount_NumberPickerCallback(object sender, Android.Widget.NumberPicker.ValueChangeEventArgs e)
        {
            SnoozeNumber = e.NewVal;
        }

        protected override void OnDestroy()
        {
            // Checks the settings from SplashScreen is still processing 
            if (AppSettings.IsFirstStart())
            {
                AppSettings.SetDroidBackPressed(true);

            }
            base.OnDestroy();
        }
    }
}
