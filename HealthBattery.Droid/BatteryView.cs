/*
 * Shows a battery image whose visible height follows the view model's BatteryLevel, plus a
 * play/stop button whose icon reflects whether the movement-detection service is running. OnCreate
 * binds the view model's BatteryLevel to this activity's BatteryLevel property, and every non-null
 * value set there resizes the image through FillProgressView. The service is resolved once into a
 * static field and queried for the icon on create, on every click and on resume. Back presses,
 * OnPause and OpenSettings share an AppSettings flag that decides whether pausing sends the task
 * to the background.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Cirrious.MvvmCross.Droid.Views;
using HealthBattery.Core;
using HealthBattery.Core.Helpers;
using HealthBattery.Core.ViewModels;
using HealthBattery.Droid.CustomUI.ActionBar;
using HealthBattery.Droid.CustomUI.Controls.ActionBar;
using HealthBattery.Core.Services.Interfaces;
using Cirrious.CrossCore;
using HealthBattery.Droid.Services;
using HealthBattery.Droid.Views;
using Cirrious.MvvmCross.Binding.BindingContext;

namespace HealthBattery.Droid
{
    [Activity(Label = "Zenergy",
    ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait,
    Icon = "@drawable/icon",
    Theme = "@style/ZenergyTheme")]
    [ViewModel(typeof(BatteryViewModel))]
    public class BatteryView : MvxActionBarActivity
    {

        private ImageButton _btnPlayStop;
        private ImageView imgBatteryFull;
        /// <summary>
        /// Image height in pixels that stands for a full battery; zero means it has not yet been
        /// measured from the bitmap.
        /// </summary>
        private int startDrainFrom;
        /// <summary>
        /// Pixels added to the image height for each percent below 100.
        /// </summary>
        private double onePercentOnBattery;
        public static IMovementDetectionService MovementDetectionService;

        private string _batteryLevel;
        /// <summary>
        /// Binding target for the view model's level, held as text and parsed as an integer when
        /// the image is resized.
        /// </summary>
        public string BatteryLevel
        {
            get { return _batteryLevel; }
            set
            {
                _batteryLevel = value;
                if (value != null)
                {
                    FillProgressView();
                }
            }
        }
        /// <summary>
        /// Action bar settings callback; it clears the back-pressed flag first so the OnPause that
        /// follows does not push the task to the background.
        /// </summary>
        private void OpenSettings()
        {
            var viewSettings = new Intent(this, typeof(SettingsView));
            viewSettings.AddFlags(ActivityFlags.NewTask);
            AppSettings.SetDroidBackPressed(false);
            StartActivity(viewSettings);
        }

        /// <summary>
        /// Base is not called, so the activity is not finished; the task is only sent to the
        /// background and the flag is set for OnPause.
        /// </summary>
        public override void OnBackPressed()
        {
            this.MoveTaskToBack(true);
            AppSettings.SetDroidBackPressed(true);
        }

        protected override void OnPause()
        {
            // The flag is true after a back press and false after opening settings, so only the
            // first case backgrounds the task here.
            if (AppSettings.IsDroidBackPressed())
            {
                this.MoveTaskToBack(true);
                AppSettings.SetDroidBackPressed(true);
            }
            base.OnPause();
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.BatteryView);
            ActionBarHelper.InitAppsActionBar(this.SupportActionBar, "Zenerger", true, false, OpenSettings);
            imgBatteryFull = this.FindViewById<ImageView>(Resource.Id.imgBatteryFull);

            this.CreateBinding(this).To<BatteryViewModel>(r => r.BatteryLevel).For(r => r.BatteryLevel).Apply();

            // Must run before the first SetStartStopButtonIcon; the static field is shared by
            // every instance of this activity.
            MovementDetectionService = Mvx.Resolve<IMovementDetectionService>();
            _btnPlayStop = this.FindViewById<ImageButton>(Resource.Id.btnPlayStop);
            // The click handler here only refreshes the icon from the service state.
            _btnPlayStop.Click += (sender, e) =>
            {
                SetStartStopButtonIcon();
            };
            SetStartStopButtonIcon();
        }

        private void SetStartStopButtonIcon() {
            // Red stop styling while the service runs, green styling otherwise.
            if (MovementDetectionService.IsServiceRunning())
            {
                _btnPlayStop.SetBackgroundResource(Resource.Drawable.button_red_circular_state);
                _btnPlayStop.SetImageResource(Resource.Drawable.red_stop_white_icon);
            }
            else
            {
                _btnPlayStop.SetBackgroundResource(Resource.Drawable.button_green_circular_state);
                _btnPlayStop.SetImageResource(Resource.Drawable.stop_button_red_icon);                
            }
        }

        private void MoveViewToScreenCenter(ImageButton btn)
        {
            var metrics = new DisplayMetrics();
            this.WindowManager.DefaultDisplay.GetMetrics(metrics);
            var location = new int[2];
            btn.GetLocationOnScreen(location);

            // Distance from the button's top to the bottom of the screen. For example, screen
            // 1920, button height 200, top at 1000 gives 720, then dy 360 and a vertical move of
            // 240 px.
            int height = metrics.HeightPixels - btn.MeasuredHeight - location[1];
            int dy = height / 2;

            AnimationSet set = new AnimationSet(true);
            // FillAfter keeps the moved, doubled-size button in place after the 1000 ms run.
            set.FillAfter = true;
            set.Duration = 1000;

            //Declare translateAnimation and define it's attributes
            Animation translate = new TranslateAnimation(0.0f, 100, 0.0f, (float)(dy/1.5));

            set.AddAnimation(translate);

            //Declare ScaleAnimation and define it's attributes
            Animation scale = new ScaleAnimation(1.0f, 2, 1.0f, 2, Dimension.RelativeToParent, 0.5f, Dimension.RelativeToParent, 0.5f);

            set.AddAnimation(scale);

            //This code is to animate the start button smoothly to the center of the screen
            btn.StartAnimation(set);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Tracking may have been started or stopped by an alarm, and the settings changed,
            // while the screen was away.
            ((BatteryViewModel)ViewModel).RaiseAllPropertiesChanged();
            SetStartStopButtonIcon();
        }

        private void FillProgressView()
        {
            // Throws if the bound text is not an integer.
            var level = int.Parse(BatteryLevel);
            var layoutParams = imgBatteryFull.LayoutParameters;
            if (startDrainFrom == 0)
            {
                var bmap = ((BitmapDrawable)imgBatteryFull.Drawable).Bitmap;
                var height = bmap.Height;
                // A bitmap of height 1000 gives startDrainFrom 460 and onePercentOnBattery 540 /
                // 107 ≈ 5.05.
                startDrainFrom = (int)(height * 0.46);
                onePercentOnBattery = ((double)(height - startDrainFrom) / 107);
            }
            // With those numbers, level 100 gives height 460 and level 0 gives 505 + 460 = 965.
            layoutParams.Height = (int)((100 - level) * onePercentOnBattery) + startDrainFrom;
            imgBatteryFull.LayoutParameters = layoutParams;
        }
    }
}
