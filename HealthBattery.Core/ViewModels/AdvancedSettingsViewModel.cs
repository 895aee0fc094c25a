/*
 * Backs the advanced settings screen: schedule times and auto-start, snooze, skip and instant full
 * charge. Init copies stored values from AppSettings into backing fields; each property setter
 * then writes its value back to AppSettings and raises change notifications for the value and its
 * derived text. Setters for start, stop and auto-start also call InitScheduler on the resolved
 * scheduler service. Changes to snooze, skip and instant charge go through SetCustomMode, which
 * stores DifficultyType.Custom as the mode; SetMode with any other mode reloads the fields through
 * Init.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using Cirrious.CrossCore;
using Newtonsoft.Json;

using HealthBattery.Core.Resources;
using HealthBattery.Core.ViewModels;
using HealthBattery.Core.Enums;
using HealthBattery.Core.Extensions;

namespace HealthBattery.Core.ViewModels
{
    public class AdvancedSettingsViewModel : SecondaryNavigationViewModel
    {
        /// <summary>
        /// Resolved from the MvvmCross container in the constructor; the start, stop and auto-start
        /// setters call InitScheduler on it after storing their new value.
        /// </summary>
        ISchedulerService _schedulerService;

        public AdvancedSettingsViewModel()
        {
            Mvx.TryResolve(out _schedulerService);
            Init();
            // Choices "1" to "10" for the maximum snooze count, kept as strings;
            // CheckSnoozeNumberCommand parses the chosen string back to an int.
            SnoozeNumberList = new List<String>();
            for (int i = 1; i <= 10; i++)
            {
                SnoozeNumberList.Add(i.ToString());
            }
        }

        /// <summary>
        /// Assigns backing fields directly instead of going through the setters, so loading does
        /// not write values back, does not switch the mode to Custom and does not call
        /// InitScheduler. It raises no change notifications either, so a view already bound sees
        /// reloaded values only when it reads the properties again.
        /// </summary>
        public void Init()
        {
            _startAtTime = AppSettings.GetAutoStartAt();
            _stopAtTime = AppSettings.GetAutoStopAt();
            _autoStartEnabled = AppSettings.IsAutoStart();

            _snoozeStatusEnabled = AppSettings.IsSnoozeAllowed();
            _snoozeTime = AppSettings.GetSnoozeTime();
            _snoozeNumber = AppSettings.GetSnoozeNumber();

            _skipStatusEnabled = AppSettings.IsSkipAllowed();
            _instantFullChargeEnabled = AppSettings.IsInstantChargeAllowed();
        }

        public List<string> SnoozeNumberList { get; set; }

        CMvxCommand<string> _checkSnoozeNumberCommand;
        public CMvxCommand<string> CheckSnoozeNumberCommand
        {
            get 
            {
                _checkSnoozeNumberCommand = _checkSnoozeNumberCommand ?? new CMvxCommand<string>(value => 
                {
                    // Hack for Android, becouse int.TryParse doesn't parse string with point like "2.0":
                    // the part from the point on is dropped
                    if (AppRes.Platform == PlatformType.Anroid)
                    {
                        value = value.Split('.')[0];
                    }

                    int intValue;
                    // Text that still fails to parse, such as "abc" or an empty string, falls back
                    // to the stored count, so the count is rewritten unchanged but the mode still
                    // becomes Custom. On iOS the split is skipped, so "2.0" takes this fallback.
                    if (!int.TryParse(value, out intValue))
                    {
                        intValue = AppSettings.GetSnoozeNumber();
                    }

                    SnoozeNumber = intValue;
                    SetCustomMode();
                });
                return _checkSnoozeNumberCommand; 
            }
        }

        private int _snoozeNumber;
        /// <summary>
        /// The setter stores every assignment without comparing it to the current value and does
        /// not change the mode itself; CheckSnoozeNumberCommand calls SetCustomMode right after
        /// assigning.
        /// </summary>
        public int SnoozeNumber
        {
            get 
            {
                return _snoozeNumber;
            }
            set 
            {
                _snoozeNumber = value;
                AppSettings.SetSnoozeNumber(_snoozeNumber);
                RaisePropertyChanged(() => SnoozeNumber);
            }
        }

        private bool _skipStatusEnabled;
        public bool SkipStatusEnabled
        {
            get 
            {
                return _skipStatusEnabled;
            }
            set 
            {
                // Compares against the stored setting rather than the field, so a change made
                // straight through a binding marks the mode Custom only when it differs from
                // storage. When SwitchSkipCommand calls this setter it has already stored the new
                // value, so the comparison matches and the mode change comes from the command's
                // own SetCustomMode call.
                if (value != AppSettings.IsSkipAllowed())
                {
                    SetCustomMode();
                    AppSettings.SetSkipAllowed(value);
                }

                _skipStatusEnabled = value;
                AppSettings.SetSkipAllowed(value);
                RaisePropertyChanged(() => SkipStatusEnabled);
                // SkipStatus is derived from the field, so its text is refreshed together with the
                // flag.
                RaisePropertyChanged(() => SkipStatus);
            }
        }

        /// <summary>
        /// Literal English text, not taken from AppRes.Strings.
        /// </summary>
        public string SkipStatus
        {
            get 
            {
                if (!_skipStatusEnabled)
                {
                    return "Disabled";
                }

                return "Enabled";
            }
        }


        CMvxCommand _switchSkipCommand;
        [JsonIgnore]
        public ICommand SwitchSkipCommand {
            get
            {
                // Toggles from the stored setting, not the field: if storage says skip is allowed
                // it becomes false, otherwise true. Storage is written first, then
                // SkipStatusEnabled updates the field and notifies the view.
                _switchSkipCommand = _switchSkipCommand ?? new CMvxCommand(() => {
					SetCustomMode();

                    if (AppSettings.IsSkipAllowed())
                    {
                        AppSettings.SetSkipAllowed(false);
                        SkipStatusEnabled = false;
                    }
                    else
                    {
                        AppSettings.SetSkipAllowed(true);
                        SkipStatusEnabled = true;
                    }
                }, CanExecuteCommand);
                return _switchSkipCommand; 
            }
        }

        bool _instantFullChargeEnabled;
        /// <summary>
        /// Same pattern as SkipStatusEnabled: a value that differs from the stored setting marks
        /// the mode Custom, then the field, storage and both notifications are updated.
        /// </summary>
        public bool InstantFullChargeEnabled
        {
            get 
            {
                return _instantFullChargeEnabled;
            }
            set
            {
                if (value != AppSettings.IsInstantChargeAllowed())
                {
                    SetCustomMode();
                    AppSettings.SetInstantChargeAllowed(value);
                }

                _instantFullChargeEnabled = value;
                AppSettings.SetInstantChargeAllowed(value);
                RaisePropertyChanged(() => InstantFullChargeEnabled);
                RaisePropertyChanged(() => InstantFullChargeStatus);
            }
        }

        public string InstantFullChargeStatus
        {
            get {
                if (!_instantFullChargeEnabled)
                {
                    return "Disabled";
                }

                return "Enabled";
            }
        }

        CMvxCommand _switchInstantFullChargeCommand;
        [JsonIgnore]
        public ICommand SwitchInstantFullChargeCommand {
            get
            {
                // Toggles from the stored setting the same way as SwitchSkipCommand.
                _switchInstantFullChargeCommand = _switchInstantFullChargeCommand ?? new CMvxCommand(() => {
					SetCustomMode();

                    if (AppSettings.IsInstantChargeAllowed())
                    {
                        AppSettings.SetInstantChargeAllowed(false);
                        InstantFullChargeEnabled = false;
                    }
                    else
                    {
                        AppSettings.SetInstantChargeAllowed(true);
                        InstantFullChargeEnabled = true;
                    }
                }, CanExecuteCommand);
                return _switchInstantFullChargeCommand; 
            }
        }

        long _startAtTime;
        /// <summary>
        /// Holds a time in milliseconds as produced by the ToMiliseconds extension; setting it
        /// stores the value, refreshes TextStartAtTime and then calls InitScheduler.
        /// </summary>
        public long StartAtTime
        {
            get { return _startAtTime; }
            set { 
                _startAtTime = value;
                AppSettings.SetAutoStartAt(value);
                RaisePropertyChanged(() => StartAtTime);
                RaisePropertyChanged(() => TextStartAtTime);
                _schedulerService.InitScheduler();
            }
        }

        public string TextStartAtTime
        {
            get {
                // Shows only the Hours and Minutes components: 30,600,000 ms gives "8h 30m", and
                // 90,000,000 ms (25 hours) gives "1h 0m" because the day part is dropped.
                var startAtTimeSpan = TimeSpan.FromMilliseconds(StartAtTime);
                return string.Format(@"{0}h {1}m", startAtTimeSpan.Hours, startAtTimeSpan.Minutes);
            }
        }

        long _stopAtTime;
        /// <summary>
        /// Mirrors StartAtTime for the stop time, including the InitScheduler call after storing.
        /// </summary>
        public long StopAtTime
        {
            get { return _stopAtTime; }
            set { 
                _stopAtTime = value; 
                AppSettings.SetAutoStopAt(value);
                RaisePropertyChanged(() => StopAtTime);
                RaisePropertyChanged(() => TextStopAtTime);
                _schedulerService.InitScheduler();
            }
        }

        public string TextStopAtTime
        {
            get {
                var stopAtTimeSpan = TimeSpan.FromMilliseconds(StopAtTime);
                return string.Format(@"{0}h {1}m", stopAtTimeSpan.Hours, stopAtTimeSpan.Minutes);
            }
        }

        bool _autoStartEnabled;
        /// <summary>
        /// Stores the flag and calls InitScheduler before raising the change notification, the
        /// reverse of the order used by the time setters.
        /// </summary>
        public bool AutoStartEnabled
        {
            get { return _autoStartEnabled; }
            set 
            { 
                _autoStartEnabled = value;
                AppSettings.SetAutoStart(value);
                _schedulerService.InitScheduler();
                RaisePropertyChanged(() => AutoStartEnabled);
            }
        }

        CMvxCommand<DateTime> _startAtTimeValueChangedCommand;
        public CMvxCommand<DateTime> StartAtTimeValueChangedCommand
        {
            get {
                // The picked DateTime is turned into milliseconds by ToMiliseconds; the
                // StartAtTime setter stores it and calls InitScheduler, and this command then
                // calls InitScheduler again. Schedule time changes do not mark the mode Custom.
                _startAtTimeValueChangedCommand = _startAtTimeValueChangedCommand ?? new CMvxCommand<DateTime>(obj => {
                    StartAtTime = obj.ToMiliseconds();
                    _schedulerService.InitScheduler();
                });
                return _startAtTimeValueChangedCommand;
            }
        }


        CMvxCommand<DateTime> _endAtTimeValueChangedCommand;
        public CMvxCommand<DateTime> EndAtTimeValueChangedCommand
        {
            get {
                // Same flow as StartAtTimeValueChangedCommand, for the stop time.
                _endAtTimeValueChangedCommand = _endAtTimeValueChangedCommand ?? new CMvxCommand<DateTime>(obj => {
                    StopAtTime = obj.ToMiliseconds();
                    _schedulerService.InitScheduler();
                });
                return _endAtTimeValueChangedCommand;
            }
        }

        CMvxCommand _viewDaysOfWeekCommand;
        [JsonIgnore]
        public ICommand ViewDaysOfWeekCommand
        {
            get
            {
                // The Task from Push is not awaited, so the command returns as soon as navigation
                // is requested and any dialog result is discarded.
                _viewDaysOfWeekCommand = _viewDaysOfWeekCommand ?? new CMvxCommand(() => {
                    Push<DaysOfWeekViewModel>();
                }, CanExecuteCommand);
                return _viewDaysOfWeekCommand;
            }
        }

        CMvxCommand<DateTime> _snoozeTimeValueChangedCommand;
        public CMvxCommand<DateTime> SnoozeTimeValueChangedCommand
        {

            get {
                // The mode is marked custom before the snooze length is saved.
                _snoozeTimeValueChangedCommand = _snoozeTimeValueChangedCommand ?? new CMvxCommand<DateTime>(obj => {
					SetCustomMode();
                    // The SnoozeTime setter persists the value and refreshes TextSnoozeTime; it
                    // does not change the mode on its own.
                    SnoozeTime = obj.ToMiliseconds();
                });
                return _snoozeTimeValueChangedCommand;
            }
        }

        CMvxCommand _switchSnoozeCommand;
        [JsonIgnore]
        public ICommand SwitchSnoozeCommand {
            get
            {
                _switchSnoozeCommand = _switchSnoozeCommand ?? new CMvxCommand(() => {
					SetCustomMode();

                    // Toggles from the stored setting the same way as SwitchSkipCommand, then
                    // SnoozeStatusEnabled updates the field and SnoozeStatus.
                    if (AppSettings.IsSnoozeAllowed())
                    {
                        AppSettings.SetSnoozeAllowed(false);
                        SnoozeStatusEnabled = false;
                    }
                    else
                    {
                        AppSettings.SetSnoozeAllowed(true);
                        SnoozeStatusEnabled = true;
                    }
                }, CanExecuteCommand);
                return _switchSnoozeCommand; 
            }
        }

        bool _snoozeStatusEnabled;
        public bool SnoozeStatusEnabled
        {
            get 
            {
                return _snoozeStatusEnabled;
            }
            set 
            {
                // Same rule as SkipStatusEnabled: only a value that differs from storage marks the
                // mode Custom.
                if (value != AppSettings.IsSnoozeAllowed())
                {
                    SetCustomMode();
                    AppSettings.SetSnoozeAllowed(value);
                }
                    
                _snoozeStatusEnabled = value;
                AppSettings.SetSnoozeAllowed(value);
                RaisePropertyChanged(() => SnoozeStatusEnabled);
                RaisePropertyChanged(() => SnoozeStatus);
            }
        }

        public string SnoozeStatus
        {
            get 
            {
                if (!_snoozeStatusEnabled)
                {
                    return "Disabled";
                }

                return "Enabled";
            }
        }

        private long _snoozeTime;
        public long SnoozeTime
        {
            get 
            { 
                return _snoozeTime; 
            }
            set 
            {
                _snoozeTime = value;
                AppSettings.SetSnoozeTime(value);
                RaisePropertyChanged(() => SnoozeTime);
                RaisePropertyChanged(() => TextSnoozeTime);
            }
        }

        public string TextSnoozeTime
        {
            get 
            {
                // Seconds are dropped: 900,000 ms gives "0h 15m" and 90,000 ms gives "0h 1m".
                var snoozeTimeSpan = TimeSpan.FromMilliseconds(SnoozeTime);
                return string.Format(@"{0}h {1}m", snoozeTimeSpan.Hours, snoozeTimeSpan.Minutes);
            }
        }

		/// <summary>
		/// Called by the snooze, skip and instant-charge paths in this class; because the mode is
		/// Custom, SetMode leaves the fields as they are.
		/// </summary>
		public void SetCustomMode() {
			SetMode (DifficultyType.Custom);
		}

        public void SetMode(DifficultyType mode)
        {
            // Stored first, so Init below runs after the new mode is recorded.
            AppSettings.SetModeId(mode);

            if (mode != DifficultyType.Custom)
            {
                // Refresh data becouse some data will be set on different view model
                Init();
            }
        }

        // Styling

        public AppRes.XStyle LabelStyle
        {
            // Style and color values come straight from AppRes each time they are read.
            get {
                return AppRes.Styles.SettingsButtonLabelStyle;
            }
        }

        public AppRes.XStyle HeaderLabelStyle
        {
            get {
                return AppRes.Styles.SettingsHeaderLabelStyle;
            }
        }

        public XColor BackgroundPageColor
        {
            get {
                return AppRes.Colors.BackgroundGray;
            }
        }

        public XColor SwitchColor
        {
            get {
                return AppRes.Colors.DrawerLinkSeparator;
            }
        }

        public string ArrowRight
        {
            get {
                // Android takes its arrow image from AppRes.Images; every other platform builds a
                // path from the name with the GetImagePath extension.
                if (AppRes.Platform == PlatformType.Anroid)
                {
                    return AppRes.Images.ArrowRight;
                }
                else
                {
                    return "icon-arrow-right".GetImagePath();
                }
            }
        }

        // Strings

        public string TrackUnscheduledActivityText
        {
            // Label texts for the settings rows, each read from AppRes.Strings on every get.
            get
            {
                return AppRes.Strings.TrackUnscheduledActivity;
            }
        }

        public string AutoStartText
        {
            get
            {
                return AppRes.Strings.AutoStart;
            }
        }

        public string StartAtText
        {
            get
            {
                return AppRes.Strings.StartAt;
            }
        }

        public string StopAtText
        {
            get
            {
                return AppRes.Strings.StopAt;
            }
        }

        public string DaysOfWeekText
        {
            get
            {
                return AppRes.Strings.DaysOfWeek;
            }
        }

        public string ActionsText
        {
            get
            {
                return AppRes.Strings.Actions;
            }
        }

        public string AutoStartStopNotificationsText
        {
            get
            {
                return AppRes.Strings.AutoStartStopNotifications;
            }
        }

        public string SnoozeText
        {
            get
            {
                return AppRes.Strings.Snooze;
            }
        }

        public string SnoozeTimeText
        {
            get
            {
                return AppRes.Strings.SnoozeTime;
            }
        }

        public string SnoozeNumberText
        {
            get
            {
                return AppRes.Strings.MaxSnoozeTimes;
            }
        }

        public string SkipText
        {
            get
            {
                return AppRes.Strings.Skip;
            }
        }

        public string InstantFullChargeText
        {
            get
            {
                return AppRes.Strings.InstantFullCharge;
            }
        }
    }
}
