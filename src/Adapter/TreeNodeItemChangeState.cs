/*
 * Kinds of tree node item change, as plain values rather than bit flags, with Refresh set apart at
 * 100.
 */
namespace torneTec.Common.PropertyConfiguration.Adapter
{
   public enum TreeNodeItemChangeState
   {
      None,
      Deleted,
      ChildAdded,
      ChildDeleted,
      Visible,
      DisplayName,
      Refresh = 100
   }
}
