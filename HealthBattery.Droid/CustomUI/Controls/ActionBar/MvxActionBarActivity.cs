using Android.OS;
using Android.Support.V7.App;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;

namespace HealthBattery.Droid.CustomUI.Controls.ActionBar
{
    /// <summary>
    /// An AppCompat activity with an action bar that is also an MvvmCross view: its view model comes
    /// from the navigation request in the intent (or, for a plain intent, is the view's own view model
    /// type) and is the data context its layout binds to.
    /// </summary>
    public class MvxActionBarActivity : AppCompatActivity, IMvxView, IMvxBindingContextOwner
    {
        public MvxActionBarActivity()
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

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ViewModel = this.LoadViewModel();
        }

        public override void SetContentView(int layoutResID)
        {
            SetContentView(this.BindingInflate(layoutResID, null));
        }
    }
}
