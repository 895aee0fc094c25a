/*
 * Drives the Android app through its settings screens by tapping named views, choosing list rows
 * and answering time picker dialogs. After each step the tests check both the text on screen and
 * the value stored in AppSettings, and sometimes the alarm count. The last three tests call the
 * MvvmCross view presenter and the static SlideMenuView.ChangePresentation directly. They check
 * when a view model opens its own activity and when it becomes a fragment inside the SlideMenuView
 * host, and how push, replace, pop and close act on that host's back stack. Each test calls
 * LaterStart and then Launch before it touches any view.
 */
using System.Linq;
using Android.App;
using Android.Support.V4.App;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using HealthBattery.Core;
using HealthBattery.Core.Enums;
using HealthBattery.Core.ViewModels;
using HealthBattery.Droid;
using HealthBattery.Droid.Views;
using Xunit;

namespace HealthBattery.Tests
{
    public class SettingsNavigationTests : PhoneTestBase
    {
        /// <summary>
        /// Casts whatever dialog is showing to TimePickerDialog, so call it only right after a tap
        /// that opened a time picker; any other dialog, or none, makes the cast fail.
        /// </summary>
        private static void AnswerTimePicker(int hours, int minutes)
        {
            ((TimePickerDialog)Dialog.Showing).SetTimeAndConfirm(hours, minutes);
        }

        /// <summary>
        /// Reads the fragment back stack depth of the top activity, which must be a SlideMenuView
        /// or the cast throws.
        /// </summary>
        private static int BackStack
        {
            get { return ((SlideMenuView)Top).SupportFragmentManager.BackStackEntryCount; }
        }

        [Fact]
        public void SettingsSetModesTimesAndSwitchesAndOpenAdvancedSettings()
        {
            LaterStart();
            Launch();
            Tap("btnActionBarSettings");
            Assert.IsType<SettingsView>(Top);

            // Row 0 is the Easy preset, so the drain label must read "1h 0m" and the stored drain
            // time must match Mode.EASY.DrainTime.
            TapRow("lstMode", 0);
            Assert.Equal("Easy", Text("txtMode"));
            Assert.Equal("1h 0m", Text("txtDrainTime"));
            Assert.Equal(Mode.EASY.DrainTime, AppSettings.GetDrainTime());

            // Editing one time by hand turns the mode label to Custom; 0h 7m is stored as 7 ×
            // 60000 = 420000 ms.
            Tap("txtChargeTime");
            AnswerTimePicker(0, 7);
            Assert.Equal("0h 7m", Text("txtChargeTime"));
            Assert.Equal("Custom", Text("txtMode"));
            Assert.Equal(7 * 60000, AppSettings.GetChargeTime());
            // Easy is chosen again first, so the Custom label checked below comes from the
            // drain-time edit and not from the charge-time edit before it.
            TapRow("lstMode", 0);
            Tap("txtDrainTime");
            AnswerTimePicker(0, 9);
            Assert.Equal("Custom", Text("txtMode"));
            Assert.Equal(9 * 60000, AppSettings.GetDrainTime());

            Tap("switchSound");
            Assert.False(AppSettings.IsNotificationSoundAllowed());
            Assert.Equal("Off", Text("txtSoundStatus"));
            var settings = ((SettingsView)Top).SettingsViewModel;
            // Snapshot of the four notification flags, with sound already switched off.
            var stored = new[] { false, AppSettings.IsNotificationVibrateAllowed(), AppSettings.IsBatteryEmptyNotificationAllowed(), AppSettings.IsBatteryFullNotificationAllowed() };
            // Setting each property to its own current value must change nothing, either in
            // AppSettings or in the view model; both asserts below compare against the snapshot.
            settings.SoundChecked = settings.SoundChecked;
            settings.VibrateChecked = settings.VibrateChecked;
            settings.EmptyChecked = settings.EmptyChecked;
            settings.FullChecked = settings.FullChecked;
            Assert.Equal(stored, new[] { AppSettings.IsNotificationSoundAllowed(), AppSettings.IsNotificationVibrateAllowed(), AppSettings.IsBatteryEmptyNotificationAllowed(), AppSettings.IsBatteryFullNotificationAllowed() });
            Assert.Equal(stored, new[] { settings.SoundChecked, settings.VibrateChecked, settings.EmptyChecked, settings.FullChecked });
            Tap("switchNotifications");
            Assert.False(AppSettings.IsNotificationsAllowed());
            Assert.Equal("Disabled", Text("txtNotificationsStatus"));
            Tap("switchScheduling");
            Assert.False(AppSettings.IsSchedulingAllowed());
            Assert.Equal("Disabled", Text("txtSchedulingStatus"));

            // A preset is chosen before opening advanced settings, so the Custom label after Back
            // shows that toggling skip moved the mode off that preset.
            TapRow("lstMode", 1);
            Tap("btnAdvancedSettings");
            Assert.IsType<AdvancedSettingsView>(Top);
            Tap("switchSkip");
            Application.PressBack();
            Assert.Equal("Custom", Text("txtMode"));
        }

