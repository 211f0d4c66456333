/*
 * These tests check what start-up shows through FormMain and FormAbout: the log lines written when
 * the form is created and the plug-in list in the About box.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galbezo.Cherry.Plugins;
using Xunit;

namespace Galbezo.Cherry.Tests
{
    public class StartTests : Host
    {
        [Fact]
        public void StartLogsCopyrightAndEachPluginFound()
        {
            using (FormMain f = new FormMain())
            {
                List<string> log = Log(f);
                Assert.Equal("Copyright (C) 2026 Galbezo", log[1]);
                Assert.Equal("Jsonp プラグインが見つかりました。[1.0.0.0]", log[2]);
                Assert.Equal("Sntp プラグインが見つかりました。[1.0.0.0]", log[3]);
            }
        }

        [Fact]
        public void AboutListsThePlugins()
        {
            using (FormMain f = new FormMain())
            using (FormAbout about = new FormAbout(Get<List<IPlugin>>(f, "_plugins")))
            {
                ListView list = Get<ListView>(about, "ListViewPlugins");
                Assert.Equal(new[] { "Jsonp", "Sntp" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
                // SubItems[2] is the third column of row 1, the Sntp plug-in, and it holds that
                // plug-in's description.
                Assert.Equal("supports the SNTP time synchronization.", list.Items[1].SubItems[2].Text);
                Assert.Equal("Copyright (C) 2026 Galbezo", Get<Label>(about, "LabelCopyright").Text);
                Assert.NotNull(Get<PictureBox>(about, "PictureBoxIcon").Image);
            }
        }
    }
}
