/*
 * Contract for view models that export their state as a string and later restore it from that
 * string.
 */
namespace CYRINO.Common.Core.ViewModels.Interfaces
{
    public interface IRestorableViewModel
    {
        void RestoreSavedState(string stateData);
        string GetState();
    }
}
