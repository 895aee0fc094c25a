// Plain stand-in for Android.Views and Android.Widget (part of the Android OS stand-in): a tree of
// views with ids, texts, visibility, checked and enabled states and click events, and the layout
// inflater that builds it from the app's Resources/layout/*.axml. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views.Animations;

namespace Android.Util
{
    public interface IAttributeSet
    {
        /// <summary>The attribute's value; a null namespace matches the name in any namespace.</summary>
        string GetAttributeValue(string namespaceUri, string name);
    }

    public class DisplayMetrics
    {
        public int HeightPixels { get; set; }
    }
}

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Gone = 8,
    }

    public enum DescendantFocusability
    {
        BlockDescendants = 2,
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public class Display
    {
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            // Every display reports a height of 1920 pixels, whatever the screen, and no other
            // metric is filled in; on Android the values come from the real display.
            outMetrics.HeightPixels = 1920;
        }
    }

    public class View
    {
        public View(Context context)
        {
            Context = context;
            Enabled = true;
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        }

        public Context Context { get; private set; }
        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; }
        public string ContentDescription { get; set; }
        public object Tag { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public int BackgroundResource { get; private set; }

        public int MeasuredHeight
        {
            // The height comes straight from the layout parameters, with no measure pass, so
            // match_parent and wrap_content give 0 and a 48dp height gives 48. Android instead
            // reports the height in pixels measured at layout.
            get { return Math.Max(0, LayoutParameters.Height); }
        }

        public event EventHandler Click;

        public virtual bool PerformClick()
        {
            var handler = Click;
            if (handler == null)
                return false;
            handler(this, EventArgs.Empty);
            return true;
        }

        public void SetBackgroundResource(int resid)
        {
            BackgroundResource = resid;
        }

        /// <summary>
        /// The animation is ignored and the view stays as it is, unlike Android, which runs the
        /// animation on the view.
        /// </summary>
        public void StartAnimation(Animation animation)
        {
        }

        /// <summary>
        /// The position is always reported as 0,0, unlike Android, which gives the view's real
        /// place on screen.
        /// </summary>
        public void GetLocationOnScreen(int[] location)
        {
            location[0] = 0;
            location[1] = 0;
        }

        public T FindViewById<T>(int id) where T : View
        {
            return FindViewTraversal(id) as T;
        }

        protected internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public DescendantFocusability DescendantFocusability { get; set; }

        public int ChildCount
        {
            get { return _children.Count; }
        }

        public View GetChildAt(int index)
        {
            return _children[index];
        }

        public void AddView(View child)
        {
            _children.Add(child);
        }

        public void RemoveView(View child)
        {
            _children.Remove(child);
        }

        public void RemoveAllViews()
        {
            _children.Clear();
        }

        protected internal override View FindViewTraversal(int id)
        {
            return base.FindViewTraversal(id) ?? _children.Select(c => c.FindViewTraversal(id)).FirstOrDefault(v => v != null);
        }

        public class LayoutParams
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    public class LayoutInflater
    {
        private readonly Context _context;

        private LayoutInflater(Context context)
        {
            _context = context;
        }

        public interface IFactory
        {
            View OnCreateView(string name, Context context, IAttributeSet attrs);
        }

        public IFactory Factory { get; set; }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(XDocument.Load(_context.Resources.GetLayoutFile(resource)).Root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private View Build(XElement element)
        {
            var attrs = new XmlAttributeSet(element);
            var view = (Factory == null ? null : Factory.OnCreateView(element.Name.LocalName, _context, attrs))
                       ?? CreateView(element.Name.LocalName, null, attrs);
            var group = view as ViewGroup;
            foreach (var child in element.Elements())
                group.AddView(Build(child));
            return view;
        }

        /// <summary>Builds the named view and gives it the layout's standard attributes.</summary>
        public View CreateView(string name, string prefix, IAttributeSet attrs)
        {
            var type = name.Contains(".")
                ? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null)
                : typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Views." + name);
            var view = (View)Activator.CreateInstance(type, _context);
            var resources = _context.Resources;
            var id = attrs.GetAttributeValue(null, "id");
            if (id != null)
                view.Id = resources.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id", null);
            var text = attrs.GetAttributeValue(null, "text");
            if (text != null && view is Android.Widget.TextView)
                ((Android.Widget.TextView)view).Text = text;
            var src = attrs.GetAttributeValue(null, "src");
            if (src != null && view is Android.Widget.ImageView)
                ((Android.Widget.ImageView)view).SetImageResource(resources.GetIdentifier(src.Substring(src.IndexOf('/') + 1), "drawable", null));
            // Sizes in dp or sp keep their number with no density scaling, so "48dp" gives 48.
            // Attributes other than id, text, src and the two sizes are not applied, unlike
            // Android's inflater, which converts units and applies them all.
            view.LayoutParameters = new ViewGroup.LayoutParams(Size(attrs.GetAttributeValue(null, "layout_width")), Size(attrs.GetAttributeValue(null, "layout_height")));
            return view;
        }

        private static int Size(string value)
        {
            if (value == null || value == "wrap_content")
                return ViewGroup.LayoutParams.WrapContent;
            if (value == "match_parent" || value == "fill_parent")
                return ViewGroup.LayoutParams.MatchParent;
            return int.Parse(new string(value.TakeWhile(char.IsDigit).ToArray()), CultureInfo.InvariantCulture);
        }

        private class XmlAttributeSet : IAttributeSet
        {
            private readonly XElement _element;

            public XmlAttributeSet(XElement element)
            {
                _element = element;
            }

            public string GetAttributeValue(string namespaceUri, string name)
            {
                var attribute = _element.Attributes().FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri));
                return attribute == null ? null : attribute.Value;
            }
        }
    }
}

