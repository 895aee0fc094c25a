/*
 * Builds the app's custom action bar from the ActionBar layout: the title text, an optional
 * settings button wired to a callback, and a back button that forwards to the hosting activity's
 * back handling. The extension method is a shorthand that always shows the back button. Each call
 * inflates a fresh view and hands it to the bar, so the handlers belong to that new view only.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;

namespace HealthBattery.Droid.CustomUI.ActionBar
{
    /// <summary>
    /// The app's action bar: its title, a settings button that runs the given action and a back
    /// button that acts as the system back.
    /// </summary>
    public static class ActionBarHelper
    {
        public static void InitAppsActionBar(Android.Support.V7.App.ActionBar actionBar, string title, bool showSettings = false, bool showBack = true, Action settingsAction = null)
        {
            // The view is inflated with no parent because it is attached to the bar by
            // SetCustomView at the end.
            var view = LayoutInflater.From(actionBar.ThemedContext).Inflate(Resource.Layout.ActionBar, null);
            view.FindViewById<TextView>(Resource.Id.txtActionBarTitle).Text = title;

            var settings = view.FindViewById<ImageButton>(Resource.Id.btnActionBarSettings);
            settings.Visibility = showSettings ? ViewStates.Visible : ViewStates.Gone;
            // With no action the button can still be shown (showSettings true), but tapping it
            // does nothing.
            if (settingsAction != null)
            {
                settings.Click += (sender, e) => settingsAction();
            }

            var back = view.FindViewById<ImageButton>(Resource.Id.btnActionBarBack);
            back.Visibility = showBack ? ViewStates.Visible : ViewStates.Gone;
            // This assumes the bar's themed context is the Activity. The handler is wired even
            // when the button is hidden.
            back.Click += (sender, e) => ((Activity)actionBar.ThemedContext).OnBackPressed();

            // The bar keeps its title, but the built-in title is hidden next, so only the custom
            // text view shows it.
            actionBar.Title = title;
            actionBar.SetDisplayShowTitleEnabled(false);
            actionBar.SetDisplayShowCustomEnabled(true);
            actionBar.SetCustomView(view);
        }

        public static void SetScheduleActionBarTitle(this Android.Support.V7.App.ActionBar actionBar, string title, bool showSettings, Action settingsAction)
        {
            InitAppsActionBar(actionBar, title, showSettings, true, settingsAction);
        }
    }
}
