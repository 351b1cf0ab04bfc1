using System.Windows.Forms;

namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Property ctrl with a date time picker.
    /// </summary>
    public class PropertyDateTimeCtrl : IPropertyCtrl
    {
        #region private members
        /// <summary>
        /// Set only by the string constructor; otherwise null.
        /// </summary>
        private string customFormat;
        private DateTimePickerFormat format;
        private bool showUpDown;
        #endregion

        #region constructors
        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="showUpDown">If true the format will show an up down ctrl.</param>
        public PropertyDateTimeCtrl(bool showUpDown)
            : this(showUpDown, DateTimePickerFormat.Short)
        {
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="showUpDown">If true the format will show an up down ctrl.</param>
        /// <param name="customFormat">Custom format</param>
        public PropertyDateTimeCtrl(bool showUpDown, string customFormat)
        {
            // Passing a custom format string always switches the format to Custom, even if the
            // string is null.
            this.showUpDown = showUpDown;
            this.customFormat = customFormat;
            this.format = DateTimePickerFormat.Custom;
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="showUpDown">If true the format will show an up down ctrl.</param>
        /// <param name="format">Format</param>
        public PropertyDateTimeCtrl(bool showUpDown, DateTimePickerFormat format)
        {
            // customFormat is left null here, so it matters only when format is Custom.
            this.showUpDown = showUpDown;
            this.format = format;
        }
        #endregion

        #region public properties

        /// <summary>
        /// Gets the custom format.
        /// </summary>
        /// <value>The custom format.</value>
        internal string CustomFormat
        {
            get { return customFormat; }
        }

        /// <summary>
        /// Gets the format.
        /// </summary>
        /// <value>The format.</value>
        internal DateTimePickerFormat Format
        {
            get { return format; }
        }

        /// <summary>
        /// Gets if show the up down ctrl.
        /// </summary>
        /// <value>If true the format will show an up down ctrl.</value>
        internal bool ShowUpDown
        {
            get { return showUpDown; }
        }
        #endregion

        #region IPropertyCtrl Members
        /// <summary>
        /// Gets the control that's visible by not selecting the property.
        /// </summary>
        /// <value>The look.</value>
        public PropertyValueLook Look
        {
            // The date time look is shown whether the property is selected or not.
            get { return PropertyValueLook.LookDateTime; }
        }

        /// <summary>
        /// Gets the control that's visible by selecting the property.
        /// </summary>
        /// <value>The feel.</value>
        public PropertyValueFeel Feel
        {
            get { return PropertyValueFeel.FeelDateTime; }
        }
        #endregion
    }
}
