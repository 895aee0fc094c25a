/*
 * Each method subscribes to an event or reads and writes a property or constructor on a widget or
 * binding type, so that these members are referenced from compiled code. The handlers and
 * assignments do nothing useful of their own. Each statement exists only for the member it
 * touches.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Input;
using Android.App;
using Android.Views;
using Android.Widget;
using Cirrious.CrossCore.IoC;

//// ReSharper disable UnusedParameter.Local
namespace HealthBattery.Droid
{
    /// <summary>
    ///     This class is never used or called - it's sole purpose is to make sure the linker includes the 
    ///     bindings
    /// </summary>
    public class LinkerPleaseInclude
    {
        public void Include(Button button)
        {
            button.Click += (s, e) =>
                {
                    // Appending an empty string reads and writes Text, which references both the
                    // getter and the setter.
                    button.Text = button.Text + "";
                };
        }

        public void Include(CheckBox checkBox)
        {
            // Toggling Checked references both of its accessors as well as the CheckedChange
            // event.
            checkBox.CheckedChange += (sender, args) => checkBox.Checked = !checkBox.Checked;
        }

        public void Include(Switch @switch)
        {
            @switch.CheckedChange += (sender, args) => @switch.Checked = !@switch.Checked;
        }

        public void Include(View view)
        {
            view.Click += (s, e) =>
                {
                    view.ContentDescription = view.ContentDescription + "";
                };
        }

        public void Include(TextView text)
        {
            text.TextChanged += (sender, args) => text.Text = text.Text + "";
            text.Hint = text.Hint + "";
        }

        public void Include(CheckedTextView text)
        {
            text.TextChanged += (sender, args) => text.Text = text.Text + "";
            text.Hint = text.Hint + "";
        }

        public void Include(CompoundButton cb)
        {
            cb.CheckedChange += (sender, args) => cb.Checked = !cb.Checked;
        }

        public void Include(SeekBar sb)
        {
            sb.ProgressChanged += (sender, args) => sb.Progress += 1;
        }

        public void Include(Activity act)
        {
            act.Title = act.Title + "";
        }

        public void Include(INotifyCollectionChanged changed)
        {
            changed.CollectionChanged +=
                (s, e) => { var test = "" + e.Action + e.NewItems + e.NewStartingIndex + e.OldItems + e.OldStartingIndex; };
        }

        public void Include(ICommand command)
        {
            command.CanExecuteChanged += (s, e) => { if (command.CanExecute(null)) command.Execute(null); };
        }

        public void Include(MvxPropertyInjector injector)
        {
            // Assigning a new instance references the parameterless constructor of the property
            // injector.
            injector = new MvxPropertyInjector();
        }

        public void Include(INotifyPropertyChanged changed)
        {
            changed.PropertyChanged += (sender, e) => { var s = e.PropertyName; };
        }
    }
}