namespace Android.Views.Animations
{
    public enum Dimension
    {
        RelativeToParent = 2,
    }

    public abstract class Animation
    {
        public bool FillAfter { get; set; }
        public long Duration { get; set; }
    }

    public class AnimationSet : Animation
    {
        private readonly List<Animation> _animations = new List<Animation>();

        public AnimationSet(bool shareInterpolator)
        {
        }

        public void AddAnimation(Animation a)
        {
            _animations.Add(a);
        }
    }

    public class TranslateAnimation : Animation
    {
        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta)
        {
        }
    }

    public class ScaleAnimation : Animation
    {
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue)
        {
        }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        private string _text;

        public TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                var handler = TextChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        public string Hint { get; set; }

        public event EventHandler TextChanged;
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class CompoundButton : Button
    {
        private bool _checked;

        public CompoundButton(Context context) : base(context)
        {
        }

        /// <summary>Raises CheckedChange only when the state really changes.</summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                var handler = CheckedChange;
                if (handler != null)
                    handler(this, new CheckedChangeEventArgs());
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>A tap toggles the box first, then runs the click listeners.</summary>
        public override bool PerformClick()
        {
            Checked = !Checked;
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context)
        {
        }
    }

    public class SeekBar : View
    {
        public SeekBar(Context context) : base(context)
        {
        }

        /// <summary>
        /// Setting Progress neither clamps the value nor raises ProgressChanged, unlike Android,
        /// where setting the progress keeps it within range and notifies the listener.
        /// </summary>
        public int Progress { get; set; }

        public event EventHandler ProgressChanged;
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }

        public void SetImageResource(int resId)
        {
            Drawable = Context.Resources.GetDrawable(resId);
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class ScrollView : ViewGroup
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context)
        {
        }

        /// <summary>A tap on the row at that position.</summary>
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            // This always returns false and runs no item-click handler, unlike Android, which
            // calls the list's item click listener and returns true when one is set.
            return false;
        }
    }

    public class NumberPicker : LinearLayout
    {
        private int _value;

        public NumberPicker(Context context) : base(context)
        {
        }

        public int MinValue { get; set; }
        public int MaxValue { get; set; }

        /// <summary>Setting the value from code keeps it in range and raises no event, as on Android.</summary>
        public int Value
        {
            get { return _value; }
            set { _value = Math.Max(MinValue, Math.Min(MaxValue, value)); }
        }

        public event EventHandler<ValueChangeEventArgs> ValueChanged;

        /// <summary>The user turns the wheel to this value.</summary>
        public void Pick(int value)
        {
            var old = _value;
            Value = value;
            var handler = ValueChanged;
            if (handler != null && old != _value)
                handler(this, new ValueChangeEventArgs(_value));
        }

        public class ValueChangeEventArgs : EventArgs
        {
            public ValueChangeEventArgs(int newVal)
            {
                NewVal = newVal;
            }

            public int NewVal { get; private set; }
        }
    }
}
