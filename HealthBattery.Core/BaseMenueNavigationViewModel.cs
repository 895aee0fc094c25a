/*
 * Routes navigation requests to MvvmCross, choosing between ShowViewModel and presentation hints
 * by the value of AppRes.Platform. Push and PushAsync show a view model. When its type implements
 * IDialogNavigation, they await BaseDialogViewModel.BooleanResultTask and return that boolean;
 * otherwise they return true. Pop, PopRoot and CloseRoot send close or root hints, and on iOS
 * PopRoot and CloseRoot send a LogoutHint naming BatteryViewModel. Replace sends replace hints on
 * Android but plain shows on iOS. On a platform that is neither Anroid nor iOS, no view is shown
 * and no hint is sent, though the Push methods still check for a dialog.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using HealthBattery.Core.Resources;
using HealthBattery.Core.ViewModels;
using HealthBattery.Core.ViewModels.Dialogs;
using HealthBattery.Core.ViewModels.Interfaces;

namespace HealthBattery.Core
{
    public class BaseMenueNavigationViewModel : BaseViewModel, IMenueNavigation, INormalNavigation
    {
        /// <summary>
        /// Static, so the last type given to the parameterless Replace is shared by every instance
        /// and subclass; only that overload writes it here.
        /// </summary>
        protected static Type _currentScreen;

        public BaseMenueNavigationViewModel()
        {
        }

        public async Task<bool> Push<TViewModel>() where TViewModel : IMvxViewModel
        {
            if (AppRes.Platform == PlatformType.Anroid)
            {
                ShowViewModel<TViewModel>();
            }
            else if (AppRes.Platform == PlatformType.iOS)
            {
                ShowViewModel<TViewModel>();
            }

            // The check reads the interfaces of the type argument. For a dialog, the returned task
            // completes only when BaseDialogViewModel.BooleanResultTask does, so callers get the
            // dialog's answer instead of true.
            if (typeof(TViewModel).GetInterfaces().Contains(typeof(IDialogNavigation)))
            {
                return await BaseDialogViewModel.BooleanResultTask();
            }
            return true;
        }

        public async Task<bool> PushAsync<TViewModel>(object parameters) where TViewModel : IMvxViewModel
        {
            if (AppRes.Platform == PlatformType.Anroid)
            {
                ShowViewModel<TViewModel>(parameters);
            }
            else if (AppRes.Platform == PlatformType.iOS)
            {
                ShowViewModel<TViewModel>(parameters);
            }

            if (typeof(TViewModel).GetInterfaces().Contains(typeof(IDialogNavigation)))
            {
                return await BaseDialogViewModel.BooleanResultTask();
            }
            return true;
        }

        /// <summary>
        /// Unlike PushAsync, this overload neither checks for a dialog nor returns a result.
        /// </summary>
        public void Push<TViewModel>(object parameters) where TViewModel : IMvxViewModel
        {
            if (AppRes.Platform == PlatformType.Anroid)
            {
                ShowViewModel<TViewModel>(parameters);
            }
            else if (AppRes.Platform == PlatformType.iOS)
            {
                ShowViewModel<TViewModel>(parameters);
            }
        }

        public void Pop()
        {
            if (AppRes.Platform == PlatformType.Anroid)
            {
                ChangePresentation(new MvxClosePresentationHint(this));
            }
            else if (AppRes.Platform == PlatformType.iOS)
            {
                ChangePresentation(new MvxClosePresentationHint(this));
              
            }
        }

        /// <summary>
        /// Goes back by showing TViewModel again rather than by sending a close hint.
        /// </summary>
        public void PopTo<TViewModel>() where TViewModel : IMvxViewModel
        {
			if (AppRes.Platform == PlatformType.Anroid)
			{
                ShowViewModel<TViewModel>();
			}
			else if (AppRes.Platform == PlatformType.iOS)
			{
                ShowViewModel<TViewModel>();
			}
        }

        public void PopRoot()
        {
            if (AppRes.Platform == PlatformType.Anroid)
            {
               // Android sends a PopRootPresentationHint carrying this view model, while iOS sends
               // a LogoutHint naming BatteryViewModel instead.
               ChangePresentation(new PopRootPresentationHint(this));
            }
            else if (AppRes.Platform == PlatformType.iOS)
            {
				ChangePresentation(new LogoutHint(typeof(BatteryViewModel)));
            }
        }

        public void CloseRoot()
        {
            if (AppRes.Platform == PlatformType.Anroid)
            {
                // On Android, closing the root is the same as PopRoot; on iOS, both methods send
                // the same LogoutHint.
                PopRoot();
            }
            else if (AppRes.Platform == PlatformType.iOS)
            {
                ChangePresentation(new LogoutHint(typeof(BatteryViewModel)));
            }
        }

        public virtual void Replace<TViewModel>() where TViewModel : IMvxViewModel
        {
            // Recorded before the platform check, so it changes even when no navigation follows.
            _currentScreen = typeof(TViewModel);
            if (AppRes.Platform == PlatformType.Anroid)
            {
                ChangePresentation(new ReplacePresentationHint<TViewModel>());
            }
            else if (AppRes.Platform == PlatformType.iOS)
            {
                ShowViewModel<TViewModel>();
            }
        }

        /// <summary>
        /// This overload leaves _currentScreen unchanged and cannot be overridden.
        /// </summary>
        public void Replace<TViewModel>(object parameters) where TViewModel : IMvxViewModel
        {
            if (AppRes.Platform == PlatformType.Anroid)
            {
                ChangePresentation(new ReplacePresentationParamHint<TViewModel>(parameters));
            }
            else if (AppRes.Platform == PlatformType.iOS)
            {
                ShowViewModel<TViewModel>(parameters);
            }
        }
    }
}
