using System;

using VisualHint.SmartPropertyGrid;
using torneTec.Common.PropertyConfiguration.Controls;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// To map the <c>PropertyValueLook</c> of a property to <c>PropertyLook</c> of the <c>PropertyGrid</c>.
    /// </summary>
    internal static class PropertyLookMapper
    {
        /// <summary>
        /// Returns a new look object on each call, built from propertyCtrl.Look. Date-time,
        /// masked-edit and track-bar looks also take settings from the concrete control type.
        /// </summary>
        public static PropertyLook GetLook(IPropertyCtrl propertyCtrl, Property property)
        {
            // Any Look value without a case below leaves this as null, and null is what gets
            // returned.
            PropertyLook look = null;
            
            switch (propertyCtrl.Look)
            {
                case PropertyValueLook.LookAlphaColor:
                    look = new PropertyAlphaColorLook();
                    break;
                case PropertyValueLook.LookCheckbox:
                    look = new PropertyCheckboxLook();
                    break;
                case PropertyValueLook.LookColor:
                    look = new PropertyColorLook();
                    break;
                case PropertyValueLook.LookDateTime:
                    // If the control is not a PropertyDateTimeCtrl, the result stays null, unlike
                    // the masked-edit case, which always builds a look.
                    PropertyDateTimeLook dateTimeLook = null;
                    PropertyDateTimeCtrl dtCtrl = propertyCtrl as PropertyDateTimeCtrl;
                    if (dtCtrl != null)
                    {
                        dateTimeLook = new PropertyDateTimeLook();
                        dateTimeLook.Format = dtCtrl.Format;
                        dateTimeLook.CustomFormat = dtCtrl.CustomFormat;
                    }
                    look = dateTimeLook;
                    break;
                case PropertyValueLook.LookFontName:
                    look = new PropertyFontNameLook();
                    break;
                case PropertyValueLook.LookMaskedEdit:
                    PropertyMaskedTextboxCtrl maskedCtrl = propertyCtrl as PropertyMaskedTextboxCtrl;
                    PropertyMaskedEditLook maskedLook = null;
                    if (maskedCtrl != null)
                    {
                        maskedLook = new PropertyMaskedEditLook(maskedCtrl.Mask);
                    }
                    else
                    {
                        // When the control is not a PropertyMaskedTextboxCtrl, the look is still
                        // built, but with an empty mask.
                        maskedLook = new PropertyMaskedEditLook(String.Empty);
                    }
                    look = maskedLook;
                    break;
                case PropertyValueLook.LookMultilineEdit:
                    // <Enh -CR_ID 5250978> - MultilineEdit should depend on PropertyValue.
                    look = new DSPropertyMultilineEditLook(property.Value);
                    break;
                case PropertyValueLook.LookPassword:
                    look = new PropertyPasswordLook();
                    break;
                case PropertyValueLook.LookRadioButton:
                    look = new PropertyRadioButtonLook();
                    break;
                case PropertyValueLook.LookTrackBar:
                    PropertyTrackBarCtrl trackBarCtrl = propertyCtrl as PropertyTrackBarCtrl;
                    PropertyProgressBarLook progresslook = null;
                    // Any other control type gets the look without a format string.
                    if (trackBarCtrl != null && !String.IsNullOrEmpty(trackBarCtrl.FormatString))
                    {
                        // The control's format string is used only when it is present and not
                        // empty. For example, a PropertyTrackBarCtrl whose FormatString is ""
                        // takes the else branch instead.
                        progresslook = new PropertyProgressBarLook(true, trackBarCtrl.FormatString);
                    }
                    else
                    {
                        progresslook = new PropertyProgressBarLook(true);
                    }
                    look = progresslook;
                    break;
            }
            return look;
        }

        
    }
}
