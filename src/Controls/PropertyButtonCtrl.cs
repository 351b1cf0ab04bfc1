namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Property ctrl with a simple button
    /// </summary>
    public class PropertyButtonCtrl : IPropertyCtrl
    {
        #region private memebers

        private string buttonText;
        private bool editable;

        #endregion

        #region constructors
        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="editable">Is true input can be edited else false.</param>
        public PropertyButtonCtrl(bool editable)
            : this(editable, null)
        {
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="editable">Is true input can be edited else false.</param>
        /// <param name="buttonText">Text for the button</param>
        public PropertyButtonCtrl(bool editable, string buttonText)
        {
            this.editable = editable;
            // A null text falls back to "..."; the ButtonText setter applies no such fallback, so
            // null can still be set later.
            this.buttonText = (buttonText == null) ? "..." : buttonText;
        }
        #endregion

        #region public properties
        /// <summary>
        /// Gets or sets the button text.
        /// </summary>
        /// <value>The button text.</value>
        public string ButtonText
        {
            get { return buttonText; }
            set { buttonText = value; }
        }

        /// <summary>
        /// Gets whether user can edit the text box or not.
        /// </summary>
        /// <value>The button text.</value>
        public bool Editable
        {
            get { return editable; }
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
            get 
            { 
                // Not editable gives a plain button; editable gives a text field with a button
                // beside it.
                if (!editable) {
                    return PropertyValueFeel.FeelButton;
                }
                else {
                    return PropertyValueFeel.FeelEditButton;
                }
            }
        }

        #endregion
    }
}
