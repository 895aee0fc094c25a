/*
 * Slide-menu item with an unread-message counter that is shown or hidden by the count.
 */
using HealthBattery.Core.Enums;
using System.Windows.Input;

namespace HealthBattery.Core.ViewModels.SlideMenu
{
    public class NavigationItemMessageViewModel : NavigationItemViewModel
    {
        private int _messageCount;
        public NavigationItemMessageViewModel(string displayName, ICommand command, NavigationGroupType groupType, string imageName = null, bool isEnableTopBorder = true, bool isEnableBottomBorder = true, bool isHasMessageCounter = false, string messageCounterImageName = null) : base(displayName, command, groupType, imageName, isEnableTopBorder, isEnableBottomBorder)
        {
            // Stores the counter image name; the base class receives only the first six arguments.
            MessageCounterImageName = messageCounterImageName;
        }

        public string MessageCounterImageName { get; set; }
        /// <summary>
        /// Also raises IsHasMessageCounter, which is derived from the count: 0 hides the counter
        /// and 3 shows it.
        /// </summary>
        public int MessageCount { get { return _messageCount; } set { _messageCount = value; RaisePropertyChanged(() => MessageCount); RaisePropertyChanged(() => IsHasMessageCounter); } }
        
        public override bool IsHasMessageCounter => MessageCount > 0;
    }
}
