using System.Collections.Generic;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Data source model tree and view synchronisation.
    /// This interface had to be implemented by the configuration client to pick up an updated 
    /// data source and the re-flush the adapter from the updated data source.
    /// </summary>
    internal interface IParameterManager
    {
        /// <summary>
        /// Set the root nodes to be handled by the adapter.Filled from client with the data source.
        /// </summary>
        /// <param name="rootNodes">the root node set of the current data structure</param>
        void Populate(ICollection<Adapter.IPropertyNode> rootNodes);

        /// <summary>
        /// Updates the model from the adapter (updated negative properties due to values check and 
        /// limitation validation).
        /// </summary>
        /// <param name="properties">the updated parameter from the adapter</param>
        void Update(IEnumerable<Adapter.PropertyItemChangedEventArgs> properties);
    }
}
