using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using HealthBattery.Core;
using HealthBattery.Core.Enums;
using HealthBattery.Core.Resources;
using HealthBattery.Core.ViewModels;
using HealthBattery.Core.ViewModels.Dialogs;
using HealthBattery.Core.ViewModels.SlideMenu;
using Xunit;

namespace HealthBattery.Tests
{
    public class CoreJobTests : CoreTestBase
    {
        public class TestDialog : BaseDialogViewModel
        {
        }

        private static DateTime TimeOfDay(int hours, int minutes)
        {
            return DateTime.Today.Add(new TimeSpan(hours, minutes, 0));
        }

        [Fact]
        public void FirstStartShowsTheStartScreenWithDefaultsAndALaterStartTheBattery()
        {
            new App().Initialize();
            Mvx.Resolve<IMvxAppStart>().Start();
            Assert.Equal(typeof(StartScreenViewModel), Shown.Requests.Last().ViewModelType);
            Assert.Equal(100, AppSettings.GetBatteryLevel());
            Assert.True(AppSettings.IsAutoStart() && AppSettings.IsNotificationsAllowed());
            Assert.Equal(new[] { true, true, true, true, true, false, false }, AppSettings.GetDoWs());

            new StartScreenViewModel();
            new App().Initialize();
            Mvx.Resolve<IMvxAppStart>().Start();
            Assert.Equal(typeof(BatteryViewModel), Shown.Requests.Last().ViewModelType);
        }

        [Fact]
        public void ChoosingAModeStoresItsPresetAndShowsTheBattery()
        {
            new StartScreenViewModel().SelectModerateCommand.Execute(null);
            Assert.Equal(DifficultyType.Moderate, AppSettings.GetModeId());
            Assert.Equal(Mode.MODERATE.DrainTime, AppSettings.GetDrainTime());
            Assert.Equal(Mode.MODERATE.SnoozeNumber, AppSettings.GetSnoozeNumber());
            Assert.Equal(typeof(BatteryViewModel), Shown.Requests.Single().ViewModelType);
        }

        [Fact]
        public void SettingsApplyPresetsTurnCustomOnATimeChangeAndToggleSwitches()
        {
            var settings = new SettingsViewModel();
            settings.CheckModeCommand.Execute("Easy");
            Assert.Equal("Easy", settings.ModeString);
            Assert.Equal(Mode.EASY.DrainTime, settings.DrainTime);
            Assert.Equal("1h 0m", settings.TextDrainTime);

            settings.ChargeTimeValueChangedCommand.Execute(TimeOfDay(0, 7));
            Assert.Equal("Custom", settings.ModeString);
            Assert.Equal(7 * 60000, AppSettings.GetChargeTime());
            Assert.Equal(Mode.EASY.DrainTime, AppSettings.GetDrainTime());

            settings.SoundChecked = true;
            Assert.True(AppSettings.IsNotificationSoundAllowed());
            Assert.Equal("On", settings.SoundStatus);
            settings.SwitchSchedulingCommand.Execute(null);
            Assert.True(AppSettings.IsSchedulingAllowed());
            Assert.Equal("Enabled", settings.SchedulingStatus);
        }

        [Fact]
        public void AdvancedSettingsStoreTheirValuesAndReInitTheScheduler()
        {
            AppSettings.SetModeId(DifficultyType.Moderate);
            var advanced = new AdvancedSettingsViewModel();
            advanced.CheckSnoozeNumberCommand.Execute("4");
            Assert.Equal(4, AppSettings.GetSnoozeNumber());
            Assert.Equal(DifficultyType.Custom, AppSettings.GetModeId());
            advanced.CheckSnoozeNumberCommand.Execute("many");
            Assert.Equal(4, advanced.SnoozeNumber);

            AppSettings.SetModeId(DifficultyType.Moderate);
            advanced.SkipStatusEnabled = false;
            Assert.False(AppSettings.IsSkipAllowed());
            Assert.Equal(DifficultyType.Custom, AppSettings.GetModeId());

            advanced.StartAtTimeValueChangedCommand.Execute(TimeOfDay(9, 30));
            Assert.Equal((long)TimeSpan.FromMinutes(570).TotalMilliseconds, AppSettings.GetAutoStartAt());
            Assert.Equal("9h 30m", advanced.TextStartAtTime);
            Assert.True(Schedule.Inits > 0);
        }

        [Fact]
        public void TickingADayStoresItAndReInitsTheScheduler()
        {
            new App().Initialize();
            var days = new DaysOfWeekViewModel();
            var saturday = days.Source[(int)DayOfWeeks.Saturday];
            Assert.False(saturday.IsChecked);
            saturday.IsChecked = true;
            saturday.IsCheckedCommand.Execute(null);
            Assert.Equal(new[] { true, true, true, true, true, true, false }, AppSettings.GetDoWs());
            Assert.Equal(1, Schedule.Inits);
            Assert.True(new DaysOfWeekViewModel().Source[(int)DayOfWeeks.Saturday].IsChecked);
        }

        [Fact]
        public void TheSlideMenuListsBatteryAndSettingsAndOpensThem()
        {
            var menu = new SlideMenuViewModel();
            Assert.Equal(new[] { "Battery", "Settings" }, menu.Items.Cast<NavigationItemViewModel>().Select(i => i.DisplayName));
            menu.OpenFragmentCommand.Execute(menu.Items[0]);
            Assert.Equal(typeof(BatteryViewModel), ((ReplacePresentationHint)Shown.Hints.Single()).GetViewModelType());
            menu.OpenFragmentCommand.Execute(menu.Items[1]);
            Assert.Equal(typeof(SettingsViewModel), Shown.Requests.Single().ViewModelType);
        }

        [Fact]
        public async Task PushingADialogWaitsForItsAnswer()
        {
            var pushed = new SlideMenuViewModel().Push<TestDialog>();
            await Task.Delay(700);
            Assert.False(pushed.IsCompleted);
            var dialog = new TestDialog();
            dialog.LeftButtonCommand.Execute(null);
            Assert.False(await pushed);
            Assert.Same(dialog, ((MvxClosePresentationHint)Shown.Hints.Single()).ViewModelToClose);
        }

        [Fact]
        public void NavigationDoesNothingUntilThePlatformIsSet()
        {
            AppRes.Platform = PlatformType.Unknown;
            new SettingsViewModel().Pop();
            new BatteryViewModelProbe().Replace<SettingsViewModel>();
            Assert.Empty(Shown.Hints);
            Assert.Empty(Shown.Requests);
        }

        private class BatteryViewModelProbe : BaseMenueNavigationViewModel
        {
        }
    }
}
