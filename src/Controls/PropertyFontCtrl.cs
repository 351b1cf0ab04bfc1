namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Special property ctrl for a font.
    /// </summary>
    public class PropertyFontCtrl : IPropertyCtrl
    {
        #region IPropertyCtrl Members
        /// <summary>
        /// Gets the control that's visible by not selecting the property.
        /// </summary>
        /// <value>The look.</value>
        public PropertyValueLook Look
        {
            // Nothing special is drawn when not selected; a font button appears only while
            // editing.
            get { return PropertyValueLook.LookNone; }
        }

        /// <summary>
        /// Gets the control that's visible by selecting the property.
        /// </summary>
        /// <value>The feel.</value>
        public PropertyValueFeel Feel
        {
            get { return PropertyValueFeel.FeelFontButton; }
        }
        #endregion
    }
}