        [Fact]
        public void AdvancedSettingsStoreEachControlAndTheBatteryScreenFollowsWhenBack()
        {
            LaterStart(0.01);
            // Moderate mode is stored before launch, which makes the battery screen show the skip
            // button.
            AppSettings.SetModeId(DifficultyType.Moderate);
            Launch();
            Assert.True(Shows("btnSkip"));
            Tap("btnActionBarSettings");
            Tap("btnAdvancedSettings");

            Tap("switchAutoStart");
            // Switching auto start on is expected to leave two alarms registered.
            Assert.True(AppSettings.IsAutoStart());
            Assert.Equal(2, Alarms.Alarms.Count);
            Tap("txtStartAtTime");
            AnswerTimePicker(9, 30);
            Assert.Equal("9h 30m", Text("txtStartAtTime"));
            // 9h 30m is 9 × 60 + 30 = 570 minutes, stored as 570 × 60000 = 34200000 ms; 17h 0m is
            // 17 × 3600000 = 61200000 ms.
            Assert.Equal(570 * 60000, AppSettings.GetAutoStartAt());
            Tap("txtStopAtTime");
            AnswerTimePicker(17, 0);
            Assert.Equal(17 * 3600000, AppSettings.GetAutoStopAt());

            Tap("txtSnoozeTime");
            AnswerTimePicker(0, 20);
            Assert.Equal("0h 20m", Text("txtSnoozeTime"));
            Assert.Equal(20 * 60000, AppSettings.GetSnoozeTime());
            // Changing the snooze time also moves the stored mode from Moderate to Custom.
            Assert.Equal(DifficultyType.Custom, AppSettings.GetModeId());
            Find<NumberPicker>("numberPickerPulse").Pick(5);
            Assert.Equal(5, AppSettings.GetSnoozeNumber());
            Tap("switchSnooze");
            Assert.False(AppSettings.IsSnoozeAllowed());
            Tap("switchSkip");
            Assert.False(AppSettings.IsSkipAllowed());
            Assert.Equal("Disabled", Text("txtSkipStatus"));
            Tap("switchInstantCharge");
            Assert.Equal("Disabled", Text("txtInstantChargeStatus"));

            Tap("btnActionBarBack");
            Assert.IsType<SettingsView>(Top);
            Tap("btnActionBarBack");
            Assert.IsType<BatteryView>(Top);
            // With snooze, skip and instant charge turned off, the battery screen shows none of
            // its action controls.
            Assert.False(Shows("layoutActions") || Shows("btnSnooze") || Shows("btnSkip") || Shows("btnCharge"));
        }

        [Fact]
        public void DaysOfWeekOpenAsAFragmentStoreATickAndBackReturns()
        {
            LaterStart();
            // Auto start is on before launch; the test then opens the days-of-week list from
            // advanced settings.
            AppSettings.SetAutoStart(true);
            Launch();
            Tap("btnActionBarSettings");
            Tap("btnAdvancedSettings");
            Tap("btnDaysOfWeek");
            // Days of week opens as a fragment, so the top activity is the SlideMenuView host, and
            // its action bar title names the screen.
            Assert.IsType<SlideMenuView>(Top);
            Assert.Equal("Days of Week", ((SlideMenuView)Top).SupportActionBar.Title);
            var days = Find<ListView>("lstDays");
            Assert.Equal(7, days.ChildCount);
            // Row 6 is the one the test treats as Sunday, and it starts unticked while row 0
            // starts ticked; its tick is stored at index 6 of GetDoWs.
            var sunday = days.GetChildAt(6).FindViewById<CheckBox>(Resource.Id.chkDay);
            Assert.False(sunday.Checked);
            Assert.True(days.GetChildAt(0).FindViewById<CheckBox>(Resource.Id.chkDay).Checked);

            sunday.PerformClick();
            Assert.True(AppSettings.GetDoWs()[6]);
            // Ticking a day leaves the alarm count at two.
            Assert.Equal(2, Alarms.Alarms.Count);

            Tap("btnActionBarBack");
            Assert.IsType<AdvancedSettingsView>(Top);
            Tap("btnDaysOfWeek");
            // When the list is reopened, the tick is read back from the stored settings.
            Assert.True(Find<ListView>("lstDays").GetChildAt(6).FindViewById<CheckBox>(Resource.Id.chkDay).Checked);
            Tap("btnActionBarBack");
            // After leaving the fragment, advanced settings still works: the snooze field opens a
            // time picker.
            Tap("txtSnoozeTime");
            Assert.IsType<TimePickerDialog>(Dialog.Showing);
        }

