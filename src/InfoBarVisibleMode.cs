namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// The visible modes of the infobar.
    /// </summary>
    public enum InfoBarVisibleMode
    {
        /// <summary>
        /// Default visible mode. Same as HiddenIfEmpty.
        /// </summary>
        Default,
        /// <summary>
        /// Always visible.
        /// </summary>
        Visible,
        /// <summary>
        /// Always hidden.
        /// </summary>
        Hidden,
        /// <summary>
        /// Default visible mode. (<see cref="InfoBarVisibleMode.Default"/>)
        /// </summary>
        HiddenIfEmpty = Default
    }
}
