using System;
using System.Collections;
using System.Collections.Generic;
using BrariRio.XML.Serialization;

namespace BrariRio.XML
{
    /// <summary>
    /// Keeps pairs in insertion order. Names may repeat through Add, and lookups return the first
    /// match.
    /// </summary>
    [Serializable()]
    public class OrderedTable : List<NameValuePair>
    {
        #region Constructor
        /// <summary>
        /// Instantiates an empty ordered table
        /// </summary>
        public OrderedTable()
        {
        } 

        /// <summary>
        /// Instantiates an ordered table from an existing Hashtable
        /// </summary>
        /// <param name="table">the hashtable to convert to an ordered table</param>
        public OrderedTable(Hashtable table)
        {
            // Hashtable enumeration order is undefined, so the resulting order is arbitrary.
            // Duplicate names are impossible here.
            foreach (DictionaryEntry e in table)
            {
                this.AddIfNotExisting(Convert.ToString(e.Key), e.Value);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Builds a new Hashtable on every get, keeping the first pair for each name; changes to it
        /// do not write back.
        /// </summary>
        public Hashtable Hashtable
        {
            get
            {
                Hashtable table = new Hashtable();

                foreach (NameValuePair nvPair in this)
                {
                    if (!table.ContainsKey(nvPair.Name))
                        table.Add(nvPair.Name, nvPair.Value);
                }

                return table;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds a name-value pair to the collection
        /// </summary>
        /// <param name="key">the key name</param>
        /// <param name="value">the key value</param>
        public void Add(string key, object value)
        {
            this.Add(new NameValuePair(key, value));
        }

        /// <summary>
        /// Adds a name-value pair only if the key name is not found in the existing collection
        /// </summary>
        /// <param name="key">the key name</param>
        /// <param name="value">the key value</param>
        public void AddIfNotExisting(string key, object value)
        {
            if (!this.Exists(key))
                this.Add(new NameValuePair(key, value));
        }

        /// <summary>
        /// Checks if a given key name (case-sensitive) exists in the collection
        /// </summary>
        /// <param name="key">the key name to look for</param>
        /// <returns>true if the key name is found; false if not</returns>
        public bool Exists(string key)
        {
            // Names are compared with ==, which is ordinal and case-sensitive.
            NameValuePair nvp = this.Find(delegate(NameValuePair item) { return item.Name == key; });

            if (nvp == null)
                return false;
            else
                return true;
        }
        #endregion

        #region Indexer
        /// <summary>
        /// Gets or sets the key value through its name
        /// </summary>
        public object this[string key]
        {
            get
            {
                object value = null;
                // Returns null both for a missing name and for a stored null value.
                NameValuePair nvp = this.Find(delegate(NameValuePair item) { return item.Name == key; });

                if (nvp != null)
                    value = nvp.Value;

                return value;
            }
            set
            {
                // Setting a name that is not present does nothing; it does not add a pair.
                NameValuePair nvp = this.Find(delegate(NameValuePair item) { return item.Name == key; });

                if (nvp != null)
                    nvp.Value = value;
            }
        }

        #endregion

        /// <summary>
        /// Removes only the first pair with this name.
        /// </summary>
        public new void Remove(string key)
        {
            foreach (NameValuePair nvPair in this)
            {
                if (nvPair.Name == key)
                {
                    base.Remove(nvPair);
                    // The break is required, because continuing the foreach after removing would
                    // throw InvalidOperationException.
                    break;
                }
            }
        }
        
    }
}
