/*
 * Lets a view model expose a settable flag that says whether it supports landscape orientation.
 */
namespace HealthBattery.Core.ViewModels.Interfaces
{
	public interface ISupportLandscapeOrientation
	{
        bool SupportsLandscapeOrientation { get; set; }
	}
}
