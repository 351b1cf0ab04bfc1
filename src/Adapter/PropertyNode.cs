using System.Collections.Generic;
using System.Diagnostics;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Class that represents a property node with proeprty items as children
    /// </summary>
    [DebuggerDisplay("Name={Name}; DisplayName={DisplayName}; Value={Value}")]
    public class PropertyNode : PropertyItemBase, IPropertyNode
    {
        private ICollection<IPropertyItem> propItems;

        /// <summary>
        /// Initializes a new instance of PropertyNode class.
        /// </summary>
        /// <param name="name">Name</param>
        public PropertyNode( string name)
            : base(name, null)
		{
		}

        /// <summary>
        /// Initializes a new instance of PropertyNode class.
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="value">Value</param>
        public PropertyNode(string name, object value)
            : base(name, value)
        {
        }

        #region IPropertyNode Members

        /// <summary>
        /// All hosted ProprtyItems.
        /// </summary>
        public System.Collections.Generic.ICollection<IPropertyItem> PropertyItems
        {
            get
            {
                // The list is created lazily, so the getter never returns null unless null was
                // assigned through the setter.
                if (propItems == null)
                {
                    propItems = new List<IPropertyItem>();
                }
                return propItems;
            }
            set
            {
                this.propItems = value;
            }
        }

        #endregion
    }
}
