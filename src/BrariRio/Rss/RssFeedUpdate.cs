/*
 * Compares stored item counts with the live feeds and reports which feeds changed. CheckUpdate
 * loads an OrderedTable from rssCachePath through XmlSerializableClass and reads it as a
 * Hashtable: each key is a URI to download, and each value is a stored item count. It counts each
 * downloaded feed's items with GetItemCount and records the key when the two counts differ. The
 * collected list is handed to OnCompleted subscribers, synchronously on the calling thread, inside
 * an RssFeedUpdateEventArgs.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.Net;
using System.IO;
using RSSReader.XML_Classes;
using BrariRio.XML;

namespace BrariRio.Rss
{
    public class RSSUpdateManager
    {
        public delegate void UpdateFeedEventHandler(object sender, RssFeedUpdateEventArgs e);
        public event UpdateFeedEventHandler OnCompleted;

        /// <summary>
        /// Replaced on every CheckUpdate call, so each event carries only that run's results.
        /// </summary>
        List<String> updatedCarMakesList;

        public RSSUpdateManager()
        {
        }

        public void CheckUpdate(String rssCachePath, String xmlFilePath)
        {
            OrderedTable orderedTableForCarMake = XmlSerializableClass.Instance.Load(rssCachePath);
            Hashtable rssCacheTable = null;
            updatedCarMakesList = new List<String>();
            // When nothing loads, no feed is checked, but the event still fires with an empty
            // list.
            if (orderedTableForCarMake != null)
            {
                rssCacheTable = orderedTableForCarMake.Hashtable;
                IDictionaryEnumerator rssCacheTableEnumerator = rssCacheTable.GetEnumerator();

                while (rssCacheTableEnumerator.MoveNext())
                {
                    Int32 cacheCount = -1;
                    Int32 rssCount = -1;

                    // Int32.Parse throws on a value that is not an integer, which stops the whole
                    // check.
                    cacheCount = Int32.Parse(rssCacheTableEnumerator.Value.ToString());

                    using (WebClient client = new WebClient())
                    using (Stream stream = client.OpenRead(rssCacheTableEnumerator.Key.ToString()))
                    {
                        TextReader tr = new StreamReader(stream);
                        XmlTextReader reader = new XmlTextReader(tr);
                        reader.XmlResolver = null;
                        XmlDocument doc = new XmlDocument();
                        doc.Load(reader);
                        rssCount = GetItemCount(doc);
                    }

                    // A -1 from GetItemCount means the feed did not have exactly one channel, so
                    // that feed is skipped.
                    if (cacheCount != -1 && rssCount != -1)
                    {
                        // Any difference counts, in either direction: stored 10 against live 12
                        // adds the key, 12 against 10 adds it too, and 10 against 10 does not.
                        if (rssCount > cacheCount)
                        {
                            updatedCarMakesList.Add(rssCacheTableEnumerator.Key.ToString());
                        }
                        else if (cacheCount > rssCount)
                        {
                            updatedCarMakesList.Add(rssCacheTableEnumerator.Key.ToString());
                        }
                    }
                }
            }
            RssFeedUpdateEventArgs rssFeedUpdate = new RssFeedUpdateEventArgs(updatedCarMakesList);
            OnFeedUpdationCompleted(rssFeedUpdate);
        }

        protected virtual void OnFeedUpdationCompleted(RssFeedUpdateEventArgs e)
        {
            if (OnCompleted != null)
            {
                OnCompleted(this, e);
            }
        }

        /// <summary>
        /// Returns the item count of the sole channel under the rss element, or -1 when the node is
        /// null or rss has some other number of child nodes; a missing rss element throws.
        /// </summary>
        public Int32 GetItemCount(XmlNode cacheXmlNode)
        {
            Int32 itemCount = -1;
            if (cacheXmlNode != null)
            {
                XmlNode rssNode = cacheXmlNode.SelectSingleNode("rss");
                XmlNodeList rssChildren = rssNode.ChildNodes;
                if ((rssChildren != null) && (rssChildren.Count == 1))
                { 
                    RssChannel cacheChannel = new RssChannel(rssChildren[0]);
                    itemCount = cacheChannel.Items.Count;
                }            
            }
            return itemCount;
        }
    }

    public class RssFeedUpdateEventArgs : EventArgs
    {
        private List<String> _RssFeedName;
        public List<String> RssFeedName
        {
            get { return _RssFeedName; }
            set { _RssFeedName = value; }
        }

        public RssFeedUpdateEventArgs(List<String> feedNames)
        {
            // A null list leaves RssFeedName null; CheckUpdate always passes a list.
            if (feedNames != null)
            {
                _RssFeedName = feedNames;
            }
        }
        
    }
}
