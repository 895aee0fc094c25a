using System;
using System.Linq;
using System.Reflection;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.MvvmCross.Views;
using HealthBattery.Core.Helpers;

namespace HealthBattery.Droid.Helpers
{
    public class FragmentTypeHelper
    {
        /// <summary>
        /// Wie kommt man am schnellsten auf die View? Schnell muss es sein, da es auf dem Android bis zur View zu lange lädt!
        /// </summary>
        public static Type GetViewType<T>(Type viewModelType) where T : IMvxView
        {
            // Only assemblies whose full name contains "HealthBattery." are scanned, so views in
            // other assemblies are never found here.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(x => x.FullName.Contains("HealthBattery.")).ToArray();
            Type fragmentType = null;

            foreach (var assembly in assemblies)
            {
                foreach (var type in assembly.GetTypes())
                {
                    var attribute = type.GetCustomAttributes(typeof (ViewModel), true);
                    if (attribute.Length > 0)
                    {
                        // Any of the ViewModel attributes on a type may match, and the first
                        // matching type wins.
                        if (attribute.Any(r => (r as ViewModel).ViewModelType == viewModelType))
                        {
                            fragmentType = type;
                            break;
                        }
                    }
                }
                // Stops scanning further assemblies once the inner loop has found a match.
                if (fragmentType != null)
                    break;
            }
            // Null when no view carries a ViewModel attribute for this view model type.
            return fragmentType;
        }

        /// <summary>
        /// Creates the view of the view model type with its view model loaded from the request; a null
        /// request asks for that view model type plainly.
        /// </summary>
        public static T GetFragmentView<T>(Type viewModelType, MvxViewModelRequest request) where T : IMvxView
        {
            var view = (T)Activator.CreateInstance(GetViewType<T>(viewModelType));
            view.ViewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request ?? new MvxViewModelRequest(viewModelType, null, null, null), null);
            return view;
        }

        /// <summary>
        /// Gets the corresponding view type using our ViewModelAttribute on our views
        /// </summary>
        /// <param name="request">The ViewModel that needs a view</param>
        /// <returns>The related view to the given ViewModel</returns>
        public static Type Translate(MvxViewModelRequest request)
        {
            // Scans only assemblies whose name contains "LT.", a different filter from the one in
            // GetViewType.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(x => x.FullName.Contains("LT.")).ToArray();
            Type fragmentType = null;
            foreach (var assembly in assemblies)
            {
                fragmentType = GetTypeWithHelpAttribute(request, assembly);

                if (fragmentType != null)
                {
                    return fragmentType;
                }
            }

            return null;
        }

        public static Type GetTypeWithHelpAttribute(MvxViewModelRequest request, Assembly assembly)
        {
            foreach (var type in assembly.GetTypes())
            {
                var attribute = type.GetCustomAttributes(typeof (ViewModel), true);
                // Only the first ViewModel attribute on a type is compared here, unlike
                // GetViewType, which checks all of them.
                if (attribute.Length > 0 && (attribute[0] as ViewModel).ViewModelType == request.ViewModelType)
                {
                    return type;
                }
            }
            return null;
        }
    }
}
