using System.ComponentModel;
using torneTec.Common.PropertyConfiguration.Controls;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Interface for property values
    /// </summary>
    public interface IPropertyValue : IPropertyItem
    {
        /// <summary>
        /// The property control (inplace edit control) of this item
        /// <para>Possible property controls:</para>
        /// <see cref="PropertyCtrlEdit"/>
        /// <see cref="PropertyCtrlButton"/>
        /// <see cref="PropertyCtrlCheckbox"/>
        /// <see cref="PropertyCtrlColorButton"/>
        /// <see cref="PropertyCtrlColorChooser"/>
        /// <see cref="PropertyCtrlColorEdit"/>
        /// <see cref="PropertyCtrlDateTimePicker"/>
        /// <see cref="PropertyCtrlEditButton"/>
        /// <see cref="PropertyCtrlEditDropButton"/>
        /// <see cref="PropertyCtrlEditPassword"/>
        /// <see cref="PropertyCtrlFontButton"/>
        /// <see cref="PropertyCtrlList"/>
        /// <see cref="PropertyCtrlMaskedEdit"/>
        /// <see cref="PropertyCtrlMultilineEdit"/>
        /// <see cref="PropertyCtrlRadioButton"/>
        /// <see cref="PropertyCtrlTrackBar"/>
        /// <see cref="PropertyCtrlUpDown"/>
        /// <see cref="PropertyCtrlEditList"/>
        /// </summary>
        IPropertyCtrl PropertyControl { get; set; }

        /// <summary>
        /// The unit
        /// </summary>
        string Unit { get; set; }

        /// <summary>
        /// The type descriptor. Holds type-related information.
        /// </summary>
        ICustomTypeDescriptor CustomTypeDescriptor { get; set; }

        /// <summary>
        /// Range specification for numeric values.
        /// </summary>
        IPropertyValueRange Range { get; set; }

        /// <summary>
        /// A flag for readonly state
        /// </summary>
        bool ReadOnly { get; set; }
    }
}
