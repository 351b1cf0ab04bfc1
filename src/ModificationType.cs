namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// ModificationType is used to indicate which action caused the modification of the property item.
    /// </summary>
    public enum ModificationType
    {
        /// <summary>
        /// The value is not modified.
        /// </summary>
        None,
        /// <summary>
        /// The value is modified by direct user input.
        /// </summary>
        Requested,
        /// <summary>
        /// The value is modified by a dependency.
        /// </summary>
        Dependend,
        /// <summary>
        /// The value of the property item is modified by a triggered action of another parameter.
        /// </summary>
        Triggered,
    }
}
