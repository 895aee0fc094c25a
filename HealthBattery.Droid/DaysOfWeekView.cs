/*
 * A fragment screen for the days-of-week view model. It inflates its layout through the base
 * fragment view and, each time its view is created, sets the schedule title on the hosting
 * activity's action bar.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using HealthBattery.Core.Helpers;
using HealthBattery.Droid.CustomUI.ActionBar;
using HealthBattery.Droid.Views;
using HealthBattery.Droid.Views.Base;
using ActionBar = Android.Support.V7.App.ActionBar;

namespace HealthBattery.Droid
{
	[ViewModel(typeof(Core.DaysOfWeekViewModel))]
	[Activity(Label = "Zenergy", Icon = "@drawable/icon", Theme = "@style/ZenergyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DaysOfWeekView : BaseFragmentView
    {
        public DaysOfWeekView()
            : base(Resource.Layout.DaysOfWeekView)
        {
        }

        /// <summary>
        /// The title step casts Activity to BaseNavigationRootView, so any other hosting activity
        /// throws InvalidCastException here.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            ((BaseNavigationRootView) Activity).SupportActionBar.SetScheduleActionBarTitle("Days of Week", false, null);

            return view;
        }
    }
}
