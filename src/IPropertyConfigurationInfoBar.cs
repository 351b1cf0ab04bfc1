using System.Collections.Generic;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Info bar to implement by the client for exchange action notifications, warnings, status or info messages.
    /// </summary>
    public interface IPropertyConfigurationInfoBar
    {
        /// <summary>
        /// Add info text to info bar.
        /// </summary>
        /// <param name="item">the info bar item</param>
        int AddItem(PropertyConfigurationInfoBarItem item);

        /// <summary>
        /// Remove last item.
        /// </summary>
        int RemoveLastItem();

        /// <summary>
        /// Clear all info bar items from the info bar collection.
        /// </summary>
        void Clear();

        /// <summary>
        /// Return the number of info bar items currently in this info bar.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Visibility of info bar.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Indicates whether the grid of info bar items is allowed to overflow the drawn size.
        /// </summary>
        bool CanOverflow { get; set; }

        /// <summary>
        /// Return the collection of info bar items.
        /// </summary>
        IList<PropertyConfigurationInfoBarItem> InfoBarItems { get; }
    }
}
