/*
 * Basic navigation that pushes a view model by type, returning an awaitable boolean result, and
 * pops.
 */
using Cirrious.MvvmCross.ViewModels;
using System.Threading.Tasks;

namespace HealthBattery.Core.ViewModels.Interfaces
{
	public interface INormalNavigation
	{
		Task<bool> Push<TViewModel>() where TViewModel : IMvxViewModel;
		void Pop();
	}
}
