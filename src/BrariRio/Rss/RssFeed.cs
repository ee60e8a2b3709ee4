using System;
using System.Collections.Generic;
using System.Xml;
using System.Net;
using System.IO;
using System.Reflection;

namespace BrariRio.Rss
{
    public class RssFeed
    {
        private List<RssChannel> channels;

        /// <summary>
        /// The RSSCache folder beside the executable is created the first time this type is used.
        /// If creation fails, every use of RssFeed throws TypeInitializationException.
        /// </summary>
        private static String _InstallationFolder = Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
        private static String _RssCachePath = Directory.CreateDirectory( Path.Combine(_InstallationFolder, "RSSCache")).FullName;
        public IList<RssChannel> Channels
        {
            get
            {
                // Read-only wrapper, so callers cannot add or remove channels.
                return channels.AsReadOnly();
            }
        }

        public RssChannel MainChannel
        {
            get
            {
                // Throws when the feed has no channel.
                return this.Channels[0];
            }
        }


        private RssFeed(XmlNode xmlNode)
        {
            if (!String.IsNullOrEmpty(_InstallationFolder))
            {
                _RssCachePath = Path.Combine(_InstallationFolder, "RSSCache");
            }
            channels = new List<RssChannel>();
            // The document element must be <rss>; otherwise rssNode is null and the next line
            // throws.
            XmlNode rssNode = xmlNode.SelectSingleNode("rss");
            XmlNodeList rssChildren = rssNode.ChildNodes;

            // Every child node of <rss> is parsed as a channel, so each one needs <title> and
            // <link>.
            foreach (XmlNode channelNode in rssChildren)
            {
                RssChannel channel = new RssChannel(channelNode);
                channels.Add(channel);
            }
        }

        private RssFeed()
        {
        }

        /// <summary>
        /// Returns a new instance of an RssFeed from a given URI
        /// </summary>
        public static RssFeed FromUri(string uri)
        {
            XmlDocument doc;

            using (WebClient client = new WebClient())
            using (Stream stream = client.OpenRead(uri))
            {
                TextReader tr = new StreamReader(stream);
                XmlTextReader reader = new XmlTextReader(tr);
                // External references in the downloaded document are not resolved.
                reader.XmlResolver = null;
                doc = new XmlDocument();
                doc.Load(reader);
            }

            return new RssFeed(doc);
        }

        /// <summary>
        /// Used to download the RSS link content and save to file
        /// </summary>
        /// <param name="uri">The RSS feed uri</param>
        /// <param name="obreLinCarMake">The car-make the feed is cached for</param>
        public static void CacheAllFeeds(String uri, String obreLinCarMake)
        {
            String obreLinCarMakeOrg = obreLinCarMake;
            // Without a car-make the file takes the name the feed URI ends with.
            String cacheFilePath = Path.Combine(_RssCachePath, Path.GetFileName(uri));
            //If a car-make is given then create a file for the car-make with the valid rss uri
            if (!String.IsNullOrEmpty(obreLinCarMake))
            {
                // For example, car-make "Audi" caches to RSSCache\Audi.xml, which the manager
                // registers under the bare name "Audi".
                obreLinCarMake += ".xml";
                cacheFilePath = Path.Combine(_RssCachePath, obreLinCarMake);
            }

            using (WebClient client = new WebClient())
            using (Stream stream = client.OpenRead(uri))
            {
                TextReader tr = new StreamReader(stream);
                XmlTextReader reader = new XmlTextReader(tr);
                reader.XmlResolver = null;
                XmlDocument doc = new XmlDocument();
                doc.Load(reader);

                //Using XML.........to CACHE it.............
                doc.Save(cacheFilePath);
                //Just add a new entry............but there is no validation..........
                RSSCacheManager.Instance.Add(obreLinCarMakeOrg, cacheFilePath);
            }


        }

        /// <summary>
        /// Returns a new instance of an RssFeed from a rss text.
        /// </summary>
        public static RssFeed FromText(string rssText)
        {
            
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(rssText);

            return new RssFeed(doc);
        }

        /// <summary>
        /// Loads the cached feed registered for the given car-make.
        /// </summary>
        public static RssFeed FromFile(String carMake)
        {
            String rssFeedUri = RSSCacheManager.Instance.GetFeedUri(carMake);
            if (!String.IsNullOrEmpty(rssFeedUri) && File.Exists(rssFeedUri))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(rssFeedUri);

                return new RssFeed(doc);
            }
            return null;
        }
    }
}
