/*
 * Actions chosen on shake, numbered one to five, so the default value zero is not a named member.
 */
namespace HealthBattery.Core
{
    public enum OnShakeActionEnum
    {
        None = 1,
        FullCharge = 2,
        Snooze = 3,
        Skip = 4,
        Default = 5
    }
}
