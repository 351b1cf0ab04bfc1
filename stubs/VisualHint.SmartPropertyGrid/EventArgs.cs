// Stand-in for the event argument types of the third-party property grid; written from the
// callers in src/ (PropertyEditor's overrides).
using System;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>Base of the notifications about one row.</summary>
    public class PropertyEventArgs : EventArgs
    {
        public PropertyEventArgs(PropertyEnumerator propEnum)
        {
            PropertyEnum = propEnum;
        }

        /// <summary>The row the notification is about.</summary>
        public PropertyEnumerator PropertyEnum { get; private set; }
    }

    /// <summary>A value is about to change.</summary>
    public class PropertyChangingEventArgs : PropertyEventArgs
    {
        public PropertyChangingEventArgs(PropertyEnumerator propEnum) : base(propEnum) { }
    }

    /// <summary>A value has changed.</summary>
    public class PropertyChangedEventArgs : PropertyEventArgs
    {
        public PropertyChangedEventArgs(PropertyEnumerator propEnum) : base(propEnum) { }
        /// <summary>Free slot the handlers may fill.</summary>
        public object AdditionalValueKey { get; set; }
    }

    /// <summary>A row was selected.</summary>
    public class PropertySelectedEventArgs : PropertyEventArgs
    {
        public PropertySelectedEventArgs(PropertyEnumerator propEnum) : base(propEnum) { }
    }

    /// <summary>A row was expanded or collapsed.</summary>
    public class PropertyExpandedEventArgs : PropertyEventArgs
    {
        public PropertyExpandedEventArgs(PropertyEnumerator propEnum, bool expanded) : base(propEnum)
        {
            Expanded = expanded;
        }

        public bool Expanded { get; private set; }
    }

    /// <summary>A commit of an edit ended.</summary>
    public class CommitChangesEventArgs : PropertyEventArgs
    {
        public CommitChangesEventArgs(PropertyEnumerator propEnum) : base(propEnum) { }
    }

    /// <summary>A hyperlink row was clicked.</summary>
    public class PropertyHyperLinkClickedEventArgs : PropertyEventArgs
    {
        public PropertyHyperLinkClickedEventArgs(PropertyEnumerator propEnum) : base(propEnum) { }
    }

    /// <summary>The button of an in-place control was clicked.</summary>
    public class PropertyButtonClickedEventArgs : PropertyEventArgs
    {
        public PropertyButtonClickedEventArgs(PropertyEnumerator propEnum) : base(propEnum) { }
    }

    /// <summary>An up/down button or arrow key was pressed; the handler may rewrite Value.</summary>
    public class PropertyUpDownEventArgs : PropertyEventArgs
    {
        public enum UpDownButtons
        {
            Up,
            Down
        }

        public PropertyUpDownEventArgs(PropertyEnumerator propEnum, UpDownButtons button, string value) : base(propEnum)
        {
            ButtonPressed = button;
            Value = value;
        }

        public UpDownButtons ButtonPressed { get; private set; }
        /// <summary>The displayed text; the grid shows what the handler leaves.</summary>
        public string Value { get; set; }
    }

    /// <summary>A value failed conversion or validation.</summary>
    public class ValueValidationEventArgs : EventArgs
    {
        public ValueValidationEventArgs(PropertyEnumerator propEnum, object valueToValidate, PropertyValue.ValueValidationResult result)
        {
            InvalidPropEnum = propEnum;
            ValueToValidate = valueToValidate;
            ValueValidationResult = result;
        }

        public PropertyEnumerator InvalidPropEnum { get; private set; }
        public object ValueToValidate { get; private set; }
        public PropertyValue.ValueValidationResult ValueValidationResult { get; private set; }
    }

    /// <summary>An in-place control was created.</summary>
    public class InPlaceCtrlCreatedEventArgs : EventArgs
    {
        public InPlaceCtrlCreatedEventArgs(Control inPlaceCtrl)
        {
            InPlaceCtrl = inPlaceCtrl;
        }

        public Control InPlaceCtrl { get; private set; }
    }

    /// <summary>An in-place control was shown or hidden.</summary>
    public class InPlaceCtrlVisibleEventArgs : PropertyEventArgs
    {
        public InPlaceCtrlVisibleEventArgs(PropertyEnumerator propEnum, Control inPlaceCtrl) : base(propEnum)
        {
            InPlaceCtrl = inPlaceCtrl;
        }

        public Control InPlaceCtrl { get; private set; }
    }
}
