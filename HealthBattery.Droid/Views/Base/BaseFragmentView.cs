/*
 * Base fragment that inflates its layout with MvvmCross binding and keeps its view model across
 * Android recreation. OnSaveInstanceState writes the view model's full type name into the bundle,
 * plus its state string when it is an IRestorableViewModel. When that bundle comes back,
 * OnCreateView calls RestoreViewModel before the base class binds.
 */
using System;
using System.Linq;
using Android.OS;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Android.Views;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using CYRINO.Common.Core.ViewModels.Interfaces;

namespace HealthBattery.Droid.Views.Base
{
    public partial class BaseFragmentView : MvxFragment
    {
        public int LayoutId { get; set; }
        protected bool AnalyticsAlreadyTracked = false;
        protected bool TrackBackNav = true;

        public BaseFragmentView(int layoutId)
        {
            LayoutId = layoutId;
        }

        //add toolbar to root
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (savedInstanceState != null)
            {
                // The view model is replaced before base.OnCreateView, so that binding uses the
                // rebuilt one.
                ViewModel = RestoreViewModel(savedInstanceState);
            }

            base.OnCreateView(inflater, container, savedInstanceState);

            return this.BindingInflate(LayoutId, container, false);
        }


        public override void OnSaveInstanceState(Bundle outState)
        {
            outState.PutString("ViewModelType", ViewModel.GetType().FullName);

            if (ViewModel is IRestorableViewModel)
            {
                var state = (ViewModel as IRestorableViewModel).GetState();
                outState.PutString("SavedState", state);
            }

            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Rebuilds the view model that OnSaveInstanceState saved: a new one of the saved type, given
        /// back its saved state when it can restore one.
        /// </summary>
        protected IMvxViewModel RestoreViewModel(Bundle savedInstanceState)
        {
            var typeName = savedInstanceState.GetString("ViewModelType");
            // Each loaded assembly is asked for the saved name, and the first match is used. First
            // throws if no assembly defines the type.
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).First(t => t != null);
            // The view model is loaded without navigation parameters. Only the saved state string
            // carries data across.
            var viewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(new MvxViewModelRequest(type, null, null, null), null);
            var state = savedInstanceState.GetString("SavedState");
            // The saved state is handed back only if one was written and the new view model can
            // restore it.
            if (state != null && viewModel is IRestorableViewModel)
            {
                ((IRestorableViewModel)viewModel).RestoreSavedState(state);
            }
            return viewModel;
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
        }
    }
}
