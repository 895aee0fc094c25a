/*
 * Common display data for slide-menu entries: group, style, separator color and the top and bottom
 * border flags. These are plain auto-properties, so changing them later raises no PropertyChanged.
 */
using Cirrious.MvvmCross.ViewModels;
using HealthBattery.Core.Enums;
using Newtonsoft.Json;
using HealthBattery.Core.Resources;

namespace HealthBattery.Core.ViewModels.SlideMenu
{
    public class BaseNavigationItemViewModel : MvxViewModel
    {
        public NavigationGroupType GroupType { get; set; }
        public AppRes.XStyle Style { get; set; }
        public XColor SeparatorColor { get; set; }
        public bool IsEnabledTopBorder { get; set; }
        public bool IsEnabledBottomBorder { get; set; }
    }
}
