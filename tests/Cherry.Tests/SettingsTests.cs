using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Galbezo.Cherry.Plugins;
using Galbezo.Cherry.Plugins.Jsonp;
using Xunit;

namespace Galbezo.Cherry.Tests
{
    public class SettingsTests : Host
    {
        /// <summary>
        /// Each FormConfig stands for one visit to the settings dialog, with the run-at-logon state
        /// read from disk each time: the first visit registers the task with Apply, the second
        /// removes it with OK, and the third checks that the removal is read back.
        /// </summary>
        [Fact]
        public void RunAtLogonRegistersFindsAndDeletesTheTask()
        {
            string task = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "TaskScheduler", Application.CompanyName, Application.ProductName, "Run at Startup");
            using (FormConfig c = new FormConfig(new List<IPlugin>()))
            {
                Assert.False(Get<CheckBox>(c, "CheckBoxRunStartup").Checked);
                Get<CheckBox>(c, "CheckBoxRunStartup").Checked = true;
                Call(c, "OnButtonApplyClick", null, EventArgs.Empty);
                // Apply keeps the dialog open, and the button is expected to disable itself once
                // the change has been applied.
                Assert.False(Get<Button>(c, "ButtonApply").Enabled);
            }
            // RegisterTaskDefinition writes the action path as the first line, so it must name the
            // running executable.
            Assert.Equal(Application.ExecutablePath, File.ReadAllLines(task)[0]);
            using (FormConfig c = new FormConfig(new List<IPlugin>()))
            {
                Assert.True(Get<CheckBox>(c, "CheckBoxRunStartup").Checked);
                Get<CheckBox>(c, "CheckBoxRunStartup").Checked = false;
                Call(c, "OnButtonOKClick", null, EventArgs.Empty);
            }
            // OK with the box cleared must delete the task file itself, not just mark it disabled.
            Assert.False(File.Exists(task));
            using (FormConfig c = new FormConfig(new List<IPlugin>()))
            {
                Assert.False(Get<CheckBox>(c, "CheckBoxRunStartup").Checked);
            }
        }

