/*
 * Tests the form's two-hourly update check by calling its timer handler directly, then waiting for
 * the worker thread and for whatever dialogs it opens. Tick runs this under Harness.Answering, so
 * balloons and modal dialogs are recorded in order, and the updated-feeds window's first-column
 * rows are copied out before its OK is pressed. The check compares against counts saved in the
 * cache file, so each test sets that file up before ticking.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using BrariRio.XML;
using RSSReader.XML_Classes;
using Xunit;

namespace RSSReader.Tests
{
    public class UpdateTests
    {
        private const string AudiUri = "http://www.braririo.com/rss/Audi.xml";

        /// <summary>
        /// Runs the two-hourly tick and waits for its check and for what it opens; gives what
        /// was seen and, for the updated-feeds window, its rows.
        /// </summary>
        private static List<string> Tick(RSSreaderForm form, List<string> rows)
        {
            return Harness.Answering(() =>
            {
                Harness.Call(form, "_RssUpdatetimer_Tick", null, System.EventArgs.Empty);
                // The check runs on _WorkerThread; pumping until it ends lets the work it sends to
                // the UI thread run.
                Harness.PumpUntil(() => !Harness.Field<Thread>(form, "_WorkerThread").IsAlive);
                Harness.PumpUntil(() => false == Application.OpenForms.Cast<Form>().Any(open => open.Modal));
                // A dialog can open just after the first wait finds none, so after a short pause
                // the wait is repeated.
                Thread.Sleep(300);
                Harness.PumpUntil(() => false == Application.OpenForms.Cast<Form>().Any(open => open.Modal));
            }, dialog =>
            {
                if (dialog is RSSFeedUpdateForm)
                {
                    rows.AddRange(Harness.Field<DataGridView>(dialog, "dataGridView_rssUpdatedFeedDetails").Rows.Cast<DataGridViewRow>().Select(row => (string)row.Cells[0].Value));
                    Harness.Field<Button>(dialog, "button_OK").PerformClick();
                }
                else
                {
                    dialog.Close();
                }
            });
        }

        [Fact]
        public void Check_AfterAFeedGainsAnItem_ReportsItOnceAndStoresTheNewCount()
        {
            Harness.FreshFolder(firstRun: true);
            RSSreaderForm form = Harness.NewForm();
            Harness.WaitForCacheWorker(form);
            // First run counted every feed, so the cache already holds Audi's count as it is in
            // the site file.
            string feed = File.ReadAllText(Harness.SiteFeed("Audi"));
            int items = Regex.Matches(feed, "<item>").Count;
            Assert.Equal(items, XmlSerializableClass.Instance.Load(Harness.CachePath)[AudiUri]);
            // One item is inserted before the channel's closing tag, so the feed has one more item
            // than its cached count.
            File.WriteAllText(Harness.SiteFeed("Audi"), feed.Replace("  </channel>", "    <item><title>Audi Van</title></item>\n  </channel>"));
            List<string> rows = new List<string>();

            // The check shows a balloon naming Audi and then the updated-feeds window listing its
            // URI, and afterwards saves the new count.
            Assert.Equal(new[] { "balloon: Audi", "RSSFeedUpdateForm" }, Tick(form, rows));
            Assert.Equal(new[] { AudiUri }, rows);
            Harness.WaitForCacheWorker(form);
            Assert.Equal(items + 1, XmlSerializableClass.Instance.Load(Harness.CachePath)[AudiUri]);

            // The new count was saved, so a second check finds nothing new and opens nothing.
            Assert.Empty(Tick(form, rows));
            form.Close();
        }

        /// <summary>
        /// An unknown make gives the site's 404 message, a non-numeric count gives the integer
        /// parse message, and with no cache file at all nothing is shown.
        /// </summary>
        [Theory]
        [InlineData("http://www.braririo.com/rss/Saab.xml", 2, "The remote server returned an error: (404) Not Found.")]
        [InlineData(AudiUri, "two", "Input string was not in a correct format.")]
        [InlineData(null, 0, null)]
        public void Check_ThatFails_ShowsItsMessage_AndWithoutCacheReportsNothing(string uri, object count, string message)
        {
            Harness.FreshFolder();
            RSSreaderForm form = Harness.NewForm();
            OrderedTable counts = new OrderedTable();
            counts.Add(uri, count);
            // With a null uri the table is not saved; the cache file is deleted instead, leaving
            // the check no counts to compare.
            if (uri != null)
            {
                XmlSerializableClass.Instance.Save(Harness.CachePath, counts);
            }
            else
            {
                File.Delete(Harness.CachePath);
            }

            Assert.Equal(message == null ? new string[0] : new[] { message }, Tick(form, new List<string>()));
            form.Close();
        }
    }
}
