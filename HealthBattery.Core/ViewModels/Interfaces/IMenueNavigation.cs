/*
 * Adds popping to a given view model type, popping to the root, and replacing by view model type
 * to basic push and pop navigation.
 */
using Cirrious.MvvmCross.ViewModels;

namespace HealthBattery.Core.ViewModels.Interfaces
{
	public interface IMenueNavigation : INormalNavigation
	{
		void PopTo<TViewModel> () where TViewModel : IMvxViewModel;

		void PopRoot ();

		void Replace<TViewModel> () where TViewModel : IMvxViewModel;
	}
}
