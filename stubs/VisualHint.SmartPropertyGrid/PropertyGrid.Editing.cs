// Stand-in for the third-party property grid: the editing half of the control (built-in feels,
// the selected row's in-place control, the commit path); written from the callers in src/
// (PropertyEditor, ParameterManager, the feels and in-place controls in src/).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    public partial class PropertyGrid
    {
        private Control inPlaceControl;

        /// <summary>The in-place control shown for the selected row, null when none.</summary>
        public Control InPlaceControl => inPlaceControl;

        partial void InitEditing()
        {
            foreach (string name in new[] { "edit", "list", "datetime", "editpwd", "fontbutton", "editlist", "maskededit", "multilineedit", "trackbar", "updown" })
                RegisterFeel(name, new BuiltInFeel(this, name));
        }

        /// <summary>Hides the previous row's in-place control and shows the selected row's.</summary>
        partial void SelectionChanged(Property previous)
        {
            HideInPlaceControl();
            Property row = SelectedRow;
            if (row == null || row.Value == null || !row.Enabled || row.Feel == null)
                return;
            PropertyEnumerator propEnum = SelectedPropertyEnumerator;
            Rectangle item = GetItemRect(propEnum);
            if (!item.IsEmpty && !row.Feel.DontShowInPlaceCtrl(propEnum))
                row.Feel.ShowControl(row.GetValueRect(item), propEnum);
        }

        /// <summary>Follows the selected row's value cell; hides the control when the row is gone or disabled.</summary>
        partial void LayoutChanged()
        {
            if (inPlaceControl == null)
                return;
            Property row = SelectedRow;
            Rectangle item = row == null ? Rectangle.Empty : GetItemRect(SelectedPropertyEnumerator);
            IInPlaceControl ctrl = inPlaceControl as IInPlaceControl;
            if (item.IsEmpty || !row.Enabled || (ctrl != null && ctrl.OwnerPropertyEnumerator.Property != row))
                HideInPlaceControl();
            else
                PlaceControl(inPlaceControl, row.GetValueRect(item));
        }

        /// <summary>A click on a link raises OnHyperLinkPropertyClicked; a click on the in-place control focuses it.</summary>
        partial void RowClicked(Property row, MouseEventArgs e)
        {
            if (row.IsHyperLink)
            {
                int x = LabelIndent(row) + 2;
                if (row.Enabled && e.Button == MouseButtons.Left && e.X >= x && e.X < x + TextRenderer.MeasureText(row.DisplayName ?? "", row.Font ?? Font).Width)
                    OnHyperLinkPropertyClicked(new PropertyHyperLinkClickedEventArgs(new PropertyVisibleDeepEnumerator(this, row)));
            }
            else if (inPlaceControl != null && inPlaceControl.Bounds.Contains(e.Location))
            {
                IValueEditor editor = inPlaceControl as IValueEditor;
                (editor == null ? inPlaceControl : editor.FocusTarget).Focus();
            }
        }

        /// <summary>Puts an in-place control over a value cell; a radio button row grows to one line per choice.</summary>
        internal void PlaceControl(Control ctrl, Rectangle valueRect)
        {
            PropInPlaceRadioButton radio = ctrl as PropInPlaceRadioButton;
            TextBox text = ctrl as TextBox;
            if (radio != null && radio.OwnerPropertyEnumerator != null)
            {
                Property row = radio.OwnerPropertyEnumerator.Property;
                if (row.HeightMultiplier < radio.Count)
                    row.HeightMultiplier = radio.Count;
                valueRect = row.GetValueRect(GetItemRect(radio.OwnerPropertyEnumerator));
            }
            else if (text != null && !text.Multiline)
                valueRect = new Rectangle(valueRect.X + 3, valueRect.Y + Math.Max(0, (valueRect.Height - text.Height) / 2), Math.Max(0, valueRect.Width - 3), text.Height);
            ctrl.Bounds = valueRect;
        }

        /// <summary>Commits a pending edit, hides the in-place control and raises OnInPlaceCtrlHidden.</summary>
        private void HideInPlaceControl()
        {
            Control ctrl = inPlaceControl;
            if (ctrl == null)
                return;
            inPlaceControl = null;
            IInPlaceControl ipc = ctrl as IInPlaceControl;
            PropInPlaceList list = ctrl as PropInPlaceList;
            if (list != null)
                list.CloseList();
            if (ctrl.ContainsFocus)
            {
                if (ctrl is IValueEditor)
                    InPlace.Leave(ipc);
                InternalGrid.Focus();
            }
            ctrl.Visible = false;
            OnInPlaceCtrlHidden(new InPlaceCtrlVisibleEventArgs(ipc == null ? SelectedPropertyEnumerator : ipc.OwnerPropertyEnumerator, ctrl));
        }

        /// <summary>Raises OnInPlaceCtrlCreated (for PropertyFeel).</summary>
        internal void InPlaceControlCreated(Control ctrl) => OnInPlaceCtrlCreated(new InPlaceCtrlCreatedEventArgs(ctrl));

        /// <summary>Records the shown control and raises OnInPlaceCtrlVisible (for PropertyFeel).</summary>
        internal void InPlaceControlShown(Control ctrl, PropertyEnumerator propEnum)
        {
            if (inPlaceControl != null && inPlaceControl != ctrl)
                HideInPlaceControl();
            inPlaceControl = ctrl;
            OnInPlaceCtrlVisible(new InPlaceCtrlVisibleEventArgs(propEnum, ctrl));
        }

        /// <summary>Raises OnPropertyButtonClicked (for PropInPlaceButton).</summary>
        internal void ButtonClicked(PropertyEnumerator propEnum) => OnPropertyButtonClicked(new PropertyButtonClickedEventArgs(propEnum));

        /// <summary>Raises OnPropertyUpDown for the shown text and returns the text the handlers leave.</summary>
        internal string UpDown(PropertyEnumerator propEnum, bool up, string text)
        {
            PropertyUpDownEventArgs e = new PropertyUpDownEventArgs(propEnum, up ? PropertyUpDownEventArgs.UpDownButtons.Up : PropertyUpDownEventArgs.UpDownButtons.Down, text);
            try
            {
                OnPropertyUpDown(e);
                return e.Value;
            }
            catch (Exception)
            {
                OnValueValidation(new ValueValidationEventArgs(propEnum, text, PropertyValue.ValueValidationResult.InvalidType));
                return propEnum.Property.Value.DisplayString;
            }
        }

        /// <summary>
        /// Commits a displayed text: converts it (a failure, or text not fitting the row's edit
        /// mask, raises OnValueValidation with InvalidType) and commits the value.
        /// </summary>
        internal bool CommitText(PropertyValue value, string text)
        {
            PropertyMaskedEditLook masked = value.Row.Look as PropertyMaskedEditLook;
            object converted;
            try
            {
                if (masked != null && !string.IsNullOrEmpty(masked.mask) && !new MaskedTextProvider(masked.mask, value.CultureInfo).Set(text))
                    throw new FormatException();
                converted = value.ConvertDisplayedStringToValue(text);
            }
            catch (Exception)
            {
                OnValueValidation(new ValueValidationEventArgs(value.OwnerEnumerator, text, PropertyValue.ValueValidationResult.InvalidType));
                return false;
            }
            return CommitValue(value, converted);
        }

        /// <summary>
        /// Commits a value inside an update: OnPropertyChanging, the validator's check before
        /// (false raises OnValueValidation with OutsideOfAcceptableRange and keeps the old value),
        /// the write (PreviousValue keeps the old value), the check after, OnPropertyChanged and
        /// OnEndCommitChanges.
        /// </summary>
        internal bool CommitValue(PropertyValue value, object newValue)
        {
            if (value.Committing)
            {
                value.WriteValue(newValue);
                return true;
            }
            PropertyEnumerator propEnum = value.OwnerEnumerator;
            value.Committing = true;
            BeginUpdate();
            try
            {
                OnPropertyChanging(new PropertyChangingEventArgs(propEnum));
                if (value.Validator != null && !value.Validator.Check(propEnum, newValue, false))
                {
                    OnValueValidation(new ValueValidationEventArgs(propEnum, newValue, PropertyValue.ValueValidationResult.OutsideOfAcceptableRange));
                    return false;
                }
                value.PreviousValue = value.KnownValue;
                value.Write(newValue);
                if (value.Validator != null)
                    value.Validator.Check(propEnum, newValue, true);
                OnPropertyChanged(new PropertyChangedEventArgs(propEnum));
                OnEndCommitChanges(new CommitChangesEventArgs(propEnum));
                return true;
            }
            finally
            {
                value.Committing = false;
                EndUpdate();
            }
        }
    }
}
