// Plain stand-in for the rest of the Android platform the app calls (part of the Android OS
// stand-in): Android.OS, Android.Runtime, Android.Graphics, Android.Hardware (a sensor manager fed by
// the device), Java.Lang and Java.Util (Calendar over the local clock), and the Android.Support v4
// fragments and v7 action bar.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;

namespace Android.OS
{
    public class Bundle
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        public void PutString(string key, string value)
        {
            _strings[key] = value;
        }

        public string GetString(string key)
        {
            string value;
            return _strings.TryGetValue(key, out value) ? value : null;
        }
    }

    public interface IBinder
    {
    }

    public class Binder : IBinder
    {
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
    }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt
            {
                // Always reports Lollipop (21), whereas on Android this is the running device's
                // API level.
                get { return BuildVersionCodes.Lollipop; }
            }
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(int r, int g, int b, int a)
        {
            _argb = (a << 24) | ((r & 0xFF) << 16) | ((g & 0xFF) << 8) | (b & 0xFF);
        }

        public static Color Transparent
        {
            get { return new Color(0, 0, 0, 0); }
        }

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color(red, green, blue, alpha);
        }

        public static explicit operator int(Color color)
        {
            return color._argb;
        }
    }

    public class Bitmap
    {
        private int[] _pixels;

        private Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
            _pixels = new int[width * height];
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        /// <summary>A PNG's size, read from its header; the pixels stay blank.</summary>
        public static Bitmap FromPng(byte[] png)
        {
            Func<int, int> int32 = offset => (png[offset] << 24) | (png[offset + 1] << 16) | (png[offset + 2] << 8) | png[offset + 3];
            return new Bitmap(int32(16), int32(20));
        }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height);
        }

        public Config GetConfig()
        {
            // Always Argb8888, whatever config CreateBitmap was given, whereas Android returns the
            // bitmap's own config.
            return Config.Argb8888;
        }

        public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (var row = 0; row < height; row++)
                Array.Copy(_pixels, (y + row) * Width + x, pixels, offset + row * stride, width);
        }

        public void SetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (var row = 0; row < height; row++)
                Array.Copy(pixels, offset + row * stride, _pixels, (y + row) * Width + x, width);
        }

        public class Config
        {
            public static readonly Config Argb8888 = new Config();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable
    {
        /// <summary>The resource it was loaded from (stand-in only: shows on the device's screen).</summary>
        public int ResourceId { get; set; }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Graphics.Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Android.Graphics.Bitmap Bitmap { get; private set; }
    }
}

namespace Android.Hardware
{
    public enum SensorType
    {
        Accelerometer = 1,
    }

    public enum SensorDelay
    {
        Game = 1,
    }

    public enum SensorStatus
    {
    }

    public class Sensor
    {
    }

    public class SensorEvent
    {
        public SensorEvent(IList<float> values)
        {
            Values = values;
        }

        public IList<float> Values { get; private set; }
    }

    public interface ISensorEventListener
    {
        void OnSensorChanged(SensorEvent e);
        void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy);
    }

    /// <summary>Hands each reading the device makes to the listeners registered for that sensor.</summary>
    public class SensorManager
    {
        private readonly Sensor _accelerometer = new Sensor();
        private readonly List<ISensorEventListener> _listeners = new List<ISensorEventListener>();

        public Sensor GetDefaultSensor(SensorType type)
        {
            // Gives the same sensor for any type, whereas Android returns null when the device has
            // no sensor of that type.
            return _accelerometer;
        }

        public bool RegisterListener(ISensorEventListener listener, Sensor sensor, SensorDelay rateUs)
        {
            // The sensor and rate are ignored, so the listener gets every reading Feed delivers;
            // registering always reports success.
            _listeners.Add(listener);
            return true;
        }

        public void UnregisterListener(ISensorEventListener listener)
        {
            _listeners.RemoveAll(l => l == listener);
        }

        /// <summary>One accelerometer reading in m/s², from the device.</summary>
        public void Feed(float x, float y, float z)
        {
            foreach (var listener in _listeners.ToList())
                listener.OnSensorChanged(new SensorEvent(new[] { x, y, z }));
        }
    }
}

