/*
 * Provides an in-place radio button control whose accessibility tree shows the control as a
 * grouping, with one child radio button for each displayed value of the owning property. The
 * client object reads the property, its displayed values and the selected index afresh through
 * OwnerPropertyEnumerator on every call. Children are created on request, store only their index,
 * and ask the parent for everything else. Child bounds split the client rectangle into equal
 * horizontal bands. Choosing a child sends as many Up or Down arrow keys as the distance from the
 * current selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.PropertyConfiguration.Accessibility;
using VisualHint.SmartPropertyGrid;

namespace torneTec.Common.PropertyConfiguration
{
    sealed class CustomPropInPlaceRadioButton : PropInPlaceRadioButton
    {
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new InPlaceRadioButtonClientAO(this);
        }

        public CustomPropInPlaceRadioButton() : base() { }

        class InPlaceRadioButtonClientAO : Control.ControlAccessibleObject
        {
            // Fields
            private CustomPropInPlaceRadioButton radioButton;

            // Constructor
            public InPlaceRadioButtonClientAO(CustomPropInPlaceRadioButton radioButton)
                : base(radioButton)
            {
                this.radioButton = radioButton;
            }

            // Properties
            public override string Name
            {
                get
                {
                    return AccessibleNames.InPlaceRadioButton;
                }
                set
                {
                    // Ignore
                }
            }

            // Methods
            public override int GetChildCount()
            {
                // The count equals the number of displayed values and is 0 when the property has
                // no value.
                return DisplayValues.Count;
            }

            public override AccessibleObject GetChild(int index)
            {
                // An index out of range gives null. Each call creates a new child object, so two
                // calls for the same index do not return the same instance.
                if (index >= 0 && index < GetChildCount())
                    return new InPlaceRadioButtonAO(this, index);
                return null;
            }

            public override AccessibleRole Role
            {
                get
                {
                    return AccessibleRole.Grouping;
                }
            }

            public override AccessibleStates State
            {
                get
                {
                    AccessibleStates states = base.State;
                    if (!Property.Enabled)
                        states |= AccessibleStates.Unavailable;
                    return states;
                }
            }

            public override string Value
            {
                get
                {
                    return Property.Value.DisplayString;
                }
                set
                {
                    throw new System.NotSupportedException();
                }
            }

            internal List<string> DisplayValues
            {
                get
                {
                    PropertyValue propVal = Property.Value;
                    if (propVal != null)
                        return new List<string>(propVal.GetDisplayedValues());

                    return new List<string>();
                }
            }

            internal int GetSelectedIndex()
            {
                // Stays 0 when no displayed value matches the current display string, so the first
                // child then reports itself checked. Example: values {"A","B","C"} with display
                // "B" gives 1, and display "Z" gives 0.
                int ret = 0;
                List<string> dispValues = this.DisplayValues;
                for (int i = 0; i < dispValues.Count; i++)
                {
                    if (dispValues[i].Equals(Property.Value.DisplayString))
                    {
                        ret = i;
                        break;
                    }
                }
                return ret;
            }

            internal Property Property
            {
                get
                {
                    return radioButton.OwnerPropertyEnumerator.Property;
                }
            }

            internal CustomPropInPlaceRadioButton InPlaceControl
            {
                get { return radioButton; }
            }

            /// <summary>
            /// A child radio button that holds only its position in the parent's displayed-value
            /// list.
            /// </summary>
            class InPlaceRadioButtonAO : AccessibleObject
            {
                // Fields
                private int childId;
                private InPlaceRadioButtonClientAO parent;

                // Constructor
                public InPlaceRadioButtonAO(InPlaceRadioButtonClientAO parent, int childId)
                {
                    this.parent = parent;
                    this.childId = childId;
                }

                // Properties
                public override string DefaultAction
                {
                    get
                    {
                        return "Check";
                    }
                }

                public override string Name
                {
                    get
                    {
                        // Until a name is assigned, a name is built from the index, for example
                        // child 2 gives "dsRadiobutton2".
                        if (string.IsNullOrEmpty(base.Name))
                            return string.Format("dsRadiobutton{0}", this.childId);

                        return base.Name;
                    }
                    set
                    {
                        base.Name = value;
                    }
                }

                public override Rectangle Bounds
                {
                    get
                    {
                        Rectangle rc = parent.InPlaceControl.ClientRectangle;

                        List<string> vals = parent.DisplayValues;
                        if (vals.Count > 0)
                        {
                            Rectangle itemRc = rc;
                            // Example: a client height of 60 with 3 values gives bands 20 high,
                            // and child 2 is offset twice, to y 40. Integer division drops the
                            // remainder, so a height of 61 also gives 20. With no values, the
                            // whole client rectangle is used.
                            itemRc.Height = rc.Height / vals.Count;
                            for (int i = 0; i < childId; i++)
                                itemRc.Offset(0, itemRc.Height);

                            rc = itemRc;
                        }

                        // Accessibility bounds are reported in screen coordinates, so the client
                        // rectangle is converted.
                        return parent.InPlaceControl.RectangleToScreen(rc);
                    }
                }

                public override string Value
                {
                    get
                    {
                        // Indexes the list as it is now, so childId must still be in range of the
                        // property's current displayed values.
                        return parent.DisplayValues[childId];
                    }
                    set
                    {
                        throw new System.NotSupportedException();
                    }
                }

                // Methods
                public override void DoDefaultAction()
                {
                    // Example: with index 3 selected, child 1 sends two Up keys; with index 0
                    // selected, child 2 sends two Down keys. A child that is already selected
                    // sends nothing.
                    int selIndex = parent.GetSelectedIndex();
                    if (selIndex != childId)
                    {
                        int numActionKeys = Math.Abs(selIndex - this.childId);
                        for (int i = 0; i < numActionKeys; i++)
                        {
                            parent.InPlaceControl.ProcessArrowKey(selIndex > childId ? Keys.Up : Keys.Down);
                        }
                    }
                }

                public override AccessibleRole Role
                {
                    get
                    {
                        return AccessibleRole.RadioButton;
                    }
                }

                public override AccessibleStates State
                {
                    get
                    {
                        AccessibleStates states = base.State;
                        if (IsChecked)
                            states |= AccessibleStates.Checked;
                        if (!parent.Property.Enabled)
                            states |= AccessibleStates.Unavailable;
                        return states;
                    }
                }

                public override AccessibleObject Parent
                {
                    get
                    {
                        return parent;
                    }
                }

                private bool IsChecked
                {
                    get
                    {
                        // Compares with the parent's selected index, so when nothing matches,
                        // child 0 reports itself checked.
                        return this.childId == parent.GetSelectedIndex();
                    }
                }
            }
        }
    }
}
