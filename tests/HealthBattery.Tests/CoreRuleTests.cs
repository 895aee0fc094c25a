using HealthBattery.Core;
using HealthBattery.Core.Enums;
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
            var dialog = new BaseDialogViewModel();
            dialog.Parameters = new Dictionary<string, string> { { "RightButtonVisible", "no" } };
            Assert.True(dialog.RightButtonVisible);
            dialog.Parameters = new Dictionary<string, string> { { "RightButtonVisible", false.ToString() } };
            Assert.False(dialog.RightButtonVisible);
        }

        [Fact]
        public void NotificationsReadAsOnDuringTheFirstStartOnAndroid()
        {
            AppSettings.SetDefaultNotificationFirstStart(true);
            var settings = new SettingsViewModel();
            Assert.True(settings.PushNotificationsEnabled);
            settings.PushNotificationsEnabled = false;
            Assert.False(AppSettings.IsDefaultNotificationFirstStart());
            Assert.False(settings.PushNotificationsEnabled);
        }
    }
}
