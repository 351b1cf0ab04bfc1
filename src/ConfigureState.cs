namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Configuration state of data source
    /// </summary>
    public enum ConfigureState
    {
        /// <summary>
        /// Configuration state is not set
        /// </summary>
        None,
        /// <summary>
        /// Data source is configurable
        /// </summary>
        Configurable,
        /// <summary>
        /// Data source is not configurable.Possibly the adapter had none met the requirements to aply 
        /// to the selected data source.
        /// </summary>
        NotConfigurable,
        /// <summary>
        /// This implementation and installed adapters do not support parameter configuration at all.
        /// </summary>
        NotSupported
    }
}