namespace Java.Lang
{
    public class Object
    {
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}

namespace Java.Util
{
    public enum CalendarField
    {
        DayOfYear = 6,
        DayOfWeek = 7,
        HourOfDay = 11,
        Minute = 12,
        Second = 13,
        Millisecond = 14,
    }

    public class TimeZone
    {
        public static TimeZone Default
        {
            get { return new TimeZone(); }
        }
    }

    /// <summary>A point in local time; Sunday is 1 and Saturday 7, as in Java.</summary>
    public class Calendar
    {
        private DateTime _time;

        public static Calendar GetInstance(TimeZone zone)
        {
            // The zone argument is ignored and the time is always the local clock; Java builds the
            // calendar in the given zone.
            return new Calendar { _time = DateTime.Now };
        }

        public long TimeInMillis
        {
            get { return new DateTimeOffset(_time).ToUnixTimeMilliseconds(); }
        }

        public int Get(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.DayOfWeek: return (int)_time.DayOfWeek + 1;
                case CalendarField.DayOfYear: return _time.DayOfYear;
                case CalendarField.HourOfDay: return _time.Hour;
                case CalendarField.Minute: return _time.Minute;
                case CalendarField.Second: return _time.Second;
                // Any field not listed falls to milliseconds here, whereas Java supports every
                // calendar field.
                default: return _time.Millisecond;
            }
        }

        public void Set(CalendarField field, int value)
        {
            Add(field, value - Get(field));
        }

        public void Add(CalendarField field, int amount)
        {
            switch (field)
            {
                case CalendarField.DayOfWeek:
                case CalendarField.DayOfYear: _time = _time.AddDays(amount); break;
                case CalendarField.HourOfDay: _time = _time.AddHours(amount); break;
                case CalendarField.Minute: _time = _time.AddMinutes(amount); break;
                case CalendarField.Second: _time = _time.AddSeconds(amount); break;
                // As in Get, an unlisted field adds milliseconds instead of moving its own field.
                default: _time = _time.AddMilliseconds(amount); break;
            }
        }

        public bool Before(Calendar when)
        {
            return _time < when._time;
        }
    }
}

namespace Android.Support.V4.App
{
    public class Fragment
    {
        public FragmentActivity Activity { get; internal set; }
        public View View { get; internal set; }
        public string Tag { get; internal set; }
        internal int ContainerId { get; set; }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnSaveInstanceState(Android.OS.Bundle outState) { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
    }

    public class FragmentActivity : Activity
    {
        private FragmentManager _fragmentManager;

        public FragmentManager SupportFragmentManager
        {
            get { return _fragmentManager ?? (_fragmentManager = new FragmentManager(this)); }
        }

        public override void OnBackPressed()
        {
            if (!SupportFragmentManager.PopBackStackImmediate())
                base.OnBackPressed();
        }
    }

    public enum PopBackStackFlags
    {
        Inclusive = 1,
    }

    /// <summary>Fragments shown in the host's containers, and the back stack of transactions.</summary>
    public class FragmentManager
    {
        private readonly FragmentActivity _host;
        private readonly List<Fragment> _added = new List<Fragment>();
        private readonly List<BackStackRecord> _backStack = new List<BackStackRecord>();

        internal FragmentManager(FragmentActivity host)
        {
            _host = host;
        }

        public interface IBackStackEntry
        {
            string Name { get; }
        }

        public int BackStackEntryCount
        {
            get { return _backStack.Count; }
        }

