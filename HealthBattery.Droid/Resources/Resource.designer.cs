// Hand-written counterpart of the Resource.designer.cs that a Xamarin.Android build generates from
// Resources/: one constant per layout, id, drawable, animation and style the app has.

namespace HealthBattery.Droid
{
    public partial class Resource
    {
        public partial class Animation
        {
            public const int slide_close_bottom = 0x7f040000;
            public const int slide_open_up = 0x7f040001;
        }

        public partial class Drawable
        {
            public const int battery_full = 0x7f020000;
            public const int button_green_circular_state = 0x7f020001;
            public const int button_red_circular_state = 0x7f020002;
            public const int icon = 0x7f020003;
            public const int icon_back = 0x7f020004;
            public const int red_stop_white_icon = 0x7f020005;
            public const int settings = 0x7f020006;
            public const int stop_button_red_icon = 0x7f020007;
        }

        public partial class Id
        {
            public const int btnActionBarBack = 0x7f050000;
            public const int btnActionBarSettings = 0x7f050001;
            public const int btnActive = 0x7f050002;
            public const int btnAdvancedSettings = 0x7f050003;
            public const int btnCharge = 0x7f050004;
            public const int btnDaysOfWeek = 0x7f050005;
            public const int btnEasy = 0x7f050006;
            public const int btnModerate = 0x7f050007;
            public const int btnPlayStop = 0x7f050008;
            public const int btnSkip = 0x7f050009;
            public const int btnSnooze = 0x7f05000a;
            public const int chkDay = 0x7f05000b;
            public const int fragment_container = 0x7f05000c;
            public const int imgBatteryFull = 0x7f05000d;
            public const int layoutActions = 0x7f05000e;
            public const int lstDays = 0x7f05000f;
            public const int lstMenu = 0x7f050010;
            public const int lstMode = 0x7f050011;
            public const int numberPickerPulse = 0x7f050012;
            public const int switchAutoStart = 0x7f050013;
            public const int switchEmpty = 0x7f050014;
            public const int switchFull = 0x7f050015;
            public const int switchInstantCharge = 0x7f050016;
            public const int switchNotifications = 0x7f050017;
            public const int switchScheduling = 0x7f050018;
            public const int switchSkip = 0x7f050019;
            public const int switchSnooze = 0x7f05001a;
            public const int switchSound = 0x7f05001b;
            public const int switchVibrate = 0x7f05001c;
            public const int txtActionBarTitle = 0x7f05001d;
            public const int txtActiveDescription = 0x7f05001e;
            public const int txtBatteryLevel = 0x7f05001f;
            public const int txtBatteryStatus = 0x7f050020;
            public const int txtChargeTime = 0x7f050021;
            public const int txtDay = 0x7f050022;
            public const int txtDrainTime = 0x7f050023;
            public const int txtEasyDescription = 0x7f050024;
            public const int txtEmptyStatus = 0x7f050025;
            public const int txtFullStatus = 0x7f050026;
            public const int txtInstantChargeStatus = 0x7f050027;
            public const int txtMenuItem = 0x7f050028;
            public const int txtMode = 0x7f050029;
            public const int txtModerateDescription = 0x7f05002a;
            public const int txtNotificationsStatus = 0x7f05002b;
            public const int txtSchedulingStatus = 0x7f05002c;
            public const int txtSkipStatus = 0x7f05002d;
            public const int txtSnoozeStatus = 0x7f05002e;
            public const int txtSnoozeTime = 0x7f05002f;
            public const int txtSoundStatus = 0x7f050030;
            public const int txtStartAtTime = 0x7f050031;
            public const int txtStopAtTime = 0x7f050032;
            public const int txtVibrateStatus = 0x7f050033;
            public const int txtWarning = 0x7f050034;
        }

        public partial class Layout
        {
            public const int ActionBar = 0x7f030000;
            public const int AdvancedSettingsView = 0x7f030001;
            public const int BaseRootNative = 0x7f030002;
            public const int BatteryView = 0x7f030003;
            public const int DayOfWeekItem = 0x7f030004;
            public const int DaysOfWeekView = 0x7f030005;
            public const int NavigationItem = 0x7f030006;
            public const int SettingsView = 0x7f030007;
            public const int SplashScreen = 0x7f030008;
            public const int StartScreenView = 0x7f030009;
        }

        public partial class Style
        {
            public const int Theme_Splash = 0x7f060000;
            public const int ZenergyTheme = 0x7f060001;
        }
    }
}
