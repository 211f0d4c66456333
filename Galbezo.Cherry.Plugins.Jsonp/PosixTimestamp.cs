/*
 * Wraps a UTC DateTime as POSIX time, in seconds since the Unix epoch as a double, with arithmetic
 * against TimeSpan and between timestamps. Each constructor and operator yields a new instance.
 */
using System;

namespace Galbezo.Cherry.Plugins.Jsonp
{
    public class PosixTimestamp
    {
        public PosixTimestamp()
        {
            _value = Epoch;
        }

        public PosixTimestamp(DateTime dt)
        {
            // Local and unspecified kinds are converted to UTC, so Value is always UTC.
            _value = dt.ToUniversalTime();
        }

        public PosixTimestamp(double seconds)
        {
            Int64 ticks = Convert.ToInt64(seconds * TimeSpan.TicksPerSecond);
            _value = new DateTime(ticks + Epoch.Ticks, DateTimeKind.Utc);
        }

        public static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public DateTime Value
        { get { return _value; } }

        private DateTime _value;

        public static PosixTimestamp Now
        { get { return new PosixTimestamp(DateTime.UtcNow); } }

        public static PosixTimestamp operator +(PosixTimestamp pt, TimeSpan ts)
        {
            return new PosixTimestamp(pt.Value + ts);
        }

        public static PosixTimestamp operator -(PosixTimestamp pt, TimeSpan ts)
        {
            return new PosixTimestamp(pt.Value - ts);
        }

        public static TimeSpan operator -(PosixTimestamp pt1, PosixTimestamp pt2)
        {
            return pt1.Value - pt2.Value;
        }

        public double ToDouble()
        {
            return (_value.Ticks - Epoch.Ticks) * 1e-7;
        }
    }
}
