using System;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Implementation of IPropterValueFilter interface
    /// </summary>
    public class PropertyValueFilter : IPropertyValueFilter
    {
        string strVal;
        object value;
        /// <summary>
        /// Initializes a new instance of PropertyValueFilter class. 
        /// </summary>
        /// <param name="stringValue">String represenation of value to display</param>
        /// <param name="value">Actual value</param>
        public PropertyValueFilter(string stringValue, object value)
        {
            strVal = stringValue;
            this.value = value;
        }

        #region IValueFilter Members

        /// <summary>
        /// Filters a given value and returns a string representation for display purposes. 
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <returns>String representation of given value</returns>
        public string Filter(object value)
        {
            return strVal;
        }

        /// <summary>
        /// Filters a given string and returns a string representation for display purposes. 
        /// </summary>
        /// <param name="stringValue">String to convert</param>
        /// <returns>Value corresponding to given path representation</returns>
        public object Filter(string stringValue)
        {
            return value;
        }

        /// <summary>
        /// Returns whether filter can convert given string value
        /// </summary>
        /// <param name="stringValue">String val to check</param>
        /// <returns>true if filter can convert string; otherwise false</returns>
        public bool CanFilter(string stringValue)
        {
            // Ordinal, case-sensitive match; a null input matches only when the stored string is
            // null too.
            return string.Equals(stringValue, strVal);
        }

        /// <summary>
        /// Returns whether filter can convert given value
        /// </summary>
        /// <param name="value">Value to check</param>
        /// <returns>true if filter can convert value; otherwise false</returns>
        public bool CanFilter(object value)
        {
            return object.Equals(this.value, value);
        }

        #endregion
    }
}
