/*
 * Describes a battery profile: charge and drain durations in milliseconds, which actions are
 * permitted, the number and length of snoozes, and a threshold. The presets are exposed as static
 * instances. Both constructors are private, so only Mode itself can create instances.
 */
using System;

namespace HealthBattery.Core
{
    public class Mode
    {
        public string Id { get; set; }
        public long ChargeTime { get; set; }
        public long DrainTime { get; set; }
        public bool SkipAllowed { get; set; }
        public bool SnoozeAllowed { get; set; }
        public bool InstantChargeAllowed { get; set; }
        public int SnoozeNumber { get; set; }
        public long SnoozeTime { get; set; }
        public int Threshold { get; set; }

        /// <summary>
        /// Id-only constructor: every other property keeps its default of zero or false.
        /// </summary>
        private Mode(string id)
        {
            Id = id;
        }

        private Mode(string id, long chargeTime, long drainTime, bool skipAllowed, bool snoozeAllowed, bool instantChargeAllowed, int snoozeNumber, long snoozeTime, int threshold)
        {
            Id = id;
            ChargeTime = chargeTime;
		    DrainTime = drainTime;
		    SkipAllowed = skipAllowed;
		    SnoozeAllowed = snoozeAllowed;
		    InstantChargeAllowed = instantChargeAllowed;
		    SnoozeNumber = snoozeNumber;
		    SnoozeTime = snoozeTime;
		    Threshold = threshold;
        }

        public static readonly Mode NONE = new Mode("0");
	    /// <summary>
	    /// EASY allows 5 minutes to charge and 60 to drain; for example, 5 minutes becomes 300000
	    /// after the TotalMilliseconds cast to long.
	    /// </summary>
	    public static readonly Mode EASY = new Mode ("1", (long)TimeSpan.FromMinutes (5).TotalMilliseconds,  (long)TimeSpan.FromMinutes (60).TotalMilliseconds, true,  true, true, 3,  (long)TimeSpan.FromMinutes (15).TotalMilliseconds, 10);
	    public static readonly Mode MODERATE = new Mode ("2",  (long)TimeSpan.FromMinutes (5).TotalMilliseconds, (long)TimeSpan.FromMinutes (45).TotalMilliseconds,  true,  true, true, 3, (long)TimeSpan.FromMinutes (10).TotalMilliseconds, 10);
	    /// <summary>
	    /// ACTIVE has the shortest drain and snooze times of the presets and the lowest threshold,
	    /// 5.
	    /// </summary>
	    public static readonly Mode ACTIVE = new Mode ("3", (long)TimeSpan.FromMinutes (5).TotalMilliseconds,   (long)TimeSpan.FromMinutes (30).TotalMilliseconds, true,  true, true, 3,  (long)TimeSpan.FromMinutes (5).TotalMilliseconds, 5);
	    /// <summary>
	    /// Like NONE, CUSTOM carries only its id, so all its times, counts and flags are zero or
	    /// false.
	    /// </summary>
	    public static readonly Mode CUSTOM = new Mode ("4");

    }
}
