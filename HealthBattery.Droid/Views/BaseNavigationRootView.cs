/*
 * Hosts fragment views in one container and drives navigation through intents that carry a
 * command, a view-model type name and a serialized request. ChangePresentation builds such an
 * intent and starts the root activity. The first launch reads the intent in OnCreate and later
 * launches arrive in OnNewIntent; both decode the extras and pass them to ExecuteLogic.
 * ExecuteLogic applies each command to the support fragment back stack, using the view-model type
 * string as both fragment tag and back-stack entry name. It also reads an Activity attribute on
 * fragment classes to decide orientation and whether a screen stays in history.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using HealthBattery.Droid.CustomUI.Controls.ActionBar;
using HealthBattery.Droid.Helpers;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.ViewModels;
using Cirrious.CrossCore;
using HealthBattery.Droid.Views.Base;


namespace HealthBattery.Droid.Views
{
	[Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/ZenergyTheme")]
	public class BaseNavigationRootView : MvxActionBarActivity
	{
		//Navigation
		public enum CommandType
		{
			/// <summary>
			/// None is what a missing command extra decodes to, and ExecuteLogic has no case for
			/// it, so it does nothing.
			/// </summary>
			None = 0,
			Push,
			Pop,
			PopTo,
			PopRoot,
			Replace
		}

		//constants
		protected const String COMMAND = "Command";
		/// <summary>
		/// Intent extra keys shared by ChangePresentation and the decoding helpers below.
		/// </summary>
		protected const String VIEW_MODEL_TYPE = "ViewModelType";
		protected const String VIEW_MODEL_PARAMS = "ViewModelParams";
		protected const String MVX_LAUNCH_DATA = "MvxLaunchDataCustom";
		protected const String ISSECONDARY = "IsSecondary";

		protected int LayoutId;

		public BaseNavigationRootView()
		{
			// Subclasses may change LayoutId before OnCreate; any layout used must contain
			// fragment_container for Push and Replace.
			LayoutId = Resource.Layout.BaseRootNative;
		}

		#region Static Helpers for Nav
		/// <summary>
		/// SingleTop delivers the intent to OnNewIntent when the root is already on top, instead of
		/// creating a new instance.
		/// </summary>
		public static void ChangePresentation(Context context, CommandType command, Type rootType, Type viewModelType = null, MvxViewModelRequest request = null)
		{
			var intent = new Intent(context, rootType);
			intent.AddFlags(ActivityFlags.SingleTop);
			intent.PutExtra(COMMAND, (int)command);
			if (viewModelType != null)
			{
				// The assembly-qualified name lets Type.GetType in GetViewModelType resolve types
				// from other assemblies.
				intent.PutExtra(VIEW_MODEL_TYPE, viewModelType.AssemblyQualifiedName);
			}
			if (request != null)
			{
				var serializer = Mvx.Resolve<IMvxNavigationSerializer>();
				// Serialized with the same Mvx serializer that GetParams uses to read it back.
				var str = serializer.Serializer.SerializeObject(request);
				intent.PutExtra(MVX_LAUNCH_DATA, str);
			}
			context.StartActivity(intent);
		}
		#endregion

		#region Base Actions

		public override void OnBackPressed()
		{
			base.OnBackPressed();
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(LayoutId);

			// A saved bundle means the fragment manager restores the fragments itself; replaying
			// the command would add a duplicate.
			if (bundle == null)
			{
				var command = GetCommand(Intent);
				var viewModelType = GetViewModelType(Intent);
				var request = GetParams(Intent);
				bool isSecondary = IsSecondaryNav(Intent);
				ExecuteLogic(command, viewModelType, request, isSecondary);
			}
		}

		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);
			var command = GetCommand(intent);
			var viewModelType = GetViewModelType(intent);
			var request = GetParams(intent);
			bool isSecondary = IsSecondaryNav(intent);
			ExecuteLogic(command, viewModelType, request, isSecondary);
		}

        protected void ExecuteLogic(CommandType command, Type viewModelType, MvxViewModelRequest request, bool isSecondary)
        {
            switch (command)
            {
                case CommandType.Push:
                    if (viewModelType != null)
                    {
                        // A top fragment whose class is marked NoHistory is popped first, so it is
                        // not left behind the new screen.
                        if (SupportFragmentManager.BackStackEntryCount > 0)
                        {
                            var entry = SupportFragmentManager.GetBackStackEntryAt(SupportFragmentManager.BackStackEntryCount - 1);
                            var view = SupportFragmentManager.FindFragmentByTag(entry.Name) as BaseFragmentView;
                            if (view != null)
                            {
                                var attributes = view.GetType().GetCustomAttributes(typeof(ActivityAttribute), true);
                                if (attributes.Any() && ((ActivityAttribute)attributes[0]).NoHistory)
                                {
                                    SupportFragmentManager.PopBackStackImmediate();
                                }
                            }
                        }

                        BaseFragmentView newView = FragmentTypeHelper.GetFragmentView<BaseFragmentView>(viewModelType, request);
                        var attr = newView.GetType().GetCustomAttributes(typeof(ActivityAttribute), true);
                        if (attr.Any())
                        {
                            // The new fragment's Activity attribute, if present, sets the
                            // orientation even when the push is skipped below.
                            RequestedOrientation = ((ActivityAttribute)attr[0]).ScreenOrientation;
                        }

                        var fragmentTransaction = SupportFragmentManager.BeginTransaction();

                        NavigationAnim navAnim;
                        
                        // The optional "animation" parameter must parse as a NavigationAnim name.
                        // Otherwise, or with no request, no custom animation is set and the default
                        // transition is used.
                        if (request != null && request.ParameterValues.ContainsKey("animation") && Enum.TryParse<NavigationAnim>(request.ParameterValues["animation"], out navAnim))
                        {
                            switch (navAnim)
                            {
                                case NavigationAnim.FromBottom:
                                    // Only an enter animation is set here, and only an exit
                                    // animation in the next case; 0 leaves the other slot without
                                    // animation.
                                    fragmentTransaction.SetCustomAnimations(Resource.Animation.slide_open_up, 0);
                                    break;
                                case NavigationAnim.ToBottom:
                                    fragmentTransaction.SetCustomAnimations(0, Resource.Animation.slide_close_bottom);
                                    break;
                            }                            
                        }
                        
                        var present = false;
                        if (SupportFragmentManager.BackStackEntryCount > 0)
                        {
                            var entry = SupportFragmentManager.GetBackStackEntryAt(SupportFragmentManager.BackStackEntryCount - 1);
                            // Pushing the type already on top is ignored; pushing X onto A, X
                            // leaves A, X.
                            if (string.Compare(entry.Name, viewModelType.ToString()) == 0)
                            {
                                present = true;
                            }
                        }

                        if (!present) {
                            
                            // Tag and back-stack name both use the type string, which PopTo and
                            // the duplicate check rely on.
                            fragmentTransaction = fragmentTransaction.Replace(Resource.Id.fragment_container, newView, viewModelType.ToString());
                            fragmentTransaction = fragmentTransaction.AddToBackStack(viewModelType.ToString());
                            fragmentTransaction.Commit();                        
                        }
                    }
                    break;
                case CommandType.Pop:
                    RequestedOrientation = ScreenOrientation.Portrait;
                    // The last entry is never popped, which would leave the container empty; the
                    // activity finishes instead.
                    if (SupportFragmentManager.BackStackEntryCount > 1)
                    {
                        SupportFragmentManager.PopBackStackImmediate();
                    }
                    else
                    {
                        Finish();
                    }
                    break;
                case CommandType.PopTo:
                    RequestedOrientation = ScreenOrientation.Portrait;
                    if ((SupportFragmentManager.BackStackEntryCount > 0) && (viewModelType != null))
                    {
                        // Flag 0 keeps the named entry, so popping to B on stack A, B, C leaves A,
                        // B; the most recent entry with that name is used.
                        SupportFragmentManager.PopBackStackImmediate(viewModelType.ToString(), 0);
                    }
                    else
                    {
                        Finish();
                    }
                    break;
                case CommandType.PopRoot:
                    RequestedOrientation = ScreenOrientation.Portrait;
                    // Ends the whole activity, along with every fragment it hosts.
                    Finish();
                    break;
                case CommandType.Replace:
                {
                    RequestedOrientation = ScreenOrientation.Portrait;
                    // Unlike Push, this case does not check viewModelType for null before using
                    // it.
                    BaseFragmentView newView = FragmentTypeHelper.GetFragmentView<BaseFragmentView>(viewModelType, request);
                    var attr = newView.GetType().GetCustomAttributes(typeof(ActivityAttribute), true);
                    if (attr.Any())
                    {
                        RequestedOrientation = ((ActivityAttribute)attr[0]).ScreenOrientation;
                    }

                    // A null name with Inclusive pops every entry, so the new view becomes the
                    // only one on the stack.
                    SupportFragmentManager.PopBackStackImmediate(null, PopBackStackFlags.Inclusive);

                    SupportFragmentManager.BeginTransaction().Replace(Resource.Id.fragment_container, newView, viewModelType.ToString()).AddToBackStack(viewModelType.ToString()).Commit();
                    break;
                }
            }
        }

        /// <summary>
        /// Detaches a fragment's data context and bindings so that the view model is no longer
        /// attached to it.
        /// </summary>
        private void ClearMvxFragment(MvxFragment fr) {
            if (fr != null)
            {
                fr.DataContext = null;
                fr.BindingContext.ClearAllBindings();
                fr.BindingContext.DataContext = null;
                fr.BindingContext = null;
            }
        }

		#endregion

		#region Static Helper Functions for Intents

		protected bool IsSecondaryNav(Intent intent)
		{
			return intent.GetBooleanExtra(ISSECONDARY, false);
		}

		protected CommandType GetCommand(Intent intent)
		{
			// Falls back to None when the extra is absent.
			return (CommandType)intent.GetIntExtra(COMMAND, (int)CommandType.None);
		}

		protected Type GetViewModelType(Intent intent)
		{
			Type viewModelType = null;
			var vmTypeStr = intent.GetStringExtra(VIEW_MODEL_TYPE);
			if (!String.IsNullOrEmpty(vmTypeStr))
			{
				// Type.GetType returns null for a name it cannot resolve; Push then does nothing,
				// and PopTo finishes the activity.
				viewModelType = Type.GetType(vmTypeStr);
			}
			return viewModelType;
		}

		protected MvxViewModelRequest GetParams(Intent intent)
		{
			var str = intent.GetStringExtra(MVX_LAUNCH_DATA);
			// No launch data yields a null request, so Push uses the default transition.
			if (String.IsNullOrEmpty(str))
			{
				return null;
			}
			var serializer = Mvx.Resolve<IMvxNavigationSerializer>();
			return serializer.Serializer.DeserializeObject<MvxViewModelRequest>(str);
		}

		#endregion
	}
}
