using System.Collections.Generic;
using System.Diagnostics;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Represents a single property with multiple values.
    /// </summary>
    [DebuggerDisplay("Name={Name}; DisplayName={DisplayName}; Value={Value}; Unit={Unit}")]
    public class PropertyValueGrouped : PropertyValue, IPropertyValueGrouped
    {
        private ICollection<IPropertyValue> propertyValues;
        private bool linked;
        private char separator = ';';  

        /// <summary>
        /// Initializes a new instance of PropertyValueGrouped class.
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="value">Value</param>
        /// <param name="linked">Indicator whether grouped property values are to be linked</param>
        public PropertyValueGrouped(string name, object value, bool linked)
            : base(name, value)
        {
            this.linked = linked;
        }

        #region IPropertyValueGrouped Members

        /// <summary>
        /// Collection of property values
        /// </summary>
        public ICollection<IPropertyValue> PropertyValues
        {
            get 
            {
                // The list is created lazily, so the getter never returns null unless null was
                // assigned through the setter.
                if (propertyValues == null)
                {
                    propertyValues = new List<IPropertyValue>();
                }
                return propertyValues;
            }
            set
            {
                propertyValues = value;
            }
        }
        /// <summary>
        /// Indication whether grouped property vales are to be linked
        /// </summary>
        public bool Linked
        {
            get { return linked; }
            set { linked = value; }
        }

        /// <summary>
        /// Separator of concatenated property values
        /// </summary>
        public char Separator
        {
            get { return separator; }
            set { separator = value;}
        }

        #endregion
    }
}
