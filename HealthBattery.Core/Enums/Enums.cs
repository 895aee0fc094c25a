/*
 * Enumerations for difficulty levels numbered from one, navigation groups numbered from zero, and
 * shared image identifiers.
 */
namespace HealthBattery.Core.Enums
{
    public enum DifficultyType
    {
        Easy = 1,
        Moderate = 2,
        Active = 3,
        Custom = 4,
    }

	public enum NavigationGroupType
	{
		Home = 0,
		More = 1,
	}

    public enum SharedImage
    {
        IconBackButton,
        IconMenu,
    }

}
