using torneTec.Common.PropertyConfiguration.Adapter;
using System;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Provides data for the <see cref="PropertySelectionChanged"/> event.
    /// </summary>
    public sealed class PropertySelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertySelectionChangedEventArgs"/> class. 
        /// </summary>
        /// <param name="propertyItem">A property item.</param>
        public PropertySelectionChangedEventArgs(IPropertyItem propertyItem)
        {
            _propItem = propertyItem;
        }

        /// <summary>
        /// Gets the currently selected property item.
        /// </summary>
        public IPropertyItem PropertyItem
        {
            get { return _propItem; }
        }

        private IPropertyItem _propItem;
    }
}
