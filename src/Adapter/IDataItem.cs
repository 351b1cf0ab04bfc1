using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.PropertyConfiguration.Controls;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Interface for generic data items
    /// </summary>
    public interface IDataItem
    {
        /// <summary>
        /// A name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// An altered name
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// A description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// An id
        /// </summary>
        int HelpId { get; set; }

        /// <summary>
        /// A visibility flag
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// An image index
        /// </summary>
        int ImageIndex { get; set; }

        /// <summary>
        /// A background color
        /// </summary>
        Color BackColor { get; set; }

        /// <summary>
        /// A foreground color
        /// </summary>
        Color ForeColor { get; set; }

        /// <summary>
        /// A xml data field
        /// </summary>
        string XmlData { get; set; }

        /// <summary>
        /// A font of an data item.
        /// </summary>
        Font Font { get; set; }

        /// <summary>
        /// A modification type member to declare how an item is modified by dependencies.
        /// </summary>
        ModificationType Modified { get; set; }

        /// <summary>
        /// An expanded flag to set the expand property in view.
        /// </summary>
        bool Expanded { get; set; }
    }
}
