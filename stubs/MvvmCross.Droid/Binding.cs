// Stand-in for MvvmCross 3's data binding (Cirrious.MvvmCross.Binding, not served here): binding
// contexts, `local:MvxBind` in inflated layouts, fluent CreateBinding, value converters registered by
// class name less "Converter", and MvxListView with ItemsSource, ItemClick and an item template.
// Written from how this project's layouts and views use it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore.Converters;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;

namespace Cirrious.MvvmCross.Binding
{
    public static class MvxValueConverterRegistry
    {
        private static readonly Dictionary<string, IMvxValueConverter> Converters = new Dictionary<string, IMvxValueConverter>();

        /// <summary>Registers every converter class of the assembly by its name less "Converter".</summary>
        public static void RegisterConverters(Assembly assembly)
        {
            foreach (var type in assembly.GetTypes().Where(t => !t.IsAbstract && typeof(IMvxValueConverter).IsAssignableFrom(t)))
                Converters[type.Name.EndsWith("Converter") ? type.Name.Substring(0, type.Name.Length - "Converter".Length) : type.Name] = (IMvxValueConverter)Activator.CreateInstance(type);
        }

        public static IMvxValueConverter Find(string name)
        {
            IMvxValueConverter converter;
            if (!Converters.TryGetValue(name, out converter))
                throw new KeyNotFoundException("No value converter named " + name);
            return converter;
        }
    }

    /// <summary>
    /// One target property (or event) bound to one source path. A target event runs the source's
    /// command; a target property follows the source; Checked also writes back to the source.
    /// </summary>
    public class MvxBinding
    {
        private readonly object _target;
        private readonly string _targetName;
        private readonly string _path;
        private readonly IMvxValueConverter _converter;
        private object _source;
        private bool _updatingTarget;

        public MvxBinding(object target, string targetName, string path, IMvxValueConverter converter)
        {
            _target = target;
            _targetName = targetName;
            _path = path;
            _converter = converter;
            var targetEvent = target.GetType().GetEvent(targetName);
            if (targetEvent != null)
                targetEvent.AddEventHandler(target, new EventHandler(OnTargetEvent));
            // Only a target that has an event named after the property plus "Change" writes its
            // value back to the source. So the Text of an EditText stays one-way in this stub,
            // unlike MvvmCross, which binds EditText Text two-way by default.
            var changeEvent = target.GetType().GetEvent(targetName + "Change");
            if (changeEvent != null)
                changeEvent.AddEventHandler(target, Delegate.CreateDelegate(changeEvent.EventHandlerType, this, typeof(MvxBinding).GetMethod(nameof(OnTargetChanged), BindingFlags.NonPublic | BindingFlags.Instance)));
        }

        /// <summary>Parses "Text Name; Click Command; Visibility Flag, Converter=Name".</summary>
        public static IEnumerable<MvxBinding> Parse(object target, string description)
        {
            foreach (var part in description.Split(';').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                var space = part.IndexOf(' ');
                var pieces = part.Substring(space + 1).Split(',').Select(p => p.Trim()).ToList();
                // Of the options after the comma, only Converter= is read. ConverterParameter,
                // Mode and FallbackValue are dropped, so a converter always gets a null parameter
                // here, unlike MvvmCross, which honours these options.
                var converter = pieces.Skip(1).Where(p => p.StartsWith("Converter=")).Select(p => MvxValueConverterRegistry.Find(p.Substring("Converter=".Length))).FirstOrDefault();
                yield return new MvxBinding(target, part.Substring(0, space), pieces[0], converter);
            }
        }

        public void Attach(object source)
        {
            var old = _source as INotifyPropertyChanged;
            if (old != null)
                old.PropertyChanged -= OnSourceChanged;
            _source = source;
            var notifying = source as INotifyPropertyChanged;
            if (notifying != null)
                notifying.PropertyChanged += OnSourceChanged;
            UpdateTarget();
        }

        private void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to the first step of a dotted path updates the target in this stub,
            // unlike MvvmCross, whose chained source bindings listen at every step of the path.
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == _path.Split('.')[0])
                UpdateTarget();
        }

        private object ReadSource()
        {
            var value = _source;
            foreach (var name in _path.Split('.').Where(n => n.Length > 0))
                value = value == null ? null : value.GetType().GetProperty(name).GetValue(value);
            return value;
        }

        private void UpdateTarget()
        {
            var property = _target.GetType().GetProperty(_targetName);
            if (property == null || _source == null)
                return;
            var value = ReadSource();
            if (_converter != null)
                value = _converter.Convert(value, property.PropertyType, null, CultureInfo.CurrentUICulture);
            else if (property.PropertyType == typeof(string) && value != null)
                value = value.ToString();
            _updatingTarget = true;
            try
            {
                property.SetValue(_target, value);
            }
            finally
            {
                _updatingTarget = false;
            }
        }

        private void OnTargetEvent(object sender, EventArgs e)
        {
            var command = ReadSource() as ICommand;
            if (command != null && command.CanExecute(null))
                command.Execute(null);
        }

        private void OnTargetChanged(object sender, EventArgs e)
        {
            if (_updatingTarget || _source == null)
                return;
            var value = _target.GetType().GetProperty(_targetName).GetValue(_target);
            var sourceProperty = _source.GetType().GetProperty(_path);
            if (_converter != null)
                value = _converter.ConvertBack(value, sourceProperty.PropertyType, null, CultureInfo.CurrentUICulture);
            sourceProperty.SetValue(_source, value);
        }
    }
}

