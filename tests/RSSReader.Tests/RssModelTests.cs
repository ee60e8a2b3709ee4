/*
 * Exercises the feed model, the HTML maker, the ordered table, the XML serializer and the update
 * manager directly, with no form. Rss builds feed text from the Channel template, one channel per
 * make, each with an item that has description and link and one with only a title, so missing
 * elements can be checked. The FromFile test fetches from the local feed site and writes the
 * cache, so it starts with Harness.FreshFolder; the others build their input in memory or in a
 * temp file.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using BrariRio.Rss;
using BrariRio.RSS_RssHtmlMaker;
using BrariRio.XML;
using RSSReader.XML_Classes;
using Xunit;

namespace RSSReader.Tests
{
    public class RssModelTests
    {
        /// <summary>
        /// {0} is the make; the relative ../cars/{0}/1 in the description lets a test check how
        /// FromText rewrites it.
        /// </summary>
        private const string Channel = "<channel><title>{0}</title><link>http://www.braririo.com/cars/{0}</link>"
            + "<item><title>{0} 1</title><description>New... See ../cars/{0}/1</description><link>http://www.braririo.com/cars/{0}/1</link></item>"
            + "<item><title>{0} 2</title></item></channel>";

        private static string Rss(params string[] makes)
        {
            // E.g. Rss("Audi", "Volvo") gives one rss element holding an Audi channel and then a
            // Volvo channel.
            return "<rss version=\"2.0\">" + string.Concat(makes.Select(make => string.Format(Channel, make))) + "</rss>";
        }

        [Fact]
        public void FromText_ReadsEachChannelAndItsItems()
        {
            RssFeed feed = RssFeed.FromText(Rss("Audi", "Volvo"));

            Assert.Equal(new[] { "Audi", "Volvo" }, feed.Channels.Select(channel => channel.Title));
            Assert.Equal("http://www.braririo.com/cars/Audi", feed.MainChannel.Link);
            RssItem item = feed.MainChannel.Items[0];
            Assert.Equal("Audi 1", item.Title);
            Assert.Equal("New... See http://braririo.com/cars/Audi/1", item.Description);
            Assert.Equal("http://www.braririo.com/cars/Audi/1", item.Link);
            // An item with no link element gives a null Link, not an empty string.
            Assert.Null(feed.MainChannel.Items[1].Link);
            Assert.Single(RssFeed.FromText(Rss("Kia")).Channels);
        }

        [Fact]
        public void FromText_ChannelWithoutTitle_Throws()
        {
            // A channel without a title fails with NullReferenceException, not an XML error; the
            // test pins that behaviour.
            Assert.Throws<NullReferenceException>(() => RssFeed.FromText("<rss><channel><link>x</link></channel></rss>"));
        }

        [Fact]
        public void FromFile_GivesTheFeedCacheAllFeedsSaved_AndNullForAMakeNeverCached()
        {
            Harness.FreshFolder();

            // FromFile reads back by the same name that CacheAllFeeds was given; deleting the
            // site's Acura file afterwards proves the cached copy is read, not the site.
            RssFeed.CacheAllFeeds("http://www.braririo.com/rss/Acura.xml", "Acura");
            RssFeed.CacheAllFeeds("http://www.braririo.com/rss/Kia.xml", "");
            File.Delete(Harness.SiteFeed("Acura"));

            Assert.Equal(new[] { "Acura Sedan 2026", "Acura Coupe 2025" }, RssFeed.FromFile("Acura").MainChannel.Items.Select(item => item.Title));
            Assert.Equal("Kia cars at BrariRio", RssFeed.FromFile("").MainChannel.Title);
            // A make never cached gives null instead of throwing.
            Assert.Null(RssFeed.FromFile("Saab"));
        }

        [Fact]
        public void HtmlMaker_UsesTheGivenTemplateAndItemParts_AndEachFeedsOwnItemCount()
        {
            RssHtmlMaker maker = new RssHtmlMaker();
            RssFeed one = RssFeed.FromText("<rss><channel><title>Kia</title><link>k</link><item><title>Kia 1</title></item></channel></rss>");

            // With empty item parts the items add nothing, so the template alone gives <p>Kia</p>.
            Assert.Equal("<p>Kia</p>", maker.GetHtmlContents(one, "<p>%Title%</p>", "", ""));
            // %Items% becomes each item's title between the item start and end parts: Audi's two
            // items give [Audi 1|][Audi 2|].
            Assert.Equal("Audi:[Audi 1|][Audi 2|]", maker.GetHtmlContents(RssFeed.FromText(Rss("Audi")), "%Title%:%Items%", "[%Title%", "|]"));
        }

        [Fact]
        public void OrderedTable_KeepsRepeatsAndAnswersWithTheFirst()
        {
            // Add keeps a repeated name, AddIfNotExisting skips a name already present, and the
            // setter adds nothing for a new name, so the values are 1, 2, 4.
            OrderedTable table = new OrderedTable();
            table.Add("Audi", 1);
            table.Add("Audi", 2);
            table.AddIfNotExisting("Audi", 3);
            table.AddIfNotExisting("Kia", 4);
            table["Saab"] = 5;

            Assert.Equal(new object[] { 1, 2, 4 }, table.Select(pair => pair.Value));
            // Lookup by name, through the indexer or the Hashtable view, gives the first matching
            // pair's value.
            Assert.Equal(1, table["Audi"]);
            Assert.Equal(1, table.Hashtable["Audi"]);
            Assert.Null(table["Saab"]);
            table["Audi"] = 6;
            // Remove takes away the first Audi pair, so lookup then finds the second pair's 2, and
            // the Hashtable holds just the two names Audi and Kia.
            table.Remove("Audi");
            Assert.Equal(2, table["Audi"]);
            Assert.Equal(2, table.Hashtable.Count);
        }

        [Fact]
        public void XmlSerializableClass_SaveThenLoadGivesTheSamePairs_MissingFileNull_DtdRefused()
        {
            string path = Path.Combine(Path.GetTempPath(), "OrderedTable.xml");
            OrderedTable table = new OrderedTable();
            table.Add("Audi", "http://www.braririo.com/rss/Audi.xml");
            // A name may be a URI and a value an int; after Save and Load, order is kept and the
            // value still equals the int 3.
            table.Add("http://www.braririo.com/rss/Audi.xml", 3);

            XmlSerializableClass.Instance.Save(path, table);
            OrderedTable loaded = XmlSerializableClass.Instance.Load(path);

            Assert.Equal(table.Select(pair => pair.Name + "=" + pair.Value), loaded.Select(pair => pair.Name + "=" + pair.Value));
            Assert.Equal(3, loaded["http://www.braririo.com/rss/Audi.xml"]);
            // A missing file gives null rather than an exception.
            Assert.Null(XmlSerializableClass.Instance.Load(path + ".missing"));
            // A document with a DTD is refused: Load throws InvalidOperationException wrapping an
            // XmlException.
            File.WriteAllText(path, "<!DOCTYPE ArrayOfNameValuePair [<!ENTITY e \"x\">]><ArrayOfNameValuePair />");
            Assert.IsType<XmlException>(Assert.Throws<InvalidOperationException>(() => XmlSerializableClass.Instance.Load(path)).InnerException);
        }

        [Fact]
        public void GetItemCount_CountsOneChannel_AndGivesMinusOneForTwo()
        {
            RSSUpdateManager manager = new RSSUpdateManager();
            XmlDocument one = new XmlDocument();
            one.LoadXml(Rss("Audi"));
            XmlDocument two = new XmlDocument();
            two.LoadXml(Rss("Audi", "Kia"));

            // One Audi channel holds two items, so 2; a document with two channels isn't counted
            // and gives -1.
            Assert.Equal(2, manager.GetItemCount(one));
            Assert.Equal(-1, manager.GetItemCount(two));
        }
    }
}
