namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Special property ctrl for a color.
    /// </summary>
    public class PropertyColorCtrl : IPropertyCtrl
    {
        #region private members
        private bool alphaColor;
        #endregion

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="alphaColor">If true then alpha color will be used (then the
        /// <see cref="System.Drawing.Color"/> value must be an argb value. Else a
        /// rgb value is expected.</param>
        public PropertyColorCtrl(bool alphaColor)          
        {
            this.alphaColor = alphaColor;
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
                // The alpha flag changes both the look and the editor: plain colours get a colour
                // chooser, alpha colours get a list.
                if (!alphaColor)
                {
                    return PropertyValueLook.LookColor;
                }
                else
                {
                    return PropertyValueLook.LookAlphaColor;
                }
            }
        }

        /// <summary>
        /// Gets the control that's visible by selecting the property. 
        /// </summary>
        /// <value>The feel.</value>
        public PropertyValueFeel Feel
        {
            get
            {
                if (!alphaColor)
                {
                    return PropertyValueFeel.FeelColorChooser;
                }
                else
                {
                    // Alpha colours are edited through a list rather than the colour chooser.
                    return PropertyValueFeel.FeelList;
                }
                               
            }
        }
        #endregion
    }
}
