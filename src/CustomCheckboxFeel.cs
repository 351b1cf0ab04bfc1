using System.Drawing;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;

namespace torneTec.Common.PropertyConfiguration
{
    sealed class CustomCheckboxFeel : PropertyFeel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomCheckboxFeel"/> class.
        /// </summary>
        /// <param name="grid">A property grid.</param>
        public CustomCheckboxFeel(PropertyGrid grid)
            : base(grid)
        {
        }
        
        /// <summary>
        /// Shows the dedicated checkbox control for the current property value.
        /// </summary>
        /// <remarks>This method overrides <see cref="PropertyFeel.ShowControl(Rectangle, PropertyEnumerator)"/>.</remarks>
        /// <param name="valueRect">The value display rectangle to show the control.</param>
        /// <param name="propEnum">An <see cref="PropertyEnumerator"/> instance.</param>
        /// <returns>A <see cref="Control"/> instance.</returns>
        public override Control ShowControl(Rectangle valueRect, PropertyEnumerator propEnum)
        {
            PropInPlaceCheckbox theCtrl;
            if (mInPlaceCtrl == null)
            {
                theCtrl = new CustomPropInPlaceCheckbox();
                theCtrl.Visible = false;
                theCtrl.Parent = mParentWnd;

                mInPlaceCtrl = theCtrl;
            }
            else
            {
                // The cast assumes the cached control was created by this feel.
                theCtrl = (CustomPropInPlaceCheckbox)mInPlaceCtrl;
            }

            NotifyInPlaceControlCreated(propEnum);

            theCtrl.OwnerPropertyEnumerator = propEnum;
            theCtrl.Font = propEnum.Property.Value.Font;
            MoveControl(valueRect, propEnum);
            return base.ShowControl(valueRect, propEnum);
        }
    }
}
