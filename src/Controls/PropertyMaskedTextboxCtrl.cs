namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Property ctrl with a masked text box
    /// </summary>
    public class PropertyMaskedTextboxCtrl : IPropertyCtrl
    {
        #region private memebers
        /// <summary>
        /// The mask string is stored as given; no check is made on it.
        /// </summary>
        private string mask;
        #endregion

        #region constructors
        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="mask">The mask (e.g. for an ip address "000.000.000.000" see
        /// for also for MaskedTextBox.</param> 
        public PropertyMaskedTextboxCtrl(string mask)
        {
            this.mask = mask;
        }
        #endregion

        #region internal members
        /// <summary>
        /// Gets the mask.
        /// </summary>
        /// <value>The mask.</value>
        internal string Mask
        {
            get { return mask; }
        }

        #endregion

        #region IPropertyCtrl Members
        /// <summary>
        /// Gets the control that's visible by not selecting the property.
        /// </summary>
        /// <value>The look.</value>
        public PropertyValueLook Look
        {
            get { return PropertyValueLook.LookMaskedEdit; }
        }

        /// <summary>
        /// Gets the control that's visible by selecting the property.  
        /// </summary>
        /// <value>The feel.</value>
        public PropertyValueFeel Feel
        {
            get { return PropertyValueFeel.FeelMaskedEdit; }
        }
        #endregion
    }
}
