/*
 * Base for confirmation dialogs with a title, a message and two buttons. The answer travels
 * through one static nullable flag shared by every dialog. The left button sets the flag to true
 * and closes the dialog, while the caller that pushed the dialog polls BooleanResultTask until the
 * flag is set. Because the flag is static, only one answer can be pending at a time. The right
 * button's command does nothing here; derived dialogs can assign the protected command fields
 * before first use.
 */
using Cirrious.MvvmCross.ViewModels;
using System.Windows.Input;
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace HealthBattery.Core.ViewModels.Dialogs
{
    public class BaseDialogViewModel : BaseDialogNavigationViewModel
    {
        private string _message = string.Empty;
        private Dictionary<string, string> _parameters;
        private string _title;

        /// <summary>
        /// Protected so derived dialogs can supply their own left action; the getter below builds
        /// the default only while this is still null.
        /// </summary>
        protected CMvxCommand _leftButtonCommand;
        private string _leftButtonText = "Yes";
        private bool _leftButtonEnabled;

        protected CMvxCommand _rightButtonCommand;
        private bool _rightButtonVisible = true;
        /// <summary>
        /// The default caption comes from the app's string resources.
        /// </summary>
        private string _rightButtonText = Resources.AppRes.Strings.Done;
        private bool _rightButtonEnabled;

        /// <summary>
        /// Static, so every dialog instance reads and writes the same answer.
        /// </summary>
        private static bool? _choice;
        public BaseDialogViewModel()
        {
        }

        public Dictionary<string, string> Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                // Only the string "False" (from bool.ToString) hides the right button. Any other
                // value, or a missing key, leaves it as it is, and nothing here shows it again.
                if (value != null)
                {
                    if (value.ContainsKey("RightButtonVisible"))
                    {
                        if (value["RightButtonVisible"] == false.ToString())
                        {
                            RightButtonVisible = false;
                        }
                    }
                }
                _parameters = value;
            }
        }
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                // TitleVisible is computed from Title, so both changes are raised.
                _title = value; RaisePropertyChanged(() => Title); RaisePropertyChanged(() => TitleVisible);
            }
        }
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value; RaisePropertyChanged(() => Message);
            }
        }

        [JsonIgnore]
        public ICommand LeftButtonCommand
        {
            get
            {
                // The left button (Yes) records true before closing, which releases any caller
                // waiting in BooleanResultTask.
                _leftButtonCommand = _leftButtonCommand ?? new CMvxCommand(() => { BooleanResult = true; Pop(); });
                return _leftButtonCommand;
            }
        }
        public bool LeftButtonEnabled { get { return _leftButtonEnabled; } set { _leftButtonEnabled = value; RaisePropertyChanged(() => LeftButtonEnabled); } }
        public string LeftButtonText { get { return _leftButtonText; } set { _leftButtonText = value; RaisePropertyChanged(() => LeftButtonText); } }

        [JsonIgnore]
        public ICommand RightButtonCommand
        {
            get
            {
                // The ?? keeps any command a derived class stored in _rightButtonCommand before
                // the first read; otherwise the button does nothing.
                _rightButtonCommand = _rightButtonCommand ?? new CMvxCommand(() => { ; });
                return _rightButtonCommand;
            }
        }
        public bool RightButtonEnabled { get { return _rightButtonEnabled; } set { _rightButtonEnabled = value; RaisePropertyChanged(() => RightButtonEnabled); } }
        public bool RightButtonVisible { get { return _rightButtonVisible; } set { _rightButtonVisible = value; RaisePropertyChanged(() => RightButtonVisible); } }
        public string RightButtonText { get { return _rightButtonText; } set { _rightButtonText = value; RaisePropertyChanged(() => RightButtonText); } }
        /// <summary>
        /// A null or empty title hides the title area.
        /// </summary>
        public bool TitleVisible { get { return !string.IsNullOrEmpty(Title); } }

        protected static bool? BooleanResult { get => _choice; set => _choice = value; }

        /// <summary>
        /// Clears any earlier answer, so the waiter sees only an answer given after it starts, then
        /// polls every 500 ms until an answer is set and resets it to null so the next dialog
        /// starts clean. If no answer is ever set, the task never completes.
        /// </summary>
        public static async Task<bool> BooleanResultTask()
        {
            BooleanResult = null;
            while (BooleanResult == null)
            {
                await Task.Delay(500);
            }

            var res = BooleanResult ?? false;

            BooleanResult = null;

            return res;
        }
    }
}
