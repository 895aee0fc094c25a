using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Cirrious.MvvmCross.ViewModels;

namespace HealthBattery.Droid.Views
{
    /// <summary>
    /// The fragment host: its menu lists the slide menu's entries, and the presenter pushes fragment
    /// views into its container.
    /// </summary>
    [Activity(Label = "Zenergy", Icon = "@drawable/icon", Theme = "@style/ZenergyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SlideMenuView : BaseNavigationRootView
    {
        /// <summary>
        /// The presenter's form of the navigation call; isSecondary changes nothing in the logic.
        /// </summary>
        public static void ChangePresentation(Context context, CommandType command, Type rootType, bool? isSecondary, Type viewModelType = null, MvxViewModelRequest request = null)
        {
            BaseNavigationRootView.ChangePresentation(context, command, rootType, viewModelType, request);
        }

        /// <summary>
        /// Back closes the fragment on top; closing the last one leaves the host.
        /// </summary>
        public override void OnBackPressed()
        {
            ExecuteLogic(CommandType.Pop, null, null, false);
        }
    }
}
