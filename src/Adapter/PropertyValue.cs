using System;
using System.ComponentModel;
using System.Diagnostics;
using Controls = torneTec.Common.PropertyConfiguration.Controls;
namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Represents a single property.
    /// </summary>
    [DebuggerDisplay("Name={Name}; DisplayName={DisplayName}; Value={Value}; Unit={Unit}")]
    public class PropertyValue : PropertyItemBase, IPropertyValue
	{
        private Controls.IPropertyCtrl propertyCtrl;
        private string unit;
        private IPropertyValueRange range;
        private ICustomTypeDescriptor typeDescriptor;
        private bool readOnly;

        /// <summary>
        /// Initializes a new instance of PropertyValue class.
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="value">Value</param>
        public PropertyValue(string name, object value)
            : base(name, value)
		{
			// Only the constructor enforces this; the Value setter in the base class still accepts
			// null.
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
		}

        #region IProperty Members

        /// <summary>
        /// Alternative editor for this property value
        /// </summary>
        public Controls.IPropertyCtrl PropertyControl
        {
            get
            {
                return propertyCtrl;
            }
            set
            {
                this.propertyCtrl = value;
            }
        }
        /// <summary>
        /// Unit
        /// </summary>
		public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                this.unit = value;
            }
        }

        /// <summary>
        /// IPropertyValueRange that provides information about the range of valid values.
        /// </summary>
        /// <see cref="IPropertyValueRange"/>
		public IPropertyValueRange Range
		{
			get
			{
                return range;
			}
			set
			{
                range = value;
			}
		}
        /// <summary>
        /// Custom type descriptor
        /// </summary>
        public ICustomTypeDescriptor CustomTypeDescriptor
        {
            get
            {
                return typeDescriptor;
            }
            set
            {
                typeDescriptor = value;
            }
        }

        /// <summary>
        /// Read only
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                readOnly = value;
            }
        }
        #endregion
    }
}
