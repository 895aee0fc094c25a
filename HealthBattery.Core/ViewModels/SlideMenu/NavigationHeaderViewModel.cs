/*
 * Slide-menu header entry with a title; its full constructor takes the style, separator and
 * borders from AppRes drawer-header values.
 */
using HealthBattery.Core.Enums;
using HealthBattery.Core.Resources;

namespace HealthBattery.Core.ViewModels.SlideMenu
{
    public class NavigationHeaderViewModel : BaseNavigationItemViewModel
    {
        public string Title { get; set; }

        public NavigationHeaderViewModel(string title, NavigationGroupType groupType)
        {
            Title = title;
            GroupType = groupType;
            Style = AppRes.Styles.DrawerHeader;
            SeparatorColor = AppRes.Colors.DrawerSeparator;
            IsEnabledTopBorder = true;
            IsEnabledBottomBorder = true;
        }

        /// <summary>
        /// This overload sets only the title and the Home group. Style, SeparatorColor and both
        /// border flags stay at their defaults.
        /// </summary>
        public NavigationHeaderViewModel(string title)
        {
            Title = title;
            GroupType = NavigationGroupType.Home;
        }
    }
}
