namespace HealthBattery.Core.ViewModels.Interfaces
{
	/// <summary>
	/// Marks a dialog: whoever pushes it waits for its answer; CloseRoot closes the dialog's root.
	/// </summary>
	public interface IDialogNavigation : INormalNavigation
	{
		void CloseRoot();
	}
}
