/*
 * Checks single rules in the core's settings, dialogs, commands and view models on the
 * CoreTestBase setup, each against its own settings file.
 */
using HealthBattery.Core;
using HealthBattery.Core.Enums;
using HealthBattery.Core.Resources;
using HealthBattery.Core.ViewModels;
using HealthBattery.Core.ViewModels.Dialogs;
using System.Collections.Generic;
using Xunit;

namespace HealthBattery.Tests
{
    public class CoreRuleTests : CoreTestBase
    {
        [Fact]
        public void CustomModeKeepsTheTuningValuesAPresetOverwritesThem()
        {
            // A drain time set while a preset is active survives a switch to Custom, which reads
            // back as "Custom". Choosing Easy overwrites it with the Easy preset.
            AppSettings.SetModeId(DifficultyType.Active);
            AppSettings.SetDrainTime(1234);
            AppSettings.SetModeId(DifficultyType.Custom);
            Assert.Equal(1234, AppSettings.GetDrainTime());
            Assert.Equal("Custom", AppSettings.GetModeString());
            AppSettings.SetModeId(DifficultyType.Easy);
            Assert.Equal(Mode.EASY.DrainTime, AppSettings.GetDrainTime());
        }

        [Fact]
        public void OnlyTheTextFalseHidesADialogsRightButton()
        {
            // "no" leaves the right button visible. Only the text produced by false.ToString()
            // hides it.
            var dialog = new BaseDialogViewModel();
            dialog.Parameters = new Dictionary<string, string> { { "RightButtonVisible", "no" } };
            Assert.True(dialog.RightButtonVisible);
            dialog.Parameters = new Dictionary<string, string> { { "RightButtonVisible", false.ToString() } };
            Assert.False(dialog.RightButtonVisible);
        }

        [Fact]
        public void AnIntCommandChecksTheConvertedParameterOnIOS()
        {
            // On iOS the command is handed the string "3". It is converted to 3, passes the x > 2
            // check, and runs with that value.
            AppRes.Platform = PlatformType.iOS;
            var got = 0;
            new CMvxCommand<int>(x => got = x, x => x > 2).Execute("3");
            Assert.Equal(3, got);
        }

        [Fact]
        public void TheSnoozeCommandsStoreTheirValueAndShowIt()
        {
            // The text "4.0" is stored as snooze number 4. Setting a snooze time of 20 minutes
            // raises a change for TextSnoozeTime, which updates the shown text.
            var advanced = new AdvancedSettingsViewModel();
            advanced.CheckSnoozeNumberCommand.Execute("4.0");
            Assert.Equal(4, AppSettings.GetSnoozeNumber());
            var raised = new List<string>();
            advanced.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            advanced.SnoozeTimeValueChangedCommand.Execute(new System.DateTime(2026, 1, 1, 0, 20, 0));
            Assert.Contains("TextSnoozeTime", raised);
        }

        [Fact]
        public void NotificationsReadAsOnDuringTheFirstStartOnAndroid()
        {
            // The base class sets the platform to Android. During the first start, push
            // notifications read as on; turning them off clears the first-start flag, so they read
            // as off.
            AppSettings.SetDefaultNotificationFirstStart(true);
            var settings = new SettingsViewModel();
            Assert.True(settings.PushNotificationsEnabled);
            settings.PushNotificationsEnabled = false;
            Assert.False(AppSettings.IsDefaultNotificationFirstStart());
            Assert.False(settings.PushNotificationsEnabled);
        }
    }
}
