/*
 * Concrete slide menu with two entries: Battery in the Home group and Settings in the More group.
 * Both are built when the base constructor calls CreateMenu. Each entry's command is created on
 * first read and cached, so the menu and any later reader share one instance. Battery is opened
 * with Replace and Settings with Push, and both are guarded by the base CanExecuteCommand
 * predicate.
 */
using Cirrious.MvvmCross.ViewModels;
using HealthBattery.Core.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using HealthBattery.Core.Extensions;
using HealthBattery.Core.Resources;

namespace HealthBattery.Core.ViewModels.SlideMenu
{
    public class SlideMenuViewModel : SlideMenuViewModelBase
    {
        public override void CreateMenu()
        {
            GenerateMenu();
        }

        private CMvxCommand _viewBatteryCommand;
        private CMvxCommand _viewSettingsCommand;

        #region Functions

        protected void GenerateMenu()
        {
            string strIconViewMore = null;
            string strIconSettings = null;

            // Icon names are non-null only on Anroid; on every other platform they stay null.
            if (AppRes.Platform == PlatformType.Anroid)
            {
                strIconViewMore = "";
                strIconSettings = "";
            }


            // A new collection is filled and then assigned in one step, so Items raises a single
            // change.
            var items = new ObservableCollection<BaseNavigationItemViewModel>();
            // Both entries are created with the top border off and the bottom border on.
            items.Add(new NavigationItemViewModel(AppRes.Strings.Battery, ViewBatteryCommand, NavigationGroupType.Home,
                strIconViewMore, false, true));

            items.Add(new NavigationItemViewModel(AppRes.Strings.Settings, ViewSettingsCommand, NavigationGroupType.More,
                strIconSettings, false, true));

            Items = items;
        }

        #endregion

        #region Commands

        [JsonIgnore]
        public ICommand ViewBatteryCommand
        {
            get
            {


                // The command fields are still null when the base constructor runs CreateMenu, so
                // the first read happens there and builds the command.
                _viewBatteryCommand = _viewBatteryCommand ?? new CMvxCommand(() =>
                {
                    {
                        this.Replace<BatteryViewModel>();
                    }
                }, CanExecuteCommand);
                return _viewBatteryCommand;
            }
        }

        [JsonIgnore]
        public ICommand ViewSettingsCommand
        {
            get
            {


                _viewSettingsCommand = _viewSettingsCommand ?? new CMvxCommand(() =>
                {
                    {
                        this.Push<SettingsViewModel>();
                    }
                }, CanExecuteCommand);
                return _viewSettingsCommand;
            }
        }
        #endregion
    }
}
