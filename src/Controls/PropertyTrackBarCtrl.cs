namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Property ctrl with a track bar
    /// </summary>
    public class PropertyTrackBarCtrl : IPropertyCtrl
    {
        #region private memebers
        private bool keepAfterEdit;
        /// <summary>
        /// Null by default; ignored for integer values.
        /// </summary>
        private string formatStr;
        #endregion

        #region constructors
        /// <summary>
        /// Default Contructor
        /// </summary>
        public PropertyTrackBarCtrl()
            : this(false, null)
        {
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="keepAfterEdit">If true the value of the track bar will be displayed 
        /// after the track bar is closed (e.g. Is not in edit mode). Else it won't be.
        /// shown (the previous display value will be used).</param>
        /// <param name="formatStr">The format string for double values (e.g. "#.00").
        /// If the value is an integer value, this string will be ignored.</param>
        public PropertyTrackBarCtrl(bool keepAfterEdit, string formatStr)
        {
            this.keepAfterEdit = keepAfterEdit;
            this.formatStr = formatStr;
        }
        #endregion

        #region internal members
        /// <summary>
        /// Gets the format string.
        /// </summary>
        /// <value>The format string.</value>
        internal string FormatString
        {
            get { return formatStr; }
        }

        #endregion

        #region IPropertyCtrl Members
        /// <summary>
        /// Gets the control that's visible by not selecting the property.
        /// </summary>
        /// <value>The look.</value>
        public PropertyValueLook Look
        {
            get
            {
                // Like the checkbox, the track bar stays visible outside edit mode only with
                // keepAfterEdit.
                if (keepAfterEdit)
                {
                    return PropertyValueLook.LookTrackBar;
                }
                else
                {
                    return PropertyValueLook.LookNone;
                }
            }
        }

        /// <summary>
        /// Gets the control that's visible by selecting the property.
        /// </summary>
        /// <value>The feel.</value>
        public PropertyValueFeel Feel
        {
            get { return PropertyValueFeel.FeelTrackbar; }
        }
        #endregion
    }
}
