/*
 * Shows a DSInPlaceEditButton in a grid value cell. It creates the control on first use and reuses
 * it for each later property shown. The editable flag given to the constructor overrides
 * read-only: the control is hidden only when the property value is read-only and the feel is not
 * editable. DontShowInPlaceCtrl and ShowControl apply the same test.
 */
using System.Drawing;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace torneTec.Common.PropertyConfiguration
{
    /// <KeepExternalReferences />
    class DSFeelEditButton : PropertyFeel
    {
        private bool _editable;

        /// <summary>
        /// Constructor
        /// </summary>
        public DSFeelEditButton(PropertyGrid grid, bool editable) : base(grid)
        {
            _editable = editable;
        }

        public override bool DontShowInPlaceCtrl(PropertyEnumerator propEnum)
        {
            return propEnum.Property.Value.IsReadOnly(propEnum) && !_editable;
        }

        public override Control ShowControl(Rectangle valueRect,
            PropertyEnumerator propEnum)
        {
            if (propEnum.Property.Value.IsReadOnly(propEnum) && !_editable)
                return null;

            DSInPlaceEditButton theCtrl;
            if (mInPlaceCtrl == null)
            {
                theCtrl = new DSInPlaceEditButton(_editable);
                theCtrl.Visible = false;
                theCtrl.Parent = mParentWnd;

                mInPlaceCtrl = theCtrl;
            }
            else
            {
                // The cast expects the stored control to be the one created in the branch above.
                theCtrl = (DSInPlaceEditButton)mInPlaceCtrl;
            }

            NotifyInPlaceControlCreated(propEnum);

            theCtrl.OwnerPropertyEnumerator = propEnum;
            theCtrl.Font = propEnum.Property.Value.Font;
            MoveControl(valueRect, propEnum);
            return base.ShowControl(valueRect, propEnum);
        }
    }
}
