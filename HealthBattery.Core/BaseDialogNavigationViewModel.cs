/*
 * Adds push and pop navigation to MvvmCross view models. Push shows the target view model. When
 * the target type implements IDialogNavigation, Push waits for the answer that dialogs post
 * through BaseDialogViewModel.BooleanResultTask; for any other target it returns true at once. Pop
 * and CloseRoot close this view model with a close presentation hint. The Android and iOS branches
 * make the same calls.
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
    public class BaseDialogNavigationViewModel : MvxViewModel, IDialogNavigation, INormalNavigation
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

            // GetInterfaces includes interfaces inherited from base classes, so every view model
            // deriving from this class counts as a dialog and makes the caller wait for its
            // answer.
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
        /// Only Android closes here; on iOS CloseRoot does nothing.
        /// </summary>
        public void CloseRoot()
        {
            if (AppRes.Platform == PlatformType.Anroid)
            {
                ChangePresentation(new MvxClosePresentationHint(this));
            }
        }
    }
}
