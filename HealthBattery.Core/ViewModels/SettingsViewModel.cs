/*
 * Backs the settings screen. It loads notification, scheduling and battery-time settings from
 * AppSettings, exposes them as bindable properties, and writes each change back to AppSettings as
 * it is set. Choosing Easy, Moderate or Active through CheckModeCommand stores the mode and
 * re-reads the times and the notification flag. Editing a time always moves the mode to Custom,
 * and so does any notification switch outside Easy. Each boolean setting has a paired text
 * property that is raised together with it. The remaining members are AppRes strings, styles and
 * colors, and commands that open the advanced settings or toggle scheduling.
 */
using System;
using System.Windows.Input;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using HealthBattery.Core.Enums;
using HealthBattery.Core.Extensions;
using HealthBattery.Core.Resources;
using HealthBattery.Core.ViewModels.SlideMenu;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace HealthBattery.Core.ViewModels
{
    public class SettingsViewModel : SecondaryNavigationViewModel
    {
        private ISchedulerService _schedulerService;
        public SettingsViewModel()
        {
            // TryResolve leaves _schedulerService null when no ISchedulerService is registered.
            // SwitchSchedulingCommand calls the service without a check, so that command needs a
            // registration.
            Mvx.TryResolve(out _schedulerService);
            // Mode holds four mode names. CheckModeCommand acts only on the first three, and
            // Custom is set through SetCustomMode instead.
            List<string> mode = new List<string>();
            mode.Add("Easy");
            mode.Add("Moderate");
            mode.Add("Active");
            mode.Add("Custom");
            Mode = mode;

            InitSettings();
        }

        #region Functions

        /// <summary>
        /// Инициализация настроек
        /// </summary>
        private void InitSettings()
        {
            // Backing fields are written directly, so loading raises no PropertyChanged and writes
            // nothing back to AppSettings. Going through the setters would do both. For the
            // switches it would also move the mode to Custom, because ModeString is still null
            // here and so differs from "Easy".
            _pushNotificationsEnabled = AppSettings.IsNotificationsAllowed();
            _schedulingStatusEnabled = AppSettings.IsSchedulingAllowed();

            _soundChecked = AppSettings.IsNotificationSoundAllowed();
            _vibrateChecked = AppSettings.IsNotificationVibrateAllowed();

            _emptyChecked = AppSettings.IsBatteryEmptyNotificationAllowed();
            _fullChecked = AppSettings.IsBatteryFullNotificationAllowed();


            _drainTime = AppSettings.GetDrainTime();
            _chargeTime = AppSettings.GetChargeTime();
            // ModeString is filled last and comes from AppSettings, not from the Mode list.
            UpdateModeString();
        }

        /// <summary>
        /// Обновление режима
        /// </summary>
        public void UpdateModeString()
        {
            // The text comes from AppSettings, so after SetMode it matches the mode id just
            // stored.
            ModeString = AppSettings.GetModeString();
        }

        /// <summary>
        /// Смена режима на пользовательский
        /// </summary>
        public void SetCustomMode()
        {
            SetMode(DifficultyType.Custom);
        }

        /// <summary>
        /// Смена режима
        /// </summary>
        public void SetMode(DifficultyType mode)
        {
            // The mode id is stored before ReInitSettings runs, so the values it reads are those
            // AppSettings returns after the change.
            AppSettings.SetModeId(mode);
            // Custom skips the reload, so the user's current times and notification flag are kept.
            if (mode != DifficultyType.Custom)
            {
                ReInitSettings();
            }

            UpdateModeString();
        }

        /// <summary>
        /// Геттер для режима
        /// </summary>
        public DifficultyType GetMode()
        {
            return AppSettings.GetModeId();
        }

        /// <summary>
        /// Перезаполнение настроек при смене режима
        /// </summary>
        private void ReInitSettings()
        {
            // Unlike InitSettings, this goes through the setters so bindings are notified of the
            // new values. Each setter also writes its value back to AppSettings.
            ChargeTime = AppSettings.GetChargeTime();
            DrainTime = AppSettings.GetDrainTime();

            // Only the times and the notification flag are reloaded; the sound, vibrate, empty and
            // full switches keep their current values.
            PushNotificationsEnabled = AppSettings.IsNotificationsAllowed();
        }

        #endregion

        #region Fields
        /// <summary>
        /// Battery times in milliseconds, as TextDrainTime and TextChargeInTime read them.
        /// </summary>
        private long _drainTime;
        private long _chargeTime;
        private bool _pushNotificationsEnabled;
        private bool _schedulingStatusEnabled;
        #endregion

        #region Properties

        private string _modeString;

        public string ModeString
        {
            get { return _modeString; }
            set
            {
                _modeString = value;
                RaisePropertyChanged(() => ModeString);
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, filled once in the constructor.
        /// </summary>
        public List<string> Mode
        {
            get; set;
        }
        /// <summary>
        /// Когда будет разряжен акумулятор.
        /// </summary>
        public long DrainTime
        {
            get { return _drainTime; }
            set
            {
                _drainTime = value;
                // Each assignment is persisted at once, then both the raw value and its text form
                // are raised, so the formatted label follows every change.
                AppSettings.SetDrainTime(value);
                RaisePropertyChanged(() => DrainTime);
                RaisePropertyChanged(() => TextDrainTime);
            }
        }


        public string TextDrainTime
        {
            get
            {
                // Only the Hours and Minutes components are shown and seconds are dropped:
                // 5,430,000 ms is 1 h 30 min 30 s and reads "1h 30m".
                var timeConverted = TimeSpan.FromMilliseconds(DrainTime);
                return string.Format("{0}h {1}m", timeConverted.Hours, timeConverted.Minutes);

            }
        }

        /// <summary>
        /// Когда будет заряжен аккумулятор.
        /// </summary>
        public long ChargeTime
        {
            get { return _chargeTime; }
            set
            {
                _chargeTime = value;

                // Persisted before the notifications, in the same order as DrainTime.
                AppSettings.SetChargeTime(value);
                RaisePropertyChanged(() => ChargeTime);
                RaisePropertyChanged(() => TextChargeInTime);
            }
        }

        public string TextChargeInTime
        {
            get
            {
                // Formatted the same way as TextDrainTime, with hours and minutes only.
                var timeConverted = TimeSpan.FromMilliseconds(ChargeTime);
                return string.Format("{0}h {1}m", timeConverted.Hours, timeConverted.Minutes);
            }
        }

        /// <summary>
        /// Разрешить вывод уведомления
        /// </summary>
        public bool PushNotificationsEnabled
        {
            get
            {
                // On Anroid, while AppSettings still reports the default first start, the getter
                // sets the field to true and reports enabled, whatever value was loaded.
                if (AppRes.Platform == PlatformType.Anroid && AppSettings.IsDefaultNotificationFirstStart())
                {
                    _pushNotificationsEnabled = true;
                }
                return _pushNotificationsEnabled;

            }
            set
            {
                // The first change on Anroid clears the first-start flag. From then on the getter
                // returns the stored choice.
                if(AppRes.Platform == PlatformType.Anroid && AppSettings.IsDefaultNotificationFirstStart())
                {
                    AppSettings.SetDefaultNotificationFirstStart(false);
                }
                _pushNotificationsEnabled = value;
                AppSettings.SetNotificationsAllowed(value);
                RaisePropertyChanged(() => PushNotificationsEnabled);
                RaisePropertyChanged(() => PushNotificationsStatus);
            }
        }

        /// <summary>
        /// Разрешить планирование процесса зарядки\разрядки
        /// </summary>
        public bool SchedulingStatusEnabled
        {
            get { return _schedulingStatusEnabled; }
            set
            {
                // Only the field and the notifications change here. The stored flag is written by
                // SwitchSchedulingCommand, not by this setter.
                _schedulingStatusEnabled = value;

                RaisePropertyChanged(() => SchedulingStatusEnabled);
                RaisePropertyChanged(() => SchedulingStatus);

            }
        }

        #endregion

        #region Commands

        [JsonIgnore]
        public ICommand AdvancedSettingsCommand
        {
            get
            {
                // Built on first read and cached. CanExecuteCommand is the base class's predicate,
                // and CMvxCommand consults it only on iOS.
                _advancedSettingsCommand = _advancedSettingsCommand ?? new CMvxCommand(() =>
                {
                    {
                        this.Push<AdvancedSettingsViewModel>();
                    }
                }, CanExecuteCommand);
                return _advancedSettingsCommand;
            }
        }

        public CMvxCommand<string> CheckModeCommand
        {
            get
            {
                // Built without a predicate, so it can always run. Any other name, including
                // "Custom" or null, falls through the switch and changes nothing.
                _checkModeCommand = _checkModeCommand ?? new CMvxCommand<string>(
                    (string type) =>
                        {
                            switch (type)
                            {
                                case "Easy":
                                    {
                                        // ModeString is set at once, then SetMode replaces it with
                                        // the text AppSettings gives for the stored mode.
                                        ModeString = "Easy";
                                        SetMode(DifficultyType.Easy);
                                        break;
                                    }
                                case "Moderate":
                                    {
                                        ModeString = "Moderate";
                                        SetMode(DifficultyType.Moderate);
                                        break;
                                    }
                                case "Active":
                                    {
                                        ModeString = "Active";
                                        SetMode(DifficultyType.Active);
                                        break;
                                    }
                            }


                        });

                return _checkModeCommand;
            }
        }

        CMvxCommand<DateTime> _chargeTimeValueChangedCommand;
        public CMvxCommand<DateTime> ChargeTimeValueChangedCommand
        {
            get
            {
                // Picking a time switches to Custom first, even in Easy mode, unlike the
                // notification switches. SetCustomMode does not reload settings, so the newly
                // picked time is the value that stays.
                _chargeTimeValueChangedCommand = _chargeTimeValueChangedCommand ?? new CMvxCommand<DateTime>((obj) =>
                {
                        SetCustomMode();
                        ChargeTime = obj.ToMiliseconds();
                });
                return _chargeTimeValueChangedCommand;
            }
        }

        CMvxCommand<DateTime> _drainTimeValueChangedCommand;
        public CMvxCommand<DateTime> DrainTimeValueChangedCommand
        {
            get
            {
                _drainTimeValueChangedCommand = _drainTimeValueChangedCommand ?? new CMvxCommand<DateTime>((obj) =>
                {
                        SetCustomMode();
                        // Same order as the charge time: Custom first, then the value is persisted
                        // through the DrainTime setter.
                        DrainTime = obj.ToMiliseconds();
                });
                return _drainTimeValueChangedCommand;
            }
        }

        private CMvxCommand _advancedSettingsCommand;

        [JsonIgnore]
        public ICommand SwitchSchedulingCommand
        {
            get
            {
                _switchSchedulingCommand = _switchSchedulingCommand ?? new CMvxCommand(() =>
                {


                        // The current state is read from AppSettings rather than from
                        // SchedulingStatusEnabled. The flipped value goes to both before the
                        // scheduler is re-initialised.
                        if (AppSettings.IsSchedulingAllowed())
                        {
                            AppSettings.SetSchedulingAllowed(false);
                            SchedulingStatusEnabled = false;

                        }

                        else
                        {
                            AppSettings.SetSchedulingAllowed(true);

                            SchedulingStatusEnabled = true;
                        }
                        _schedulerService.InitScheduler();


                }, CanExecuteCommand);
                return _switchSchedulingCommand;
            }
        }
        #endregion

        #region FieldsCommands

        private CMvxCommand<string> _checkModeCommand;
        private CMvxCommand _switchSchedulingCommand;
        #endregion

        #region PropertyStatus

        /// <summary>
        /// Cтатус планирования( значок свича)
        /// </summary>
        public string SchedulingStatus
        {
            get
            {
                // Reads the field, not the property, so it reflects the last value set or loaded.
                if (!_schedulingStatusEnabled)

                    return "Disabled";
                return "Enabled";
            }

        }

        /// <summary>
        /// Досуп к Push -уведомлениям ( значок свича)
        /// </summary>
        public string PushNotificationsStatus
        {
            get
            {
                // Reads the field rather than PushNotificationsEnabled, so the Anroid first-start
                // override appears here only after that getter has run and set the field.
                if (!_pushNotificationsEnabled)

                    return "Disabled";
                return "Enabled";
            }

        }

        #endregion

        #region Switchers

        private bool _soundChecked;

        private bool _vibrateChecked;
        private bool _emptyChecked;
        private bool _fullChecked;

        public bool SoundChecked
        {
            get { return _soundChecked; }

            set
            {
                // ModeString, not the stored mode id, decides the outcome. In any mode but Easy,
                // changing a switch moves the mode to Custom; in Easy the mode is kept.
                if (ModeString != "Easy")
                {
                    SetCustomMode();
                }
                // The stored flag and the field take the value that comes in.
                if (!value)
                {
                    AppSettings.SetNotificationSoundAllowed(false);
                    _soundChecked = false;
                }
                else
                {
                    AppSettings.SetNotificationSoundAllowed(true);
                    _soundChecked = true;
                }

                RaisePropertyChanged(() => SoundChecked);
                RaisePropertyChanged(() => SoundStatus);

            }
        }

        public string SoundStatus
        {
            get
            {
                if (!_soundChecked)

                    return "Off";
                return "On";
            }
        }

        public bool VibrateChecked
        {
            get { return _vibrateChecked; }

            set
            {
                // Same rule as SoundChecked: outside Easy mode the change moves the mode to
                // Custom.
                if (ModeString != "Easy")
                {
                    SetCustomMode();
                }
                // Both branches store the incoming value in the field and in AppSettings.
                if (!value)
                {
                    AppSettings.SetNotificationVibrateAllowed(false);
                    _vibrateChecked = value;
                }
                else
                {
                    AppSettings.SetNotificationVibrateAllowed(true);
                    _vibrateChecked = value;
                }

                RaisePropertyChanged(() => VibrateChecked);
                RaisePropertyChanged(() => VibrateStatus);

            }
        }

        public string VibrateStatus
        {
            get
            {
                if (!_vibrateChecked)

                    return "Off";
                return "On";
            }
        }

        public bool EmptyChecked
        {
            get { return _emptyChecked; }

            set
            {
                // Same Custom-mode rule and write-through as the other switches.
                if (ModeString != "Easy")
                {
                    SetCustomMode();
                }
                if (!value)
                {
                    AppSettings.SetBatteryEmptyNotificationAllowed(false);
                    _emptyChecked = value;
                }

                else
                {
                    AppSettings.SetBatteryEmptyNotificationAllowed(true);
                    _emptyChecked = value;
                }



                RaisePropertyChanged(() => EmptyChecked);
                RaisePropertyChanged(() => EmptyStatus);

            }
        }

        public string EmptyStatus
        {
            get
            {
                if (!_emptyChecked)

                    return "Off";
                return "On";
            }
        }

        public bool FullChecked
        {
            get { return _fullChecked; }

            set
            {
                if (ModeString != "Easy")
                {
                    SetCustomMode();
                }
                // As SoundChecked: storage and the field take the value that comes in.
                if (!value)
                {
                    AppSettings.SetBatteryFullNotificationAllowed(false);
                    _fullChecked = false;
                }
                else
                {
                    AppSettings.SetBatteryFullNotificationAllowed(true);
                    _fullChecked = true;
                }

                RaisePropertyChanged(() => FullChecked);
                RaisePropertyChanged(() => FullStatus);

            }
        }

        public string FullStatus
        {
            get
            {
                if (!_fullChecked)

                    return "Off";
                return "On";
            }
        }
        #endregion


        #region Commands Global
        /// <summary>
        /// Does the same as AdvancedSettingsCommand, but through its own cached instance.
        /// </summary>
        [JsonIgnore]
        public ICommand ViewAdvancedSettingsCommand
        {
            get
            {
                _viewAdvancedSettingsCommand = _viewAdvancedSettingsCommand ?? new CMvxCommand(() =>
                {
                    {
                        this.Push<AdvancedSettingsViewModel>();
                    }
                }, CanExecuteCommand);
                return _viewAdvancedSettingsCommand;
            }
        }
        #endregion

        #region CommadsFields
        private CMvxCommand _viewAdvancedSettingsCommand;

        #endregion

        #region Resource
        public string ArrowRight
        {
            get
            {
                // Every platform other than Anroid gets a path built from the image name; Anroid
                // uses the AppRes image directly.
                if (AppRes.Platform != PlatformType.Anroid)
                {
                    return StringExtention.GetImagePath("icon-arrow-right");
                }
                return AppRes.Images.ArrowRight;
            }
        }

        /// <summary>
        /// This and the following properties return AppRes values unchanged and raise no change
        /// notifications.
        /// </summary>
        public AppRes.XStyle LabelStyle
        {
            get
            {
                return AppRes.Styles.SettingsButtonLabelStyle;
            }
        }

        public AppRes.XStyle HeaderLabelStyle
        {
            get
            {
                return AppRes.Styles.SettingsHeaderLabelStyle;
            }
        }

        public XColor SwitchColor
        {
            get { return AppRes.Colors.DrawerLinkSeparator; }
        }

        public string AllowNotificationsText
        {
            get { return AppRes.Strings.AllowNotifications; }
        }

        public string NotificationPreferencesText
        {
            get { return AppRes.Strings.NotificationPreferences; }
        }

        public string GeneralText
        {
            get { return AppRes.Strings.General; }
        }

        public string ModeText
        {
            get { return AppRes.Strings.Mode; }
        }

        public string ChargeInText
        {
            get { return AppRes.Strings.ChargeIn; }
        }

        public string DrainInText
        {
            get { return AppRes.Strings.DrainIn; }
        }

        public string AdvancedSettingsText
        {
            get { return AppRes.Strings.AdvancedSettings; }
        }

        public string OtherText
        {
            get { return AppRes.Strings.Other; }
        }

        public XColor BackgroundPageColor
        {
            get
            {
                return AppRes.Colors.BackgroundGray;
            }
        }

        ///<summary>
        ///WarningMessageSelection 
        ///</summary>
        public string WarningMessageSelectionText
        {
            get { return AppRes.Strings.WarningMessageSelection; }
        }

        #endregion
    }
}
