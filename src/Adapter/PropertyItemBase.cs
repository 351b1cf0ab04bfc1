using System.Drawing;
using torneTec.Common.PropertyConfiguration;


namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Abstract base class that represents a property item.
    /// </summary>
    public abstract class PropertyItemBase : DataItemBase, IPropertyItem
    {
        private IDataItem parent;
        private object value;
        private DisplayValueFormatter formatter;
        private Color valueForeColor;
        private Color valueBackColor;
        /// <summary>
        /// Items start enabled; both colours start as Color.Empty.
        /// </summary>
        bool enabled = true;

        /// <summary>
        /// Initializes a new instance of PropertyItemBase class.
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="value">Value</param>
        protected PropertyItemBase(string name, object value)
            :base(name)
        {
            // The value is stored without checks; a null value is allowed here, and PropertyValue
            // is what rejects it.
            this.value = value;
        }

        #region IProperty Members

        /// <summary>
        /// Parent object
        /// </summary>
        public IDataItem Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }
        /// <summary>
        /// Value
        /// </summary>
        public object Value
		{
			get
			{
                return value;
			}
			set
			{
                this.value = value;
			}
		}
        /// <summary>
        /// Information used to format the displayed value
        /// </summary>
        public DisplayValueFormatter DisplayValueFormat
        {
            get
            {
                return formatter;
            }
            set
            {
                formatter = value;
            }
        }
        /// <summary>
        /// Returns whether a property item is enabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }
        /// <summary>
        /// Background color for the property value
        /// </summary>
        public Color ValueBackColor
        {
            get
            {
                return this.valueBackColor;
            }
            set
            {
                this.valueBackColor = value;
            }
        }
        /// <summary>
        /// Foreground color for the property value
        /// </summary>
        public Color ValueForeColor
        {
            get
            {
                return this.valueForeColor;
            }
            set
            {
                this.valueForeColor = value;
            }
        }
        #endregion
    }
}
