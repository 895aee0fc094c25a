/*
 * Chooses which view model the MvvmCross app opens first, based on AppSettings.IsFirstStart, and
 * on one of the two paths writes a set of default preferences before anything is shown.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using HealthBattery.Core.Extensions;
using HealthBattery.Core.Helpers;
using HealthBattery.Core.ViewModels;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace HealthBattery.Core
{
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            // When IsFirstStart returns false, the start screen is registered and the defaults
            // below are stored. When it returns true, the battery screen opens and the stored
            // settings are left untouched.
            if (!AppSettings.IsFirstStart())
            {
                RegisterAppStart<StartScreenViewModel>();
                SetStartSettings();
            }
            else
                RegisterAppStart<BatteryViewModel>();
        }

        /// <summary>
        /// Sets the start settings.
        /// </summary>
        void SetStartSettings()
        {
            AppSettings.SetAutoStart(true);
            AppSettings.SetNotificationsAllowed(true);
            AppSettings.SetSchedulingAllowed(true);

            AppSettings.SetBatterylevel(AppSettings.DEFAULT_BATTERY_LEVEL);
            AppSettings.SetBatteryEmptyNotificationAllowed(true);
            AppSettings.SetBatteryFullNotificationAllowed(true);
            AppSettings.SetDefaultNotificationFirstStart(true);

            AppSettings.SetNotificationVibrateAllowed(true);
            AppSettings.SetNotificationSoundAllowed(true);
            // Seven flags are stored in order by SetDoWs: the first five are true and the last two
            // are false.
            var dows = new ObservableCollection<bool>();
            dows.Add(true);
            dows.Add(true);
            dows.Add(true);
            dows.Add(true);
            dows.Add(true);
            dows.Add(false);
            dows.Add(false);

            AppSettings.SetDoWs(dows);
        }
    }
}
