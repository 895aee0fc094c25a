/*
 * Settings screen: inflates the SettingsView layout bound to SettingsViewModel, opens time pickers
 * from the charge and drain time labels, and shows the custom action bar titled Settings. On
 * restart it refreshes the view model's mode text.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using HealthBattery.Core.Helpers;
using HealthBattery.Core.Resources;
using HealthBattery.Core.ViewModels;
using HealthBattery.Droid.CustomUI.ActionBar;
using HealthBattery.Droid.CustomUI.Controls.ActionBar;
using HealthBattery.Droid.Helpers;

namespace HealthBattery.Droid.Views
{
    [Activity(Label = "Zenergy", Icon = "@drawable/icon", Theme = "@style/ZenergyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    [ViewModel(typeof(SettingsViewModel))]
    public class SettingsView : MvxActionBarActivity
    {
        private TextView txtChargeTime;
        private TextView txtDrainTime;

        public SettingsViewModel SettingsViewModel
        {
            // Valid only after base.OnCreate has loaded the view model; before that the cast gives
            // null.
            get { return (SettingsViewModel)ViewModel; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Runs after base.OnCreate, so the view model is already the data context when the
            // layout's bindings inflate.
            SetContentView(Resource.Layout.SettingsView);

            // Each time opens a TimePicker that hands the picked time to the view model's command
            txtChargeTime = FindViewById<TextView>(Resource.Id.txtChargeTime);
            // The time is read at click time, so the picker opens at the current value, taken as
            // milliseconds into the day: 3600000 opens at 01:00.
            txtChargeTime.Click += (sender, e) => this.ShowTimePicker(SettingsViewModel.ChargeTime, SettingsViewModel.ChargeTimeValueChangedCommand);
            txtDrainTime = FindViewById<TextView>(Resource.Id.txtDrainTime);
            txtDrainTime.Click += (sender, e) => this.ShowTimePicker(SettingsViewModel.DrainTime, SettingsViewModel.DrainTimeValueChangedCommand);

            // The settings button stays hidden; the back button uses the default, shown.
            ActionBarHelper.InitAppsActionBar(SupportActionBar, AppRes.Strings.Settings);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            // Advanced settings may have turned the mode Custom while this screen was away.
            SettingsViewModel.UpdateModeString();
        }
    }
}
