// Stand-in for MvvmCross 3's Android parts (Cirrious.MvvmCross.Droid, not served here): the setup that
// the splash screen finds and runs, the view presenter that starts and closes activities, view model
// loading for activities, and MvxFragment. Written from how this project calls them.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Cirrious.CrossCore;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.Binding;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.Droid.Platform
{
    public abstract class MvxAndroidSetup
    {
        protected MvxAndroidSetup(Context applicationContext)
        {
        }

        protected abstract IMvxApplication CreateApp();

        protected virtual IMvxViewPresenter CreateViewPresenter()
        {
            return new Cirrious.MvvmCross.Droid.Views.MvxAndroidViewPresenter();
        }

        protected virtual void InitializeLastChance()
        {
        }

        public virtual void Initialize()
        {
            Mvx.RegisterSingleton<IMvxIoCProvider>(MvxSimpleIoCContainer.Initialize());
            Mvx.RegisterSingleton(this);
            Mvx.RegisterSingleton<IMvxNavigationSerializer>(new MvxJsonNavigationSerializer());
            Mvx.RegisterSingleton<IMvxViewModelLoader>(new MvxDefaultViewModelLoader());
            Mvx.RegisterSingleton(CreateViewPresenter());
            MvxValueConverterRegistry.RegisterConverters(GetType().Assembly);
            var app = CreateApp();
            Mvx.RegisterSingleton(app);
            app.Initialize();
            InitializeLastChance();
        }

        /// <summary>Runs the app's own setup class once per process.</summary>
        public static void EnsureInitialized(Context applicationContext, Assembly app)
        {
            MvxAndroidSetup done;
            if (Mvx.TryResolve(out done))
                return;
            var setupType = app.GetTypes().First(t => !t.IsAbstract && typeof(MvxAndroidSetup).IsAssignableFrom(t));
            ((MvxAndroidSetup)Activator.CreateInstance(setupType, applicationContext)).Initialize();
        }
    }
}

namespace Cirrious.MvvmCross.Droid.Views
{
    using Cirrious.MvvmCross.Droid.Platform;

    public static class MvxActivityViewExtensions
    {
        public const string ExtrasKey = "MvxLaunchData";

        /// <summary>
        /// The view model of the request the presenter put in the intent; for a plain intent, a new
        /// one of the view's own view model type.
        /// </summary>
        public static IMvxViewModel LoadViewModel(this Activity activity)
        {
            var text = activity.Intent == null ? null : activity.Intent.GetStringExtra(ExtrasKey);
            var request = text != null
                ? Mvx.Resolve<IMvxNavigationSerializer>().Serializer.DeserializeObject<MvxViewModelRequest>(text)
                : new MvxViewModelRequest(MvxViewTypeFinder.FindViewModelType(activity.GetType()), null, null, null);
            return Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
        }
    }

    /// <summary>Shows the layout, runs the setup, then navigates to the app's first view model.</summary>
    public class MvxSplashScreenActivity : Activity
    {
        private readonly int _resourceId;

        public MvxSplashScreenActivity(int resourceId)
        {
            _resourceId = resourceId;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(_resourceId);
            MvxAndroidSetup.EnsureInitialized(ApplicationContext, GetType().Assembly);
            Mvx.Resolve<IMvxAppStart>().Start();
        }
    }

    /// <summary>Starts the activity of a view model, and finishes it when asked to close it.</summary>
    public class MvxAndroidViewPresenter : IMvxViewPresenter
    {
        protected Activity Activity
        {
            get { return Application.TopActivity; }
        }

        public virtual void Show(MvxViewModelRequest request)
        {
            var intent = new Intent(Activity, MvxViewTypeFinder.FindViewType(request.ViewModelType));
            intent.PutExtra(MvxActivityViewExtensions.ExtrasKey, Mvx.Resolve<IMvxNavigationSerializer>().Serializer.SerializeObject(request));
            Activity.StartActivity(intent);
        }

        public virtual void ChangePresentation(MvxPresentationHint hint)
        {
            var close = hint as MvxClosePresentationHint;
            if (close == null)
                return;
            var activity = Application.Activities.LastOrDefault(a => a is IMvxView && ((IMvxView)a).ViewModel == close.ViewModelToClose);
            if (activity != null)
                activity.Finish();
        }
    }
}

namespace Cirrious.MvvmCross.Droid.Fragging.Fragments
{
    public class MvxFragment : Android.Support.V4.App.Fragment, IMvxView, IMvxBindingContextOwner
    {
        public MvxFragment()
        {
            BindingContext = new MvxBindingContext();
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get { return BindingContext.DataContext; }
            set { BindingContext.DataContext = value; }
        }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set { DataContext = value; }
        }
    }
}