namespace Cirrious.MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }
        void RegisterBinding(MvxBinding binding);
        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<MvxBinding> _bindings = new List<MvxBinding>();
        private object _dataContext;

        public object DataContext
        {
            get { return _dataContext; }
            set
            {
                _dataContext = value;
                _bindings.ForEach(b => b.Attach(value));
            }
        }

        public void RegisterBinding(MvxBinding binding)
        {
            _bindings.Add(binding);
            if (_dataContext != null)
                binding.Attach(_dataContext);
        }

        public void ClearAllBindings()
        {
            _bindings.ForEach(b => b.Attach(null));
            _bindings.Clear();
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescription<TTarget> CreateBinding<TTarget>(this IMvxBindingContextOwner owner, TTarget target)
        {
            return new MvxFluentBindingDescription<TTarget>(owner, target);
        }
    }

    public class MvxFluentBindingDescription<TTarget>
    {
        private readonly IMvxBindingContextOwner _owner;
        private readonly TTarget _target;
        private string _sourcePath;
        private string _targetName;

        public MvxFluentBindingDescription(IMvxBindingContextOwner owner, TTarget target)
        {
            _owner = owner;
            _target = target;
        }

        public MvxFluentBindingDescription<TTarget> To<TSource>(Expression<Func<TSource, object>> sourceProperty)
        {
            _sourcePath = MemberName(sourceProperty.Body);
            return this;
        }

        public MvxFluentBindingDescription<TTarget> For(Expression<Func<TTarget, object>> targetProperty)
        {
            _targetName = MemberName(targetProperty.Body);
            return this;
        }

        public void Apply()
        {
            _owner.BindingContext.RegisterBinding(new MvxBinding(_target, _targetName, _sourcePath, null));
        }

        private static string MemberName(Expression body)
        {
            var unary = body as UnaryExpression;
            return ((MemberExpression)(unary != null ? unary.Operand : body)).Member.Name;
        }
    }
}

namespace Cirrious.MvvmCross.Binding.Droid.BindingContext
{
    public static class MvxBindingInflateExtensions
    {
        /// <summary>Inflates the layout and binds each view's MvxBind to the owner's data context.</summary>
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToRoot = true)
        {
            var context = owner as Context
                          ?? (owner is Android.Support.V4.App.Fragment ? ((Android.Support.V4.App.Fragment)owner).Activity : null)
                          ?? Android.App.Application.Context;
            return BindingInflate(context, owner.BindingContext, resourceId, viewGroup, attachToRoot);
        }

        public static View BindingInflate(Context context, IMvxBindingContext bindingContext, int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            var inflater = LayoutInflater.From(context);
            inflater.Factory = new BindingFactory(inflater, bindingContext);
            return inflater.Inflate(resourceId, viewGroup, attachToRoot);
        }

        private class BindingFactory : LayoutInflater.IFactory
        {
            private readonly LayoutInflater _inflater;
            private readonly IMvxBindingContext _bindingContext;

            public BindingFactory(LayoutInflater inflater, IMvxBindingContext bindingContext)
            {
                _inflater = inflater;
                _bindingContext = bindingContext;
            }

            public View OnCreateView(string name, Context context, IAttributeSet attrs)
            {
                var isList = name == "Mvx.MvxListView" || name == "MvxListView";
                var view = _inflater.CreateView(isList ? typeof(MvxListView).FullName : name, null, attrs);
                var template = attrs.GetAttributeValue(null, "MvxItemTemplate");
                if (isList && template != null)
                    ((MvxListView)view).ItemTemplateId = context.Resources.GetIdentifier(template.Substring(template.IndexOf('/') + 1), "layout", null);
                var bind = attrs.GetAttributeValue(null, "MvxBind");
                if (bind != null)
                    foreach (var binding in MvxBinding.Parse(view, bind))
                        _bindingContext.RegisterBinding(binding);
                return view;
            }
        }
    }
}

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    using Cirrious.MvvmCross.Binding.Droid.BindingContext;

    /// <summary>One row a item: its template bound to the item, or the item's text.</summary>
    public class MvxListView : ListView
    {
        private IEnumerable _itemsSource;

        public MvxListView(Context context) : base(context)
        {
        }

        public int ItemTemplateId { get; set; }
        public ICommand ItemClick { get; set; }

        public IEnumerable ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                var old = _itemsSource as INotifyCollectionChanged;
                if (old != null)
                    old.CollectionChanged -= OnCollectionChanged;
                _itemsSource = value;
                var notifying = value as INotifyCollectionChanged;
                if (notifying != null)
                    notifying.CollectionChanged += OnCollectionChanged;
                Refill();
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Refill();
        }

        private void Refill()
        {
            RemoveAllViews();
            foreach (var item in (_itemsSource ?? new object[0]).Cast<object>())
            {
                if (ItemTemplateId == 0)
                {
                    AddView(new TextView(Context) { Text = Convert.ToString(item), Tag = item });
                    continue;
                }
                var row = MvxBindingInflateExtensions.BindingInflate(Context, new MvxBindingContext { DataContext = item }, ItemTemplateId, null, false);
                row.Tag = item;
                AddView(row);
            }
        }

        public override bool PerformItemClick(View view, int position, long id)
        {
            var item = GetChildAt(position).Tag;
            if (ItemClick == null || !ItemClick.CanExecute(item))
                return false;
            ItemClick.Execute(item);
            return true;
        }
    }
}
