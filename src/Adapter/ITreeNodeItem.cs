#region Using directives

using System.Collections.Generic;

#endregion

// ReSharper disable CheckNamespace
namespace torneTec.Common.PropertyConfiguration.Adapter
// ReSharper restore CheckNamespace
{
   /// <summary>
   /// Provides a generic tree item to store properties and other tree nodes.
   /// </summary>
   public interface ITreeNodeItem : IDataItem
   {
      /// <summary>
      /// Stores the tree node items as a list of tree node items.
      /// </summary>
      ICollection<ITreeNodeItem> TreeNodeItems { get; set; }
      /// <summary>
      /// Stores the property nodes as a list of property nodes.
      /// </summary>
      ICollection<IPropertyNode> PropertyNodes { get; set; }
      /// <summary>
      /// A list of all additional commands that can be executed.
      /// </summary>
      IList<string> ContextMenuItems { get; set; }
      /// <summary>
      /// Parent of the tree node. Null for a root node.
      /// </summary>
      ITreeNodeItem Parent { get; set; }

   }
}
