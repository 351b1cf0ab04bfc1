using System;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Event arguments for property item changed events.
    /// </summary>
    public class PropertyItemChangedEventArgs : EventArgs
    {
        private IPropertyItem item;
        private PropertyItemChangeStates itemState;
        /// <summary>
        /// Initializes a new instance of PropertyItemChangedEventArgs class.
        /// </summary>
        /// <param name="item">PropertyItem that has been changed</param>
        /// <param name="itemState">New state of item</param>
        public PropertyItemChangedEventArgs(IPropertyItem item, PropertyItemChangeStates itemState):
            base()
        {
            this.item = item;
            this.itemState = itemState;
        }

        /// <summary>
        /// PropertyItem of event
        /// </summary>
        public IPropertyItem Item 
        {
            get
            {
                return item;
            }
            set
            {
                item = value;
            }
        }

        /// <summary>
        /// State of PropertyItem of event
        /// </summary>
        public PropertyItemChangeStates ChangeStates
        {
            get
            {
                return itemState;
            }
            set
            {
                itemState = value;
            }
        }
    }
}
