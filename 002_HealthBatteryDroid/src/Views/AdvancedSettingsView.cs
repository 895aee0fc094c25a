using System;
using Android.App;
using Android.Content.PM;
using HealthBattery.Core;
using HealthBattery.Core.Helpers;
using HealthBattery.Core.ViewModels;
using HealthBattery.Droid.CustomUI.ActionBar;
using HealthBattery.Droid.CustomUI.Controls.ActionBar;
using Zenergy;

namespace HealthBattery.Droid.Views
{
    [Activity(Label = "Zenergy", Icon = "@drawable/icon", Theme = "@style/ZenergyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    [ViewModel(typeof (AdvancedSettingsViewModel))]
    public class AdvancedSettingsView : MvxActionBarActivity
    {
        private Android.Widget.TextView txtSnoozeTime;
        private Android.Widget.NumberPicker np;
        public AdvancedSettingsViewModel AdvancedSettingsViewModel
        { 
            get { return (AdvancedSettingsViewModel)ViewModel; }
        }

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.AdvancedSettingsView);

            np = FindViewById<Android.Widget.NumberPicker>(Resource.Id.numberPickerPulse);
            // The snooze count is limited to 1 to 10.
            np.MaxValue = 10;
            np.MinValue = 1;
            // The stored value is read before ValueChanged is attached, so setting it here does
            // not write back to the view model.
            np.Value = SnoozeNumber;
            np.ValueChanged += SnoozeCount_NumberPickerCallback;
            // Blocking descendant focus stops the keyboard from opening for the picker's text
            // field.
            np.DescendantFocusability = Android.Views.DescendantFocusability.BlockDescendants;

            // Settings button which opens the TimePicker for Snooze time in ViewModel
            txtSnoozeTime = FindViewById<Android.Widget.TextView>(Resource.Id.txtSnoozeTime);
            txtSnoozeTime.Click += txtSnoozeTime_Click;
            // show the SnoozeTime text and the snooze count
            UpdateTimeSnoozeTime();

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
            // Handlers are detached in OnStop but only attached again in OnCreate, so once the
            // activity is stopped and restarted without being recreated the controls no longer
            // respond.
            txtSnoozeTime.Click -= txtSnoozeTime_Click;
            np.ValueChanged -= SnoozeCount_NumberPickerCallback;

            base.OnStop();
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
                // Writing np.Value from code does not raise ValueChanged, so the callback and this
                // setter do not loop.
                np.Value = SnoozeNumber;
            }
        }

        private void UpdateTimeSnoozeTime()
        {
            txtSnoozeTime.Text = ((AdvancedSettingsViewModel)ViewModel).TextSnoozeTime;
            SnoozeNumber = ((AdvancedSettingsViewModel)ViewModel).SnoozeNumber;
        }


        /// <summary>
        /// TimePicker for Snooze mode 
        /// Event: TimeSet update viewmodel and SnoozenumberWheel 
        /// </summary>
        public long SnoozeTime
        {
            get { return ((AdvancedSettingsViewModel) ViewModel).SnoozeTime; }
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
