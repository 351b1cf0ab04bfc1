using System;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Provides data for the data event of <see cref="AbstractConfigurationEditor.AfterDirty">AfterDirty</see> event.
    /// </summary>
    /// <remarks>This event argument is only dispatched for the AfterDirty event of <see cref="AbstractConfigurationEditor"/>
    /// with <see cref="ConfiguratorEditorMode.ManualControl"/> set for <see cref="AbstractConfigurationEditor.EditorMode">EditorMode</see>.</remarks>
    public class ConfigurationDirtyEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationDirtyEventArgs"/> class. 
        /// </summary>
        /// <param name="dataSource">The adapter's data source object to receive the dirty event for.</param>
        public ConfigurationDirtyEventArgs(object dataSource)
        {
            _dataSource = dataSource;
        }

        /// <summary>
        /// Gets the data source of the dispatched event.
        /// </summary>
        public object DataSource
        {
            // Marshals the getter as IUnknown so COM clients receive the data source as a plain
            // object interface.
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            get { return _dataSource; }
        }

        private object _dataSource;
    }
}
