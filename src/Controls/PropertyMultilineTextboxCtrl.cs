namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Property ctrl with a multiline textbox.
    /// </summary>
    public class PropertyMultilineTextboxCtrl : IPropertyCtrl
    {
        #region private memebers
        /// <summary>
        /// Row count used when the bool constructor is passed true.
        /// </summary>
        private const int DEFAULT_MAX_ROWS = 4;

        private int maxRows;
        private bool acceptReturn;
        #endregion

        #region constructors
        /// <summary>
        /// Empty Contructor for fixed row count.
        /// </summary>
        public PropertyMultilineTextboxCtrl()
            : this(true)
        {
        }

        /// <summary>
        /// Contructor to set Default Max rows.
        /// </summary>
        /// <param name="defaultMaxRows">default max rows = 4</param>
        public PropertyMultilineTextboxCtrl(bool defaultMaxRows)
        {
            // False gives 0, which stands for an undefined row count.
            this.maxRows = defaultMaxRows ? DEFAULT_MAX_ROWS : 0;
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="maxRows">The max rows that will be displayed (set 0 for 
        /// undefined rows).</param>
        public PropertyMultilineTextboxCtrl(int maxRows)
        {
            // 0 means undefined rows; the value is not range checked.
            this.maxRows = maxRows;
        }
        #endregion

        #region public members
        /// <summary>
        /// Gets the max rows.
        /// </summary>
        /// <value>The max rows.</value>
        public int MaxRows
        {
            get { return maxRows; }
        }

        /// <summary>
        /// Gets or sets if the multiline textbox gets when pressing returns and moves the 
        /// focus out of the multiline textbox, or if the default button for the form gets 
        /// the the click event (e.g. like the "OK" button).
        /// </summary>
        /// <value>True the multiline textbox accepts returns.</value>
        public bool AcceptsReturn
        {
            // Defaults to false because the field is never set in any constructor.
            get { return acceptReturn; }
            set { acceptReturn = value; }
        }
        #endregion

        #region IPropertyCtrl Members
        /// <summary>
        /// Gets the control that's visible by not selecting the property.
        /// </summary>
        /// <value>The look.</value>
        public PropertyValueLook Look
        {
            get { return PropertyValueLook.LookMultilineEdit; }
        }

        /// <summary>
        /// Gets the control that's visible by selecting the property.
        /// </summary>
        /// <value>The feel.</value>
        public PropertyValueFeel Feel
        {
            get 
            { 
                return PropertyValueFeel.FeelMultilineEdit; 
            }
        }
        #endregion
    }
}
