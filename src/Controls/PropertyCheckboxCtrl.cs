using System.Collections.Generic;

namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Property ctrl with a check box
    /// </summary>
    public class PropertyCheckboxCtrl : PropertyDisplayValueBase, IPropertyCtrl
    {
        #region private memebers
        
        /// <summary>
        /// Decides whether the checkbox stays visible when the property is not selected.
        /// </summary>
        private bool keepAfterEdit;

        #endregion

        #region constructors
        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="displayValues">The display values (must have two items).</param>
        public PropertyCheckboxCtrl(IList<string> displayValues)
            : this(displayValues, true)
        {
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="displayValues">The display values (must have two items).</param>
        /// <param name="keepAfterEdit">If true the checkbox will be displayed after
        /// the check box is closed (e.g. is not in edit mode). Else it won't be
        /// shown (the previous state will be used).</param>
        public PropertyCheckboxCtrl(IList<string> displayValues, bool keepAfterEdit)
            : base(displayValues) 
        {
            this.keepAfterEdit = keepAfterEdit;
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
                // With keepAfterEdit false, nothing is drawn outside edit mode and the earlier
                // state is shown instead.
                if (keepAfterEdit) {
                    return PropertyValueLook.LookCheckbox;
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
            get { return PropertyValueFeel.FeelCheckbox; }
        }
        #endregion
    }
}
