using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Provides a virtual ITreeNodeItem object that can be used to build complex trees of
    /// elements.
    /// </summary>
    /// <see cref="ITreeNodeItem"/>
    /// <remarks>
    /// A VirtualTreeNodeItem cannot have any property nodes as children.
    /// </remarks>
    public sealed class VirtualTreeNodeItem : ITreeNodeItem
    {
        private string name;
        private ITreeNodeItem parent;
        private string xmlData;
        private ModificationType modified = ModificationType.None;
        private bool expanded = false;

        /// <summary>
        /// Initializes a new instance of VirtualTreeNodeItem class.
        /// </summary>
        public VirtualTreeNodeItem()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Created eagerly, unlike TreeNodeItem, so the getter is non-null unless null is assigned.
        /// </summary>
        private ICollection<ITreeNodeItem> treeItems = new List<ITreeNodeItem>();
        /// <summary>
        /// Initializes a new instance of VirtualTreeNodeItem class.
        /// </summary>
        /// <param name="name">Name</param>
        public VirtualTreeNodeItem(string name)
		{
            this.name = name;
		}

        #region Implementation of ITreeNodeItem

        /// <summary>
        /// Collection of child tree node items
        /// </summary>
        public ICollection<ITreeNodeItem> TreeNodeItems 
        {
            get
            {
                return treeItems;
            }
            set
            {
                treeItems = value;
            }
        }
        /// <summary>
        /// Collection of child property items
        /// </summary>
        public ICollection<IPropertyNode> PropertyNodes 
        {
            // Always null, and the setter ignores its value. Callers must check for null before
            // enumerating.
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Context menu items
        /// </summary>
        public IList<string> ContextMenuItems 
        {
            // Always null; assignments are discarded.
            get
            {
                return null;
            }
            set
            {
            }
        }
        /// <summary>
        /// Parent of tree node item.
        /// </summary>
        public ITreeNodeItem Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
        /// <summary>
        /// Display name
        /// </summary>
        public string DisplayName
        {
            // Always empty; assignments are discarded.
            get
            {
                return string.Empty;
			}
			set
			{
			}
        }
        /// <summary>
        /// Description.
        /// </summary>
        public string Description
        {
            get
            {
                return String.Empty;
            }
            set
            {
            }
        }
        /// <summary>
        /// HelpId.
        /// </summary>
        public int HelpId
        {
            // -1 is always returned; assignments are discarded.
            get
            {
                return -1;
            }
            set
            {
            }
        }
        /// <summary>
        /// Visibility status.
        /// </summary>
        public bool Visible
        {
            // Always visible; assignments are discarded.
            get
            {
                return true;
            }
            set
            {
            }
        }
        /// <summary>
        /// Index to the image of a collection of Image objects 
        /// that inherited from ITreeNodeItemView and set in HostingForm. 
        /// The default value is -1.
        /// An image is not displayed when you negative value is set.
        /// </summary>
        public int ImageIndex
        {
            // Always -1, which per the summary shows no image.
            get
            {
                return -1;
            }
            set
            {
            }
        }
        /// <summary>
        /// Background color of tree node item.
        /// </summary>
        public Color BackColor
        {
            // Color.Empty is always returned for both colours and the font is always null, so the
            // control's defaults apply.
            get
            {
                return Color.Empty;
            }
            set
            {
            }
        }
        /// <summary>
        /// Foreground color of tree node item.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return Color.Empty;
            }
            set
            {
            }
        }
        /// <summary>
        /// Optional xml infos, e.g. for defining a certain 
        /// appearence or presentation.
        /// </summary>
        public string XmlData
        {
            get
            {
                return xmlData;
            }
            set
            {
                xmlData = value;
            }
        }
        /// <summary>
        /// Font of the TreeNodeItem. The UnionTreeControl will
        /// try to set the font during creation of the visual
        /// node space.
        /// </summary>
        public System.Drawing.Font Font
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Modified status.
        /// </summary>
        public ModificationType Modified
        {
            get
            {
                return modified;
            }
            set
            {
                modified = value;
            }
        }
        /// <summary>
        /// Indicates whether a tree node item is expanded or collapsed.
        /// </summary>
        public bool Expanded
        {
            get
            {
                return expanded;
            }
            set
            {
                expanded = value;
            }
        }
        #endregion

    }
}
