using System;
using System.Windows.Forms;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Interface for data source adapter implementations
    /// </summary>
    public interface IDataSourceAdapter : IDisposable
    {
        /// <summary>
        /// Initializes the adapter
        /// </summary>
        /// <param name="propertyConfigurator">callback to the property configurator</param>
        /// <returns>throws exception if initialization failed</returns>
        void Initialize(IPropertyConfiguratorCallback propertyConfigurator);

        /// <summary>
        /// Create structure of tree node items and property items
        /// </summary>
        /// <param name="dataSource">data source from caller</param>
        /// <param name="selectedItem">item to select in the treeview</param>
        void BuildDataStructure(object dataSource, object selectedItem);

        /// <summary>
        /// Commits changed values.
        /// </summary>
        /// <returns>true if successful</returns>
        bool Commit();

        /// <summary>
        /// Returns the root node
        /// </summary>
        ITreeNodeItem RootNode { get; set; }

        /// <summary>
        /// Returns the seleected item
        /// </summary>
        ITreeNodeItem SelectedNode { get; set; }

        /// <summary>
        /// Returns the image list from the treeview
        /// </summary>
        ImageList Images { get; set; }

        /// <summary>
        /// Check whether configuration is possible for given data source and selection
        /// </summary>
        /// <param name="dataSource">the data source</param>
        /// <param name="selectedItem">the selected item</param>
        /// <returns>true for "configuration allowed"</returns>
        bool CanConfigure(object dataSource, object selectedItem);

    }
}
