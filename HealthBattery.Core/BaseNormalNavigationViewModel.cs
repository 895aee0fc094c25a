/*
 * Gives ordinary screens their navigation. Push shows a view model and waits for a yes-or-no
 * answer only when the target implements IDialogNavigation. Pop closes the current view model with
 * a close hint, and Replace shows another screen. The Android and iOS branches differ only in
 * Replace with parameters.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using HealthBattery.Core.Resources;
using HealthBattery.Core.ViewModels.Interfaces;
using System.Linq;
using System.Threading.Tasks;
using Dialogs = HealthBattery.Core.ViewModels.Dialogs;

namespace HealthBattery.Core
{
    public class BaseNormalNavigationViewModel : BaseViewModel, INormalNavigation
    {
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
                return await Dialogs.BaseDialogViewModel.BooleanResultTask();
            }
            else
                return true;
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
        /// Virtual, so derived screens can change how a screen is swapped; here it simply shows the
        /// target and does not wait for any answer.
        /// </summary>
        public virtual void Replace<TViewModel>() where TViewModel : IMvxViewModel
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
        /// <summary>
        /// On Android the presenter makes the swap, through a replace hint that carries the
        /// parameters; on iOS the target is shown with the parameters as normal navigation.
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
