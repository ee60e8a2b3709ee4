/*
 * Stores the feed list as XML: a single shared instance whose constructor builds the default
 * name-to-URI table, plus Load and Save methods that convert an OrderedTable to and from a file
 * with XmlSerializer. XMLFeedDetails is a plain name and URI pair.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using BrariRio.XML;
using System.Collections;

namespace RSSReader.XML_Classes
{
    /// <summary>
    /// class represents a single record.
    /// </summary>
    public class XMLFeedDetails
    {
        /// <summary>
        /// Backing fields for one feed record; the properties store and return them without checks.
        /// </summary>
        string xmlFeedUriAddress;
        string xmlFeedCarName;
        public string XmlFeedCarName
        {
            get { return xmlFeedCarName; }
            set { xmlFeedCarName = value; }
        }

        public string XmlFeedUriAddress
        {
            get { return xmlFeedUriAddress; }
            set { xmlFeedUriAddress = value; }
        }
    }

    /// <summary>
    /// Class used to Deserialize and Serialize using XML.
    /// this class is marked as serializable
    /// </summary>
    [Serializable()]
    public class XmlSerializableClass
    {
        /// <summary>
        /// Default feed table built by the constructor; the form writes it to disk when the feed
        /// list file is missing.
        /// </summary>
        public OrderedTable orderedTable;

        /// <summary>
        /// Created once, the first time the type is used, so the default table is built only once
        /// per process.
        /// </summary>
        private static readonly XmlSerializableClass _XmlSerializableClass = new XmlSerializableClass();
        public static XmlSerializableClass Instance
        {
            get { return _XmlSerializableClass; }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this table already exists when
        /// the defaults are added to it.
        /// </summary>
        private Hashtable xmlFeedDetailsList = new Hashtable();
        public Hashtable XmlFeedDetailsList
        {
            get { return xmlFeedDetailsList; }
            set { xmlFeedDetailsList = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private XmlSerializableClass()
        {
            // The default list of all the makes, which the form writes on first run.
            if (xmlFeedDetailsList != null)
            {
                // Hashtable.Add throws on a duplicate key, so equal resource names would make the
                // type initializer fail and every access to Instance throw.
                xmlFeedDetailsList.Add(BrariRioResource.AcuraCarName, BrariRioResource.AcuraUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.AudiCarName, BrariRioResource.AudiUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.BMWCarName, BrariRioResource.BMWUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.BuickCarName, BrariRioResource.BuickUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.CadillacCarName, BrariRioResource.CadillacUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.ChevroletCarName, BrariRioResource.ChevroletUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.ChryslerCarName, BrariRioResource.ChryslerUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.FordCarName, BrariRioResource.FordUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.HondaCarName, BrariRioResource.HondaUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.HummerCarName, BrariRioResource.HummerUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.HyundaiCarName, BrariRioResource.HyundaiUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.InfinitiCarName, BrariRioResource.InfinitiUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.JaguarCarName, BrariRioResource.JaguarUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.JeepCarName, BrariRioResource.JeepUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.KiaCarName, BrariRioResource.KiaUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.LandRoverCarName, BrariRioResource.LandRoverUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.LexusCarName, BrariRioResource.LexusUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.MazdaCarName, BrariRioResource.MazdaUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.MercedesBenzCarName, BrariRioResource.MercedesBenzUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.MINICarName, BrariRioResource.MINIUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.NissanCarName, BrariRioResource.NissanUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.PontiacCarName, BrariRioResource.PontiacUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.PorscheCarName, BrariRioResource.PorscheUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.ToyotaCarName, BrariRioResource.ToyotaUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.VolkswagenCarName, BrariRioResource.VolkswagenUriFeed);
                xmlFeedDetailsList.Add(BrariRioResource.VolvoCarName, BrariRioResource.VolvoUriFeed);
                // The feed names and URIs added above become the default OrderedTable.
                orderedTable = new OrderedTable(xmlFeedDetailsList);
            }
        }
        /// <summary>
        /// Deserializes the Xml_File
        /// </summary>
        public OrderedTable Load(string location)
        {

            // A missing file yields null instead of an exception; the callers in the form check
            // for null.
            if (!File.Exists(location))
            {
                return null;
             }
            XmlTextReader reader = new XmlTextReader(new StreamReader(location));
            // A document containing a DTD makes reading throw XmlException.
            reader.DtdProcessing = DtdProcessing.Prohibit;
            XmlSerializer serializer = new XmlSerializer(typeof(OrderedTable));
            // Throws on malformed XML; the reader is closed all the same.
            object newobj;
            try
            {
                newobj = serializer.Deserialize(reader);
            }
            finally
            {
                reader.Close();
            }
            // Returns the deserialized table; the file must hold an OrderedTable as written by
            // Save.
            return (OrderedTable)newobj;
        }

        /// <summary>
        /// Serializes the Xml_File
        /// </summary>
        public void Save(string location, OrderedTable orderedTable)
        {
            // A null table writes nothing, and an existing file is left unchanged.
            if (orderedTable != null)
            {
                XmlSerializer s = new XmlSerializer(typeof(OrderedTable));
                // Creates the file or overwrites an existing one; the writer is closed even if
                // serialization throws.
                StreamWriter w = new StreamWriter(location);
                try
                {
                    s.Serialize(w, orderedTable);
                }
                finally
                {
                    w.Close();
                }
            }
        }
    }
}
