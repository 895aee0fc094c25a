/*
 * Base view model that gives subclasses stack navigation: pushing a view model with or without
 * parameters, closing itself, popping to a given type or to the root, and replacing the current
 * screen. Every method branches on AppRes.Platform and acts only for PlatformType.Anroid and
 * PlatformType.iOS; for any other value it does nothing. Pops and replace send MvvmCross
 * presentation hints through ChangePresentation, while pushes call ShowViewModel.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using HealthBattery.Core.Resources;
using HealthBattery.Core.ViewModels.Interfaces;
using HealthBattery.Core.ViewModels.Dialogs;

namespace HealthBattery.Core
{
    public class SecondaryNavigationViewModel : BaseViewModel, ISecondaryNavigation, INormalNavigation
    {
        public SecondaryNavigationViewModel()
        {

        }

        /// <summary>
        /// Shows the view model. If TViewModel's type implements IDialogNavigation, directly or
        /// through an inherited interface, it then awaits BaseDialogViewModel.BooleanResultTask and
        /// returns that result; for any other type it returns true as soon as the show request is
        /// made.
        /// </summary>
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

            if (typeof(TViewModel).GetInterfaces().Contains(typeof(IDialogNavigation)))
            {
                return await BaseDialogViewModel.BooleanResultTask();
            }

            return true;
        }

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

        /// <summary>
        /// The close hint carries this instance, so the view model that calls Pop is the one named
        /// for closing.
        /// </summary>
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

        public void PopTo<TViewModel>() where TViewModel : IMvxViewModel
        {
            if (AppRes.Platform == PlatformType.Anroid)
            {
                ChangePresentation(new PopToPresentationHint<TViewModel>());
            }
            else if (AppRes.Platform == PlatformType.iOS)
            {
                ChangePresentation(new PopToPresentationHint<TViewModel>());
            }
        }

        public void PopRoot()
        {
            if (AppRes.Platform == PlatformType.Anroid)
            {
                ChangePresentation(new PopRootPresentationHint(this));
            }
            else if (AppRes.Platform == PlatformType.iOS)
            {
                ChangePresentation(new PopRootPresentationHint(this));
            }
        }

        /// <summary>
        /// The two platforms differ here: on Android a ReplacePresentationHint for TViewModel goes
        /// to ChangePresentation, while on iOS TViewModel is simply shown, as with Push.
        /// </summary>
        public void Replace<TViewModel>() where TViewModel : IMvxViewModel 
        {
            if (AppRes.Platform == PlatformType.Anroid)
            {
                ChangePresentation(new ReplacePresentationHint<TViewModel>());
            }
            else if (AppRes.Platform == PlatformType.iOS)
            {
                ShowViewModel<TViewModel>();
            }
        }
    }
}
