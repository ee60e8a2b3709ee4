using System.Xml;

namespace BrariRio.Rss
{
    /// <summary>
    /// Represents an RSS 2.0 item.
    /// </summary>
    /// <remarks>This object is the model class holding data for individual articles displayed in 
    /// an aggregator.  </remarks>
    public class RssItem
    {
        /// <summary>
        /// Set only by the constructor, so an item does not change after parsing.
        /// </summary>
        private readonly string title = null;
        private readonly string description = null;
        private readonly string link = null;

        /// <summary>
        /// Title of the item.
        /// </summary>
        public string Title
        {
            get { return title; }
        }

        /// <summary>
        /// Item description.
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// URL of the item.
        /// </summary>
        public string Link
        {
            get { return link; }
        }

        /// <summary>
        /// Title, description and link each stay null when the element is absent.
        /// </summary>
        internal RssItem(XmlNode itemNode)
        {
            // retrieve the optional title
            XmlNode node = itemNode.SelectSingleNode("title");
            if (node != null) title = node.InnerText;

            // retrieve the optional description
            node = itemNode.SelectSingleNode("description");
            // An empty description element gives an empty string here, not null.
            if (node != null) description = FormattedDescription(node.InnerText);

            // retrieve the optional link
            node = itemNode.SelectSingleNode("link");
            if (node != null) link = node.InnerText;

        }

        /// <summary>
        /// Fix inconsistencies in the description to produce a uniform appearance. Called by the constructor.
        /// </summary>
        /// <param name="description"></param>
        /// <returns></returns>
        private string FormattedDescription(string description)
        {
            // Null or empty input gives an empty string.
            string strDescription = string.Empty;
            if (!string.IsNullOrEmpty(description))
            {
                // Only a relative "../" link is made absolute; other dots, as in "...", stay.
                strDescription = description.Replace("../", "http://braririo.com/");
            }
            return strDescription;
        }
    }
}
