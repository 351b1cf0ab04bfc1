/*
 * Provides an in-place edit button whose accessibility object exposes exactly two children: the
 * embedded text box and a push button. The text box child is the text box's own accessibility
 * object, given a default name when it has none. The button child is created on each request and
 * hands its bounds and its Press action to the control.
 */
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.PropertyConfiguration.Accessibility;
using VisualHint.SmartPropertyGrid;

namespace torneTec.Common.PropertyConfiguration
{
    class DSInPlaceEditButton : PropInPlaceButton
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DSInPlaceEditButton(bool editable) : base(editable) {}

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new InPlaceEditButtonAO(this);
        }

        private sealed class InPlaceEditButtonAO : Control.ControlAccessibleObject
        {
            // Fields
            private DSInPlaceEditButton btnCtrl;

            // Constructor
            public InPlaceEditButtonAO(DSInPlaceEditButton btnCtrl)
                : base(btnCtrl)
            {
                this.btnCtrl = btnCtrl;
            }

            // Properties
            public override string Name
            {
                get
                {
                    return AccessibleNames.InPlaceEditButton;
                }
                set
                {
                    // Ignore
                }
            }

            // Methods
            public override int GetChildCount()
            {
                // The fixed count matches GetChild, where index 0 is the text box and index 1 is
                // the button; any other index gives null.
                return 2;
            }

            public override AccessibleObject GetChild(int index)
            {
                if (index == 0)
                {
                    AccessibleObject txtBoxAO = this.btnCtrl.TextBox.AccessibilityObject;
                    // A name is set only when the text box has none, so a name assigned elsewhere
                    // is kept; because this writes to the text box's own accessibility object, the
                    // default name stays after the first call.
                    if (string.IsNullOrEmpty(txtBoxAO.Name))
                        txtBoxAO.Name = AccessibleNames.InPlaceEdit;
                    return txtBoxAO;
                }
                else if (index == 1)
                {
                    return new InPlaceButtonAO(this.btnCtrl);
                }

                return null;
            }

            private sealed class InPlaceButtonAO : AccessibleObject
            {
                private DSInPlaceEditButton parent;

                public InPlaceButtonAO(DSInPlaceEditButton parent)
                {
                    this.parent = parent;
                }

                public override string Name
                {
                    get
                    {
                        return AccessibleNames.InPlaceButton;
                    }

                    set
                    {
                        // Ignore
                    }
                }

                public override AccessibleRole Role 
                {
                    get
                    {
                        return AccessibleRole.PushButton;
                    }
                }
                
                public override Rectangle Bounds
                {
                    get 
                    {
                        // A Graphics object is needed because GetButtonRect takes one. It is
                        // created and disposed on each read, and the rectangle is converted to
                        // screen coordinates.
                        using (Graphics gfx = this.parent.CreateGraphics())
                        {
                            return this.parent.RectangleToScreen(this.parent.GetButtonRect(gfx));
                        }
                    }
                }

                public override string DefaultAction
                {
                    get
                    {
                        return "Press";
                    }
                }

                public override void DoDefaultAction() 
                {
                    // Pressing the button hands over to the control's RunButton.
                    parent.RunButton();
                }

                public override AccessibleObject Parent
                {
                    get
                    {
                        // Returns the control's accessibility object, which is the
                        // InPlaceEditButtonAO created by CreateAccessibilityInstance, so moving up
                        // the tree leads back to the two-child object.
                        return parent.AccessibilityObject;
                    }
                }
            }
        }
    }
}
