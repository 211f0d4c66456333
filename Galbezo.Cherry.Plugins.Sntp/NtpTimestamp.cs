using System;
using System.Linq;
using System.Text;

namespace Galbezo.Cherry.Plugins.Sntp
{
	/// <seealso cref="http://ntp.nict.jp/manual/human_readable_timestamp.ja.html"/>
    public class NtpTimestamp
	{
        #region Constant Fields
 
        /// <summary>
        /// NTP era 0 counts seconds from midnight 1900-01-01 UTC, not the Unix epoch.
        /// </summary>
        public static readonly DateTime Epoch = new DateTime(1900, 01, 01, 00, 00, 00, DateTimeKind.Utc);

        #endregion
        #region Private Fields

        /// <summary>
        /// 64-bit fixed point: the high 32 bits hold whole seconds since Epoch, the low 32 bits the
        /// fraction in units of 1/2^32 s.
        /// </summary>
        private ulong _value;

        #endregion
        #region Constructors

        public NtpTimestamp()
        {
            // Zero is the all-zero wire timestamp; Value maps it back to Epoch itself.
            _value = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NtpTimestamp"/> class.
        /// </summary>
        /// <param name="dt">date time object represented coordinated universal time (UTC).</param>
        public NtpTimestamp(DateTime dt)
        {
            // dt is taken as UTC; a local DateTime would be shifted by the zone offset, since
            // subtraction ignores Kind.
            var ts = (dt - Epoch);

            // Seconds times 2^32 gives the fixed-point form, e.g. 1.5 s becomes 0x1_8000_0000.
            // Decimal keeps the fraction exact; a date before Epoch gives a negative value and
            // ToUInt64 throws OverflowException.
            this._value = Convert.ToUInt64(Convert.ToDecimal(ts.TotalSeconds) * 0x100000000);
        }

        public NtpTimestamp(byte[] value)
            : this(value, 0)
        {
        }

        public NtpTimestamp(byte[] value, int index)
        {
            // Eight bytes are read from value at index; the caller must supply at least index + 8
            // bytes or Array.Copy throws.
            var buf = new byte[8];
                
            Array.Copy(value, index, buf, 0, 8);

            // Wire order is big-endian, so on a little-endian host the bytes are reversed before
            // BitConverter reads them.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(buf);
            }


            this._value = BitConverter.ToUInt64(buf, 0);
        }

        #endregion
        #region Public Properties

        public DateTime Value
        {
            get
            {
                // One tick is 100 ns, so units per tick are 2^32 / 10^7 = 429.4967296; e.g. 2^32
                // (one second) becomes 10,000,000 ticks. Convert.ToInt64 rounds, so the sub-tick
                // part is lost.
                long ticks = Convert.ToInt64(Convert.ToDecimal(this._value)/429.4967296m);

                return new DateTime(Epoch.Ticks + ticks, DateTimeKind.Utc);
            }
        }

        /// <summary>
        /// Gets the now.
        /// </summary>
        /// <value>The now.</value>
        public static NtpTimestamp Now
        {
            get
            {
                return new NtpTimestamp(DateTime.UtcNow);
            }
        }

        #endregion
        #region Public Operators

        /// <summary>
        /// Operator+s the specified nt.
        /// </summary>
        /// <param name="nt">The nt.</param>
        /// <param name="ts">The ts.</param>
        public static NtpTimestamp operator +(NtpTimestamp nt, TimeSpan ts)
        {
            // The sum goes through DateTime, so it keeps only tick precision, not the full 2^-32 s
            // resolution.
            return new NtpTimestamp(nt.Value + ts);
        }

        /// <summary>
        /// Operator-s the specified nt.
        /// </summary>
        /// <param name="nt">The nt.</param>
        /// <param name="ts">The ts.</param>
        public static NtpTimestamp operator -(NtpTimestamp nt, TimeSpan ts)
        {
            return new NtpTimestamp(nt.Value - ts);
        }

        /// <summary>
        /// Operator-s the specified nt1.
        /// </summary>
        /// <param name="nt1">The nt1.</param>
        /// <param name="nt2">The nt2.</param>
        public static TimeSpan operator -(NtpTimestamp nt1, NtpTimestamp nt2)
        {
            return nt1.Value - nt2.Value;
        }

        #endregion
        #region Public Methods

        public byte[] GetBytes()
        {
            // GetBytes mirrors the byte-array constructor: big-endian order, 8 bytes.
            var bytes = BitConverter.GetBytes(this._value);

            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }

            return bytes;
        }

        #endregion
    }
}
