using System;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Special object to define how values will be formatted from IFormatProvider or 
    /// converted from IPropertyValue filter.
    /// </summary>
    public class DisplayValueFormatter
    {
        #region private members
        /// <summary>
        /// Every constructor chains to the three-argument one; parameters left out become null.
        /// </summary>
        private IFormatProvider provider;
        private string format;
        private IPropertyValueFilter filter;
        #endregion

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="format">Format.</param>
        public DisplayValueFormatter(string format)
            : this(null, format, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filter">The property value filter.</param>
        public DisplayValueFormatter(IPropertyValueFilter filter)
            : this(null, null, filter) 
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="format">Format.</param>
        /// <param name="filter">The property value filter.</param>
        public DisplayValueFormatter(string format, IPropertyValueFilter filter)
            : this(null, format, filter)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="provider">Format provider (e.g. <see cref="System.Globalization.CultureInfo"/>.</param>
        /// <param name="format">Format.</param>
        public DisplayValueFormatter(IFormatProvider provider, string format)
            : this(provider, format, null)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="provider">Format provider (e.g. <see cref="System.Globalization.CultureInfo"/>.</param>
        /// <param name="format">Format.</param>
        /// <param name="filter">The property value filter.</param>
        public DisplayValueFormatter(IFormatProvider provider, string format, IPropertyValueFilter filter)
        {
            // No argument is checked, so all three may be null.
            this.provider = provider;
            this.format = format;
            this.filter = filter;
        }

        #endregion

        #region public members

        /// <summary>
        /// Gets or sets the format provider (e.g. <see cref="System.Globalization.CultureInfo"/>).
        /// </summary>
        /// <value>The format provider.</value>
        public IFormatProvider FormatProvider
        {
            get { return provider; }
            set { provider = value; }
        }

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        /// <value>The format.</value>
        public string Format
        {
            get { return format; }
            set { format = value; }
        }

        /// <summary>
        /// Gets or sets the property value filter.
        /// </summary>
        /// <value>The filter.</value>
        public IPropertyValueFilter PropertyValueFilter
        {
            get { return filter; }
            set { filter = value; }
        }
        #endregion
    }
}
