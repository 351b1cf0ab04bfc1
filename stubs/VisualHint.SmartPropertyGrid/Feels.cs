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

        private readonly PropertyGrid grid;

        public PropertyFeel(PropertyGrid grid)
        {
            this.grid = grid;
            mParentWnd = grid.InternalGrid;
        }

        /// <summary>
        /// Shows the in-place control over the value cell, loaded with the row's value, and returns it;
        /// for a row that is not selected, selects it (which shows the control).
        /// </summary>
        public virtual Control ShowControl(Rectangle valueRect, PropertyEnumerator propEnum)
        {
            if (mInPlaceCtrl == null)
                return null;
            if (!propEnum.Property.Selected && grid.SelectProperty(propEnum))
                return mInPlaceCtrl;
            MoveControl(valueRect, propEnum);
            IValueEditor editor = mInPlaceCtrl as IValueEditor;
            if (editor != null)
                editor.LoadValue();
            mInPlaceCtrl.Visible = true;
            mInPlaceCtrl.BringToFront();
            grid.InPlaceControlShown(mInPlaceCtrl, propEnum);
            return mInPlaceCtrl;
        }

        /// <summary>True when the row shows no in-place control.</summary>
        public virtual bool DontShowInPlaceCtrl(PropertyEnumerator propEnum) => false;

        /// <summary>Raises the grid's OnInPlaceCtrlCreated for the cached control.</summary>
        protected void NotifyInPlaceControlCreated(PropertyEnumerator propEnum) => grid.InPlaceControlCreated(mInPlaceCtrl);

        /// <summary>Puts the in-place control over the value cell.</summary>
        protected void MoveControl(Rectangle valueRect, PropertyEnumerator propEnum)
        {
            if (mInPlaceCtrl != null)
                grid.PlaceControl(mInPlaceCtrl, valueRect);
        }
    }

    /// <summary>The built-in feels, registered by name when the grid is made.</summary>
    internal class BuiltInFeel : PropertyFeel
    {
        private readonly string name;

        public BuiltInFeel(PropertyGrid grid, string name) : base(grid)
        {
            this.name = name;
        }

        public override Control ShowControl(Rectangle valueRect, PropertyEnumerator propEnum)
        {
            if (mInPlaceCtrl == null)
            {
                mInPlaceCtrl = Create();
                mInPlaceCtrl.Visible = false;
                mInPlaceCtrl.Parent = mParentWnd;
                NotifyInPlaceControlCreated(propEnum);
            }
            ((IInPlaceControl)mInPlaceCtrl).OwnerPropertyEnumerator = propEnum;
            mInPlaceCtrl.Font = propEnum.Property.Value.Font;
            return base.ShowControl(valueRect, propEnum);
        }

        private Control Create()
        {
            switch (name)
            {
                case "list":
                case "editlist":
                    return new PropInPlaceList(name == "editlist");
                case "updown":
                    return new PropInPlaceUpDown();
                case "datetime":
                    return new PropInPlaceDateTime();
                case "trackbar":
                    return new PropInPlaceTrackBar();
                case "fontbutton":
                    return new PropInPlaceFontButton();
            }
            // "edit", "editpwd", "maskededit" (the mask is checked on commit), "multilineedit"
            return new PropInPlaceTextbox { PasswordChar = name == "editpwd" ? '*' : '\0', Multiline = name == "multilineedit" };
        }
    }
}
