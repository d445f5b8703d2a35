using System;

namespace Klaxon
{
    /// <summary>
    /// The days an alarm goes off on. Bit i is DayOfWeek i, so each day is a single flag.
    /// </summary>
    [Flags]
    enum AlarmDays
    {
        Sunday = 1 << 0,
        Monday = 1 << 1,
        Tuesday = 1 << 2,
        Wednesday = 1 << 3,
        Thursday = 1 << 4,
        Friday = 1 << 5,
        Saturday = 1 << 6,
    }
}
