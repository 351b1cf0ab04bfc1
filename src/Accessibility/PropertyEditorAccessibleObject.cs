/*
 * Exposes a PropertyEditor to accessibility clients as exactly two children. Index 0 is the
 * editor's toolbar accessibility object and index 1 is a grid accessible object wrapping the same
 * editor; any other index yields null.
 */
namespace torneTec.Common.PropertyConfiguration.Accessibility
{
	internal sealed class PropertyEditorAccessibleObject : System.Windows.Forms.Control.ControlAccessibleObject
	{
		private torneTec.Common.PropertyConfiguration.PropertyEditor grid;
		public PropertyEditorAccessibleObject(PropertyEditor  ctrl)
			:base(ctrl)
		{
			grid = ctrl;
		}

		public override int GetChildCount()
		{
			return 2;	// toolbar & grid
		}
		
		/// <summary>
		/// A new grid accessible object is created on every call for index 1.
		/// </summary>
		public override System.Windows.Forms.AccessibleObject GetChild(int index)
		{
			if (index >= 0 && index < 2)
			{
				if (index == 0)
				{
					// toolbar
					return grid.Toolbar.AccessibilityObject;
				}
				else if (index == 1)
				{
					// grid
					return new GridAccessibleObject(grid);
				}
			}
			
			return null;
		}
	}
}
