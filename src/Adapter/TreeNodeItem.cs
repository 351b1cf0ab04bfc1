using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Class that represents a tree node and having tree nodes as well as property nodes as children
    /// </summary>
    [DebuggerDisplay("Name={Name}; DisplayName={DisplayName}")]
    public class TreeNodeItem : DataItemBase, ITreeNodeItem
    {
        private ITreeNodeItem parent;
        private IList<string> contextMenuItems;
        private ICollection<IPropertyNode> propertyNodes;
        private ICollection<ITreeNodeItem> treeItems;

        /// <summary>
        /// Initializes a new instance of TreeNodeItem class
        /// </summary>
        /// <param name="name">Name</param>
		public TreeNodeItem(string name)
			: base(name)
		{
		}

        #region ITreeNodeItem Members

        /// <summary>
        /// All hosted tree node items
        /// </summary>
        public ICollection<ITreeNodeItem> TreeNodeItems
        {
            get 
            {
                // The child lists are created lazily, so the getters never return null unless null
                // was assigned through the setter.
                if (treeItems == null)
                {
                    treeItems = new List<ITreeNodeItem>();
                }
                return treeItems;
            }
            set
            {
                treeItems = value;
            }
        }
        /// <summary>
        /// All hosted property nodes.
        /// </summary>
        public ICollection<IPropertyNode> PropertyNodes
        {
            get 
            {
                if (propertyNodes == null)
                {
                    propertyNodes = new List<IPropertyNode>();
                }
                return propertyNodes;
            }
            set
            {
                propertyNodes = value;
            }
        }

        /// <summary>
        /// Context menu items
        /// </summary>
        public IList<string> ContextMenuItems 
        {
            // No lazy default here; this stays null until it is set.
            get
            {
                return contextMenuItems;
            }
            set
            {
                contextMenuItems = value;
            }
        }
        /// <summary>
        /// Parent of tree node item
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
        #endregion
    }
}
