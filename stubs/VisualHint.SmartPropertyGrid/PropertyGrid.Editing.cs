// Stand-in for the third-party property grid: the editing half of the control (built-in feels,
// the selected row's in-place control, the commit path); written from the callers in src/
// (PropertyEditor, ParameterManager, the feels and in-place controls in src/).
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    public partial class PropertyGrid
    {
        private Control inPlaceControl;

        /// <summary>The in-place control shown for the selected row, null when none.</summary>
        public Control InPlaceControl
        {
            get { return inPlaceControl; }
        }

        partial void InitEditing()
        {
            foreach (string name in new[] { "edit", "list", "datetime", "editpwd", "fontbutton", "editlist", "maskededit", "multilineedit", "trackbar", "updown" })
                RegisterFeel(name, new BuiltInFeel(this, name));
        }

        partial void SelectionChanged(Property previous)
        {
            if (inPlaceControl != null)
            {
                inPlaceControl.Visible = false;
                inPlaceControl = null;
            }
            Property row = SelectedRow;
            if (row == null || row.Value == null || !row.Enabled || row.Feel == null)
                return;
            PropertyEnumerator propEnum = SelectedPropertyEnumerator;
            if (!row.Feel.DontShowInPlaceCtrl(propEnum))
                row.Feel.ShowControl(row.GetValueRect(GetItemRect(propEnum)), propEnum);
        }

        /// <summary>Raises OnInPlaceCtrlCreated (for PropertyFeel).</summary>
        internal void InPlaceControlCreated(Control ctrl)
        {
            OnInPlaceCtrlCreated(new InPlaceCtrlCreatedEventArgs(ctrl));
        }

        /// <summary>Records the shown control and raises OnInPlaceCtrlVisible (for PropertyFeel).</summary>
        internal void InPlaceControlShown(Control ctrl, PropertyEnumerator propEnum)
        {
            inPlaceControl = ctrl;
            OnInPlaceCtrlVisible(new InPlaceCtrlVisibleEventArgs(propEnum, ctrl));
        }
    }
}
