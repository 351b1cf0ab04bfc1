using System;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Event arguments for tree node item changed events.
    /// </summary>
    public class TreeNodeItemChangedEventArgs : EventArgs
    {
        private ITreeNodeItem item;
        private TreeNodeItemChangeState itemState;

        /// <summary>
        /// Initializes a new instance of TreeNodeItemChangedEventArgs class.
        /// </summary>
        /// <param name="item">TreeNodeItem that has been changed</param>
        /// <param name="itemState">New state of item</param>
        public TreeNodeItemChangedEventArgs(ITreeNodeItem item, TreeNodeItemChangeState itemState):
            base()
        {
            this.item = item;
            this.itemState = itemState;
        }
        /// <summary>
        /// TreeNodeItem of event
        /// </summary>
        public ITreeNodeItem Item
        {
            get
            {
                return item;
            }
        }
        /// <summary>
        /// State of TreeNodeItem of event
        /// </summary>
        public TreeNodeItemChangeState ChangeState
        {
            get
            {
                return itemState;
            }
        }
    }
}
