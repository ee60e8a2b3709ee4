/*
 * Drives the main form's Get button and checks what it does against the local feed site that
 * Harness serves through the web proxy. Get selects a make in the combo box and calls the private
 * click handler directly, so the test can read back the page written to the temp folder, the
 * browser's visibility, the message shown on failure and the saved item counts. Each test starts
 * with Harness.FreshFolder, so no feed list or count cache carries over from an earlier test.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BrariRio.XML;
using BrariRio.XML.Serialization;
using RSSReader.XML_Classes;
using Xunit;

namespace RSSReader.Tests
{
    public class FeedTests
    {
        /// <summary>
        /// The handler gets only null and EventArgs.Empty, so the make reaches it only through the
        /// combo box selection, which must be set first.
        /// </summary>
        private static void Get(RSSreaderForm form, string make)
        {
            Harness.Field<ComboBox>(form, "comboBox_rssUrls").SelectedItem = make;
            Harness.Call(form, "button_getRSS_Click", null, System.EventArgs.Empty);
        }

        [Fact]
        public void Get_WritesThePageOfTheSelectedMake()
        {
            Harness.FreshFolder();
            RSSreaderForm form = Harness.NewForm();

            Get(form, "Audi");

            string page = File.ReadAllText(Path.Combine(Path.GetTempPath(), "rss.html"));
            Assert.Contains("<a href=\"http://www.braririo.com/cars/Audi\" target=\"_blank\" class=\"channelTitle\">Audi cars at BrariRio</a>", page);
            Assert.Contains("<a href=\"http://www.braririo.com/cars/Audi/1\" target=\"_blank\" class=\"itemTitle\">Audi Sedan 2026</a>", page);
            Assert.Contains("<a href=\"http://www.braririo.com/cars/Audi/2\" target=\"_blank\" class=\"itemTitle\">Audi Coupe 2025</a>", page);
            // The item's description appears escaped (&lt;, &quot;) in the page, so its markup
            // shows as text instead of becoming a live link.
            Assert.Contains("Audi Coupe, 13 miles. &lt;a href=&quot;http://braririo.com/cars/Audi/2&quot;&gt;Details&lt;/a&gt;", page);
            Assert.True(Harness.Field<WebBrowser>(form, "webBrowser1").Visible);
            form.Close();
        }

        [Fact]
        public void Get_FeedTheSiteLacks_ShowsConnectionMessageAndCloses()
        {
            Harness.FreshFolder();
            // With the site's Audi file gone the request fails; the form reports a connection
            // problem and then closes itself, which IsDisposed confirms.
            File.Delete(Harness.SiteFeed("Audi"));
            RSSreaderForm form = Harness.NewForm();

            Assert.Equal(new[] { "Problem getting the feed details(Connection Problems).Try again later" }, Harness.Answering(() => Get(form, "Audi")));
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void FirstRun_SavesEachDefaultFeedsItemCount()
        {
            // firstRun leaves no count cache, so starting the form counts every default feed in
            // its background worker; WaitForCacheWorker blocks until that worker has saved.
            Harness.FreshFolder(firstRun: true);
            RSSreaderForm form = Harness.NewForm();
            Harness.WaitForCacheWorker(form);

            OrderedTable counts = XmlSerializableClass.Instance.Load(Harness.CachePath);
            // The saved names must be the same set of feed URIs as the values of the default feed
            // table; both sides are sorted so saving order doesn't matter.
            Assert.Equal(XmlSerializableClass.Instance.orderedTable.Select(pair => (string)pair.Value).OrderBy(uri => uri), counts.Select(pair => pair.Name).OrderBy(uri => uri));
            foreach (NameValuePair pair in counts)
            {
                string key = Regex.Match(pair.Name, @"rss/(\w+)\.xml").Groups[1].Value;
                Assert.Equal(Regex.Matches(File.ReadAllText(Harness.SiteFeed(key)), "<item>").Count, (int)pair.Value);
            }
            form.Close();
        }
    }
}
