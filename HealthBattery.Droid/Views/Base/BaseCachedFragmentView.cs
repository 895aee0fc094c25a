/*
 * Fragment base that inflates and binds its layout only once, then returns the same view on later
 * OnCreateView calls.
 */
using Android.OS;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

namespace HealthBattery.Droid.Views.Base
{
    public class BaseCachedFragmentView : BaseFragmentView
    {
        private View _view;
        protected bool IsNewScreen = false;

        public BaseCachedFragmentView(int layoutId) : base(layoutId)
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Only inflate our view if we don't have one.
            if (_view == null)
            {
                // IsNewScreen tells subclasses whether this call inflated a fresh view (true) or
                // reused the cached one (false), for example to skip one-time setup.
                IsNewScreen = true;
                _view = this.BindingInflate(LayoutId, container, false);
            }
            else
            {
                IsNewScreen = false;
            }
            return _view;
        }

        public override void OnResume()
        {
            base.OnResume();

        }
    }
}
