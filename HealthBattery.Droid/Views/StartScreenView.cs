using Android.App;
using Android.Content.PM;
using Android.OS;
using HealthBattery.Core.Helpers;
using HealthBattery.Core.ViewModels;
using HealthBattery.Droid.CustomUI.Controls.ActionBar;

namespace HealthBattery.Droid.Views
{
    /// <summary>
    /// First start: the three modes with their descriptions and the warning text.
    /// </summary>
    [Activity(Label = "Zenergy", Icon = "@drawable/icon", Theme = "@style/ZenergyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    [ViewModel(typeof(StartScreenViewModel))]
    public class StartScreenView : MvxActionBarActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.StartScreenView);
        }
    }
}
