/*
 * Drives the battery screen: a level string, a status computed from the movement detection service
 * and settings, and commands for start/stop, snooze, skip, charge and settings. The constructor
 * resolves the services, subscribes to BatteryLevelMessage and ActionsStatusMessage, and seeds the
 * button visibility from the stored battery level. Level messages update BatteryLevel and refresh
 * the status. Action messages set the three visibility fields and raise notifications for them and
 * for the foreground view. On iOS, every assignment of IsMovementServiceRunning reschedules
 * scheduler notifications: auto-stop ones while running, auto-start ones while stopped.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Plugins.Messenger;
using HealthBattery.Core.Resources;
using HealthBattery.Core.Services.Interfaces;


namespace HealthBattery.Core.ViewModels
{
    public class BatteryViewModel : BaseMenueNavigationViewModel
    {
        private IMovementDetectionService _movementDetectionService;
        /// <summary>
        /// Kept in fields because an MvvmCross messenger subscription made this way lasts only
        /// while its token stays referenced.
        /// </summary>
        private MvxSubscriptionToken _batteryLevelMessageToken;
        private MvxSubscriptionToken _actionsStatusMessageToken;
        private ISchedulerService _schedulerService;

        private string _batteryLevel;
        private string _batteryStatus;
        private bool _isMovementServiceRunning;
        private CMvxCommand _startStopBatteryCommand;
        private CMvxCommand _snoozeCommand;
        private CMvxCommand _skipCommand;
        private CMvxCommand _chargeCommand;
        private bool _isForegroundNotificationViewVisible;
        private bool _isSkipButtonVisible;
        private bool _isSnoozeButtonVisible;
        private bool _isChargeButtonVisible;
        private bool _isSnoozeButtonEnabled;
        private CMvxCommand _showSettingsCommand;

        public string BatteryLevel
        {
            get { return _batteryLevel; }
            set
            {
                _batteryLevel = value;
                RaisePropertyChanged(() => BatteryLevel);
                RaisePropertyChanged(() => BatteryLevelDroid);
            }
        }

        /// <summary>
        /// The stored string with " %" appended, so "42" becomes "42 %". It has no field of its
        /// own, so the BatteryLevel setter raises its change too.
        /// </summary>
        public string BatteryLevelDroid
        {
            get { return _batteryLevel + " %"; }
        }

        public string BatteryStatus
        {
            get
            {
                // Order matters: an empty battery reports "Empty" even while the service runs.
                // Otherwise a running service gives "Draining" or "Charging" according to
                // AppSettings.IsBatteryCharging, and a stopped one gives an empty string.
                if (_movementDetectionService.IsBatteryEmpty())
                {
                    return "Empty";
                }
                if (_movementDetectionService.IsServiceRunning())
                {
                    if (!AppSettings.IsBatteryCharging())
                    {
                        return "Draining";
                    }
                    else
                    {
                        return "Charging";
                    }
                }
                return "";
            }
            set { _batteryStatus = value; }
        }

        public bool IsMovementServiceRunning
        {
            get { return _isMovementServiceRunning; }
            set
            {
                _isMovementServiceRunning = value;
                RaisePropertyChanged(() => IsMovementServiceRunning);
                // Rescheduling happens only on iOS; other platforms just get the change
                // notification.
                if(AppRes.Platform == PlatformType.iOS)
                    CheckSchedulerServiceNotificationStatus(value);
            }
        }

        public BatteryViewModel()
        {
            _movementDetectionService = Mvx.Resolve<IMovementDetectionService>();
            // The scheduler may be absent, leaving the field null; it is resolved before the
            // IsMovementServiceRunning assignment below, so that check sees it.
            Mvx.TryResolve<ISchedulerService>(out _schedulerService);
            var messenger = Mvx.Resolve<IMvxMessenger>();
            _batteryLevelMessageToken = messenger.Subscribe<BatteryLevelMessage>(OnBatteryLevelChangedMessage);
            _actionsStatusMessageToken = messenger.Subscribe<ActionsStatusMessage>(OnActionsStatusChangedMessage);

            // All three buttons start visible only when the stored level is at or below 0.1. For
            // example, 0.05 shows them and 0.2 hides them until an ActionsStatusMessage arrives.
            _isSkipButtonVisible = _isSnoozeButtonVisible = _isChargeButtonVisible = AppSettings.GetBatteryLevel() <= 0.1;
            // "{0:N0}" rounds to a whole number with the current culture's group separators, so
            // 57.6 becomes "58".
            BatteryLevel = String.Format("{0:N0}", AppSettings.GetBatteryLevel());
            // Assigned through the property rather than the field, so the change is raised and, on
            // iOS, notifications are rescheduled at construction.
            IsMovementServiceRunning = _movementDetectionService.IsServiceRunning();
            // Computed from the raw fields, without the AppSettings permission checks that the
            // public visibility getters apply.
            _isForegroundNotificationViewVisible = _isSkipButtonVisible || _isSnoozeButtonVisible || _isChargeButtonVisible;
        }

        private void CheckSchedulerServiceNotificationStatus(bool value)
        {
            // With no scheduler registered, a change of running state reschedules nothing.
            if (_schedulerService != null)
            {
                if (value)
                {
                    // Both branches cancel every pending notification first, so the auto-stop and
                    // auto-start sets never pile up on each other.
                    _schedulerService.CancelAllSchedulerServiceNotifications();
                    _schedulerService.ScheduleAutoStopWeekNotifications();
                }
                else
                {
                    _schedulerService.CancelAllSchedulerServiceNotifications();
                    _schedulerService.ScheduleAutoStartWeekNotifications();
                }
            }
        }
           
        [Newtonsoft.Json.JsonIgnore]
        public ICommand StartStopBatteryCommand
        {
            get
            {
                _startStopBatteryCommand = _startStopBatteryCommand ?? new CMvxCommand(
                    () =>
                    {
                        // Toggles according to the service's own state rather than the cached
                        // field. It then reads that state back, so IsMovementServiceRunning
                        // matches the service even if Start or Stop left it unchanged.
                        if (!_movementDetectionService.IsServiceRunning())
                        {
                            _movementDetectionService.Start();
                            RaisePropertyChanged(() => BatteryStatus);
                        }
                        else
                        {
                            _movementDetectionService.Stop();
                            RaisePropertyChanged(() => BatteryStatus);
                        }
                        IsMovementServiceRunning = _movementDetectionService.IsServiceRunning();
                    });
                return _startStopBatteryCommand;
            }
        }

        private void OnBatteryLevelChangedMessage(BatteryLevelMessage batteryLevelMessage)
        {
            BatteryLevel = String.Format("{0:N0}", batteryLevelMessage.BatteryLevel);
            // Raised alongside the level so the computed status, which queries the service live,
            // is re-read by bindings.
            RaisePropertyChanged(() => BatteryStatus);
        }

        private void OnActionsStatusChangedMessage(ActionsStatusMessage actionsStatusMessage)
        {
            // The fields are written directly so each property raises exactly one notification
            // after all three are set. The foreground view is raised too because its getter
            // derives from them.
            _isSnoozeButtonVisible = actionsStatusMessage.IsSnoozeVisible;
            _isSkipButtonVisible = actionsStatusMessage.IsSkipVisible;
            _isChargeButtonVisible = actionsStatusMessage.IsChargeVisible;

            RaisePropertyChanged(() => IsSnoozeButtonVisible);
            RaisePropertyChanged(() => IsChargeButtonVisible);
            RaisePropertyChanged(() => IsSkipButtonVisible);
            RaisePropertyChanged(() => IsForegroundNotificationViewVisible);
        }

        [Newtonsoft.Json.JsonIgnore]
        public ICommand SnoozeCommand
        {
            get
            {
                _snoozeCommand = _snoozeCommand ?? new CMvxCommand(
                    () =>
                    {
                        _movementDetectionService.Snooze();
                        // Only the enabled state is refreshed after a snooze. It compares the
                        // snooze count with the allowed number, so 2 of 3 stays enabled and 3 of 3
                        // disables the button.
                        RaisePropertyChanged(() => IsSnoozeButtonEnabled);
                    }, CanExecuteCommand);
                return _snoozeCommand;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public ICommand SkipCommand
        {
            get
            {
                _skipCommand = _skipCommand ?? new CMvxCommand(
                    () => { _movementDetectionService.Skip(); }, CanExecuteCommand);
                return _skipCommand;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public ICommand ChargeCommand
        {
            get
            {
                _chargeCommand = _chargeCommand ?? new CMvxCommand(
					() => { _movementDetectionService.InstantFullCharge(); }, CanExecuteCommand);
                return _chargeCommand;
            }
        }

        public string ButtonSnoozeText
        {
            get { return AppRes.Strings.ButtonSnooze; }
        }

        public string ButtonSkipText
        {
            get { return AppRes.Strings.ButtonSkip; }
        }

        public string ButtonChargeText
        {
            get { return AppRes.Strings.ButtonCharge; }
        }


        public bool IsForegroundNotificationViewVisible
        {
            get
            {
				// Built from the public getters, so a button hidden by settings does not keep the
				// view visible; the value stored by the setter is not read here.
				return IsSkipButtonVisible || IsSnoozeButtonVisible || IsChargeButtonVisible;
            }
            set {
				_isForegroundNotificationViewVisible = value;
                RaisePropertyChanged(() => IsForegroundNotificationViewVisible);
            }
        }

        public bool IsSkipButtonVisible
        {
            // Visible only when the last message or the low-level start showed the button and
            // settings allow skipping; the snooze and charge getters below follow the same rule.
            get { return _isSkipButtonVisible && AppSettings.IsSkipAllowed(); }
            set
            {
                _isSkipButtonVisible = value;
                RaisePropertyChanged(() => IsSkipButtonVisible);
            }
        }

        public bool IsSnoozeButtonVisible
        {
            get { return _isSnoozeButtonVisible && AppSettings.IsSnoozeAllowed(); }
            set
            {
                _isSnoozeButtonVisible = value;
                RaisePropertyChanged(() => IsSnoozeButtonVisible);
            }
        }

        public bool IsChargeButtonVisible
        {
            get { return _isChargeButtonVisible && AppSettings.IsInstantChargeAllowed(); }
            set
            {
                _isChargeButtonVisible = value;
                RaisePropertyChanged(() => IsChargeButtonVisible);
            }
        }

        public bool IsSnoozeButtonEnabled
        {
            // Recomputed from settings on every read; the setter's stored value does not affect
            // what bindings see.
            get { return AppSettings.GetSnoozeCount() < AppSettings.GetSnoozeNumber(); }
            set
            {
                _isSnoozeButtonEnabled = value;
                RaisePropertyChanged(() => IsSnoozeButtonEnabled);
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public ICommand ShowSettingsCommand
        {
            get
            {
                // Uses the inherited virtual Replace, so SettingsViewModel becomes the shared
                // _currentScreen before the platform-specific navigation.
                _showSettingsCommand = _showSettingsCommand ?? new CMvxCommand(() => { Replace<SettingsViewModel>(); }, CanExecuteCommand);
                return _showSettingsCommand;
            }
        }

        public XColor PlayButtonColor
        {
            get { return AppRes.Colors.Green; }
        }

        public XColor PauseButtonColor 
        {
            get { return AppRes.Colors.Red; }
        }
  
    }
}