        public IBackStackEntry GetBackStackEntryAt(int index)
        {
            return _backStack[index];
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return _added.LastOrDefault(f => f.Tag == tag);
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        public bool PopBackStackImmediate()
        {
            if (_backStack.Count == 0)
                return false;
            Pop();
            return true;
        }

        /// <summary>Pops down to the named state (kept unless Inclusive); a null name with Inclusive pops all.</summary>
        public bool PopBackStackImmediate(string name, PopBackStackFlags flags)
        {
            var index = name == null ? -1 : _backStack.FindLastIndex(r => r.Name == name);
            if (name != null && index < 0)
                return false;
            if (name == null && flags != PopBackStackFlags.Inclusive)
                return PopBackStackImmediate();
            var keep = flags == PopBackStackFlags.Inclusive ? index : index + 1;
            var popped = _backStack.Count > keep;
            while (_backStack.Count > Math.Max(keep, 0))
                Pop();
            return popped;
        }

        internal void Replace(int containerId, Fragment fragment, string tag, string backStackName, bool addToBackStack)
        {
            var removed = _added.Where(f => f.ContainerId == containerId).ToList();
            removed.ForEach(Detach);
            fragment.Tag = tag;
            Attach(fragment, containerId);
            if (addToBackStack)
                _backStack.Add(new BackStackRecord { Name = backStackName, Added = fragment, Removed = removed });
        }

        private void Pop()
        {
            var record = _backStack[_backStack.Count - 1];
            _backStack.RemoveAt(_backStack.Count - 1);
            Detach(record.Added);
            record.Removed.ForEach(f => Attach(f, f.ContainerId));
        }

        private void Attach(Fragment fragment, int containerId)
        {
            var container = _host.FindViewById<ViewGroup>(containerId);
            fragment.Activity = _host;
            fragment.ContainerId = containerId;
            fragment.View = fragment.OnCreateView(LayoutInflater.From(_host), container, null);
            if (fragment.View != null)
                container.AddView(fragment.View);
            _added.Add(fragment);
            // Only OnCreateView, with a null saved state, and OnResume run here; Android also runs
            // the fragment's other lifecycle callbacks, such as onCreate and onStart.
            fragment.OnResume();
        }

        private void Detach(Fragment fragment)
        {
            fragment.OnPause();
            if (fragment.View != null)
                _host.FindViewById<ViewGroup>(fragment.ContainerId).RemoveView(fragment.View);
            _added.Remove(fragment);
        }

        private class BackStackRecord : IBackStackEntry
        {
            public string Name { get; set; }
            public Fragment Added { get; set; }
            public List<Fragment> Removed { get; set; }
        }
    }

    public class FragmentTransaction
    {
        private readonly FragmentManager _manager;
        private readonly List<Action<string, bool>> _operations = new List<Action<string, bool>>();
        private string _backStackName;
        private bool _addToBackStack;

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        public FragmentTransaction SetCustomAnimations(int enter, int exit)
        {
            // The animations are ignored, so no transition plays, unlike Android.
            return this;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            _operations.Add((name, addToBackStack) => _manager.Replace(containerViewId, fragment, tag, name, addToBackStack));
            return this;
        }

        public FragmentTransaction AddToBackStack(string name)
        {
            _backStackName = name;
            _addToBackStack = true;
            return this;
        }

        public int Commit()
        {
            _operations.ForEach(o => o(_backStackName, _addToBackStack));
            // Runs the operations at once, whereas Android schedules the commit to run later. It
            // also returns the top back-stack index, or -1 when the stack is empty, even when the
            // transaction was not added to the back stack; Android returns a negative number in
            // that case.
            return _manager.BackStackEntryCount - 1;
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        public ActionBar SupportActionBar
        {
            get { return ActionBar; }
        }
    }

    public class ActionBar
    {
        public ActionBar(Context themedContext)
        {
            ThemedContext = themedContext;
        }

        public Context ThemedContext { get; private set; }
        public string Title { get; set; }
        public View CustomView { get; private set; }

        public void SetCustomView(View view)
        {
            CustomView = view;
        }

        /// <summary>
        /// Does nothing, whereas on Android this toggles whether the custom view is shown.
        /// </summary>
        public void SetDisplayShowCustomEnabled(bool showCustom)
        {
        }

        /// <summary>
        /// Does nothing, whereas on Android this hides or shows the built-in title.
        /// </summary>
        public void SetDisplayShowTitleEnabled(bool showTitle)
        {
        }
    }
}
