using System.Collections.Generic;
using System.Xml;

namespace BrariRio.Rss
{
    /// <summary>
    /// Title, link and items are read once from the node; only the item list is copied into this
    /// object.
    /// </summary>
    public class RssChannel
    {
        private readonly string title;
        private readonly string link;
        private List<RssItem> items;

        /// <summary>
        /// Gets the channel title.
        /// </summary>
        public string Title
        {
            get { return title; }
        }

        /// <summary>
        /// Gets the channel link.
        /// </summary>
        public string Link
        {
            get { return link; }
        }

        /// <summary>
        /// Gets the RSS items contained within this channel.
        /// </summary>
        public IList<RssItem> Items
        {
            get { return items.AsReadOnly(); }
        }

        #region Constructors

        /// <summary>
        /// Creates a new instance of an RssChannel from an XML node containing channel data.
        /// </summary>
        internal RssChannel(XmlNode channelNode)
        {
            items = new List<RssItem>();

            // <title> and <link> are required children; if either is missing, SelectSingleNode
            // returns null and this throws.
            title = channelNode.SelectSingleNode("title").InnerText;
            link = channelNode.SelectSingleNode("link").InnerText;

            // Only direct <item> children are counted, and this count drives the update check.
            XmlNodeList itemNodes = channelNode.SelectNodes("item");

            foreach (XmlNode itemNode in itemNodes)
            {
                items.Add(new RssItem(itemNode));
            }
        }

        #endregion

    }
}
