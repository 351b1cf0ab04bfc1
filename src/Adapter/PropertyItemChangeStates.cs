/*
 * Flags naming which aspects of a property item changed; each value is a distinct bit, so several
 * can be combined with bitwise OR.
 */
#region Using directives

using System;

#endregion

namespace torneTec.Common.PropertyConfiguration.Adapter
{
   [Flags]
   public enum PropertyItemChangeStates
   {
      None = 0,
      Value = 1,
      Visible = 2,
      ReadOnly = 4,
      Enable = 8,
      Range = 16,
      DisplayValues = 32,
      DisplayName = 64,
   }
}
