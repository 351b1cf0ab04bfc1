namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Property ctrl with a textbox.
    /// </summary>
    public class PropertyTextboxCtrl : IPropertyCtrl
    {
        #region private members
        private bool password;
        #endregion

        #region constructors
        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="password">If true password char is set to '*'.</param>
        public PropertyTextboxCtrl(bool password)
        {
            // A single flag switches both look and feel to their password variants.
            this.password = password;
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
                // Password mode masks the value even when the property is not selected.
                if (password){ 
                    return PropertyValueLook.LookPassword; 
                }
                else { 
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
            get 
            {
                if (password)
                {
                    return PropertyValueFeel.FeelEditPassword;
                }
                else
                {
                    return PropertyValueFeel.FeelEdit;
                }
            }
        }
        #endregion
    }
}
