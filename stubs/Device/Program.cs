// The device: a stand-in for the phone in the user's hand. It installs the app on the Android
// stand-in with a settings file of its own, starts the app's MainLauncher activity, then reads
// commands, one a line, and prints the screen as text. It is the hand and the screen, nothing more.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;

namespace Device
{
    public static class Program
    {
        private const string Help = "commands: show | tap <id> [<row> [<id in row>]] | tick <id> [<row> [<id in row>]] | pick <id> <n> | time <h> <m> | back | open | move <s> | still <s> | alarms | fire <n> | notifications | quit";

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Device <settings file>");
                return 2;
            }
            Acr.Settings.Settings.FilePath = Path.GetFullPath(args[0]);
            var folder = AppContext.BaseDirectory;
            var package = XDocument.Load(Path.Combine(folder, "Properties", "AndroidManifest.xml")).Root.Attribute("package").Value;
            Application.Install(Assembly.Load("HealthBattery.Droid"), Path.Combine(folder, "Resources"), package);
            Application.StartMainLauncher();
            Console.WriteLine(Help);
            PrintScreen();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                    continue;
                if (words[0] == "quit")
                    break;
                Console.WriteLine("> " + line.Trim());
                try
                {
                    Run(words);
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    Console.WriteLine("! " + (e is TargetInvocationException ? e.InnerException : e).Message);
                }
            }
            return 0;
        }

        private static void Run(string[] words)
        {
            switch (words[0])
            {
                case "show":
                    break;
                case "tap":
                case "tick":
                    Tap(words);
                    break;
                case "pick":
                    Find<NumberPicker>(words[1]).Pick(int.Parse(words[2]));
                    break;
                case "time":
                    var picker = Dialog.Showing as TimePickerDialog;
                    if (picker == null)
                        throw new InvalidOperationException("no time picker is open");
                    picker.SetTimeAndConfirm(int.Parse(words[1]), int.Parse(words[2]));
                    break;
                case "back":
                    Top(); // fails on the home screen, as the other commands do
                    Application.PressBack();
                    break;
                case "open":
                    Application.StartMainLauncher();
                    break;
                case "move":
                case "still":
                    Hold(words[0] == "move", double.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "alarms":
                    var alarms = Alarms().Alarms;
                    for (var i = 0; i < alarms.Count; i++)
                        Console.WriteLine("  alarm {0}: {1:ddd yyyy-MM-dd HH:mm:ss} {2}", i, DateTimeOffset.FromUnixTimeMilliseconds(alarms[i].Key).LocalDateTime, Describe(alarms[i].Value.Intent));
                    if (alarms.Count == 0)
                        Console.WriteLine("  no alarms");
                    return;
                case "fire":
                    Application.ScreenOff();
                    Alarms().Fire(int.Parse(words[1]));
                    Application.ScreenOn();
                    break;
                case "notifications":
                    var posted = ((NotificationManager)Application.Context.GetSystemService(Context.NotificationService)).Posted;
                    foreach (var notification in posted)
                        Console.WriteLine("  notification {0}: {1}: {2} [{3}]", notification.Key, notification.Value.Title, notification.Value.Text, notification.Value.Defaults);
                    if (posted.Count == 0)
                        Console.WriteLine("  no notifications");
                    return;
                default:
                    Console.WriteLine(Help);
                    return;
            }
            PrintScreen();
        }

        private static Activity Top()
        {
            if (Application.TopActivity == null || Application.TaskInBackground)
                throw new InvalidOperationException("the home screen shows, the app is not on screen");
            return Application.TopActivity;
        }

        private static AlarmManager Alarms()
        {
            return (AlarmManager)Application.Context.GetSystemService(Context.AlarmService);
        }

        private static string Describe(Intent intent)
        {
            return intent.ComponentType.Name + (intent.Action == null ? "" : " " + intent.Action);
        }

        private static int IdOf(string name)
        {
            var id = Application.Context.Resources.GetIdentifier(name, "id", null);
            if (id == 0)
                throw new ArgumentException("no view id " + name);
            return id;
        }

        private static T Find<T>(string name) where T : View
        {
            var view = Top().FindViewById<View>(IdOf(name));
            if (!(view is T))
                throw new ArgumentException("no " + typeof(T).Name + " " + name + " on screen");
            return (T)view;
        }

        /// <summary>A finger on a view, on a list row, or on a view inside a list row.</summary>
        private static void Tap(string[] words)
        {
            var view = Find<View>(words[1]);
            if (words.Length > 2)
            {
                var list = (ListView)view;
                var row = int.Parse(words[2]);
                if (words.Length == 2 + 1)
                {
                    list.PerformItemClick(list.GetChildAt(row), row, row);
                    return;
                }
                view = list.GetChildAt(row).FindViewById<View>(IdOf(words[3]));
            }
            if (view.Visibility != ViewStates.Visible || !view.Enabled)
                throw new InvalidOperationException(words[1] + " can't be tapped: it is " + (view.Enabled ? "hidden" : "disabled"));
            view.PerformClick();
        }

        /// <summary>Accelerometer readings at 20 Hz: shaken (moving) or lying still.</summary>
        private static void Hold(bool moving, double seconds)
        {
            var sensors = (SensorManager)Application.Context.GetSystemService(Context.SensorService);
            var end = DateTime.Now.AddSeconds(seconds);
            for (var i = 0; DateTime.Now < end; i++)
            {
                sensors.Feed(0, 0, moving ? (i % 2 == 0 ? 16f : 4f) : 9.81f);
                Thread.Sleep(50);
            }
        }

        private static void PrintScreen()
        {
            var top = Application.TopActivity;
            if (top == null || Application.TaskInBackground)
            {
                Console.WriteLine("[home screen]");
                return;
            }
            var bar = top is AppCompatActivity ? ((AppCompatActivity)top).SupportActionBar : null;
            Console.WriteLine("[{0}]{1}", top.GetType().Name, bar != null && bar.Title != null ? " " + bar.Title : "");
            if (bar != null && bar.CustomView != null)
                Print(bar.CustomView, "  ");
            if (top.ContentView != null)
                Print(top.ContentView, "  ");
            var picker = Dialog.Showing as TimePickerDialog;
            if (picker != null)
                Console.WriteLine("  (time picker open at {0}:{1:00})", picker.HourOfDay, picker.Minute);
        }

        private static void Print(View view, string indent)
        {
            if (view.Id != 0)
                Console.WriteLine(indent + Describe(view));
            var list = view as ListView;
            var group = view as ViewGroup;
            for (var i = 0; group != null && i < group.ChildCount; i++)
            {
                if (list == null)
                {
                    Print(group.GetChildAt(i), indent);
                    continue;
                }
                var row = group.GetChildAt(i);
                Console.WriteLine("{0}  row {1}{2}", indent, i, row.Id == 0 && row is TextView ? ": " + ((TextView)row).Text : "");
                Print(row, indent + "    ");
            }
        }

        private static string Describe(View view)
        {
            var resources = Application.Context.Resources;
            var text = resources.GetResourceEntryName(view.Id);
            if (view is TextView)
                text += " \"" + (((TextView)view).Text ?? "").Replace("\n", "\\n") + "\"";
            if (view is CompoundButton)
                text += ((CompoundButton)view).Checked ? " [on]" : " [off]";
            if (view is NumberPicker)
                text += " value=" + ((NumberPicker)view).Value;
            var image = view as ImageView;
            if (image != null && image.Drawable != null)
                text += " image=" + resources.GetResourceEntryName(image.Drawable.ResourceId);
            if (view.BackgroundResource != 0)
                text += " background=" + resources.GetResourceEntryName(view.BackgroundResource);
            if (view is ImageView && view.LayoutParameters.Height > 0)
                text += " height=" + view.LayoutParameters.Height;
            if (!view.Enabled)
                text += " (disabled)";
            if (view.Visibility != ViewStates.Visible)
                text += " (" + view.Visibility.ToString().ToLowerInvariant() + ")";
            return text;
        }
    }
}
