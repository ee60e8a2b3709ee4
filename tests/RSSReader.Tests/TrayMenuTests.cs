/*
 * Tests the tray menu's items and the Add New Feed dialog by clicking the form's private menu
 * items and buttons through reflection. Click uses PerformClick, so each item's own handler runs
 * as on a real click. Modal dialogs are answered through Harness.Answering, which hands each one
 * to AnswerAddNewFeed on that dialog's own thread, so the click can return.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AppBar;
using BrariRio.XML;
using RSSReader.XML_Classes;
using Xunit;

namespace RSSReader.Tests
{
    public class TrayMenuTests
    {
        private static void Click(RSSreaderForm form, string item)
        {
            Harness.Field<ToolStripMenuItem>(form, item).PerformClick();
        }

        /// <summary>
        /// Fills the Add New Feed dialog and presses the given button.
        /// </summary>
        private static void AnswerAddNewFeed(Form dialog, string name, string uri, string button)
        {
            // Any other dialog, such as the confirmation message box, is just closed so the action
            // under Answering can finish.
            if (dialog is AddNewFeed)
            {
                Harness.Field<TextBox>(dialog, "textBox_FeedName").Text = name;
                Harness.Field<TextBox>(dialog, "textBox_FeedUri").Text = uri;
                Harness.Field<Button>(dialog, button).PerformClick();
            }
            else
            {
                dialog.Close();
            }
        }

        [Fact]
        public void AddNewFeed_ReachesFeedListAndComboBox_CancelChangesNothing()
        {
            Harness.FreshFolder();
            // The site's Saab feed is a copy of Audi's, so fetching the new make later shows Audi
            // items.
            File.Copy(Harness.SiteFeed("Audi"), Harness.SiteFeed("Saab"));
            RSSreaderForm form = Harness.NewForm();
            const string uri = "http://www.braririo.com/rss/Saab.xml";

            // Cancel closes the dialog without saving: the feed list still has no Saab entry.
            Assert.Equal(new[] { "AddNewFeed" }, Harness.Answering(() => Click(form, "addNewFeedToolStripMenuItem"), dialog => AnswerAddNewFeed(dialog, "Saab", uri, "btn_Cancel")));
            Assert.Null(XmlSerializableClass.Instance.Load(Harness.FeedListPath)["Saab"]);

            // Adding opens the dialog and then a "New feed added" message; the feed list grows
            // from the default 26 to 27, and the combo box follows without restarting the form.
            Assert.Equal(new[] { "AddNewFeed", "New feed added" }, Harness.Answering(() => Click(form, "addNewFeedToolStripMenuItem"), dialog => AnswerAddNewFeed(dialog, "Saab", uri, "btn_AddNewFeed")));
            OrderedTable feeds = XmlSerializableClass.Instance.Load(Harness.FeedListPath);
            Assert.Equal(uri, feeds["Saab"]);
            Assert.Equal(27, feeds.Count);
            ComboBox makes = Harness.Field<ComboBox>(form, "comboBox_rssUrls");
            Assert.Equal(27, makes.Items.Count);

            makes.SelectedItem = "Saab";
            // The new make's URI is fetched from the site, which serves the Audi copy, so the page
            // holds an Audi title.
            Harness.Call(form, "button_getRSS_Click", null, System.EventArgs.Empty);
            Assert.Contains("Audi Sedan 2026", File.ReadAllText(Path.Combine(Path.GetTempPath(), "rss.html")));
            form.Close();
        }

        [Theory]
        [InlineData("", false)]
        [InlineData("http://example.com/rss/Saab.xml", false)]
        [InlineData("http://www.braririo.com/rss/Saab.xml", true)]
        public void AddButton_IsEnabledOnlyForBrariRioRssUris(string uri, bool enabled)
        {
            AddNewFeed dialog = new AddNewFeed();
            // A valid URI is set first, so the empty and foreign cases must turn the button off
            // rather than merely leave it off.
            Harness.Field<TextBox>(dialog, "textBox_FeedUri").Text = "http://www.braririo.com/rss/Audi.xml";

            Harness.Field<TextBox>(dialog, "textBox_FeedUri").Text = uri;

            Assert.Equal(enabled, Harness.Field<Button>(dialog, "btn_AddNewFeed").Enabled);
            dialog.Dispose();
        }

        [Fact]
        public void AutoHide_SlidesWindowOffTheEdgeAndBack()
        {
            Harness.FreshFolder();
            RSSreaderForm form = Harness.NewForm();
            ToolStripMenuItem item = Harness.Field<ToolStripMenuItem>(form, "autoHideToolStripMenuItem");
            int right = SystemInformation.WorkingArea.Right;

            Click(form, "autoHideToolStripMenuItem");
            Assert.True(item.Checked);
            Assert.True(Harness.Field<ApplicationDesktopToolbar>(form, "appBar").AutoHide);
            // With AutoHide on, the appbar moves the form off the edge but for its 2-pixel strip,
            // so Left is the working area's Right minus 2.
            Assert.Equal(right - 2, form.Left);

            Click(form, "autoHideToolStripMenuItem");
            Assert.False(item.Checked);
            Assert.False(Harness.Field<ApplicationDesktopToolbar>(form, "appBar").AutoHide);
            // Turned off again, the form is docked wholly inside the working area.
            Assert.Equal(right, form.Right);
            form.Close();
        }

        [Fact]
        public void Close_EndsTheWindow()
        {
            Harness.FreshFolder();
            RSSreaderForm form = Harness.NewForm();

            // The Close item disposes the form, which is checked instead of the application
            // ending.
            Click(form, "closeToolStripMenuItem");

            Assert.True(form.IsDisposed);
        }
    }
}
