/*
 * Routes MvvmCross navigation either into the slide menu or into a separate activity. For each
 * request or hint, an interface or abstract view model type is first resolved to a concrete class.
 * IsFragmentView then looks up the view class that carries the ViewModel attribute for that type.
 * Fragment views are pushed, replaced or popped through SlideMenuView.ChangePresentation with a
 * command type. Anything else goes to the base Android presenter, which opens or closes
 * activities.
 */
using System;
using System.Linq;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Droid.Views;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using HealthBattery.Core;
using HealthBattery.Core.ViewModels.Interfaces;
using HealthBattery.Droid.Views;
using HealthBattery.Droid.Views.Base;

namespace HealthBattery.Droid.Helpers
{
    public class NavigationViewPresenter : MvxAndroidViewPresenter
    {
        public override void Show(MvxViewModelRequest request)
        {
            // IsFragmentView matches attribute types exactly, so the concrete type must be
            // resolved before the lookup.
            request.ViewModelType = GetInterfaceType(request.ViewModelType);

            // View models whose view is a fragment are shown inside the slide menu; the others get
            // their own activity.
            if (IsFragmentView(request.ViewModelType))
            {
                SlideMenuView.ChangePresentation(Activity, BaseNavigationRootView.CommandType.Push,
                                                 typeof (SlideMenuView), false, request.ViewModelType, request);
                return;
            }

            else
            {
                base.Show(request);
            }

            GC.Collect();
        }

        public override void ChangePresentation(MvxPresentationHint hint)
        {
            //für standard ActionBar Navigation requests
            var mainType = Mvx.Resolve<SlideMenuView>().GetType();

            if (hint is ReplacePresentationParamHint)
            {
                var presentationParamHint = (ReplacePresentationParamHint) hint;

                presentationParamHint.Type = GetInterfaceType(presentationParamHint.Type);

                // The hint's navigation parameters are wrapped in a bundle so that the loaded view
                // model receives them.
                var request = new MvxViewModelRequest(presentationParamHint.Type,
                                                      new MvxBundle(presentationParamHint.NavigationParameters), null,
                                                      null);

                // As with ReplacePresentationHint, a view that is not a fragment gets its own activity.
                if (IsFragmentView(presentationParamHint.Type))
                {
                    SlideMenuView.ChangePresentation(Activity, BaseNavigationRootView.CommandType.Push, mainType,
                                                     null, presentationParamHint.Type, request);
                }
                else
                {
                    base.Show(request);
                }
            }
            else if (hint is ReplacePresentationHint)
            {
                // A view that is not a fragment replaces nothing in the slide menu: it gets its own
                // activity.
                var viewModelType = GetInterfaceType((hint as ReplacePresentationHint).GetViewModelType());
                if (IsFragmentView(viewModelType))
                {
                    SlideMenuView.ChangePresentation(Activity, BaseNavigationRootView.CommandType.Replace, mainType, false,
                                                     viewModelType, null);
                }
                else
                {
                    base.Show(new MvxViewModelRequest(viewModelType, null, null, null));
                }
            }
            else if (hint is PopRootPresentationHint)
            {
                // Pop-root and logout hints both clear the slide menu back to its root.
                SlideMenuView.ChangePresentation(Activity, BaseNavigationRootView.CommandType.PopRoot, mainType, false);
            }
            else if (hint is LogoutHint)
            {
                SlideMenuView.ChangePresentation(Activity, BaseNavigationRootView.CommandType.PopRoot, mainType, false);
            }
            else if (hint is PopToPresentationHint)
            {
                // The pop-to target is resolved to its concrete type so that it can be matched
                // against the views on the stack.
                SlideMenuView.ChangePresentation(Activity, BaseNavigationRootView.CommandType.PopTo, mainType, false,
                                                 GetInterfaceType((hint as PopToPresentationHint).GetViewModelType()),
                                                 null);
            }
            /*hint falls der gegenüberliegende Back-Pfeil (auf ActionBar) gedrückt wurde*/
            else if (hint is MvxClosePresentationHint)
            {
                // Closing a view model that implements ISecondaryNavigation or IMenueNavigation
                // pops one slide-menu entry. Closing any other view model is left to the base
                // presenter.
                if ((hint as MvxClosePresentationHint).ViewModelToClose
                                                      .GetType()
                                                      .GetInterfaces()
                                                      .Contains(typeof (ISecondaryNavigation)) ||
                    (hint as MvxClosePresentationHint).ViewModelToClose
                                                      .GetType()
                                                      .GetInterfaces()
                                                      .Contains(typeof (IMenueNavigation)))
                {
                    SlideMenuView.ChangePresentation(Activity, BaseNavigationRootView.CommandType.Pop, mainType, false);
                }
                else
                {
                    base.ChangePresentation(hint);
                }
            }

            GC.Collect();
        }

        /// <summary>
        /// GetViewType returns null when no view carries the attribute, and IsAssignableFrom(null)
        /// is false, so such view models are shown as activities.
        /// </summary>
        private bool IsFragmentView(Type viewModelType)
        {
            return typeof(BaseFragmentView).IsAssignableFrom(FragmentTypeHelper.GetViewType<BaseFragmentView>(viewModelType));
        }

        /// <summary>
        /// Concrete types come back unchanged. For an interface or abstract type, this scans the
        /// types of loaded assemblies whose full name contains "LT." and takes the first concrete
        /// type assignable to it. If none is found, the input is returned unchanged.
        /// </summary>
        private Type GetInterfaceType(Type viewModelType)
        {
            if (viewModelType.IsInterface || viewModelType.IsAbstract)
            {
                var types = AppDomain.CurrentDomain.GetAssemblies()
                                     .Where(x => x.FullName.Contains("LT.")).SelectMany(s => s.GetTypes()).ToList();
                var result = types.Where(p => (viewModelType.IsAssignableFrom(p) && !p.IsInterface && !p.IsAbstract)).ToList();
                if (result.Any())
                {
                    return result.First();
                }
            }
            return viewModelType;
        }
    }
}
