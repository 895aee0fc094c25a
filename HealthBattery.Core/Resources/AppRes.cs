/*
 * Holds the app's shared look and text as static classes: fixed and themable colours, image
 * resource names, interface strings, and named text styles built from those colours. Each of
 * Colors, Images, Strings and Styles fills its settable properties in an Init method that its
 * static constructor calls, so the first access to any member loads the defaults and a later Init
 * call restores them. Styles.Init reads Colors, so styles take the colour objects present at that
 * moment. Images.GetImage and Styles.GetStyle find values by property name through reflection,
 * which makes each property name a string key. XStyle carries per-state colours plus font, size
 * and drawable, and its constructors derive new styles from existing ones.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Cirrious.CrossCore;

namespace HealthBattery.Core.Resources
{
    /// <summary>
    /// Each nested static class has its own static constructor, run the first time one of its
    /// members is used; reading Platform alone initialises none of them.
    /// </summary>
    public static class AppRes
    {
        /// <summary>
        /// Must be set before the image path extensions are used, since they branch on it.
        /// </summary>
        public static PlatformType Platform { get; set; }

        /// <summary>
        /// Fields declared with initialisers are set before the static constructor runs, so Init
        /// can rely on them; the properties set in Init are mutable and Init may be called again to
        /// reset them.
        /// </summary>
        public static class Colors
        {
            /// <summary>
            /// These readonly fields are fixed colours that Init never reassigns; Transparent is
            /// the default XStyle reads for every background and text state.
            /// </summary>
            public static readonly XColor Transparent = new XColor(0, 0, 0, 0);
            public static readonly XColor WhiteText = new XColor(255, 255, 255);
            public static readonly XColor Grey = new XColor(39, 39, 39);
            public static readonly XColor LightGrey = new XColor(110, 110, 110);
            public static readonly XColor Black = new XColor(0, 0, 0);
            public static readonly XColor Red = new XColor(255, 0, 0);
            public static readonly XColor Green = new XColor(62, 204, 27);

            /// <summary>
            /// Runs once, on first use of any Colors member, so the themable properties below
            /// already hold values when they are first read.
            /// </summary>
            static Colors()
            {
                Init();
            }

            /// <summary>
            /// Each call assigns new XColor objects. Styles built earlier keep references to the
            /// previous objects, so after calling this again, Styles.Init must also run for the
            /// styles to show the new colours.
            /// </summary>
            public static void Init()
            {
                PrimaryBrand = new XColor(0, 0, 0);
                ClassComponent = new XColor(91, 146, 26);
                DrawerLinkSeparator = new XColor(67, 215, 78);
                SlideMenuBackgroundColor = new XColor(21, 21, 21);
                HamburgerMenuColor = new XColor(153, 153, 153);
                HamburgerMenuPressedColor = new XColor(180, 180, 180);
                DrawerSeparator = new XColor(82, 84, 84);
                // SeparatorColor uses the same channel values as the readonly Red field but is a
                // separate object, so it can be changed without changing Red.
                SeparatorColor = new XColor(255, 0, 0);
                PressedState = new XColor(60, 60, 60);
                NavigationBarTextColor = new XColor(137, 213, 221);
                NavigationBarBackground = new XColor(33, 33, 33);
                ClassTitles = new XColor(68, 68, 68);
                LayoutBorder = new XColor(221, 221, 221);
                BackgroundGray = new XColor(245, 245, 245);
                // DeActivatedButton is used as the disabled text colour of both filter header
                // styles.
                DeActivatedButton = new XColor(82, 211, 227);
                ButtonText = new XColor(255, 255, 255);
                LoginSeparator = new XColor(57, 71, 79);
                EntryElementTextColor = new XColor(68, 68, 68);
                EntryElementWildcardColor = new XColor(62, 74, 84);
                // The element colours use alpha 178, so they are partly see-through.
                EasyElementColor = new XColor(207, 185, 22, 178);
                NormalElementColor = new XColor(123, 147, 13, 178);
                HardElementColor = new XColor(191, 60, 4, 178);

                // OrangeColor is the pressed background and pressed text colour of
                // ActionButtonLabelStyle.
                OrangeColor = new XColor(211, 182, 55);
                WarningMessageColor = new XColor(120, 134, 0);
            }

            /// <summary>
            /// The settable properties make a theme swappable at runtime; styles that were already
            /// built are not updated by a change here.
            /// </summary>
            public static XColor PrimaryBrand { get; set; }
            public static XColor ClassComponent { get; set; }
            public static XColor DrawerLinkSeparator { get; set; }

            public static XColor SlideMenuBackgroundColor { get; set; }
            public static XColor HamburgerMenuColor { get; set; }
            public static XColor HamburgerMenuPressedColor { get; set; }
            public static XColor DrawerSeparator { get; set; }
            public static XColor BackgroundGray { get; set; }
            public static XColor SeparatorColor { get; set; }

            public static XColor PressedState { get; set; }

            public static XColor NavigationBarTextColor { get; set; }
            public static XColor NavigationBarBackground { get; set; }
            public static XColor ClassTitles { get; set; }
            public static XColor LayoutBorder { get; set; }
            public static XColor DeActivatedButton { get; set; }
            public static XColor ButtonText { get; set; }
            public static XColor LoginSeparator { get; set; }
            public static XColor EntryElementTextColor { get; set; }
            public static XColor EntryElementWildcardColor { get; set; }
            public static XColor EasyElementColor { get; set; }
            public static XColor NormalElementColor { get; set; }
            public static XColor HardElementColor { get; set; }
            public static XColor OrangeColor { get; set; }
            public static XColor WarningMessageColor { get; set; }

        }

        /// <summary>
        /// The values are bare resource names with no file extension or folder.
        /// </summary>
        public static class Images
        {
            public static string Logo { get; set; }
            public static string Empty { get; set; }
            public static string HamburgerButton { get; set; }

            public static string SettingsButton { get; set; }
            public static string GoalMultiCheck { get; set; }
            public static string GoalMultiUncheck { get; set; }
            public static string ArrowRight { get; set; }

            /// <summary>
            /// Runs on first access to Images, so GetImage finds filled values without an explicit
            /// Init call.
            /// </summary>
            static Images()
            {
                Init();
            }

            /// <summary>
            /// Looks up a property of this class by its exact name; an unknown name returns null
            /// instead of throwing.
            /// </summary>
            public static string GetImage(string imageResourceName)
            {
                string result = null;
                Type type = typeof(AppRes.Images);
                // GetProperty matches the exact, case-sensitive public property name, so
                // "ArrowRight" is found but "arrowright" gives null.
                PropertyInfo propInfo = type.GetProperty(imageResourceName);
                if (propInfo != null)
                {
                    // Static properties are read with a null target; the cast holds because every
                    // property of Images is a string. Example: GetImage("ArrowRight") returns
                    // "icon_arrow_right", while GetImage("Logo") finds the property but returns
                    // null because Logo holds no value.
                    result = (string)propInfo.GetValue(null, null);
                }

                return result;
            }

            /// <summary>
            /// Calling Init again restores every assigned name to its default, overwriting any
            /// value set since.
            /// </summary>
            public static void Init()
            {
                // Logo is never assigned here and stays null.
                Empty = "empty";
                HamburgerButton = "icon_hamburger";
                SettingsButton = "settings";
                GoalMultiCheck = "icon_goal_multi_check";
                GoalMultiUncheck = "icon_goal_multi_uncheck";
                ArrowRight = "icon_arrow_right";
            }
        }

        /// <summary>
        /// Every property is settable, so texts can be replaced at runtime, for example with
        /// translations, and Init puts the English defaults back.
        /// </summary>
        public static class Strings
        {

            public static string History { get; set; }
            public static string Settings { get; set; }
            public static string Battery { get; set; }
            public static string Done { get; set; }
            public static string Ok { get; set; }
            public static string AllowNotifications { get; set; }

            public static string NotificationPreferences { get; set; }
            public static string AutoStart { get; set; }
            public static string AutoStartStopNotifications { get; set; }
            public static string General { get; set; }
            public static string SelectMode { get; set; }
            public static string ButtonSnooze { get; set; }
            public static string ButtonSkip { get; set; }
            public static string ButtonCharge { get; set; }
            public static string Mode { get; set; }
            public static string Easy { get; set; }
            public static string Moderate { get; set; }
            public static string Active { get; set; }
            public static string ChargeIn { get; set; }
            public static string DrainIn { get; set; }
            public static string StartAt { get; set; }
            public static string StopAt { get; set; }
            public static string Snooze { get; set; }
            public static string Skip { get; set; }
            public static string AdvancedSettings { get; set; }
            public static string Actions { get; set; }
            public static string SnoozeTime { get; set; }
            public static string DaysOfWeek { get; set; }
            public static string Other { get; set; }
            public static string TrackUnscheduledActivity { get; set; }
            public static string Value { get; set; }
            public static string ActionOnShake { get; set; }
            public static string MovementReduceSpeed { get; set; }
            public static string MovementDetectionLimit { get; set; }
            public static string InstantFullCharge { get; set; }
            public static string Full { get; set; }
            public static string ThresholdPercent { get; set; }
            public static string MaxSnoozeTimes { get; set; }

            public static string EmptyBattery { get; set; }
            public static string FullBattery { get; set; }

            public static string EmptyBatteryNotification { get; set; }

            public static string FullBatteryNotification { get; set; }

            public static string EasyModeDescription { get; set; }
            public static string ModerateModeDescription { get; set; }
            public static string ActiveModeDescription { get; set; }

            public static string Zenergy { get; set; }

            public static string WarningMessageSelection { get; set; }

            public static string OpenZenergy { get; set; }

            /// <summary>
            /// Init may be called again to put every text back to its default.
            /// </summary>
            static Strings()
            {
                Init();
            }


            /// <summary>
            /// Assignments run in an order different from the declarations; a new property must get
            /// its own line here or it stays null.
            /// </summary>
            public static void Init()
            {
                History = "History";
                Settings = "Settings";
                Battery = "Battery";
                Done = "Done";
                Ok = "Ok";
                AllowNotifications = "Allow Notifications";
                // AutoStartStopNotifications and AutoStart are separate texts, and each is
                // assigned independently.
                AutoStartStopNotifications = "Auto Start/Stop Notifications";
                NotificationPreferences = "Notification Preferences";
                AutoStart = "Auto Start";
                General = "General";
                SelectMode = "Select Mode";
                // ButtonSnooze and Snooze hold the same text but are separate properties, so a
                // button label can change without changing the other use.
                ButtonSnooze = "Snooze";
                ButtonSkip = "Skip";
                // The charge button reads "Full", not "Charge".
                ButtonCharge = "Full";
                Mode = "Mode";
                Easy = "Easy";
                Moderate = "Moderate";
                Active = "Active";
                ChargeIn = "Charge In";
                DrainIn = "Drain In";
                StartAt = "Start At";
                StopAt = "Stop At";
                Snooze = "Snooze";
                Skip = "Skip";
                AdvancedSettings = "Advanced Settings";
                Actions = "Actions";
                SnoozeTime = "Snooze Time";
                // DaysOfWeek holds "Select Days of Week", a longer text than its property name.
                DaysOfWeek = "Select Days of Week";
                Other = "Other";
                TrackUnscheduledActivity = "Track Unscheduled Activity";
                Value = "Value";
                ActionOnShake = "Action on Shake";
                MovementReduceSpeed = "Movement Reduce Speed";
                MovementDetectionLimit = "Movement Detection Limit";
                // InstantFullCharge holds "Instant Charge"; the word "Full" from the name is not
                // in the text.
                InstantFullCharge = "Instant Charge";
                Full = "Full";
                ThresholdPercent = "Threshold (in %)";
                MaxSnoozeTimes = "Max Snooze Times";
                EmptyBattery = "Empty Battery";
                FullBattery = "Full Battery";
                // EmptyBatteryNotification has the same text as EmptyBattery, while
                // FullBatteryNotification differs from FullBattery, so the notification texts can
                // diverge from the labels.
                EmptyBatteryNotification = "Empty Battery";
                FullBatteryNotification = "Battery is full";
                // Both texts are spelled "Zenerger", unlike their property names, so searching the
                // code for one spelling will not find the other.
                Zenergy = "Zenerger";
                OpenZenergy = "Open Zenerger";
                // The minute figures in the three mode descriptions are plain text; nothing in
                // this file derives them from settings, so they must be edited by hand to stay in
                // step with any change to the modes.
                EasyModeDescription = "Prompts you to get up and move for 5 minutes every hour to recharge.";
                ModerateModeDescription = "Achieve the recommended level of activity with 5 minutes of moving around for every 45 minutes of sitting down.";
                // The newline is part of the text, so the description always breaks after "by".
                ActiveModeDescription = "Stay more energized throughout the day by\nrecharging more frequently with 5 minutes of activity for every 30 minutes of sitting down.";
                // This disclaimer text has no line breaks, so wrapping is left to the label that
                // shows it.
                WarningMessageSelection = "The activity level recommendations and benefit descriptions provided by this application are for informational purposes only and do not constitute clinical medical advice.";
            }
        }

        /// <summary>
        /// Style values default to transparent; the border colours, font, size and drawable keep
        /// their defaults until set.
        /// </summary>
        public class XStyle
        {
            #region Constructors
            /// <summary>
            /// Sets all nine background and text state colours to the shared Transparent object, so
            /// a style that names only some states shows nothing in the others rather than holding
            /// an unset colour.
            /// </summary>
            public XStyle()
            {
                Background = Resources.AppRes.Colors.Transparent;
                Background_Disabled = Resources.AppRes.Colors.Transparent;
                Background_Pressed = Resources.AppRes.Colors.Transparent;

                Text = Resources.AppRes.Colors.Transparent;
                Text_Disabled = Resources.AppRes.Colors.Transparent;
                Text_Pressed = Resources.AppRes.Colors.Transparent;
                Text_Hint = Resources.AppRes.Colors.Transparent;
                Text_Hint_Disabled = Resources.AppRes.Colors.Transparent;
                Text_Hint_Pressed = Resources.AppRes.Colors.Transparent;
            }

            /// <summary>
            /// Copies the base style field by field; the colour objects are shared, so changing one
            /// through a copy also changes the base style.
            /// </summary>
            public XStyle(XStyle baseStyle) : this()
            {
                // The this() call runs first, then every property, including border colours, font,
                // size and drawable, is overwritten with the base style's value; a property added
                // to XStyle must also be copied here or copies will lose it.
                Background = baseStyle.Background;
                Background_Disabled = baseStyle.Background_Disabled;
                Background_Pressed = baseStyle.Background_Pressed;

                Text = baseStyle.Text;
                Text_Pressed = baseStyle.Text_Pressed;
                Text_Disabled = baseStyle.Text_Disabled;

                Text_Hint = baseStyle.Text_Hint;
                Text_Hint_Pressed = baseStyle.Text_Hint_Pressed;
                Text_Hint_Disabled = baseStyle.Text_Hint_Disabled;

                BorderColor = baseStyle.BorderColor;
                BorderColor_Pressed = baseStyle.BorderColor_Pressed;

                Font = baseStyle.Font;
                Size = baseStyle.Size;

                BackgroundDrawable = baseStyle.BackgroundDrawable;
            }

            /// <summary>
            /// The base style must not be null, since its fields are read directly.
            /// </summary>
            public XStyle(XStyle baseStyle, float size) : this(baseStyle)
            {
                // Runs after the full copy, so only Size differs. Example: new
                // XStyle(ModeLabelStyle, 40) keeps white text and Roboto_Light but uses size 40
                // instead of 60.
                Size = size;
            }

            /// <summary>
            /// Also runs after the full copy, replacing both font and size while keeping every
            /// colour and the drawable from the base style.
            /// </summary>
            public XStyle(XStyle baseStyle, FontType font, float size) : this(baseStyle)
            {
                Font = font;
                Size = size;
            }

            #endregion

            /// <summary>
            /// The _Pressed and _Disabled variants are the colours for those control states, and
            /// Background is used otherwise.
            /// </summary>
            public XColor Background { get; set; }
            public XColor Background_Pressed { get; set; }
            public XColor Background_Disabled { get; set; }

            public XColor Text { get; set; }
            public XColor Text_Pressed { get; set; }
            public XColor Text_Disabled { get; set; }

            /// <summary>
            /// Hint colours are set only by the constructors; no style built in Styles.Init names
            /// them, so they stay Transparent there.
            /// </summary>
            public XColor Text_Hint { get; set; }
            public XColor Text_Hint_Pressed { get; set; }
            public XColor Text_Hint_Disabled { get; set; }

            /// <summary>
            /// The default constructor does not assign the border colours, so they keep the type's
            /// default until set.
            /// </summary>
            public XColor BorderColor { get; set; }
            public XColor BorderColor_Pressed { get; set; }

            public FontType Font { get; set; }
            /// <summary>
            /// Size stays 0 unless set; the styles in Init use values from 25 to 76.
            /// </summary>
            public float Size { get; set; }

            /// <summary>
            /// BackgroundDrawable is copied by the copy constructor but set by no style in this
            /// file.
            /// </summary>
            public string BackgroundDrawable { get; set; }
        }

        /// <summary>
        /// Styles are looked up either directly through the properties or by name through GetStyle.
        /// </summary>
        public static class Styles
        {
            /// <summary>
            /// The cache is checked before reflection, but GetStyle never fills it; only entries
            /// added from outside are found this way.
            /// </summary>
            public static Dictionary<string, Resources.AppRes.XStyle> _styles = new Dictionary<string, XStyle>();

            /// <summary>
            /// The _styles field initialiser runs before this static constructor, so the dictionary
            /// exists by the time Init runs, though Init adds nothing to it.
            /// </summary>
            static Styles()
            {
                Init();
            }

            /// <summary>
            /// Looks in the dictionary first, then falls back to a public static property with the
            /// same name. It returns null when neither matches, and throws when styleName is null.
            /// </summary>
            public static Resources.AppRes.XStyle GetStyle(string styleName)
            {
                Resources.AppRes.XStyle result = null;
                // A dictionary entry takes priority over a property of the same name. Example:
                // after _styles["ModeLabelStyle"] = s, GetStyle("ModeLabelStyle") returns s, not
                // the property.
                if (_styles.ContainsKey(styleName))
                {
                    result = _styles[styleName];
                }
                else
                {
                    Type type = typeof(Resources.AppRes.Styles);
                    // GetProperty without binding flags matches public properties only, so the
                    // public _styles field is never returned here.
                    PropertyInfo propInfo = type.GetProperty(styleName);
                    if (propInfo != null)
                    {
                        // Static properties are read with a null target; the cast holds because
                        // every property of Styles is an XStyle.
                        result = (XStyle)propInfo.GetValue(null, null);
                    }
                }

                return result;
            }
            #region Drawer
            public static XStyle DrawerLink { get; set; }
            public static XStyle DrawerLinkText { get; set; }
            public static XStyle DrawerHeader { get; set; }
            #endregion

            #region Settings
            public static XStyle SettingsButtonLabelStyle { get; set; }
            public static XStyle SettingsHeaderLabelStyle { get; set; }
            #endregion

            #region Filter
            public static XStyle FilterHeaderButtonActive { get; set; }
            public static XStyle FilterHeaderButton { get; set; }
            #endregion

            #region Welcome
            public static XStyle WelcomeButton { get; set; }

            #endregion

            #region Formular
            public static XStyle Login_Edit_Separator { get; set; }
            public static XStyle Separator { get; set; }
            #endregion

            #region Execute Class

            public static XStyle ImageHelpButton { get; set; }

            #endregion

            #region BatteryStyles
            public static XStyle BatteryLevelLabelStyle { get; set; }
            public static XStyle BatteryStatusLabelStyle { get; set; }
            #endregion

            #region Mode
            public static XStyle ModeLabelStyle { get; set; }
            public static XStyle ModeDescriptionStyle { get; set; }
            public static XStyle WarningMessageStyle { get; set; }
            public static XStyle ActionButtonLabelStyle { get; set; }
            #endregion

            /// <summary>
            /// Colors has to be initialised before this runs; touching Colors here triggers its
            /// static constructor.
            /// </summary>
            public static void Init()
            {
                // The drawer link shows the brand colour normally and ClassComponent green while
                // pressed; its text colours stay transparent because DrawerLinkText supplies them
                // separately.
                DrawerLink = new XStyle()
                {
                    Background = Resources.AppRes.Colors.PrimaryBrand,
                    Background_Pressed = Resources.AppRes.Colors.ClassComponent,
                    Background_Disabled = Resources.AppRes.Colors.PrimaryBrand
                };
                // White in all three text states, so the link text does not change colour when
                // pressed or disabled.
                DrawerLinkText = new XStyle()
                {
                    Text = Resources.AppRes.Colors.WhiteText,
                    Text_Disabled = Resources.AppRes.Colors.WhiteText,
                    Text_Pressed = Resources.AppRes.Colors.WhiteText,
                    Font = FontType.Swiss_Greek_Light,
                    Size = 30
                };
                DrawerHeader = new XStyle()
                {
                    Background = Resources.AppRes.Colors.PrimaryBrand,
                    Background_Pressed = Resources.AppRes.Colors.PrimaryBrand,
                    Background_Disabled = Resources.AppRes.Colors.PrimaryBrand
                };

                // Pressed text comes from CalculateClickableColor: ClassTitles is 68,68,68 and is
                // not pure white, so each channel is doubled to 136,136,136, a lighter grey than
                // the black normal text.
                SettingsButtonLabelStyle = new XStyle()
                {
                    Background = Resources.AppRes.Colors.Transparent,
                    Background_Pressed = Resources.AppRes.Colors.Transparent,
                    Background_Disabled = Resources.AppRes.Colors.Transparent,
                    Text = Resources.AppRes.Colors.Black,
                    Text_Pressed = CalculateClickableColor(Resources.AppRes.Colors.ClassTitles),
                    Text_Disabled = Resources.AppRes.Colors.ClassTitles,
                    Font = FontType.Swiss_Greek_Light,
                    Size = 34
                };

                // Section headers use LightGrey in every state, so they look the same whether or
                // not they are interactive.
                SettingsHeaderLabelStyle = new XStyle()
                {
                    Background = Resources.AppRes.Colors.Transparent,
                    Background_Pressed = Resources.AppRes.Colors.Transparent,
                    Background_Disabled = Resources.AppRes.Colors.Transparent,
                    Text = Resources.AppRes.Colors.LightGrey,
                    Text_Pressed = Resources.AppRes.Colors.LightGrey,
                    Text_Disabled = Resources.AppRes.Colors.LightGrey,
                    Font = FontType.Swiss_Roman,
                    Size = 28
                };

                // The active filter button has no background in any state and shows ClassTitles
                // grey text, which changes to DeActivatedButton only when disabled.
                FilterHeaderButtonActive = new XStyle()
                {
                    Background = Resources.AppRes.Colors.Transparent,
                    Background_Pressed = Resources.AppRes.Colors.Transparent,
                    Background_Disabled = Resources.AppRes.Colors.Transparent,
                    Text = Resources.AppRes.Colors.ClassTitles,
                    Text_Pressed = Resources.AppRes.Colors.ClassTitles,
                    Text_Disabled = Resources.AppRes.Colors.DeActivatedButton,
                    Font = FontType.Roboto_Medium,
                    Size = 26
                };

                // The inactive filter button sits on the brand colour and darkens to PressedState
                // while pressed, with ButtonText white text.
                FilterHeaderButton = new XStyle()
                {
                    Background = Resources.AppRes.Colors.PrimaryBrand,
                    Background_Pressed = Resources.AppRes.Colors.PressedState,
                    Background_Disabled = Resources.AppRes.Colors.PrimaryBrand,
                    Text = Resources.AppRes.Colors.ButtonText,
                    Text_Pressed = Resources.AppRes.Colors.ButtonText,
                    Text_Disabled = Resources.AppRes.Colors.DeActivatedButton,
                    Font = FontType.Swiss_Greek_Light,
                    Size = 28
                };

                // The pressed background is computed the same way as SettingsButtonLabelStyle's
                // pressed text, giving 136,136,136 from ClassTitles; the disabled background uses
                // ClassTitles itself.
                WelcomeButton = new XStyle()
                {
                    Background = Resources.AppRes.Colors.Transparent,
                    Background_Pressed = CalculateClickableColor(Resources.AppRes.Colors.ClassTitles),
                    Background_Disabled = Resources.AppRes.Colors.ClassTitles,
                    Text = Resources.AppRes.Colors.WhiteText,
                    Text_Pressed = Resources.AppRes.Colors.WhiteText,
                    Text_Disabled = Resources.AppRes.Colors.WhiteText,
                    Font = FontType.Swiss_Greek_Light,
                    Size = 28
                };

                // Only backgrounds are set, so this style serves as a plain coloured line and its
                // text colours stay transparent.
                Login_Edit_Separator = new XStyle()
                {
                    Background = Resources.AppRes.Colors.LoginSeparator,
                    Background_Pressed = Resources.AppRes.Colors.LoginSeparator,
                    Background_Disabled = Resources.AppRes.Colors.LoginSeparator
                };

                // A white background with PressedState grey text in every state, so the help
                // button does not change look when pressed or disabled.
                ImageHelpButton = new XStyle()
                {
                    Background = Resources.AppRes.Colors.WhiteText,
                    Background_Pressed = Resources.AppRes.Colors.WhiteText,
                    Background_Disabled = Resources.AppRes.Colors.WhiteText,
                    Text = Resources.AppRes.Colors.PressedState,
                    Text_Pressed = Resources.AppRes.Colors.PressedState,
                    Text_Disabled = Resources.AppRes.Colors.PressedState,
                    Font = FontType.Swiss_Greek_Light,
                    Size = 32
                };

                // Styles that set no pressed or disabled text colour keep the transparent defaults
                // in those states.
                BatteryLevelLabelStyle = new XStyle()
                {
                    Background = Resources.AppRes.Colors.Transparent,
                    Background_Pressed = Resources.AppRes.Colors.Transparent,
                    Background_Disabled = Resources.AppRes.Colors.Transparent,
                    Text = Resources.AppRes.Colors.WhiteText,
                    Font = FontType.Roboto_Light,
                    Size = 76
                };

                // Same as BatteryLevelLabelStyle except for the smaller size, 40 against 76.
                BatteryStatusLabelStyle = new XStyle()
                {
                    Background = Resources.AppRes.Colors.Transparent,
                    Background_Pressed = Resources.AppRes.Colors.Transparent,
                    Background_Disabled = Resources.AppRes.Colors.Transparent,
                    Text = Resources.AppRes.Colors.WhiteText,
                    Font = FontType.Roboto_Light,
                    Size = 40
                };

                // Mode labels use Roboto_Light at 60 with white text and no visible pressed or
                // disabled text colour.
                ModeLabelStyle = new XStyle()
                {
                    Background = Resources.AppRes.Colors.Transparent,
                    Background_Pressed = Resources.AppRes.Colors.Transparent,
                    Background_Disabled = Resources.AppRes.Colors.Transparent,
                    Text = Resources.AppRes.Colors.WhiteText,
                    Font = FontType.Roboto_Light,
                    Size = 60
                };

                // Mode descriptions switch to Helvetica at 30; the text in ActiveModeDescription
                // includes its own line break.
                ModeDescriptionStyle = new XStyle()
                {
                    Background = Resources.AppRes.Colors.Transparent,
                    Background_Pressed = Resources.AppRes.Colors.Transparent,
                    Background_Disabled = Resources.AppRes.Colors.Transparent,
                    Text = Resources.AppRes.Colors.WhiteText,
                    Font = FontType.Helvetica,
                    Size = 30
                };

                // Three points smaller than ModeDescriptionStyle, and white text is used even
                // though Colors also defines WarningMessageColor.
                WarningMessageStyle = new XStyle()
                {
                    Background = Resources.AppRes.Colors.Transparent,
                    Background_Pressed = Resources.AppRes.Colors.Transparent,
                    Background_Disabled = Resources.AppRes.Colors.Transparent,
                    Text = Resources.AppRes.Colors.WhiteText,
                    Font = FontType.Helvetica,
                    Size = 27
                };

                // Pressed sets both the background and the text to OrangeColor, while disabled
                // keeps a transparent background.
                ActionButtonLabelStyle = new XStyle()
                {
                    Background = Resources.AppRes.Colors.Transparent,
                    Background_Pressed = Resources.AppRes.Colors.OrangeColor,
                    Background_Disabled = Resources.AppRes.Colors.Transparent,
                    Text = Resources.AppRes.Colors.WhiteText,
                    Text_Pressed = Resources.AppRes.Colors.OrangeColor,
                    Font = FontType.Helvetica,
                    Size = 25
                };
            }

            /// <summary>
            /// Pure white goes through the first branch: each channel is scaled by 1.5 and wrapped,
            /// so 255 becomes 382 % 256 = 126. Any other colour has each channel doubled mod 256,
            /// e.g. 200 becomes 144, so bright colours can turn darker. Alpha is kept as is.
            /// </summary>
            public static XColor CalculateClickableColor(XColor color)
            {
                // Only all three channels at 255 count as white; alpha is not tested, so a
                // half-transparent white also takes this branch.
                if ((color.Blue == 255) && (color.Red == 255) && (color.Green == 255))
                {
                    // The product is a double and the cast truncates it: 255 * 1.5 = 382.5 becomes
                    // 382, then 382 % 256 = 126 for each channel.
                    return new XColor((int)(color.Red * 1.5) % 256, (int)(color.Green * 1.5) % 256, (int)(color.Blue * 1.5) % 256, color.Alpha);
                }
                else
                {
                    // Multiplication binds before %, so each channel is (c * 2) % 256 in integer
                    // arithmetic. Example: 68 becomes 136, but 128 becomes 0.
                    return new XColor(color.Red * 2 % 256, color.Green * 2 % 256, color.Blue * 2 % 256, color.Alpha);
                }
            }
        }
    }
}
