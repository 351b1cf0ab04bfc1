using System.Collections.Generic;

namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Property ctrl with radio buttons
    /// </summary>
    public class PropertyRadioButtonCtrl : PropertyDisplayValueBase, IPropertyCtrl
    {
        #region constructors
        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="displayValues">The display values (must have min two item).</param>
        public PropertyRadioButtonCtrl(IList<string> displayValues)
            : base(displayValues) 
        { 
        }
        #endregion

        #region IPropertyCtrl Members
        /// <summary>
        /// Gets the control that's visible by not selecting the property.
        /// </summary>
        /// <value>The look.</value>
        public PropertyValueLook Look
        {
            // Radio buttons stay visible when the property is not selected.
            get { return PropertyValueLook.LookRadioButton; }
        }

        /// <summary>
        /// Gets the control that's visible by selecting the property.
        /// </summary>
        /// <value>The feel.</value>
        public PropertyValueFeel Feel
        {
            get { return PropertyValueFeel.FeelRadioButton; }
        }
        #endregion
    }
}
