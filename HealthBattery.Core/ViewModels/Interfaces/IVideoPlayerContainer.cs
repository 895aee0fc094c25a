/*
 * Contract for a container of a video player that can exit full screen and takes a boolean full
 * screen flag.
 */
namespace HealthBattery.Core.ViewModels.Interfaces
{
	public interface IVideoPlayerContainer
	{
		void ExitFullScreen (bool fullscreen);
	}
}
