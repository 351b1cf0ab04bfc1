namespace torneTec.Common.PropertyConfiguration.Controls
{
    /// <summary>
    /// Property ctrl with a button that opens a dialog for custom editing. 
    /// </summary>
    /// <remarks>After editing the property value should be set manually <see cref="System.Windows.Forms.Form"/>.
    /// To get the property value the property has to implement the IDataSourceAdapterPlugin interface, 
    /// than in the adapter plugin the ctrl data will be passed.
    /// </remarks>
    public class PropertyCustomCtrl : PropertyButtonCtrl
    {
        #region private members
        /// <summary>
        /// Held here for the adapter plugin; this class does not read it.
        /// </summary>
        private object data;
        #endregion
        
        #region constructors
        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="editable">Is true input can be edited else false.</param>
        /// <param name="buttonText">Text for the button</param>
        /// <param name="data">The custom data object</param>
        public PropertyCustomCtrl(bool editable, string buttonText, object data)
            : base(editable, buttonText) { this.data = data; }
        #endregion
        #region public members
        /// <summary>
        /// Gets or sets the custom data.
        /// </summary>
        /// <value>The data.</value>
        public object Data
        {              
            // The getter and setter pass the reference through with no copy or check.
            get { return data; }
            set { data = value; }                
        }
        #endregion
    }
}