        [Fact]
        public void TheMenuOpensSettingsAndTheBattery()
        {
            LaterStart();
            Launch();
            Mvx.Resolve<IMvxViewPresenter>().Show(new MvxViewModelRequest(typeof(DaysOfWeekViewModel), null, null, null));
            // The host's menu list has rows whose first child is a TextView, reading Battery and
            // then Settings.
            Assert.Equal(new[] { "Battery", "Settings" }, Enumerable.Range(0, 2).Select(i => ((TextView)((LinearLayout)Find<ListView>("lstMenu").GetChildAt(i)).GetChildAt(0)).Text));
            TapRow("lstMenu", 1);
            Assert.IsType<SettingsView>(Top);
            // Back from settings returns to the host, so its menu can be tapped again.
            Top.OnBackPressed();
            TapRow("lstMenu", 0);
            Assert.IsType<BatteryView>(Top);
        }

        [Fact]
        public void ThePresenterSendsFragmentsToTheHostAndActivitiesToTheirOwnScreen()
        {
            LaterStart();
            Launch();
            var presenter = Mvx.Resolve<IMvxViewPresenter>();
            presenter.Show(new MvxViewModelRequest(typeof(SettingsViewModel), null, null, null));
            Assert.IsType<SettingsView>(Top);
            presenter.ChangePresentation(new ReplacePresentationHint<BatteryViewModel>());
            Assert.IsType<BatteryView>(Top);

            presenter.Show(new MvxViewModelRequest(typeof(DaysOfWeekViewModel), null, null, null));
            Assert.IsType<SlideMenuView>(Top);
            // The host tags each fragment with its view model type's full name; closing that view
            // model leaves the host and shows BatteryView.
            var fragment = (Fragment)((SlideMenuView)Top).SupportFragmentManager.FindFragmentByTag(typeof(DaysOfWeekViewModel).ToString());
            presenter.ChangePresentation(new MvxClosePresentationHint(((DaysOfWeekView)fragment).ViewModel));
            Assert.IsType<BatteryView>(Top);

            // A replace hint with parameters keeps a fragment view model inside the host but opens
            // an activity view model as its own screen.
            presenter.ChangePresentation(new ReplacePresentationParamHint<DaysOfWeekViewModel>(new { animation = "FromBottom" }));
            Assert.NotNull(((SlideMenuView)Top).SupportFragmentManager.FindFragmentByTag(typeof(DaysOfWeekViewModel).ToString()));
            presenter.ChangePresentation(new ReplacePresentationParamHint<SettingsViewModel>(new { animation = "FromBottom" }));
            Assert.IsType<SettingsView>(Top);
        }

        [Fact]
        public void TheFragmentHostIgnoresARepeatedPushReplacesItsStackAndPopsToLeave()
        {
            LaterStart();
            Launch();
            var daysOfWeek = typeof(DaysOfWeekViewModel);
            var request = new MvxViewModelRequest(daysOfWeek, null, null, null);
            SlideMenuView.ChangePresentation(Top, BaseNavigationRootView.CommandType.Push, typeof(SlideMenuView), false, daysOfWeek);
            var first = ((SlideMenuView)Top).SupportFragmentManager.FindFragmentByTag(daysOfWeek.ToString());
            // A second push of the same fragment type, this time with a request, adds no entry:
            // the back stack stays at one and there is only one host activity.
            SlideMenuView.ChangePresentation(Top, BaseNavigationRootView.CommandType.Push, typeof(SlideMenuView), false, daysOfWeek, request);
            Assert.Equal(1, BackStack);
            Assert.Equal(1, Application.Activities.Count(a => a is SlideMenuView));

            // Replace puts a new fragment instance in place while the back stack still holds one
            // entry, and the new fragment lists all seven days.
            SlideMenuView.ChangePresentation(Top, BaseNavigationRootView.CommandType.Replace, typeof(SlideMenuView), false, daysOfWeek);
            Assert.Equal(1, BackStack);
            Assert.NotSame(first, ((SlideMenuView)Top).SupportFragmentManager.FindFragmentByTag(daysOfWeek.ToString()));
            Assert.Equal(7, Find<ListView>("lstDays").ChildCount);

            // Pop with no view model type closes the host and returns to BatteryView.
            SlideMenuView.ChangePresentation(Top, BaseNavigationRootView.CommandType.Pop, typeof(SlideMenuView), false);
            Assert.IsType<BatteryView>(Top);
        }
    }
}
