/*
 * Three navigation animation choices, with None as the zero default.
 */
namespace HealthBattery.Droid.Views.Base
{
	public enum NavigationAnim
	{
		None = 0,
		FromBottom = 1,
		ToBottom = 2,
	}
}
