// Plain stand-in for Android.App (part of the Android OS stand-in): the application and its task of
// activities, services, the activity manager, alarms, notifications and the time picker dialog.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>The app's process: its context, its task of activities and its running services.</summary>
    public class Application : Context
    {
        private readonly Dictionary<string, object> _systemServices = new Dictionary<string, object>();
        private readonly Android.Content.Res.Resources _resources;
        private readonly string _packageName;

        private Application(Assembly app, string resourceFolder, string packageName)
        {
            App = app;
            _packageName = packageName;
            _resources = new Android.Content.Res.Resources(app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null), resourceFolder);
            // Only these four system services exist in this stub, so any other name, such as the
            // vibrator or power service, gives null from GetSystemService, whereas Android
            // provides those services.
            _systemServices[ActivityService] = new ActivityManager();
            _systemServices[AlarmService] = new AlarmManager();
            _systemServices[SensorService] = new SensorManager();
            _systemServices[NotificationService] = new NotificationManager();
        }

        public static Context Context { get; private set; }

        /// <summary>The task: activities from the bottom up, the last one on screen.</summary>
        public static List<Activity> Activities { get; } = new List<Activity>();

        public static Dictionary<Type, Service> Services { get; } = new Dictionary<Type, Service>();

        /// <summary>True while the task is sent to the back and the home screen shows.</summary>
        public static bool TaskInBackground { get; set; }

        public Assembly App { get; private set; }

        public static Activity TopActivity
        {
            get { return Activities.LastOrDefault(); }
        }

        public override Context ApplicationContext
        {
            get { return this; }
        }

        public override Android.Content.Res.Resources Resources
        {
            get { return _resources; }
        }

        public override string PackageName
        {
            get { return _packageName; }
        }

        public override object GetSystemService(string name)
        {
            object service;
            return _systemServices.TryGetValue(name, out service) ? service : null;
        }

        /// <summary>Installs the app: a fresh process with nothing running.</summary>
        public static void Install(Assembly app, string resourceFolder, string packageName)
        {
            Activities.Clear();
            Services.Clear();
            if (Dialog.Showing != null)
                Dialog.Showing.Dismiss();
            TaskInBackground = false;
            Context = new Application(app, resourceFolder, packageName);
        }

        /// <summary>The phone sleeps: the activity on screen is paused and stopped.</summary>
        public static void ScreenOff()
        {
            if (TopActivity == null || TaskInBackground)
                return;
            TopActivity.Pause();
            if (!TaskInBackground)
                TopActivity.Stop();
        }

        /// <summary>The phone wakes: the activity on screen comes back.</summary>
        public static void ScreenOn()
        {
            if (TopActivity != null && !TaskInBackground && !TopActivity.IsResumed)
                TopActivity.Restart();
        }

        /// <summary>
        /// What the launcher does on a tap of the app's icon: brings the app's task back to the
        /// front, or starts its MainLauncher activity.
        /// </summary>
        public static Activity StartMainLauncher()
        {
            if (TopActivity != null)
            {
                if (TaskInBackground)
                {
                    TaskInBackground = false;
                    TopActivity.Restart();
                }
                return TopActivity;
            }
            var app = ((Application)Context).App;
            var launcher = app.GetTypes().First(t => t.GetCustomAttributes<ActivityAttribute>().Any(a => a.MainLauncher));
            LaunchActivity(new Intent(Context, launcher).SetAction(Intent.ActionMain));
            return TopActivity;
        }

        /// <summary>The back key: a dialog on screen takes it and closes unanswered; else the activity on screen.</summary>
        public static void PressBack()
        {
            if (Dialog.Showing != null)
                Dialog.Showing.Dismiss();
            else
                TopActivity.OnBackPressed();
        }

        internal static void LaunchActivity(Intent intent)
        {
            var previous = TopActivity;
            TaskInBackground = false;
            // Here the activity on top only gets OnNewIntent; Android pauses it before OnNewIntent
            // and resumes it afterwards.
            if (previous != null && (intent.Flags & ActivityFlags.SingleTop) != 0 && previous.GetType() == intent.ComponentType)
            {
                previous.NewIntent(intent);
                return;
            }
            if (previous != null)
                previous.Pause();
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Intent = intent;
            Activities.Add(activity);
            activity.Create();
            if (previous == null)
                return;
            var attribute = previous.GetType().GetCustomAttribute<ActivityAttribute>();
            if (attribute != null && attribute.NoHistory)
                previous.Finish();
            else if (Activities.Contains(previous))
                previous.Stop();
        }

        internal static void Finish(Activity activity)
        {
            if (!Activities.Contains(activity))
                return;
            var wasTop = activity == TopActivity;
            if (Dialog.Showing != null && Dialog.Showing.Owner == activity)
                Dialog.Showing.Dismiss();
            if (wasTop)
                activity.Pause();
            Activities.Remove(activity);
            if (wasTop && TopActivity != null)
                TopActivity.Restart();
            activity.Stop();
            activity.Destroy();
        }

        internal static ComponentName StartService(Intent intent)
        {
            Service service;
            if (!Services.TryGetValue(intent.ComponentType, out service))
            {
                service = (Service)Activator.CreateInstance(intent.ComponentType);
                Services[intent.ComponentType] = service;
                service.OnCreate();
            }
            // The flags are always none and the start id is always 1 here, while Android gives
            // each start a new, increasing id.
            service.OnStartCommand(intent, 0, 1);
            return new ComponentName(intent.ComponentType);
        }

        internal static bool StopService(Type type)
        {
            Service service;
            if (!Services.TryGetValue(type, out service))
                return false;
            Services.Remove(type);
            service.OnDestroy();
            return true;
        }

        internal static void Broadcast(Context context, Intent intent)
        {
            // Only an intent naming a receiver class reaches anything here; a broadcast by action
            // alone reaches no receiver, whereas Android delivers it to every receiver registered
            // for that action.
            if (intent.ComponentType != null && typeof(BroadcastReceiver).IsAssignableFrom(intent.ComponentType))
                ((BroadcastReceiver)Activator.CreateInstance(intent.ComponentType)).OnReceive(context, intent);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ServiceAttribute : Attribute
    {
    }

    public class Activity : Context
    {
        private Android.Support.V7.App.ActionBar _actionBar;

        public Intent Intent { get; set; }
        public string Title { get; set; }
        public ScreenOrientation RequestedOrientation { get; set; }
        public bool IsFinishing { get; private set; }
        public bool IsResumed { get; private set; }
        public View ContentView { get; private set; }

        public IWindowManager WindowManager
        {
            get { return new WindowManagerImpl(); }
        }

        /// <summary>The action bar strip above the content, as the app's theme gives it.</summary>
        public Android.Support.V7.App.ActionBar ActionBar
        {
            get { return _actionBar ?? (_actionBar = new Android.Support.V7.App.ActionBar(this)); }
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }

        internal void Create() { OnCreate(null); if (!IsFinishing) { OnStart(); Resume(); } }
        internal void Resume() { IsResumed = true; OnResume(); }
        internal void Pause() { if (IsResumed) { IsResumed = false; OnPause(); } }
        internal void Restart() { OnRestart(); OnStart(); Resume(); }
        internal void Stop() { OnStop(); }
        internal void Destroy() { OnDestroy(); }
        internal void NewIntent(Intent intent) { OnNewIntent(intent); }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void Finish()
        {
            IsFinishing = true;
            Application.Finish(this);
        }

        /// <summary>Sends the whole task to the back: the home screen shows, the activities live on.</summary>
        public bool MoveTaskToBack(bool nonRoot)
        {
            if (Application.TaskInBackground)
                return false;
            Application.TaskInBackground = true;
            var top = Application.TopActivity;
            top.Pause();
            top.Stop();
            return true;
        }

        public virtual void SetContentView(int layoutResID)
        {
            SetContentView(LayoutInflater.From(this).Inflate(layoutResID, null));
        }

        public virtual void SetContentView(View view)
        {
            ContentView = view;
        }

        /// <summary>Looks in the action bar and the content, as the window's decor view does.</summary>
        public T FindViewById<T>(int id) where T : View
        {
            var inBar = _actionBar != null && _actionBar.CustomView != null ? _actionBar.CustomView.FindViewById<T>(id) : null;
            return inBar ?? (ContentView == null ? null : ContentView.FindViewById<T>(id));
        }

        private class WindowManagerImpl : IWindowManager
        {
            public Display DefaultDisplay
            {
                get { return new Display(); }
            }
        }
    }

    public enum StartCommandResult
    {
        Sticky = 1,
    }

    [Flags]
    public enum StartCommandFlags
    {
    }

    public abstract class Service : Context
    {
        public virtual void OnCreate() { }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public virtual void OnDestroy() { }

        public abstract IBinder OnBind(Intent intent);

        public void StopSelf()
        {
            Application.StopService(GetType());
        }
    }

    public class ActivityManager
    {
        public IList<RunningServiceInfo> GetRunningServices(int maxNum)
        {
            return Application.Services.Keys.Take(maxNum).Select(t => new RunningServiceInfo { Service = new ComponentName(t) }).ToList();
        }

        public class RunningServiceInfo
        {
            public ComponentName Service { get; set; }
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728,
    }

    public class PendingIntent
    {
        private readonly Context _context;
        private readonly bool _isService;

        private PendingIntent(Context context, int requestCode, Intent intent, bool isService)
        {
            _context = context;
            RequestCode = requestCode;
            Intent = intent;
            _isService = isService;
        }

        public int RequestCode { get; private set; }
        public Intent Intent { get; private set; }

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            // The flags are ignored here; on Android, UpdateCurrent makes an existing matching
            // pending intent take the new intent's extras.
            return new PendingIntent(context, requestCode, intent, true);
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, requestCode, intent, false);
        }

        /// <summary>Two pending intents are the same when their kind, request code and intent filter agree.</summary>
        public bool SameAs(PendingIntent other)
        {
            return other._isService == _isService && other.RequestCode == RequestCode && other.Intent.FilterEquals(Intent);
        }

        public void Send()
        {
            if (_isService)
                _context.StartService(Intent);
            else
                _context.SendBroadcast(Intent);
        }
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
    }

    /// <summary>Keeps each alarm until it is fired or cancelled; an alarm for the same pending intent replaces it.</summary>
    public class AlarmManager
    {
        public List<KeyValuePair<long, PendingIntent>> Alarms { get; } = new List<KeyValuePair<long, PendingIntent>>();

        /// <summary>
        /// The alarm type is ignored and nothing fires at triggerAtMillis; an alarm goes off only
        /// when Fire is called, unlike Android, which delivers it at that time.
        /// </summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            Cancel(operation);
            Alarms.Add(new KeyValuePair<long, PendingIntent>(triggerAtMillis, operation));
        }

        public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            Set(type, triggerAtMillis, operation);
        }

        public void Cancel(PendingIntent operation)
        {
            Alarms.RemoveAll(a => a.Value.SameAs(operation));
        }

        /// <summary>The alarm's time has come: it leaves the list and its intent is sent.</summary>
        public void Fire(int index)
        {
            var alarm = Alarms[index];
            Alarms.RemoveAt(index);
            alarm.Value.Send();
        }
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
    }

    public class Notification
    {
        public string Title { get; private set; }
        public string Text { get; private set; }
        public NotificationDefaults Defaults { get; private set; }

        public class Builder
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            public Builder SetSmallIcon(int icon) { return this; }
            public Builder SetDefaults(NotificationDefaults defaults) { _notification.Defaults = defaults; return this; }
            /// <summary>
            /// Auto cancel is ignored, so a posted notification stays until Cancel is called; on
            /// Android it is removed when the user taps it.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) { return this; }
            public Notification Build() { return _notification; }
        }
    }

    /// <summary>Keeps the posted notifications by id, as the status bar shows them.</summary>
    public class NotificationManager
    {
        public SortedDictionary<int, Notification> Posted { get; } = new SortedDictionary<int, Notification>();

        public void Notify(int id, Notification notification)
        {
            Posted[id] = notification;
        }

        public void Cancel(int id)
        {
            Posted.Remove(id);
        }
    }

    /// <summary>A dialog belongs to the activity that opened it.</summary>
    public class Dialog
    {
        protected Dialog(Context owner)
        {
            Owner = owner;
        }

        /// <summary>The dialog now on screen, if any.</summary>
        public static Dialog Showing { get; protected set; }

        public Context Owner { get; private set; }

        public void Show()
        {
            // Only one dialog is tracked: showing a second one means the first is no longer
            // Showing, though on Android both stay on screen.
            Showing = this;
        }

        public void Dismiss()
        {
            if (Showing == this)
                Showing = null;
        }
    }

    public class TimePickerDialog : Dialog
    {
        private readonly EventHandler<TimeSetEventArgs> _callback;

        /// <summary>
        /// The 24-hour flag is ignored in this stub; on Android it chooses between a 24-hour clock
        /// and one with AM and PM.
        /// </summary>
        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView)
            : base(context)
        {
            _callback = callBack;
            HourOfDay = hourOfDay;
            Minute = minute;
        }

        public int HourOfDay { get; private set; }
        public int Minute { get; private set; }

        /// <summary>The user sets the wheels and taps OK.</summary>
        public void SetTimeAndConfirm(int hourOfDay, int minute)
        {
            Dismiss();
            _callback(this, new TimeSetEventArgs(hourOfDay, minute));
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(int hourOfDay, int minute)
            {
                HourOfDay = hourOfDay;
                Minute = minute;
            }

            public int HourOfDay { get; private set; }
            public int Minute { get; private set; }
        }
    }
}
