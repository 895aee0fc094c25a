/*
 * Sets up the start screen with three slides, one per difficulty, each with a message and a
 * background image. Its commands store the chosen difficulty in AppSettings and then replace this
 * screen with BatteryViewModel. StartItemViewModel holds the data for one slide; its Message
 * setter raises no change notification, so later changes to it do not reach the view. The
 * description texts come straight from the string resources.
 */
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;
using System.Windows.Input;
using HealthBattery.Core.Enums;
using HealthBattery.Core.Extensions;
using Newtonsoft.Json;

namespace HealthBattery.Core.ViewModels
{
    public class StartItemViewModel : BaseViewModel
    {
        private string _message;
        public string Message { get { return _message; } set { _message = value;} }
        public DifficultyType DifficultyType { get; set; }
        public int Index { get; set; }
        public string BackgroundImage { get; set; }
    }

    /// <summary>
    /// Replace&lt;TViewModel&gt;() comes from BaseNormalNavigationViewModel and shows the target
    /// without waiting for an answer.
    /// </summary>
    public class StartScreenViewModel : BaseNormalNavigationViewModel, IMvxViewModel
    {
        private CMvxCommand _selectEasyCommand;
        private CMvxCommand _selectModerateCommand;
        private CMvxCommand _selectActiveCommand;

        public StartScreenViewModel()
        {
            if (!AppSettings.IsFirstStart())
            {
                AppSettings.SetFirstStart(true);
            }

            List<StartItemViewModel> list = new List<StartItemViewModel>()
            {
                new StartItemViewModel
                {
                    // Each \r starts a new line in the displayed message.
                    Message = "Experience your\rWellfield member guide\rto the healthy way of life.",
                    BackgroundImage = "easy".GetImagePath("StartScreen"),
                    DifficultyType = DifficultyType.Easy
                },
                new StartItemViewModel
                {
                    Message = "Not able to make it in to\rthe club? Get signature\rclasses streamed to you\rwherever you are.",
                    BackgroundImage = "normal".GetImagePath("StartScreen"),
                    DifficultyType = DifficultyType.Moderate
                },
                new StartItemViewModel
                {
                    Message = "Not sure how to live\rhealthy? Get the know\rhow to best move and\rnourish your body.",
                    BackgroundImage = "hard".GetImagePath("StartScreen"),
                    DifficultyType = DifficultyType.Active
                }
            };

            // Assigned once here. Items raises no change notification, so replacing the list later
            // would not update the view.
            Items = list;
        }

        public List<StartItemViewModel> Items { get; set; }

        [JsonIgnore]
        public ICommand SelectEasyCommand
        {
            get
            {
                // Built on first read. The mode is saved before Replace so it is already stored
                // when BatteryViewModel is shown.
                _selectEasyCommand = _selectEasyCommand ?? new CMvxCommand(() => { AppSettings.SetModeId(DifficultyType.Easy); Replace<BatteryViewModel>(); }, CanExecuteCommand);
                return _selectEasyCommand;
            }
        }
        [JsonIgnore]
        public ICommand SelectModerateCommand
        {
            get
            {
                // Same as SelectEasyCommand, with the Moderate mode.
                _selectModerateCommand = _selectModerateCommand ?? new CMvxCommand(() => { AppSettings.SetModeId(DifficultyType.Moderate); Replace<BatteryViewModel>(); }, CanExecuteCommand);
                return _selectModerateCommand;
            }
        }

        [JsonIgnore]
        public ICommand SelectActiveCommand
        {
            get
            {
                // Same again, with the Active mode.
                _selectActiveCommand = _selectActiveCommand ?? new CMvxCommand(() => { AppSettings.SetModeId(DifficultyType.Active); Replace<BatteryViewModel>(); }, CanExecuteCommand);
                return _selectActiveCommand;
            }
        }

        /// <summary>
        /// Read-only pass-throughs to the resources; they raise no change notification.
        /// </summary>
        public string EasyModeDescriptionText { get { return Resources.AppRes.Strings.EasyModeDescription; } }
        public string ModerateModeDescriptionText { get { return Resources.AppRes.Strings.ModerateModeDescription; } }
        public string ActiveModeDescriptionText { get { return Resources.AppRes.Strings.ActiveModeDescription; } }
        public string WarningMessageSelectionText { get { return Resources.AppRes.Strings.WarningMessageSelection; } }
    }
}
