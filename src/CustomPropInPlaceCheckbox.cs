/*
 * Provides an in-place checkbox for the SmartPropertyGrid. Its accessibility object reports a
 * fixed name, the check-button role, the checked and unavailable states, and a Check or UnCheck
 * default action, all taken from the owning property. The checked state comes from the property
 * value's display strings: when there are exactly two, the property counts as checked if its
 * current display string equals the first one.
 */
using System.Windows.Forms;
using torneTec.Common.PropertyConfiguration.Accessibility;
using VisualHint.SmartPropertyGrid;

namespace torneTec.Common.PropertyConfiguration
{
    sealed class CustomPropInPlaceCheckbox : PropInPlaceCheckbox
    {
        public CustomPropInPlaceCheckbox() { }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new InPlaceCheckBoxAO(this);
        }

        /// <summary>
        /// Each member reads the property through the control's OwnerPropertyEnumerator at the
        /// moment it is called, so the object follows whichever property was last assigned to the
        /// control.
        /// </summary>
        class InPlaceCheckBoxAO : Control.ControlAccessibleObject
        {
            // Fields
            private CustomPropInPlaceCheckbox checkbox;

            // Constructor
            public InPlaceCheckBoxAO(CustomPropInPlaceCheckbox checkbox) : base(checkbox)
            {
                this.checkbox = checkbox;
            }

            // Properties
            public override string Name
            {
                get
                {
                    return AccessibleNames.InPlaceCheckbox;
                }
                // Assignments are discarded, so Name always returns the AccessibleNames value.
                set
                {
                    // Ignore
                }
            }

            public override AccessibleRole Role
            {
                get
                {
                    return AccessibleRole.CheckButton;
                }
            }

            public override string DefaultAction
            {
                get
                {
                    // The action is named after the state it leads to: "UnCheck" while checked,
                    // "Check" otherwise.
                    if (IsChecked)
                        return "UnCheck";
                    else
                        return "Check";
                }
            }

            public override AccessibleStates State
            {
                get
                {
                    AccessibleStates states = base.State;
                    if (IsChecked)
                        states |= AccessibleStates.Checked;
                    if (!Property.Enabled)
                        states |= AccessibleStates.Unavailable;
                    return states;
                }
            }

            // Methods
            public override void DoDefaultAction()
            {
                // Performs the action by calling the control's ScrollValueOnDoubleClick with the
                // KeyboardAction source, rather than setting the property value directly.
                checkbox.ScrollValueOnDoubleClick(true, ScrollValueOnDoubleClickSource.KeyboardAction);
            }

            public override string Value
            {
                get
                {
                    // The property's display string is used only when the base value is null; if
                    // the property has no value, null is returned.
                    string val = base.Value;
                    if (val == null)
                    {
                        PropertyValue propValue = this.Property.Value;
                        if (propValue != null)
                            return propValue.DisplayString;
                    }
                    return val;
                }
                set
                {
                    throw new System.NotSupportedException();
                }
            }

            // Properties
            private Property Property
            {
                get
                {
                    return checkbox.OwnerPropertyEnumerator.Property;
                }
            }

            private bool IsChecked
            {
                get
                {
                    PropertyValue propValue = Property.Value;
                    if (propValue != null)
                    {
                        string[] dispVals = propValue.GetDisplayedValues();
                        // Needs exactly two displayed values; otherwise, including null, the box
                        // reports unchecked. Example: values {"True","False"} with display "True"
                        // gives checked, while display "False" gives unchecked. The comparison is
                        // ordinal and case-sensitive.
                        if (dispVals != null && dispVals.Length == 2)
                        {
                            string val = propValue.DisplayString;
                            if (val.Equals(dispVals[0]))
                                return true;
                        }
                    }
                    return false;
                }
            }
        }
    }
}
