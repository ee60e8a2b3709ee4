using System;
using System.Collections.Generic;
using BrariRio.XML;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Net;
using System.Xml.XPath;

namespace BrariRio.Rss
{
    /// <summary>
    /// Implements the singleton design pattern to instantiate only one instance of RssCacheManager()
    /// </summary>
    class RSSCacheManager
    {
        #region --- Members ---

        private string _InstallationFolder = string.Empty;
        private string _RssCachePath = string.Empty;
        private OrderedTable _RssCacheFeedCountTable;
        private Dictionary<String, String> _RSSCacheItems;

        

        #endregion --- Members ---

        #region --- Properties ---

        public OrderedTable RssCacheFeedCountTable
        {
            get { return _RssCacheFeedCountTable; }
            set { _RssCacheFeedCountTable = value; }
        }


        #endregion --- Properties ---

        #region --- Initializations---

        /// <summary>
        /// Runs once, from the static field initializer. The RSSCache folder is created beside the
        /// executing assembly; CreateDirectory does not fail if the folder is already there.
        /// </summary>
        private RSSCacheManager()
        {

            _RssCacheFeedCountTable = new OrderedTable();
            _RSSCacheItems = new Dictionary<string, string>();

            _InstallationFolder = Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
            _RssCachePath = Directory.CreateDirectory(Path.Combine(_InstallationFolder, "RSSCache")).FullName;

        }

        #endregion --- Initializations---

        #region --- Functions --- 

        /// <summary>
        /// This method facilitates the singleton pattern. If an instance of the property is not one already,
        /// this method instantiates it. If an instance is already active, we return that instance. 
        /// This assures only one instance of this object will be instantiated at any given time.
        /// </summary>
        public static RSSCacheManager Instance
        {
            get { return _RSSCacheManager; }
        }

        /// <summary>
        /// Creates a cache for the selected feeds
        /// </summary>
        /// <param name="carMake"></param>
        /// <param name="feedUri"></param>
        public void Add(string carMake, string feedUri)
        {
            // The first URI added for a make is kept, and later adds for the same make are
            // ignored.
            if (_RSSCacheItems != null && !_RSSCacheItems.ContainsKey(carMake))
            {
                _RSSCacheItems.Add(carMake, feedUri);
            }
        }

        /// <summary>
        /// Gets a cache for the selected feeds for selected car make
        /// </summary>
        /// <param name="carMake"></param>
        /// <returns></returns>
        public string GetFeedUri(string carMake)
        {
            // An unknown make gives an empty string, not null.
            string feedUri = string.Empty;

            if (_RSSCacheItems != null && _RSSCacheItems.ContainsKey(carMake))
            {
                feedUri = _RSSCacheItems[carMake];
            }

            return feedUri;
        }

        /// <summary>
        /// Cache all feeds that are configured
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="noHaggleCarMake"></param>
        public void CacheAllFeeds(string uri, string noHaggleCarMake)
        {
            // Set default count to -1.
            int cacheItemCount = -1;
            
            // Assigned and used only inside the using block; the stream from OpenRead is closed
            // when the block ends.
            XmlDocument cacheXmlDoc;

            using (WebClient wc = new WebClient())
            using (System.IO.Stream s = wc.OpenRead(uri))
            {
                System.IO.TextReader tr = new System.IO.StreamReader(s);
                XmlTextReader rssReader = new XmlTextReader(tr);
                // Setting the resolver to null on both the reader and the document means no
                // external DTD or entity is fetched while the feed loads.
                rssReader.XmlResolver = null;
                cacheXmlDoc = new XmlDocument();
                cacheXmlDoc.XmlResolver = null;
                cacheXmlDoc.Load(rssReader);
                // Gives -1 when the document is not a single channel under rss.
                cacheItemCount = GetItemCount(cacheXmlDoc);
                // Any earlier count for this uri is dropped, so a repeated call stores the latest
                // count.
                _RssCacheFeedCountTable.Remove(uri);
                _RssCacheFeedCountTable.Add(uri, cacheItemCount);
            }
           
        }

        /// <summary>
        /// Gets total count of items in xmlnode
        /// </summary>
        /// <param name="cacheXmlNode"></param>
        /// <returns></returns>
        private int GetItemCount(XmlNode cacheXmlNode)
        {
            // -1 means the items were not counted; 0 is a real count for an empty channel.
            int cacheItemCount = -1;

            if (cacheXmlNode != null)
            {
                XmlNode rssNode = cacheXmlNode.SelectSingleNode("rss");
                XmlNodeList rssChilds = rssNode.ChildNodes;

                // Only an rss element with exactly one child is counted. A second child node of
                // any kind makes the result -1.
                if (rssChilds != null && rssChilds.Count == 1)
                {
                    RssChannel channel = new RssChannel(rssChilds[0]);
                    cacheItemCount = channel.Items.Count;

                }
            }

            return cacheItemCount;

        }


        #endregion --- Functions --- 

        #region --- DATA --- 

        // Cached RSSCacheManager object

        private static readonly RSSCacheManager _RSSCacheManager = new RSSCacheManager();

        #endregion --- DATA --- 
    }
}
