namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Property ctrl with an up down ctrl (with value check).
    /// </summary>
    public class PropertyUpDownCtrl : IPropertyCtrl
    {
        #region IPropertyCtrl Members
        /// <summary>
        /// Gets the control that's visible by not selecting the property.
        /// </summary>
        /// <value>The look.</value>
        public PropertyValueLook Look
        {
            // Nothing special is drawn outside edit mode; the up down control appears only while
            // selected.
            get { return PropertyValueLook.LookNone; }
        }

        /// <summary>
        /// Gets the control that's visible by selecting the property.
        /// </summary>
        /// <value>The feel.</value>
        public PropertyValueFeel Feel
        {
            get { return PropertyValueFeel.FeelUpDown; }
        }
        #endregion
    }
}
