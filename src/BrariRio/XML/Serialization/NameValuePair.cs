/*
 * Holds one name and one value of any type, both settable at any time. OrderedTable stores these
 * pairs, and the parameterless constructor leaves both members null.
 */
using System;

namespace BrariRio.XML.Serialization
{
    /// <summary>
    /// A name-value pair container
    /// </summary>
    [Serializable()]
    public class NameValuePair
    {
        private	string _name;
        private object _value;

        #region Constructors
        public NameValuePair()
        {
        }

        public NameValuePair(string name, object value)
        {
            // Goes through the properties, so both constructors set the same fields.
            this.Name = name;
            this.Value = value;
        }
        #endregion

        #region Properties
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public object Value
        {
            get { return this._value; }
            set { this._value = value; }
        }
        #endregion
    }
}
