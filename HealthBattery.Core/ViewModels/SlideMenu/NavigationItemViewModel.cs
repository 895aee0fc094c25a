/*
 * Selectable slide-menu entry pairing a display name and an optional image name with the command
 * that SlideMenuViewModelBase's OpenFragmentCommand runs when it receives the entry.
 */
using System.Windows.Input;
using HealthBattery.Core.Enums;
using Newtonsoft.Json;
using HealthBattery.Core.Resources;

namespace HealthBattery.Core.ViewModels.SlideMenu
{
    public class NavigationItemViewModel : BaseNavigationItemViewModel
    {
        public string DisplayName { get; set; }
        /// <summary>
        /// Excluded from Json.NET serialization, so a serialized entry carries no command.
        /// </summary>
        [JsonIgnore]
        public ICommand Command { get; set; }
        public string ImageName { get; set; }
		public bool Last{ get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Always false here; a subclass may override it.
        /// </summary>
        public virtual bool IsHasMessageCounter
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Style and separator color always come from the AppRes drawer-link values. Last and Id
        /// are not set here and keep their defaults.
        /// </summary>
        public NavigationItemViewModel(string displayName, ICommand command, NavigationGroupType groupType, string imageName = null, bool isEnableTopBorder = true, bool isEnableBottomBorder = true)
        {
            DisplayName = displayName;
            Command = command;
            ImageName = imageName;
            GroupType = groupType;
            Style = AppRes.Styles.DrawerLink;
            SeparatorColor = AppRes.Colors.DrawerLinkSeparator;
            IsEnabledTopBorder = isEnableTopBorder;
            IsEnabledBottomBorder = isEnableBottomBorder;
        }
    }
}
