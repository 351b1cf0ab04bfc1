namespace torneTec.Common.PropertyConfiguration.Accessibility
{
    /// <summary>
    /// Property editor table column enumeration
    /// </summary>
    enum GridColumn
    {
        /// <summary>
        /// label column
        /// </summary>
        Label,
        /// <summary>
        /// value column
        /// </summary>
        Value
    };

}
