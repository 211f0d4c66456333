/*
 * A time-source plugin that asks an HTTP or HTTPS endpoint for its clock and reports how far the
 * local clock is off. GetDifference builds a WebClient from the Parameters dictionary, sends the
 * current time in the query string, parses the JSONP reply through JsonpObject and derives the
 * round-trip time and offset with PosixTimestamp arithmetic. The send time is kept in a field
 * because the certificate callback, which the constructor registers process-wide, overwrites it
 * during the TLS handshake.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Galbezo.Cherry.Plugins.Jsonp
{
    public class PluginMain : IPlugin, IClient
    {
        public PluginMain()
        {
            Initialize();
        }

        private void Initialize()
        {
            // ServicePointManager's callback is static, so each new plugin instance replaces it
            // for every HTTPS request in the process.
            ServicePointManager.ServerCertificateValidationCallback =
                new RemoteCertificateValidationCallback(OnServicePointManagerRemoteCertificateValidation);

            _uri = new Uri("https://ntp-a1.nict.go.jp/cgi-bin/jsont");

            _parameters = new Dictionary<string, object>();
            // GetDifference casts these entries directly to string, bool and int, so an edited
            // entry must keep its type or the cast throws. An empty UserAgent means no header is
            // sent.
            _parameters["UserAgent"] = "";
            _parameters["UseProxy"] = false;
            _parameters["ProxyHost"] = "";
            _parameters["ProxyPort"] = 8080;
            _parameters["UseProxyAuth"] = false;
            _parameters["ProxyUser"] = "";
            _parameters["ProxyPass"] = "";
        }

        private static readonly string _description = "supports the JSONP time synchronization.";

        public string Name
        {
            get
            {
                Assembly asm = Assembly.GetAssembly(this.GetType());
                return asm.GetName().Name;
            }
        }

        public Version Version
        {
            get
            {
                Assembly asm = Assembly.GetAssembly(this.GetType());
                return asm.GetName().Version;
            }
        }

        public string Description
        {
            get { return _description; }
        }

        public Dictionary<string, object> Parameters
        {
            get { return _parameters; }
        }

        public event LogEventHandler Log;

        protected virtual void OnLog(LogEventArgs e)
        {
            if (Log != null)
            {
                Log(this, e);
            }
        }

        private static readonly string _scheme = @"https?";

        public string Scheme
        {
            get { return _scheme; }
        }

        public Uri Uri
        {
            get { return _uri; }
            set { _uri = value; }
        }

        private Uri _uri;

        public void GetDifference(out TimeSpan rtt, out TimeSpan delay)
        {
            WebClient wc = new WebClient();
            if ((string)Parameters["UserAgent"] != "")
            {
                wc.Headers.Add("User-Agent", (string)Parameters["UserAgent"]);
            }
            if ((bool)Parameters["UseProxy"])
            {
                try
                {
                    // A malformed host makes WebProxy throw UriFormatException, which is caught
                    // below, and the request then goes out with no proxy at all.
                    wc.Proxy = new WebProxy((string)Parameters["ProxyHost"], (int)Parameters["ProxyPort"]);
                    if ((bool)Parameters["UseProxyAuth"])
                    {
                        // ProxyPass holds Encrypt's Base64 output. If it cannot be decrypted, the
                        // password becomes empty instead of throwing.
                        wc.Proxy.Credentials = new NetworkCredential(
                            (string)Parameters["ProxyUser"],
                            Decrypt((string)Parameters["ProxyPass"]));
                    }
                }
                catch (UriFormatException)
                {
                    wc.Proxy = null;
                }
            }
            else
            {
                wc.Proxy = null;
            }

            OnLog(new LogEventArgs(String.Format("{0} から時刻情報を取得します。", Uri.Host)));

            // For HTTPS the certificate callback overwrites this during the handshake, so the
            // round trip is then measured from validation onward, without connection setup.
            _send = PosixTimestamp.Now;

            // The send time goes in the query string, with a decimal point, so the server can echo
            // it back.
            string content = wc.DownloadString(String.Format(CultureInfo.InvariantCulture, "{0}?{1:F3}", Uri.OriginalString, _send.ToDouble()));

            PosixTimestamp receive = PosixTimestamp.Now;

            JsonpObject jo = JsonpObject.Deserialize(content);

            OnLog(new LogEventArgs("時刻情報を取得しました。"));
            OnLog(new LogEventArgs(jo.ToString()));

            rtt = receive - _send;
            // Halving assumes the reply took equal time each way. Integer division drops an odd
            // tick.
            TimeSpan half_rtt = new TimeSpan(rtt.Ticks / 2);

            // This is the server clock minus the local clock at arrival. For example, send 100.0
            // s, receive 100.2 s and server 100.6 s give rtt 0.2 s and delay 100.6 + 0.1 − 100.2 =
            // 0.5 s, meaning the local clock is half a second behind.
            delay = jo.ServerTimestamp + half_rtt - receive;
        }

        public void OpenProperties()
        {
            Form form = new FormProperties(this);
            form.ShowDialog();
        }

        private Dictionary<string, object> _parameters;

        /// <summary>
        /// Accepts only certificates with no policy errors, and resets _send as a side effect.
        /// </summary>
        private bool OnServicePointManagerRemoteCertificateValidation(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            _send = PosixTimestamp.Now;

            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// An empty input stays empty. Otherwise DPAPI protects the UTF-8 bytes for the current
        /// Windows user, with the product name as extra entropy, and the result is Base64-encoded.
        /// </summary>
        internal static string Encrypt(string data)
        {
            if(data == "")
            {
                return "";
            }

            byte[] entropy = Encoding.UTF8.GetBytes(Application.ProductName);
            byte[] plain = Encoding.UTF8.GetBytes(data);

            byte[] secret = ProtectedData.Protect(plain, entropy, DataProtectionScope.CurrentUser);

            return Convert.ToBase64String(secret);
        }

        /// <summary>
        /// Reverses Encrypt with the same entropy and scope. Any failure, such as bad Base64,
        /// another user's data or a changed product name, yields an empty string.
        /// </summary>
        internal static string Decrypt(string data)
        {
            try
            {
                byte[] entropy = Encoding.UTF8.GetBytes(Application.ProductName);
                byte[] secret = Convert.FromBase64String(data);

                byte[] plain = ProtectedData.Unprotect(secret, entropy, DataProtectionScope.CurrentUser);

                return Encoding.UTF8.GetString(plain);
            }
            catch (Exception)
            {
                return "";
            }
        }


        private PosixTimestamp _send;
    }
}
