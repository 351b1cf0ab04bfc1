using System.Runtime.InteropServices;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Use this delegate in your property configurator implementation to intercept an event, when the data source is 
    /// "dirty" and configuration data is available.
    /// </summary>
    /// <param name="sender">an RCP client</param>
    /// <param name="e">ConfigurationDirty event args</param>
    public delegate void ConfigurationDirtyEventHandler(object sender, ConfigurationDirtyEventArgs e);

    /// <summary>
    /// Events of the property configurator.
    /// </summary>
    public interface IPropertyConfiguratorEvents
    {
        /// <summary>
        /// RCP clients implement this handler to cache the changed data source.
        /// </summary>
        /// <param name="sender">an RCP client</param>
        /// <param name="arg">ConfigurationDirty event args</param>
        [DispId(1)]
        void ConfigurationDirty([In] [MarshalAs(UnmanagedType.IDispatch)] object sender, ConfigurationDirtyEventArgs arg);
    }
}
