/*
 * Extends basic push and pop navigation with popping to a view model type, popping to the root,
 * and replacing by view model type.
 */
using Cirrious.MvvmCross.ViewModels;

namespace HealthBattery.Core.ViewModels.Interfaces
{
	public interface ISecondaryNavigation : INormalNavigation
	{
		void PopTo<TViewModel>() where TViewModel : IMvxViewModel;

		void PopRoot ();

		void Replace<TViewModel> () where TViewModel : IMvxViewModel;
	}
}
