/*
 * Base view model for a slide-out menu. It holds an observable list of menu entries and one
 * command that, given an entry, runs that entry's own command. Subclasses fill Items by overriding
 * CreateMenu, which the constructor calls right after creating the empty list.
 */
using Cirrious.MvvmCross.ViewModels;
using HealthBattery.Core.Extensions;
using HealthBattery.Core.ViewModels.SlideMenu;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace HealthBattery.Core
{
    public class SlideMenuViewModelBase : BaseMenueNavigationViewModel
    {
        private ObservableCollection<BaseNavigationItemViewModel> _items;
        private CMvxCommand<BaseNavigationItemViewModel> _openFragmentCommand;

        public SlideMenuViewModelBase()
        {
            _items = new ObservableCollection<BaseNavigationItemViewModel>();
            // CreateMenu is virtual and runs from this constructor. An override therefore executes
            // before any subclass constructor body and must not depend on state that body sets.
            CreateMenu();
        }

        public virtual void CreateMenu()
        {
        }

        public ObservableCollection<BaseNavigationItemViewModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                // Replacing the whole collection raises a change for Items, so bindings see the
                // new collection.
                RaisePropertyChanged(() => Items);
            }
        }

        [JsonIgnore]
        public ICommand OpenFragmentCommand
        {
            get
            {
                _openFragmentCommand = _openFragmentCommand ?? new CMvxCommand<BaseNavigationItemViewModel>(Show,
                    this.CanExecuteMvxCommand<BaseNavigationItemViewModel>());
                return _openFragmentCommand;
            }
        }

        private void Show(BaseNavigationItemViewModel viewModel)
        {
            // Only NavigationItemViewModel entries carry a command; headers, member entries and
            // null are ignored.
            if (viewModel is NavigationItemViewModel)
            {
                ((NavigationItemViewModel)viewModel).Command.Execute(null);
            }
        }
    }
}
