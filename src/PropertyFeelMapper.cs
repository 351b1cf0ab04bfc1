/*
 * Translates a control's PropertyValueFeel setting into a feel already registered on the
 * SmartPropertyGrid that owns the property, looking the feel up by its registration name.
 */
using VisualHint.SmartPropertyGrid;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// The class is stateless, so GetFeel can be called from anywhere without any setup.
    /// </summary>
    internal static class PropertyFeelMapper
    {
        /// <summary>
        /// These names must match the names under which the custom feels are registered on the
        /// grid, or the lookups below will not find them.
        /// </summary>
        public const string CustomFeelButtonEdit = "custom_value_button_edit";
        public const string CustomFeelButtonEditReadonly = "custom_value_button_edit_readonly";
        public const string CustomFeelCheckBox = "custom_checkbox";
        public const string CustomFeelRadioButton = "custom_radiobutton";

        /// <summary>
        /// The result depends only on propertyCtrl.Feel and on the feels registered on the grid
        /// that owns propertyEnum's property.
        /// </summary>
        public static PropertyFeel GetFeel(PropertyEnumerator propertyEnum, Controls.IPropertyCtrl propertyCtrl)
        {
            // Any Feel value without a case below leaves this as null, and null is what gets
            // returned.
            PropertyFeel feel = null;

            // Both propertyEnum and its Property must be non-null, since the grid is reached
            // through them before the switch runs.
            PropertyGrid pGrid = propertyEnum.Property.ParentGrid;

            switch (propertyCtrl.Feel)
            {
                // A plain button feel maps to the read-only button-edit custom feel, while
                // FeelEditButton below maps to the editable one.
                case PropertyValueFeel.FeelButton:
                    feel = pGrid.GetRegisteredFeel(CustomFeelButtonEditReadonly);
                    break;
                case PropertyValueFeel.FeelCheckbox:
                    feel = pGrid.GetRegisteredFeel(CustomFeelCheckBox);
                    break;
                // The colour chooser uses the same "list" feel as FeelList, so both produce the
                // same editing behaviour.
                case PropertyValueFeel.FeelColorChooser:
                    feel = pGrid.GetRegisteredFeel("list");
                    break;
                case PropertyValueFeel.FeelDateTime:
                    feel = pGrid.GetRegisteredFeel("datetime");
                    break;
                case PropertyValueFeel.FeelEdit:
                    feel = pGrid.GetRegisteredFeel("edit");
                    break;
                case PropertyValueFeel.FeelEditButton:
                    feel = pGrid.GetRegisteredFeel(CustomFeelButtonEdit);
                    break;
                case PropertyValueFeel.FeelEditPassword:
                    feel = pGrid.GetRegisteredFeel("editpwd");
                    break;
                case PropertyValueFeel.FeelFontButton:
                    feel = pGrid.GetRegisteredFeel("fontbutton");
                    break;
                case PropertyValueFeel.FeelList:
                    feel = pGrid.GetRegisteredFeel("list");
                    break;
                case PropertyValueFeel.FeelEditList:
                    feel = pGrid.GetRegisteredFeel("editlist");
                    break;
                case PropertyValueFeel.FeelMaskedEdit:
                    feel = pGrid.GetRegisteredFeel("maskededit");
                    break;
                case PropertyValueFeel.FeelMultilineEdit:
                    feel = pGrid.GetRegisteredFeel("multilineedit");
                    break;
                case PropertyValueFeel.FeelRadioButton:
                    feel = pGrid.GetRegisteredFeel(CustomFeelRadioButton);
                    break;
                case PropertyValueFeel.FeelTrackbar:
                    feel = pGrid.GetRegisteredFeel("trackbar");
                    break;
                case PropertyValueFeel.FeelUpDown:
                    feel = pGrid.GetRegisteredFeel("updown");
                    break;
            }
            return feel;
        }
    }
}
