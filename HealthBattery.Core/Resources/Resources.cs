/*
 * Font identifiers and platform types; the last three fonts follow Helvetica and take the values
 * 4, 5 and 6.
 */
namespace HealthBattery.Core.Resources
{
	public enum FontType
	{
        Roboto_Medium = 0,
		Roboto_Regular = 1,
        Roboto_Light = 2,
        Helvetica = 3,
        Swiss_Greek_Light,
        Swiss_Roman,
        Preloslab_medium,
	}

	public enum PlatformType
	{
        Unknown = 0,
		iOS = 1,
		Anroid = 2,
	}
}
