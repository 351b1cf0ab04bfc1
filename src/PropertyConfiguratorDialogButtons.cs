namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Enumeration indicating which buttons should be visible on the dialog
    /// </summary>
    public enum PropertyConfiguratorDialogButtons : int
    {
        /// <summary>
        /// All Buttons will be visible on the dialog. This is the default.
        /// </summary>
        ShowAllButtons = 0,

        /// <summary>
        /// All Buttons will be hidden on the dialog
        /// </summary>
        HideAllButtons = 1,
    }
}
