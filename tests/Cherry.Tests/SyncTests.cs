/*
 * These tests run real syncs against local JSONP (plain, slow and TLS) and NTP servers through
 * Host's Sync and check the log lines each one produces. They also test the JSONP reply parser,
 * the NTP packet round trip and the Sntp plug-in's reply check directly. The clock checks expect
 * the local servers to be less than a second ahead, so every lag and correction line starts with
 * "0".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Galbezo.Cherry.Plugins.Jsonp;
using Galbezo.Cherry.Plugins.Sntp;
using Xunit;

namespace Galbezo.Cherry.Tests
{
    public class SyncTests : Host
    {
        [Fact]
        public void JsonpSyncSetsTheClockForward()
        {
            using (FormMain f = new FormMain())
            {
                // The response limit is raised so that a slow local round trip is not a reason to
                // skip the correction; NoCorrectionUnderTheThresholdOrOverTheResponseLimit shows
                // that a reply over the limit is not applied.
                SetValue(f, "NumericUpDownResponseTimeout", 9999);
                List<string> log = Sync(f, JsonpUri);
                Assert.Contains("[Jsonp] 127.0.0.1 から時刻情報を取得します。", log);
                Assert.Contains("[Jsonp] id: jsonp_server.py", log);
                Assert.Contains(log, l => l.StartsWith("応答に "));
                // The lag is logged first, then the forward correction by the same fraction of a
                // second.
                Assert.Contains(log, l => l.StartsWith("時刻は 0.") && l.EndsWith(" 秒遅れています。"));
                Assert.Contains(log, l => l.StartsWith("時刻を 0.") && l.EndsWith(" 秒進めました。"));
            }
        }

        [Fact]
        public void JsonpSyncsAndSerializesUnderACultureWithADecimalComma()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The default culture is set as well as the current thread's, because the sync runs on
            // a thread of its own, the one Finish joins.
            CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (FormMain f = new FormMain())
                {
                    SetValue(f, "NumericUpDownResponseTimeout", 9999);
                    // de-DE writes decimals with a comma, so "0," shows that the sync completed
                    // and that the number was formatted in that culture.
                    Assert.Contains(Sync(f, JsonpUri), l => l.StartsWith("時刻を 0,"));
                }
                JsonpObject reply = JsonpObject.Deserialize("jsont({\"id\": \"a\", \"it\": 1.5, \"st\": 2.25, \"leap\": 37, \"next\": 0})");
                // The round trip must give 2.25 to three places under de-DE. That holds only if
                // Serialize writes and Deserialize reads the number in the same format, whatever
                // the culture.
                Assert.Equal(2.25, JsonpObject.Deserialize(reply.Serialize()).ServerTimestamp.ToDouble(), 3);
            }
            finally
            {
                CultureInfo.DefaultThreadCurrentCulture = null;
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void JsonpOverHttpsSyncsWithATrustedCertificate()
        {
            using (FormMain f = new FormMain())
            {
                List<string> log = Sync(f, TlsJsonpUri);
                Assert.Contains("[Jsonp] id: jsonp_server.py", log);
                Assert.Contains(log, l => l.StartsWith("時刻を 0.") && l.EndsWith(" 秒進めました。"));
            }
        }

        [Fact]
        public void JsonpOverHttpsRefusesACertificateForAnotherName()
        {
            using (FormMain f = new FormMain())
            {
                List<string> log = Sync(f, TlsJsonpUri.Replace("127.0.0.1", "localhost"));
                Assert.Contains(log, l => l.StartsWith("[Jsonp] Error: "));
                Assert.DoesNotContain(log, l => l.StartsWith("時刻を"));
            }
        }

        [Fact]
        public void SntpSyncSetsTheClockForward()
        {
            using (FormMain f = new FormMain())
            {
                List<string> log = Sync(f, NtpUri);
                Assert.Contains("[Sntp] Mode: server", log);
                // LOCL is the NTP reference identifier of a server running on its own local clock.
                Assert.Contains("[Sntp] Reference Identifier: LOCL", log);
                Assert.Contains(log, l => l.StartsWith("時刻を 0.") && l.EndsWith(" 秒進めました。"));
            }
        }

        [Fact]
        public void SntpSyncsWithTheNtpPortTakenHereAndGivesUpOnASilentServer()
        {
            using (FormMain f = new FormMain())
            using (Socket taken = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
            {
                // Mono would let a socket of its own share the port, as another program's doesn't.
                taken.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
                // With port 123 held here, the client can't use the NTP port as its own and must
                // still sync.
                taken.Bind(new IPEndPoint(IPAddress.Any, 123));
                Assert.Contains(Sync(f, NtpUri), l => l.StartsWith("時刻を 0."));
                // Nothing answers on port 124 there.
                Assert.Contains(Sync(f, NtpUri + ":124"), l => l.StartsWith("Error: "));
            }
        }

        [Fact]
        public void NoCorrectionUnderTheThresholdOrOverTheResponseLimit()
        {
            using (FormMain f = new FormMain())
            {
                SetValue(f, "NumericUpDownResponseTimeout", 9999);
                // The threshold is set above the lag the local server gives, so the lag is logged
                // but not corrected.
                SetValue(f, "NumericUpDownDelayThreshold", 999);
                List<string> under = Sync(f, JsonpUri);
                Assert.Contains(under, l => l.StartsWith("時刻は 0."));
                Assert.DoesNotContain(under, l => l.StartsWith("時刻を"));

                // The slow server replies after the response limit of 600, so its lag is logged
                // but never applied.
                SetValue(f, "NumericUpDownResponseTimeout", 600);
                SetValue(f, "NumericUpDownDelayThreshold", 200);
                List<string> slow = Sync(f, SlowJsonpUri);
                Assert.Contains(slow, l => l.StartsWith("時刻は 0."));
                Assert.DoesNotContain(slow, l => l.StartsWith("時刻を"));
            }
        }

        [Fact]
        public void UnknownSchemeAndBadUriAreLogged()
        {
            using (FormMain f = new FormMain())
            {
                // An unknown scheme is logged by name. A relative URI gives an Error line, and the
                // button still offers to go online, so the program never went online.
                Assert.Contains("不明なスキーム: ftp", Sync(f, "ftp://host/"));
                Assert.Contains(Sync(f, "cgi-bin/jsont"), l => l.StartsWith("Error: "));
                Assert.Equal("オンライン(&O)", Get<System.Windows.Forms.Button>(f, "ButtonSync").Text);
            }
        }

        [Fact]
        public void NonResidentExitIsCancelledByTickingResident()
        {
            using (FormMain f = new FormMain())
            {
                // With the resident box cleared, the program announces an exit 5 seconds after the
                // sync ends.
                Get<System.Windows.Forms.CheckBox>(f, "CheckBoxResideAfterSync").Checked = false;
                List<string> log = Sync(f, NtpUri);
                Assert.Contains("5 秒後に終了します。", log);
                // The exit notice comes before the sync's end line, which is the last one Finish
                // collects.
                Assert.Equal("時刻調整を終了しました。", log.Last());
                Get<System.Windows.Forms.CheckBox>(f, "CheckBoxResideAfterSync").Checked = true;
                // The 10-second wait covers the 5-second countdown, so the cancel line must appear
                // before the exit would have happened.
                Assert.True(System.Threading.SpinWait.SpinUntil(() => Log(f).Contains("終了をキャンセルしました。"), 10000));
            }
        }

        [Fact]
        public void JsonpRefusesAMalformedReply()
        {
            // An integer "st" and a fractional "it" are both read as timestamps.
            Assert.Equal(1.5, JsonpObject.Deserialize("jsont({\"id\": \"a\", \"it\": 1.5, \"st\": 2, \"leap\": 37, \"next\": 0})").ClientTimestamp.ToDouble(), 3);
            // A callback name other than jsont must throw exactly Exception, because Assert.Throws
            // does not accept subclasses.
            Assert.Throws<Exception>(() => JsonpObject.Deserialize("callback({\"id\": \"a\"})"));
            // The right callback with required fields missing surfaces as KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => JsonpObject.Deserialize("jsont({\"id\": \"a\"})"));
        }

        [Fact]
        public void NtpPacketKeepsItsHeaderFields()
        {
            NtpObject packet = new NtpObject();
            packet.LeapIndicator = NtpLeapIndicator.AlarmCondition;
            packet.VersionNumber = 3;
            packet.Mode = NtpMode.Server;
            packet.Stratum = 2;
            packet.PollInterval = 6;
            packet.Precision = -20;
            // A negative root delay must survive the round trip, so the field is signed.
            packet.RootDelay = -1.5m;
            packet.RootDispersion = 0.25m;
            packet.TransmitTimestamp = new NtpTimestamp(new DateTime(2026, 12, 14, 1, 2, 3, 456, DateTimeKind.Utc));

            NtpObject copy = NtpObject.Deserialize(packet.Serialize());

            // The first byte packs the leap indicator, version and mode: 3, 3 and 4 give the bits
            // 11 011 100, which is 0xdc.
            Assert.Equal(0xdc, packet.Serialize()[0]);
            Assert.Equal(NtpLeapIndicator.AlarmCondition, copy.LeapIndicator);
            Assert.Equal(3, copy.VersionNumber);
            Assert.Equal(NtpMode.Server, copy.Mode);
            Assert.Equal(2, copy.Stratum);
            Assert.Equal(6, copy.PollInterval);
            Assert.Equal(-20, copy.Precision);
            Assert.Equal(-1.5m, copy.RootDelay);
            Assert.Equal(0.25m, copy.RootDispersion);
            Assert.Equal(new DateTime(2026, 12, 14, 1, 2, 3, 456, DateTimeKind.Utc), copy.TransmitTimestamp.Value);
        }

        [Fact]
        public void SntpIgnoresAReplyThatDoesNotEchoTheRequest()
        {
            // IsResponse is private and static. It takes the received bytes, the sender's
            // endpoint, the expected server address and port, and the timestamp bytes the request
            // was sent with.
            MethodInfo isResponse = typeof(Plugins.Sntp.PluginMain).GetMethod("IsResponse", BindingFlags.NonPublic | BindingFlags.Static);
            IPAddress server = IPAddress.Parse("192.0.2.1");
            NtpObject reply = new NtpObject();
            reply.OriginateTimestamp = NtpTimestamp.Now;
            // These are the eight bytes a genuine reply must echo back as its originate timestamp.
            byte[] origin = reply.OriginateTimestamp.GetBytes();

            Assert.True((bool)isResponse.Invoke(null, new object[] { reply.Serialize(), new IPEndPoint(server, 123), server, 123, origin }));
            // Flipping the lowest bit of the last byte makes the echo differ by one bit, and that
            // alone must be enough to reject the reply.
            origin[7] ^= 1;
            Assert.False((bool)isResponse.Invoke(null, new object[] { reply.Serialize(), new IPEndPoint(server, 123), server, 123, origin }));
            // The timestamp matches here, but the reply comes from port 124 while 123 is expected,
            // so it is rejected.
            Assert.False((bool)isResponse.Invoke(null, new object[] { reply.Serialize(), new IPEndPoint(server, 124), server, 123, reply.OriginateTimestamp.GetBytes() }));
        }
    }
}
