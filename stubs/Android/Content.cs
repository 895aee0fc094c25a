// Plain stand-in for Android.Content (part of the Android OS stand-in; Mono.Android is not to be had
// here): contexts that start activities and services and send broadcasts, component names, intents
// with their actions, flags and extras, broadcast receivers, the app's resources read from its
// Resource class and Resources folder, and the screen orientation. Written from the calls the app
// makes; it is the host's part, nothing more.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Hardware;
using Android.OS;
using Android.Views;

namespace Android.Content
{
    public abstract class Context
    {
        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";
        public const string SensorService = "sensor";
        public const string NotificationService = "notification";

        public virtual Context ApplicationContext
        {
            get { return Application.Context; }
        }

        public virtual Android.Content.Res.Resources Resources
        {
            get { return Application.Context.Resources; }
        }

        public virtual string PackageName
        {
            get { return Application.Context.PackageName; }
        }

        public virtual object GetSystemService(string name)
        {
            return Application.Context.GetSystemService(name);
        }

        public virtual void StartActivity(Intent intent)
        {
            Application.LaunchActivity(intent);
        }

        public virtual ComponentName StartService(Intent intent)
        {
            return Application.StartService(intent);
        }

        public virtual bool StopService(Intent intent)
        {
            return Application.StopService(intent.ComponentType);
        }

        public virtual void SendBroadcast(Intent intent)
        {
            Application.Broadcast(this, intent);
        }
    }

    public class ComponentName
    {
        public ComponentName(Type type)
        {
            ClassName = type.FullName;
        }

        public string ClassName { get; private set; }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
    }

    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ExtraShortcutIntent = "android.intent.extra.shortcut.INTENT";
        public const string ExtraShortcutName = "android.intent.extra.shortcut.NAME";
        public const string ExtraShortcutIconResource = "android.intent.extra.shortcut.ICON_RESOURCE";

        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent()
        {
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public Type ComponentType { get; private set; }
        public string Action { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, object value) { _extras[name] = value; return this; }

        public string GetStringExtra(string name)
        {
            object value;
            return _extras.TryGetValue(name, out value) ? value as string : null;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            object value;
            return _extras.TryGetValue(name, out value) && value is int ? (int)value : defaultValue;
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            object value;
            return _extras.TryGetValue(name, out value) && value is bool ? (bool)value : defaultValue;
        }

        /// <summary>Android's filterEquals: same action and same component, extras aside.</summary>
        public bool FilterEquals(Intent other)
        {
            // Android's filterEquals also compares data, type, package and categories; this stub
            // compares only action and component.
            return other != null && other.Action == Action && other.ComponentType == ComponentType;
        }

        public class ShortcutIconResource
        {
            /// <summary>
            /// Ignores both arguments and carries no package or resource name, unlike Android's
            /// ShortcutIconResource.
            /// </summary>
            public static ShortcutIconResource FromContext(Context context, int resourceId)
            {
                return new ShortcutIconResource();
            }
        }
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BroadcastReceiverAttribute : Attribute
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The app's resources: names and ids come from its Resource class (the R of the build), files
    /// from its Resources folder (layout/*.axml, drawable/*).
    /// </summary>
    public class Resources
    {
        private readonly Dictionary<string, Dictionary<string, int>> _ids = new Dictionary<string, Dictionary<string, int>>();
        private readonly Dictionary<int, string> _names = new Dictionary<int, string>();

        public Resources(Type resourceClass, string folder)
        {
            Folder = folder;
            var kinds = new Dictionary<string, string> { { "Layout", "layout" }, { "Id", "id" }, { "Drawable", "drawable" }, { "Animation", "anim" }, { "Style", "style" } };
            foreach (var nested in resourceClass.GetNestedTypes())
            {
                if (!kinds.ContainsKey(nested.Name))
                    continue;
                var ids = _ids[kinds[nested.Name]] = new Dictionary<string, int>();
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    ids[field.Name] = (int)field.GetValue(null);
                    _names[ids[field.Name]] = field.Name;
                }
            }
        }

        public string Folder { get; private set; }

        /// <summary>
        /// defPackage is ignored here, while Android looks the name up in that package.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            Dictionary<string, int> ids;
            int id;
            return name != null && _ids.TryGetValue(defType, out ids) && ids.TryGetValue(name, out id) ? id : 0;
        }

        public string GetResourceEntryName(int resid)
        {
            string name;
            if (!_names.TryGetValue(resid, out name))
                throw new ArgumentException("No resource with id " + resid);
            return name;
        }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            var name = GetResourceEntryName(id);
            var file = Directory.GetFiles(Path.Combine(Folder, "drawable"), name + ".*").First();
            return new Android.Graphics.Drawables.BitmapDrawable(Android.Graphics.Bitmap.FromPng(File.ReadAllBytes(file))) { ResourceId = id };
        }

        public string GetLayoutFile(int id)
        {
            return Path.Combine(Folder, "layout", GetResourceEntryName(id) + ".axml");
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1,
    }
}
