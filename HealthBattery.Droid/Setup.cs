using Android.Content;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Platform;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using HealthBattery.Core;
using HealthBattery.Core.Resources;
using HealthBattery.Core.Services.Interfaces;
using HealthBattery.Droid.Helpers;
using HealthBattery.Droid.Services;
using HealthBattery.Droid.Views;
using PluginLoader = Cirrious.MvvmCross.Plugins.Messenger.PluginLoader;

namespace HealthBattery.Droid
{
    /// <summary>
    /// MvvmCross setup, found and run by the splash screen: the app, its presenter and the Android
    /// services behind the core's interfaces.
    /// </summary>
    public class Setup : MvxAndroidSetup
    {
        public Setup(Context applicationContext) : base(applicationContext)
        {
        }

        protected override IMvxApplication CreateApp()
        {
            return new App();
        }

        protected override IMvxViewPresenter CreateViewPresenter()
        {
            return new NavigationViewPresenter();
        }

        protected override void InitializeLastChance()
        {
            new PluginLoader().EnsureLoaded();
            RegisterTypes();
            // The first start's defaults are stored by now; the alarms live only as long as the
            // process, so each start sets them.
            Mvx.Resolve<ISchedulerService>().InitScheduler();
            base.InitializeLastChance();
        }

        /// <summary>
        /// Also called by MovementDetectionServiceDroid when it starts without the UI.
        /// </summary>
        public static void RegisterTypes()
        {
            // Every navigation call is a no-op unless the platform is set.
            AppRes.Platform = PlatformType.Anroid;
            Mvx.RegisterSingleton<IMovementDetectionService>(new DetectionServiceFactory());
            Mvx.RegisterType<IMovementDetector, MovementDetector>();
            Mvx.RegisterType<INotificationService, NotificationService>();
            Mvx.RegisterSingleton<ISchedulerService>(new SchedulerService());
            Mvx.RegisterType<SlideMenuView, SlideMenuView>();
        }
    }
}
