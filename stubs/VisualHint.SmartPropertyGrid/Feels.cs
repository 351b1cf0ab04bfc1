// Stand-in for the feels (editing behaviours) of the third-party property grid; written from the
// callers in src/ (CustomCheckboxFeel, CustomRadioButtonFeel, DSFeelEditButton,
// PropertyFeelMapper, PropertyEditor, ParameterManager).
using System.Drawing;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>
    /// Edits a row's value through one in-place control that the feel creates once and reuses
    /// for every row using it.
    /// </summary>
    public class PropertyFeel
    {
        /// <summary>The cached in-place control.</summary>
        protected Control mInPlaceCtrl;

        /// <summary>The parent of the in-place control: the grid's InternalGrid.</summary>
        protected Control mParentWnd;

        internal readonly PropertyGrid Grid;

        public PropertyFeel(PropertyGrid grid)
        {
            Grid = grid;
            mParentWnd = grid.InternalGrid;
        }

        /// <summary>Shows the in-place control over the value cell and returns it.</summary>
        public virtual Control ShowControl(Rectangle valueRect, PropertyEnumerator propEnum)
        {
            if (mInPlaceCtrl == null)
                return null;
            MoveControl(valueRect, propEnum);
            mInPlaceCtrl.Visible = true;
            Grid.InPlaceControlShown(mInPlaceCtrl, propEnum);
            return mInPlaceCtrl;
        }

        /// <summary>True when the row shows no in-place control.</summary>
        public virtual bool DontShowInPlaceCtrl(PropertyEnumerator propEnum)
        {
            return false;
        }

        /// <summary>Raises the grid's OnInPlaceCtrlCreated for the cached control.</summary>
        protected void NotifyInPlaceControlCreated(PropertyEnumerator propEnum)
        {
            Grid.InPlaceControlCreated(mInPlaceCtrl);
        }

        /// <summary>Puts the in-place control over the value cell.</summary>
        protected void MoveControl(Rectangle valueRect, PropertyEnumerator propEnum)
        {
            if (mInPlaceCtrl != null)
                mInPlaceCtrl.Bounds = valueRect;
        }
    }

    /// <summary>The built-in feels, registered by name when the grid is made.</summary>
    internal class BuiltInFeel : PropertyFeel
    {
        internal readonly string Name;

        public BuiltInFeel(PropertyGrid grid, string name) : base(grid)
        {
            Name = name;
        }

        public override Control ShowControl(Rectangle valueRect, PropertyEnumerator propEnum)
        {
            if (mInPlaceCtrl == null)
            {
                mInPlaceCtrl = new PropInPlaceTextbox();
                mInPlaceCtrl.Visible = false;
                mInPlaceCtrl.Parent = mParentWnd;
            }
            NotifyInPlaceControlCreated(propEnum);
            ((IInPlaceControl)mInPlaceCtrl).OwnerPropertyEnumerator = propEnum;
            mInPlaceCtrl.Text = propEnum.Property.Value.DisplayString;
            return base.ShowControl(valueRect, propEnum);
        }
    }
}
