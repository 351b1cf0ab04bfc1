using System.Windows.Forms;

namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Property ctrl fot hyperlink.
    /// </summary>
    public class PropertyHyperlinkCtrl : IPropertyCtrl
    {
        #region IPropertyCtrl Members
        /// <summary>
        /// Gets the control that's visible by not selecting the property.
        /// </summary>
        /// <value>The look.</value>
        public PropertyValueLook Look
        {
            // Uses a plain edit field while selected; nothing here builds a link.
            get { return PropertyValueLook.LookNone; }
        }

        /// <summary>
        /// Gets the control that's visible by selecting the property.
        /// </summary>
        /// <value>The feel.</value>
        public PropertyValueFeel Feel
        {
            get { return PropertyValueFeel.FeelEdit; }
        }
        #endregion
    }
}
