using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Galbezo.Cherry.Plugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Galbezo.Cherry.Tests
{
    /// <summary>
    /// Reaches the program's forms as a user does, through their controls and handlers. Each test
    /// starts with no saved settings.
    /// </summary>
    public abstract class Host
    {
        static Host()
        {
            // Plug-in types resolve to the assemblies FindPlugins loads from Plugins.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
                Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(typeof(FormMain).Assembly.Location),
                    "Plugins", new AssemblyName(e.Name).Name + ".dll"));
            // Mono makes the first http request of a process pay for compiling its HTTP stack;
            // this one does, so the syncs of the tests measure only the round trip.
            new WebClient { Proxy = null }.DownloadString(JsonpUri + "?0");
        }

        protected Host()
        {
            File.Delete(Path.Combine(AppSettings.Default.DataPath, "user.config"));
            ResetSettings();
        }

        protected static readonly string JsonpUri = string.Format("http://127.0.0.1:{0}/cgi-bin/jsont",
            Environment.GetEnvironmentVariable("CHERRY_JSONP_PORT"));
        protected static readonly string SlowJsonpUri = string.Format("http://127.0.0.1:{0}/cgi-bin/jsont",
            Environment.GetEnvironmentVariable("CHERRY_JSONP_SLOW_PORT"));
        protected static readonly string TlsJsonpUri = string.Format("https://127.0.0.1:{0}/cgi-bin/jsont",
            Environment.GetEnvironmentVariable("CHERRY_JSONP_TLS_PORT"));
        protected static readonly string NtpUri = "ntp://" + Environment.GetEnvironmentVariable("CHERRY_NTP_HOST");

        /// <summary>Makes the next AppSettings.Default read user.config again.</summary>
        protected static void ResetSettings()
        {
            typeof(AppSettings).GetField("_default", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        protected static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        protected static object Call(object o, string name, params object[] args)
        {
            try
            {
                return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        protected static IPlugin Plugin(FormMain f, string name)
        {
            return Get<List<IPlugin>>(f, "_plugins").Single(p => p.Name == name);
        }

        protected static List<string> Log(FormMain f)
        {
            // With no window handle to invoke on, a sync adds its lines from its own thread.
            while (true)
            {
                try
                {
                    return Get<ListBox>(f, "ListBoxLog").Items.Cast<string>().ToList();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>
        /// Types the URI and clicks the online button; waits for the sync to end, then clicks the
        /// button again if it went online, to go offline. Returns the log lines from the click on.
        /// </summary>
        protected static List<string> Sync(FormMain f, string uri)
        {
            Button button = Get<Button>(f, "ButtonSync");
            Get<ComboBox>(f, "ComboBoxUris").Text = uri;
            button.Tag = null;
            int before = Log(f).Count;
            Call(f, "OnButtonSyncClick", button, EventArgs.Empty);
            return Finish(f, before);
        }

        /// <summary>
        /// Waits for the sync that the log line at index "started" began, then goes offline.
        /// </summary>
        protected static List<string> Finish(FormMain f, int started)
        {
            Button button = Get<Button>(f, "ButtonSync");
            Assert.Equal("時刻調整を開始します。", Log(f)[started]);
            Assert.True(SpinWait.SpinUntil(() => button.Tag != null || Log(f).Skip(started + 1).Any(), 15000));
            Thread worker = button.Tag as Thread;
            bool ended = true;
            if (worker != null)
            {
                SpinWait.SpinUntil(() => (worker.ThreadState & ThreadState.Unstarted) == 0);
                ended = worker.Join(15000);
            }
            // Going offline also aborts a sync that hangs.
            if (button.Text == "オフライン(&O)")
            {
                Call(f, "OnButtonSyncClick", button, EventArgs.Empty);
            }
            Assert.True(ended);
            return Log(f).Skip(started).ToList();
        }

        protected static void SetValue(FormMain f, string name, int value)
        {
            Get<NumericUpDown>(f, name).Value = value;
        }
    }
}
