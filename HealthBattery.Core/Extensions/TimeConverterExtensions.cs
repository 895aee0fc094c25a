/*
 * Converts milliseconds to DateTime ticks (1 ms is 10,000 ticks), and turns only a DateTime's hour
 * and minute back into milliseconds.
 */
using System;

namespace HealthBattery.Core.Extensions
{
    public static class TimeConverterExtensions
    {
        public static DateTime ToDateTime(this long ms) => new DateTime(ms * 10000);
        public static long ToMiliseconds(this DateTime dt) => dt.Hour * 60 * 60 * 1000 + dt.Minute * 60 * 1000;
    }
}
