/*
 * Launcher activity that shows the splash layout while MvvmCross sets up the app, locked to
 * portrait. NoHistory keeps it off the back stack, so Back from the first real screen does not
 * return here. Two private helpers add or remove a home-screen shortcut that opens this activity,
 * by broadcasting intents to the launcher.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Cirrious.MvvmCross.Droid.Views;

namespace HealthBattery.Droid
{
    [Activity(
        Theme = "@style/Theme.Splash",
        MainLauncher = true,
        NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashScreen : MvxSplashScreenActivity
    {
        public SplashScreen()
            : base(Resource.Layout.SplashScreen)
        {
        }


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

        /// <summary>
        ///     Private method to create a shortcut on the users homescreen
        /// </summary>
        private void AddShortcut()
        {
            //Shortcut for opening the app
            var shortcutIntent = new Intent(this, typeof (SplashScreen));
            // ACTION_MAIN makes the shortcut start the app like a normal launch.
            shortcutIntent.SetAction(Intent.ActionMain);

            var iconResource = Intent.ShortcutIconResource.FromContext(this, Resource.Drawable.icon);

            var intent = new Intent();
            intent.PutExtra(Intent.ExtraShortcutIntent, shortcutIntent);
            intent.PutExtra(Intent.ExtraShortcutName, "Zenerger");
            intent.PutExtra(Intent.ExtraShortcutIconResource, iconResource);
            // This broadcast asks the launcher to add a shortcut built from the name, icon and
            // intent extras set above.
            intent.SetAction("com.android.launcher.action.INSTALL_SHORTCUT");
            // With duplicate set to false, the launcher is asked not to add a second shortcut when
            // one with the same name already exists.
            intent.PutExtra("duplicate", false);

            SendBroadcast(intent);
        }

        /// <summary>
        ///     Private method to remove the shortcut from the users homescreen
        /// </summary>
        private void RemoveShortcut()
        {
            //Shortcut for opening the app
            var shortcutIntent = new Intent(this, typeof (SplashScreen));
            shortcutIntent.SetAction(Intent.ActionMain);

            var intent = new Intent();
            intent.PutExtra(Intent.ExtraShortcutIntent, shortcutIntent);
            intent.PutExtra(Intent.ExtraShortcutName, "Zenerger");
            // The launcher matches the shortcut to remove by the same name and intent that were
            // used to add it.
            intent.SetAction("com.android.launcher.action.UNINSTALL_SHORTCUT");

            SendBroadcast(intent);
        }
    }
}
