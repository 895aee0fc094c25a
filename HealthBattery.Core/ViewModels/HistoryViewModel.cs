/*
 * Menu-navigation view model with no state or behaviour of its own beyond its base class.
 */
namespace HealthBattery.Core.ViewModels
{
    public class HistoryViewModel : BaseMenueNavigationViewModel
    {
        public HistoryViewModel()
        {
        }
    }
}
