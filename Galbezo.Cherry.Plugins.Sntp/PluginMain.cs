using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using System.Net;

namespace Galbezo.Cherry.Plugins.Sntp
{
    /// <summary>
    /// Supports the SNTP time synchronization.
    /// </summary>
    public class PluginMain : IPlugin, IClient
    {
        private static readonly string _description = "supports the SNTP time synchronization.";

        private static readonly string _scheme = "ntp";
        
        //////////////////////////////////////////////////////////////////////
        #region Private Fields

        private Uri _uri;

        private Dictionary<string, object> _parameters;

        #endregion
        //////////////////////////////////////////////////////////////////////
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PluginMain"/> class.
        /// </summary>
        public PluginMain()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            _uri        = new Uri("ntp://ntp.nict.jp");
            _parameters = new Dictionary<string, object>();
        }

        #endregion
        //////////////////////////////////////////////////////////////////////
        #region Public Properties

        /// <summary>
        /// Implements the IPlugin.Name property.
        /// </summary>
        /// <seealso cref="IPlugin"/>
        public string Name
        {
            get
            {
                Assembly asm = Assembly.GetAssembly(this.GetType());

                return asm.GetName().Name;
            }
        }

        /// <summary>
        /// Implements the IPlugin.Version property.
        /// </summary>
        /// <seealso cref="IPlugin"/>
        public Version Version
        {
            get
            {
                Assembly asm = Assembly.GetAssembly(this.GetType());

                return asm.GetName().Version;
            }
        }

        /// <summary>
        /// Implements the IPlugin.Description property.
        /// </summary>
        /// <seealso cref="IPlugin"/>
        public string Description
        {
            get
            {
                return _description;
            }
        }

        /// <summary>
        /// Implements the IPlugin.Parameters property
        /// </summary>
        /// <seealso cref="IPlugin"/>
        public Dictionary<string,object> Parameters
        {
            get
            {
                return _parameters;
            }
        }

        #endregion
        //////////////////////////////////////////////////////////////////////
        #region Public Methods

        /// <summary>
        /// Implements the IPlugin::OpenProperties().
        /// </summary>
        /// <seealso cref="IPlugin"/>
        public void OpenProperties()
        {
            throw new NotImplementedException();
        }

        #endregion
        //////////////////////////////////////////////////////////////////////
        #region Event

        /// <summary>
        /// Occurs when log data to output.
        /// </summary>
        public event LogEventHandler Log;
        
        /// <summary>
        /// Raises the <see cref="E:Log" /> event.
        /// </summary>
        /// <param name="e">The <see cref="LogEventArgs"/> instance containing the event data.</param>
        protected virtual void OnLog(LogEventArgs e)
        {
            if (this.Log != null)
            {
                this.Log(this, e);
            }
        }
        #endregion      
        //////////////////////////////////////////////////////////////////////
        #region Implements IClient

        /// <summary>
        /// Implements the IClient::Scheme property.
        /// </summary>
        /// <seealso cref="IClient"/>
        public string Scheme
        {
            get
            {
                return _scheme;
            }
        }

        /// <summary>
        /// Implements the IClient::Uri property.
        /// </summary>
        /// <seealso cref="IClient"/>
        public Uri Uri
        {
            get
            {
                return _uri;
            }
            set
            {
                _uri = value;
            }
        }

        /// <summary>
        /// Gets the difference.
        /// </summary>
        /// <param name="rtt">The RTT.</param>
        /// <param name="delay">The delay.</param>
        public void GetDifference(out TimeSpan rtt, out TimeSpan delay)
        {
            OnLog(new LogEventArgs(string.Format("{0} から時刻情報を取得します。", this.Uri.Host)));

            // Only the first IPv4 address is used; a host that has none is an error.
            var host_entry = Dns.GetHostEntry(this.Uri.Host);
            var host_addr = default(IPAddress);
                
            foreach (var ip in host_entry.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork) 
                {
                    host_addr = ip;

                    break;
                }
            }

            if (host_addr == null)
            {
                throw new Exception(string.Format("{0} has no IPv4 address.", this.Uri.Host));
            }

            // Uri.Port is -1 for the ntp scheme when no port is given, so the standard NTP port
            // 123 is the default.
            var port = (this.Uri.Port < 0 ? 123 : this.Uri.Port);

            // The socket is bound to a free local port when the request is sent, so a time service
            // already on this machine's NTP port does not stand in the way.
            using (var udp = new UdpClient())
            {
                // A reply that has not come within 10 seconds, longer than any response limit the
                // host takes, makes Receive throw instead of waiting forever.
                udp.Client.ReceiveTimeout = 10 * 1000;

                // Initialize
                var packet = new NtpObject();
                // This timestamp is both sent and kept as origin; a reply must echo it in its
                // originate field to be accepted.
                packet.TransmitTimestamp = NtpTimestamp.Now;

                var buf = packet.Serialize();

                var origin = packet.TransmitTimestamp.GetBytes();

                // Send request packet
                var t0 = DateTime.UtcNow;
                {
                    // t0 is taken before the send so that the round trip covers the send and the
                    // wait.
                    udp.Send(buf, buf.Length, new IPEndPoint(host_addr, port));
                }

                // Receive response packet
                var ep = new IPEndPoint(host_addr, 0);
                // Packets that are not the reply are dropped and the loop waits again, each time
                // up to the receive timeout.
                while (true)
                {
                    buf = udp.Receive(ref ep);

                    if (IsResponse(buf, ep, host_addr, port, origin))
                    {
                        break;
                    }
                }
                // t3 is taken right after the matching reply, before parsing and logging, so that
                // work stays out of rtt.
                var t3 = DateTime.UtcNow;

                packet = NtpObject.Deserialize(buf);
                
                OnLog(new LogEventArgs("時刻情報を取得しました。"));

                OnLog(new LogEventArgs(packet.ToString()));
            
                // Round Trip Time
                rtt = (t3 - t0);

                // Time difference
                var half_rtt = new TimeSpan(rtt.Ticks/2);
                // Only the server transmit time is used; the offset assumes the path takes half
                // the round trip each way, e.g. rtt 40 ms and t1 = t3 - 5 ms give delay 15 ms.
                var t1 = packet.TransmitTimestamp.Value;

                delay = t1 + half_rtt - t3;
            }
        }

        private static bool IsResponse(byte[] buf, IPEndPoint ep, IPAddress host_addr, int port, byte[] origin)
        {
            // A reply must be at least one full 48-byte packet and come from the same address and
            // port the request was sent to.
            if (buf == null || buf.Length < 48 || ep == null || !ep.Address.Equals(host_addr) || ep.Port != port)
            {
                return false;
            }

            // Bytes 24 to 31 are the originate field; matching them to the sent transmit timestamp
            // ties the reply to this request.
            for (int i = 0; i < 8; i++)
            {
                if (buf[24 + i] != origin[i])
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
        //////////////////////////////////////////////////////////////////////
    }
}
