using System;
using System.Collections.Generic;
using System.Drawing;

namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Property ctrl with a list box
    /// </summary>
    public class PropertyListboxCtrl : PropertyDisplayValueBase, IPropertyCtrl, IPropertyImages
    {

        #region private members
        /// <summary>
        /// Null unless the obsolete constructor or setter supplied it.
        /// </summary>
        private IList<byte> enableStates;
        private System.Windows.Forms.ImageList images;
        #endregion

        #region constructors
        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="displayValues">The display values (must have min one item).</param>
        public PropertyListboxCtrl(IList<string> displayValues)
            : base(displayValues) 
        {
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="displayValues">The display values (must have min one item).</param>
        /// <param name="enableStates">The enable states of the dispplay values (must have 
        /// same length as display values, e.g. 1 = enabled, 0 = disabled).</param>
        [Obsolete("Enable states are no longer supported")]
        public PropertyListboxCtrl(IList<string> displayValues, IList<byte> enableStates) : base(displayValues)
        {
            // Assigned before the length check, but an exception thrown here discards the whole
            // object anyway.
            this.enableStates = enableStates;
            // Null is allowed; otherwise one state per display value, for example three values
            // need three states.
            if (enableStates != null && enableStates.Count != displayValues.Count)
            {
                throw new ArgumentOutOfRangeException("enableStates", "Length must be euqal to length of displayValues.");
            }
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
            get { return PropertyValueFeel.FeelList; }
        }

        /// <summary>
        /// Gets or sets the enables states.
        /// </summary>
        /// <value>The enables states.</value>
        [Obsolete("Enable states are no longer supported")]
        public IList<byte> EnablesStates
        {
            get { return enableStates; }
            // The setter does not repeat the constructor's length check, so a list of another
            // length can be set.
            set
            {
                enableStates = value;
            }
        }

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
