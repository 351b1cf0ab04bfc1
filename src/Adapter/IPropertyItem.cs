using System.Drawing;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Interface for property items
    /// </summary>
    public interface IPropertyItem : IDataItem
    {
        /// <summary>
        /// The parent data item
        /// </summary>
        IDataItem Parent { get; set; }

        /// <summary>
        /// The property value
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// The format to display the value
        /// </summary>
        DisplayValueFormatter DisplayValueFormat { get; set; }

        /// <summary>
        /// An "enabled" flag
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// A new forecolor for the value
        /// </summary>
        Color ValueForeColor { get; set; }

        /// <summary>
        /// A new backcolor for the value
        /// </summary>
        Color ValueBackColor { get; set; }
    }
}