        [Fact]
        public void SntpPropertiesShowTheNoDialogMessage()
        {
            // This is a Windows Forms timer, so it ticks on the message loop. The modal message
            // box below pumps that loop, which lets the timer reach and close the box while the
            // handler call is still blocked inside it.
            using (FormMain f = new FormMain())
            using (FormConfig c = new FormConfig(Get<List<IPlugin>>(f, "_plugins")))
            using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer())
            {
                ListView list = Get<ListView>(c, "ListViewPlugins");
                // Plug-ins are listed Jsonp first, so index 1 below selects Sntp.
                Assert.Equal(new[] { "Jsonp", "Sntp" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                c.Show();
                Get<TabControl>(c, "TabControlConfig").SelectedIndex = 1;
                list.Items[1].Selected = true;
                string shown = null;
                closer.Interval = 200;
                // Every 200 ms the timer looks for Mono's MessageBoxForm, reads its text from the
                // private msgbox_text field and closes it. Closing the box lets
                // OnButtonOpenPropertiesClick return. ToList copies the open forms first, because
                // closing one changes OpenForms during the loop.
                closer.Tick += (sender, e) =>
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(o => o.GetType().Name == "MessageBoxForm").ToList())
                    {
                        shown = (string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open);
                        open.Close();
                    }
                };
                closer.Start();
                Call(c, "OnButtonOpenPropertiesClick", null, EventArgs.Empty);
                // If no message box ever opened, the handler returns at once, shown stays null and
                // this fails.
                Assert.Equal("このプラグインには、プロパティ ダイアログ ボックスはありません。", shown);
            }
        }

        [Fact]
        public void JsonpPropertiesStoreTheValuesAndThePasswordEncrypted()
        {
            using (FormMain f = new FormMain())
            {
                PluginMain jsonp = (PluginMain)Plugin(f, "Jsonp");
                using (FormProperties p = new FormProperties(jsonp))
                {
                    Get<TextBox>(p, "TextBoxUserAgent").Text = "CherryTest/1.0";
                    Get<CheckBox>(p, "CheckBoxUseProxy").Checked = true;
                    Get<TextBox>(p, "TextBoxProxyHost").Text = "127.0.0.1";
                    // The port box is reached as a TextBox and typed as text, but the stored value
                    // must be an int.
                    Get<TextBox>(p, "NumericTextBoxProxyPort").Text = "3128";
                    Get<CheckBox>(p, "CheckBoxUseProxyAuthentication").Checked = true;
                    Get<TextBox>(p, "TextBoxProxyUser").Text = "user";
                    Get<TextBox>(p, "TextBoxProxyPassword").Text = "secret";
                    Call(p, "OnButtonOKClick", null, EventArgs.Empty);
                }
                Assert.Equal("CherryTest/1.0", jsonp.Parameters["UserAgent"]);
                Assert.Equal(true, jsonp.Parameters["UseProxy"]);
                Assert.Equal("127.0.0.1", jsonp.Parameters["ProxyHost"]);
                // 3128 comes back as an int, not as the string that was typed.
                Assert.Equal(3128, jsonp.Parameters["ProxyPort"]);
                Assert.Equal(true, jsonp.Parameters["UseProxyAuth"]);
                Assert.Equal("user", jsonp.Parameters["ProxyUser"]);
                // The password is stored in a form that neither contains the plain text nor is
                // empty.
                Assert.DoesNotContain("secret", (string)jsonp.Parameters["ProxyPass"]);
                Assert.NotEqual("", jsonp.Parameters["ProxyPass"]);
                using (FormProperties p = new FormProperties(jsonp))
                {
                    // Opening the properties again must turn the stored password back into the
                    // plain text.
                    Assert.Equal("secret", Get<TextBox>(p, "TextBoxProxyPassword").Text);
                    // 65536 is one past the highest port, 65535. OK must not store it, so the
                    // earlier 3128 has to remain.
                    Get<TextBox>(p, "NumericTextBoxProxyPort").Text = "65536";
                    Call(p, "OnButtonOKClick", null, EventArgs.Empty);
                }
                Assert.Equal(3128, jsonp.Parameters["ProxyPort"]);
            }
        }

        [Fact]
        public void SettingsSavedOnExitComeBackAndTheStartSyncUsesThem()
        {
            // Names under .invalid never resolve in DNS, so this host can only be reached through
            // a proxy.
            string uri = "http://time.invalid/cgi-bin/jsont";
            using (FormMain f = new FormMain())
            {
                Get<ComboBox>(f, "ComboBoxUris").Text = uri;
                Get<CheckBox>(f, "CheckBoxSyncAtStart").Checked = true;
                SetValue(f, "NumericUpDownSyncInterval", 5);
                SetValue(f, "NumericUpDownResponseTimeout", 9999);
                SetValue(f, "NumericUpDownDelayThreshold", 100);
                IPlugin jsonp = Plugin(f, "Jsonp");
                jsonp.Parameters["UserAgent"] = "CherryTest/1.0";
                jsonp.Parameters["UseProxy"] = true;
                jsonp.Parameters["ProxyHost"] = "127.0.0.1";
                // The proxy is the local JSONP test server, so the request for time.invalid is
                // sent to it and answered there.
                jsonp.Parameters["ProxyPort"] = int.Parse(Environment.GetEnvironmentVariable("CHERRY_JSONP_PORT"));
                // SaveConfig is called directly, so the test does not have to close the form to
                // save.
                Call(f, "SaveConfig");
            }
            // Without clearing the cached AppSettings.Default, the second form would see the
            // values still in memory and not prove that user.config was read.
            ResetSettings();
            using (FormMain f = new FormMain())
            {
                Assert.Equal(uri, Get<ComboBox>(f, "ComboBoxUris").Text);
                Assert.True(Get<CheckBox>(f, "CheckBoxSyncAtStart").Checked);
                Assert.Equal(5, Get<NumericUpDown>(f, "NumericUpDownSyncInterval").Value);
                Assert.Equal(9999, Get<NumericUpDown>(f, "NumericUpDownResponseTimeout").Value);
                Assert.Equal(100, Get<NumericUpDown>(f, "NumericUpDownDelayThreshold").Value);
                Assert.Equal("CherryTest/1.0", Plugin(f, "Jsonp").Parameters["UserAgent"]);
                // Synced at start, through the restored proxy: the host itself can't be reached.
                List<string> log = Finish(f, 4);
                Assert.Contains("[Jsonp] time.invalid から時刻情報を取得します。", log);
                Assert.Contains(log, l => l.StartsWith("時刻を 0."));
            }
        }

        [Fact]
        public void EnumParametersComeBackAndANullOneLeavesTheFileWhole()
        {
            using (FormMain f = new FormMain())
            {
                Get<ComboBox>(f, "ComboBoxUris").Text = JsonpUri;
                // The enum values come from mscorlib, Windows Forms and the Sntp plug-in assembly.
                // Getting the last one back also needs Host's AssemblyResolve handler to find the
                // plug-in.
                Plugin(f, "Jsonp").Parameters["Day"] = DayOfWeek.Friday;
                Plugin(f, "Jsonp").Parameters["Window"] = FormWindowState.Maximized;
                // A null has no type to record. The test passes only if saving it still leaves a
                // file whose other entries all come back.
                Plugin(f, "Jsonp").Parameters["Nothing"] = null;
                Plugin(f, "Sntp").Parameters["Mode"] = Plugins.Sntp.NtpMode.Client;
                Call(f, "SaveConfig");
            }
            ResetSettings();
            using (FormMain f = new FormMain())
            {
                Assert.Equal(JsonpUri, Get<ComboBox>(f, "ComboBoxUris").Text);
                Assert.Equal(DayOfWeek.Friday, Plugin(f, "Jsonp").Parameters["Day"]);
                Assert.Equal(FormWindowState.Maximized, Plugin(f, "Jsonp").Parameters["Window"]);
                Assert.Equal(Plugins.Sntp.NtpMode.Client, Plugin(f, "Sntp").Parameters["Mode"]);
            }
        }

        [Fact]
        public void SettingsSkipEntriesWithNoNameNoTypeOrAValueThatDoesNotConvert()
        {
            // The file is written before AppSettings is constructed, so the constructor reads it.
            // Three entries are bad: one has no name, one has no type, and "ten" is not an Int32.
            // Only the last two entries are usable.
            File.WriteAllText(Path.Combine(AppSettings.Default.DataPath, "user.config"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<AppSettings name=\"Cherry\">\n" +
                "<Setting type=\"System.Int32\">1</Setting>\n" +
                "<Setting name=\"NoType\">2</Setting>\n" +
                "<Setting name=\"SyncInterval\" type=\"System.Int32\">ten</Setting>\n" +
                "<Setting name=\"ResponseTimeout\" type=\"System.Int32\">500</Setting>\n" +
                "<Setting name=\"Jsonp.UseProxy\" type=\"System.Boolean\">True</Setting>\n" +
                "</AppSettings>\n");
            AppSettings settings = new AppSettings();
            // The keys are compared as a sequence, so the entries that remain must also keep their
            // file order.
            Assert.Equal(new[] { "ResponseTimeout", "Jsonp.UseProxy" }, settings.Items.Keys);
            // The value comes back as the Int32 500, not as the text "500".
            Assert.Equal(500, settings["ResponseTimeout"]);
            Assert.Equal(true, settings["Jsonp.UseProxy"]);
        }

        [Fact]
        public void LogIsCopiedToTheClipboard()
        {
            using (FormMain f = new FormMain())
            {
                Call(f, "OnToolStripMenuItemLogPopupCopyToClipboardClick", null, EventArgs.Empty);
                // Every line ends in "\n", the last one included: the log ["a", "b"] gives
                // "a\nb\n".
                Assert.Equal(string.Join("\n", Log(f)) + "\n", Clipboard.GetText());
            }
        }
    }
}
