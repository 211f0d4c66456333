/*
 * Defines the leap-indicator and mode codes and a mutable object holding every header field of a
 * 48-byte SNTP packet. Serialize packs the fields into network byte order, and the static
 * Deserialize parses the same layout back into a new object. Root delay and dispersion are stored
 * as raw 16.16 fixed-point integers, and their properties convert them to decimal seconds. The
 * four timestamps are NtpTimestamp instances, which read and write their own 8 big-endian bytes.
 * ToString renders the fields as readable lines for logging.
 */
using System;
using System.Linq;
using System.Text;

namespace Galbezo.Cherry.Plugins.Sntp
{
    /// <summary>
    /// Defined leap indicator contents.
    /// </summary>
    public enum NtpLeapIndicator
    {
        /// <summary>
        /// No warning
        /// </summary>
        NoWarning = 0,
        /// <summary>
        /// Last minute has 61 seconds
        /// </summary>
        LeapSecondInserted = 1,
        /// <summary>
        /// Last minute has 59 seconds
        /// </summary>
        LeapSecondDeleted = 2,
        /// <summary>
        /// Alarm condition (clock not synchronized)
        /// </summary>
        AlarmCondition = 3
    }

    /// <summary>
    /// Codes for the 3-bit Mode field, so values 0 through 7 cover every pattern Deserialize can
    /// produce.
    /// </summary>
    public enum NtpMode
    {
        Reserved = 0,
        SymmetricActive = 1,
        SymmetricPassive = 2,
        Client = 3,
        Server = 4,
        Broadcast = 5,
        ReservedForControl = 6,
        ReservedForPrivate = 7
    }

    /// <summary>
    /// SNTPv4 Message object class.
    /// </summary>
    /// <seealso cref="http://tools.ietf.org/html/rfc2030"/>
    public class NtpObject
    {

        //////////////////////////////////////////////////////////////////////
        #region Private Fields

        private NtpLeapIndicator _leap_indicator;

        /// <summary>
        /// Kept within 0–7 by the VersionNumber setter because it fills only three bits of the
        /// first packet byte.
        /// </summary>
        private byte _version_number;

        private NtpMode _mode;

        private byte _stratum;

        /// <summary>
        /// Signed power-of-two exponent in seconds, sent as a single two's-complement byte;
        /// ToString prints it as 2 raised to this value.
        /// </summary>
        private sbyte _poll_interval;

        /// <summary>
        /// Signed power-of-two exponent like the poll interval, for example -20 for about one
        /// microsecond.
        /// </summary>
        private sbyte _precision;

        /// <summary>
        /// Signed 16.16 fixed-point seconds as they appear on the wire, for example 0.5 s is held
        /// as 32768.
        /// </summary>
        private int _root_delay;

        /// <summary>
        /// Unsigned 16.16 fixed-point seconds, so 1.25 s is held as 81920.
        /// </summary>
        private uint _root_dispersion;

        /// <summary>
        /// Four raw bytes copied unchanged to and from packet offset 12, with no byte-order
        /// conversion.
        /// </summary>
        private byte[] _reference_id;

        private NtpTimestamp _reference_timestamp;

        private NtpTimestamp _originate_timestamp;

        private NtpTimestamp _receive_timestamp;

        private NtpTimestamp _transmit_timestamp;

        #endregion
        //////////////////////////////////////////////////////////////////////
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NtpObject"/> class.
        /// </summary>
        public NtpObject()
        {
            // Sets the defaults, so even a new object serializes without null fields.
            Initialize();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            _leap_indicator      = NtpLeapIndicator.NoWarning;
            // Version 4 and Client mode with every other field zero make a new object a client
            // request, ready once a transmit timestamp is set.
            _version_number      = 4;
            _mode                = NtpMode.Client;
            _stratum             = 0;
            _poll_interval       = 0;
            _precision           = 0;
            _root_delay          = 0;
            _root_dispersion     = 0;
            // Always exactly four bytes: Serialize copies four bytes from it, and Deserialize
            // writes into this same array because ReferenceId has no setter.
            _reference_id        = new byte[4];
            _reference_timestamp = new NtpTimestamp();
            _originate_timestamp = new NtpTimestamp();
            _receive_timestamp   = new NtpTimestamp();
            _transmit_timestamp  = new NtpTimestamp();
        }

        #endregion      
        //////////////////////////////////////////////////////////////////////
        #region Public Properties

        /// <summary>
        /// Gets or sets the leap indicator. (LI Field)
        /// </summary>
        /// <value>The leap indicator.</value>
        public NtpLeapIndicator LeapIndicator
        {
            get
            {
                return _leap_indicator;
            }
            set
            {
                _leap_indicator = value;
            }
        }

