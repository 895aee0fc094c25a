/*
 * The seven weekdays, starting with Monday, so Monday is 0 and Sunday is 6.
 */
namespace HealthBattery.Core
{
    public enum DayOfWeeks
    {
       
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Sunday
    }
}
