/*
 * Checks what the main form does as it starts: writing the default feed list when none exists,
 * filling the make combo box and choosing a selection, docking against the screen's right edge,
 * and restoring itself on the WM_SHOWME message. Each test begins from Harness.FreshFolder, so no
 * feed list is present unless the test writes one.
 */
using System.Linq;
using System.Windows.Forms;
using BrariRio.XML;
using RSSReader.XML_Classes;
using Xunit;

namespace RSSReader.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_OnFreshFolder_WritesDefaultFeedsAndListsEveryMake()
        {
            Harness.FreshFolder();
            RSSreaderForm form = Harness.NewForm();

            OrderedTable feeds = XmlSerializableClass.Instance.Load(Harness.FeedListPath);
            ComboBox makes = Harness.Field<ComboBox>(form, "comboBox_rssUrls");
            // With no feed list in the folder, the form writes the default list of 26 makes and
            // the combo box lists the same names.
            Assert.Equal(26, feeds.Count);
            Assert.Equal(feeds.Select(pair => pair.Name).OrderBy(name => name), makes.Items.Cast<string>().OrderBy(name => name));
            Assert.Contains("Chrysler", makes.Items.Cast<string>());
            Assert.Equal("Acura", makes.SelectedItem);
            // The appbar docks the form so its right edge meets the working area's right edge.
            Assert.Equal(SystemInformation.WorkingArea.Right, form.Right);
            form.Close();
        }

        [Fact]
        public void ShowMeMessage_BringsMinimizedWindowBack()
        {
            Harness.FreshFolder();
            // The form is never shown; reading Handle creates the window so the message can be
            // addressed to it.
            RSSreaderForm form = new RSSreaderForm();
            form.WindowState = FormWindowState.Minimized;

            Message message = Message.Create(form.Handle, NativeMethods.WM_SHOWME, System.IntPtr.Zero, System.IntPtr.Zero);
            // WndProc is called directly with the message instead of posting it, so no message
            // pump is needed.
            Harness.Call(form, "WndProc", message);

            Assert.Equal(FormWindowState.Normal, form.WindowState);
            form.Dispose();
        }

        [Fact]
        public void Start_WithOneMake_SelectsIt()
        {
            Harness.FreshFolder();
            OrderedTable feeds = new OrderedTable();
            feeds.Add("Audi", "http://www.braririo.com/rss/Audi.xml");
            XmlSerializableClass.Instance.Save(Harness.FeedListPath, feeds);

            RSSreaderForm form = null;
            // Answering records any dialog opened while the form starts; an empty list means a
            // one-make feed list opens none.
            Assert.Empty(Harness.Answering(() => form = Harness.NewForm()));

            Assert.Equal("Audi", Harness.Field<ComboBox>(form, "comboBox_rssUrls").SelectedItem);
            form.Close();
        }
    }
}
