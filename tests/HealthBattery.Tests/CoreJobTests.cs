/*
 * Tests the core's navigation helpers against CoreTestBase's recording presenter. Push of a dialog
 * returns a task that completes only when a dialog of that type answers. Navigation calls are
 * expected to do nothing while the platform is unknown.
 */
using System.Linq;
using System.Threading.Tasks;
using Cirrious.MvvmCross.ViewModels;
using HealthBattery.Core;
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

        [Fact]
        public async Task PushingADialogWaitsForItsAnswerAndTheAnswerIsUsedOnce()
        {
            // The push is still pending after 700 ms. A new dialog of the same type answering with
            // its left button completes it with true and is closed through a single close hint.
            var pushed = new SlideMenuViewModel().Push<TestDialog>();
            await Task.Delay(700);
            Assert.False(pushed.IsCompleted);
            var dialog = new TestDialog();
            dialog.LeftButtonCommand.Execute(null);
            Assert.True(await pushed);
            Assert.Same(dialog, ((MvxClosePresentationHint)Shown.Hints.Single()).ViewModelToClose);

            // A second push must wait for a fresh answer rather than reuse the first one, even
            // though the same dialog instance answers again.
            var next = new SlideMenuViewModel().Push<TestDialog>();
            await Task.Delay(700);
            Assert.False(next.IsCompleted);
            dialog.LeftButtonCommand.Execute(null);
            Assert.True(await next);
        }

        [Fact]
        public void NavigationDoesNothingUntilThePlatformIsSet()
        {
            // With the platform Unknown, Pop and Replace must leave the presenter with no requests
            // and no hints.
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
