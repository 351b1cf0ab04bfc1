using System.Collections.Generic;

namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Property ctrl with a combo box
    /// </summary>
    public class PropertyComboboxCtrl : PropertyDisplayValueBase, IPropertyCtrl, IPropertyImages
    {
        #region private members
        /// <summary>
        /// Stays null until the Images setter is called.
        /// </summary>
        private System.Windows.Forms.ImageList images;
        #endregion

        #region constructors
        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="displayValues">The display values (must have min one item).</param>
        public PropertyComboboxCtrl(IList<string> displayValues)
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
            get { return PropertyValueLook.LookNone; }
        }

        /// <summary>
        /// Gets the control that's visible by selecting the property.
        /// </summary>
        /// <value>The feel.</value>
        public PropertyValueFeel Feel
        {
            // An editable list, so the user may type a value not among the display values.
            get { return PropertyValueFeel.FeelEditList; }
        }
        #endregion

        #region IPropertyImages Members


        /// <summary>
        /// Image list to display images on the client.
        /// </summary>
        public System.Windows.Forms.ImageList Images
        {
            get
            {
                return images;
            }
            set
            {
                images = value;
            }
        }

        #endregion
    }
}