        /// <summary>
        /// Gets or sets the version number. (VN Field)
        /// </summary>
        /// <value>The version number.</value>
        /// <exception cref="System.OverflowException">value が無効です。</exception>
        public byte VersionNumber
        {
            get
            {
                return _version_number;
            }
            set
            {
                // A value of 8 or more would spill into the leap-indicator bits when Serialize
                // shifts it left by three, so it is rejected here.
                if (value > 7)
                {
                    throw (new OverflowException());
                }
                else
                {
                    _version_number = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the mode. (Mode Field)
        /// </summary>
        /// <value>The mode.</value>
        public NtpMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }

        /// <summary>
        /// Gets or sets the stratum. (Stratum Field)
        /// </summary>
        /// <value>The stratum.</value>
        public byte Stratum
        {
            get
            {
                return _stratum;
            }
            set
            {
                _stratum = value;
            }
        }

        /// <summary>
        /// Gets or sets the poll interval. (Poll Field)
        /// </summary>
        /// <value>The poll interval.</value>
        public sbyte PollInterval
        {
            get
            {
                return _poll_interval;
            }
            set
            {
                _poll_interval = value;
            }
        }

        /// <summary>
        /// Gets or sets the precision. (Precision Field)
        /// </summary>
        /// <value>The precision.</value>
        public sbyte Precision
        {
            get
            {
                return _precision;
            }
            set
            {
                _precision = value;
            }
        }

        /// <summary>
        /// Gets or sets the root delay.
        /// </summary>
        /// <value>The root delay.</value>
        /// <exception cref="System.OverflowException">value が無効です。</exception>
        public decimal RootDelay
        {
            get
            {
                // Converts the fixed-point raw value to seconds, for example 98304 / 65536 = 1.5.
                return (_root_delay/65536m);
            }
            set
            {
                // Limiting the magnitude below 32768 keeps value × 65536 inside the Int32 range;
                // for example 32767.99 gives about 2147483000, below Int32.MaxValue.
                if (Math.Abs(value) >= 32768m)
                {
                    throw (new OverflowException());
                }
                else
                {
                    // Convert.ToInt32 rounds to the nearest integer, so any precision finer than
                    // 1/65536 s is lost.
                    _root_delay = Convert.ToInt32(value*65536m);
                }
            }
        }

        /// <summary>
        /// Gets or sets the root dispersion.
        /// </summary>
        /// <value>The root dispersion.</value>
        /// <exception cref="System.OverflowException">value が無効です。</exception>
        public decimal RootDispersion
        {
            get
            {
                return (_root_dispersion/65536m);
            }
            set
            {
                // Keeping the value in [0, 65536) keeps value × 65536 below 2^32, which fits the
                // unsigned 32-bit field; negatives are rejected because the field is unsigned.
                if ((value < 0m) || (value >= 65536m))
                {
                    throw (new OverflowException());
                }
                else
                {
                    _root_dispersion = Convert.ToUInt32(value*65536m);
                }
            }
        }

        /// <summary>
        /// Gets the reference identifier.
        /// </summary>
        /// <value>The reference identifier.</value>
        public byte[] ReferenceId 
        {
            // Returns the live array, so callers change the reference identifier by writing into
            // its four elements.
            get
            {
                return _reference_id;
            }
        }

        /// <summary>
        /// Gets or sets the reference timestamp.
        /// </summary>
        /// <value>The reference timestamp.</value>
        public NtpTimestamp ReferenceTimestamp 
        { 
            get
            {
                return this._reference_timestamp;
            }
            set
            {
                this._reference_timestamp = value;
            }
        }

        /// <summary>
        /// Gets or sets the originate timestamp.
        /// </summary>
        /// <value>The originate timestamp.</value>
        public NtpTimestamp OriginateTimestamp 
        { 
            get
            {
                return this._originate_timestamp;
            }
            set
            {
                this._originate_timestamp = value;
            }
        }

        /// <summary>
        /// Gets or sets the receive timestamp.
        /// </summary>
        /// <value>The receive timestamp.</value>
        public NtpTimestamp ReceiveTimestamp 
        { 
            get
            {
                return this._receive_timestamp;
            }
            set
            {
                this._receive_timestamp = value;
            }
        }

        /// <summary>
        /// Gets or sets the transmit timestamp.
        /// </summary>
        /// <value>The transmit timestamp.</value>
        public NtpTimestamp TransmitTimestamp 
        { 
            get
            {
                return this._transmit_timestamp;
            }
            set
            {
                this._transmit_timestamp = value;
            }
        }

        #endregion
        //////////////////////////////////////////////////////////////////////
        #region Public Methods

        /// <summary>
        /// Serializes this instance.
        /// </summary>
        public byte[] Serialize()
        {
            // The layout has fixed offsets: bytes 0–3 hold the flags, stratum, poll and precision;
            // 4–7 the root delay; 8–11 the dispersion; 12–15 the reference ID; then four 8-byte
            // timestamps at 16, 24, 32 and 40.
            var buf = new byte[48];

            // Leap indicator in bits 7–6, version in bits 5–3 and mode in bits 2–0; addition acts
            // as a bitwise OR while each value stays within its width. With the defaults, 0 + (4
            // << 3) + 3 = 35 (0x23).
            buf[0] = (byte)(((int)_leap_indicator << 6) + (_version_number << 3) + (int)_mode);
            buf[1] = _stratum;
            // The cast keeps the two's-complement bit pattern, so -6 is written as 0xFA.
            buf[2] = (byte)_poll_interval;
            buf[3] = (byte)_precision;

            byte[] bytes;
            bytes = BitConverter.GetBytes(_root_delay);
            // BitConverter uses host byte order, so the bytes are reversed on little-endian hosts
            // to get the big-endian order the packet uses.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            Array.Copy(bytes, 0, buf, 4, 4);

            bytes = BitConverter.GetBytes(_root_dispersion);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            Array.Copy(bytes, 0, buf, 8, 4);

            // The identifier is copied byte for byte, with no byte-order handling.
            Array.Copy(_reference_id, 0, buf, 12, 4);

            // Each GetBytes returns eight big-endian bytes, copied to its own slot in the fixed
            // layout.
            var ref_ts = _reference_timestamp.GetBytes();
            var org_ts = _originate_timestamp.GetBytes();
            var rcv_ts = _receive_timestamp.GetBytes();
            var tra_ts = _transmit_timestamp.GetBytes();

            Array.Copy(ref_ts, 0, buf, 16, 8);
            Array.Copy(org_ts, 0, buf, 24, 8);
            Array.Copy(rcv_ts, 0, buf, 32, 8);
            Array.Copy(tra_ts, 0, buf, 40, 8);

            return buf;
        }

        /// <summary>
        /// Deserializes the specified bytes.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public static NtpObject Deserialize(byte[] bytes)
        {
            // Longer arrays are accepted; any bytes past the first 48 are ignored.
            if (bytes == null)
            {
                throw (new ArgumentNullException("bytes"));
            }
            if (bytes.Length < 48)
            {
                throw (new ArgumentException("bytes"));
            }

            var obj = new NtpObject();

            // A byte shifted right by six gives 0–3, so the result is always one of the defined
            // leap-indicator values.
            obj.LeapIndicator = (NtpLeapIndicator)(bytes[0] >> 6);
            // Mask 56 (binary 00111000) keeps bits 5–3, so the version is 0–7 and the
            // range-checking setter cannot throw here; 0x23 yields 32 >> 3 = 4.
            obj.VersionNumber = (byte)((bytes[0] & 56) >> 3);
            // Mask 7 keeps the low three bits, which always map to a defined NtpMode value.
            obj.Mode = (NtpMode)(bytes[0] & 7);
            obj.Stratum = bytes[1];
            // Reinterprets the byte as signed, so 0xFA becomes -6.
            obj.PollInterval = (sbyte)bytes[2];
            obj.Precision = (sbyte)bytes[3];

            var rd = new byte[4];
            var rdp = new byte[4];

            Array.Copy(bytes, 4, rd, 0, 4);
            Array.Copy(bytes, 8, rdp, 0, 4);
            // Reverses the wire bytes into host order before BitConverter reads them, mirroring
            // Serialize.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(rd);
                Array.Reverse(rdp);
            }
            // The raw values go straight into the private fields, bypassing the decimal setters,
            // so every wire value is kept exactly, with no range check or rounding.
            obj._root_delay = BitConverter.ToInt32(rd, 0);
            obj._root_dispersion = BitConverter.ToUInt32(rdp, 0);

            // Fills the four-byte array the constructor created, because the ReferenceId property
            // exposes that array and has no setter.
            Array.Copy(bytes, 12, obj.ReferenceId, 0, 4);
            // Each timestamp is read as eight bytes starting at the given offset in the received
            // buffer.
            obj.ReferenceTimestamp = new NtpTimestamp(bytes, 16);
            obj.OriginateTimestamp = new NtpTimestamp(bytes, 24);
            obj.ReceiveTimestamp   = new NtpTimestamp(bytes, 32);
            obj.TransmitTimestamp  = new NtpTimestamp(bytes, 40);

            return obj;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Print information
            var builder = new StringBuilder();

            // Print LI
            string li;
            // The default branch is reached only when an undefined value has been cast into the
            // property; Deserialize never produces one.
            switch (this.LeapIndicator)
            {
                case NtpLeapIndicator.NoWarning:
                    li = "no warning";
                    break;
                case NtpLeapIndicator.LeapSecondInserted:
                    li = "last minute has 61 seconds";
                    break;
                case NtpLeapIndicator.LeapSecondDeleted:
                    li = "last minute has 59 seconds";
                    break;
                case NtpLeapIndicator.AlarmCondition:
                    li = "alarm condition (clock not synchronized)";
                    break;
                default:
                    li = "undefined";
                    break;
            }
            // Every line ends with a bare "\n", whatever the platform's newline.
            builder.AppendFormat("LI: {0}\n", li);

            // Print VN
            builder.AppendFormat("VN: {0}\n", this.VersionNumber);

            // Print Mode
            string mode;
            switch (this.Mode)
            {
                case NtpMode.Reserved:
                    mode = "reserved";
                    break;
                case NtpMode.SymmetricActive:
                    mode = "symmetric active";
                    break;
                case NtpMode.SymmetricPassive:
                    mode = "symmetric passive";
                    break;
                case NtpMode.Client:
                    mode = "client";
                    break;
                case NtpMode.Server:
                    mode = "server";
                    break;
                case NtpMode.Broadcast:
                    mode = "broadcast";
                    break;
                case NtpMode.ReservedForControl:
                    mode = "reserved for NTP control message";
                    break;
                case NtpMode.ReservedForPrivate:
                    mode = "reserved for private use";
                    break;
                default:
                    mode = "undefined";
                    break;
            }
            builder.AppendFormat("Mode: {0}\n", mode);

            // Print Stratum
            builder.AppendFormat("Stratum: {0}\n", this.Stratum);

            // Print PollInterval
            builder.AppendFormat("Poll Interval: {0} s\n", Math.Pow(2, this.PollInterval));

            // Print Precision
            builder.AppendFormat("Precision: {0:F6} s\n", Math.Pow(2, this.Precision));

            // Print Root Delay
            builder.AppendFormat("Root Delay: {0:F3} s\n", this.RootDelay);

            // Print Root Dispersion
            builder.AppendFormat("Root Dispersion: {0:F3} s\n", this.RootDispersion);

            // Print Reference Identifier
            if (this.Stratum == 1)
            {
                // AsciiString
                builder.AppendFormat("Reference Identifier: {0}\n", Encoding.ASCII.GetString(this.ReferenceId));
            }
            else if ((this.Stratum >= 2) && (this.Stratum <= 15))
            {
                // For strata 2 to 15, version 3 packets show the four bytes as a dotted IPv4
                // address, and other versions show a number; stratum 1 shows the bytes as ASCII
                // text.
                if (this.VersionNumber == 3)
                {
                    // IPv4 address
                    builder.AppendFormat("Reference Identifier: {0}.{1}.{2}.{3}\n",
                        this.ReferenceId[0], this.ReferenceId[1], this.ReferenceId[2], this.ReferenceId[3]);
                }
                else
                {
                    // BitConverter.ToInt32 reads in host byte order, so on a little-endian host
                    // byte 0 becomes the least significant byte of the printed number.
                    builder.AppendFormat("Reference Identifier: {0}\n", BitConverter.ToInt32(this.ReferenceId, 0));
                }
            }
            else
            {
                // Stratum 0 and strata above 15 fall here and are printed as a number in the same
                // way.
                builder.AppendFormat("Reference Identifier: {0}\n", BitConverter.ToInt32(this.ReferenceId, 0));
            }

            // Print Reference Timestamp
            builder.AppendFormat("Reference Timestamp: {0}\n", this.ReferenceTimestamp.Value.ToString("yyyy-MM-dd\\THH:mm:ss.fff\\Z"));

            // Print Originate Timestamp
            builder.AppendFormat("Originate Timestamp: {0}\n", this.OriginateTimestamp.Value.ToString("yyyy-MM-dd\\THH:mm:ss.fff\\Z"));

            // Print Receive Timestamp
            builder.AppendFormat("Receive Timestamp: {0}\n", this.ReceiveTimestamp.Value.ToString("yyyy-MM-dd\\THH:mm:ss.fff\\Z"));

            // Print Transmit Timestamp
            builder.AppendFormat("Transmit Timestamp: {0}\n", this.TransmitTimestamp.Value.ToString("yyyy-MM-dd\\THH:mm:ss.fff\\Z"));

            // The text also shows poll and precision as 2^value seconds (poll 6 prints 64 s) and
            // each timestamp as UTC in yyyy-MM-ddTHH:mm:ss.fffZ form.
            return builder.ToString();
        }
        #endregion
    }
}
