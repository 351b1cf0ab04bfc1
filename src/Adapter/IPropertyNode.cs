using System.Collections.Generic;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Interface for property nodes
    /// </summary>
    public interface IPropertyNode : IPropertyItem
    {
        /// <summary>
        /// A collection of property items
        /// </summary>
        ICollection<IPropertyItem> PropertyItems { get; set; }
    }
}
