namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// MIL provided set of standard appearances for the property items. 
    /// </summary>
    /// <example>
    /// To overwrite the default appearance look at the mockup dialogs delivered with the MIL.
    /// </example>
    public enum PropertyValueFeel
    {
        /// <summary>
        /// An FeelEdit representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlEdit"/> in general.</para>
        /// </summary>
        FeelEdit,

        /// <summary>
        /// A FeelButton representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlButton"/> in general.</para>
        /// </summary>
        FeelButton,

        /// <summary>
        /// A FeelCheckbox representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlCheckbox"/> in general.</para>
        /// </summary>
        FeelCheckbox,

        /// <summary>
        /// A FeelColorChooser representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlColorChooser"/> in general.</para>
        /// </summary>
        FeelColorChooser,

        /// <summary>
        /// A FeelDateTime representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlDateTimePicker"/> in general.</para>
        /// </summary>
        FeelDateTime,

        /// <summary>
        /// A FeelEditButton representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlEditButton"/> in general.</para>
        /// </summary>
        FeelEditButton,

        /// <summary>
        /// A FeelEditPassword representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlEditPassword"/> in general.</para>
        /// </summary>
        FeelEditPassword,

        /// <summary>
        /// A FeelFontButton representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlFontButton"/> in general.</para>
        /// </summary>
        FeelFontButton,

        /// <summary>
        /// A FeelList representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlList"/> in general.</para>
        /// </summary>
        FeelList,

        /// <summary>
        /// A FeelMaskedEdit representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlMaskedEdit"/> in general.</para>
        /// </summary>
        FeelMaskedEdit,

        /// <summary>
        /// A FeelMultilineEdit representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlMultilineEdit"/> in general.</para>
        /// </summary>
        FeelMultilineEdit,

        /// <summary>
        /// A FeelRadioButton representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlRadioButton"/> in general.</para>
        /// </summary>
        FeelRadioButton,

        /// <summary>
        /// A FeelTrackbar representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlTrackBar"/> in general.</para>
        /// </summary>
        FeelTrackbar,

        /// <summary>
        /// A FeelUpDown representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlUpDown"/> in general.</para>
        /// </summary>
        FeelUpDown,
        /// <summary>
        /// A FeelEditDropList representation of item.
        /// <para>Use <see cref="torneTec.Common.PropertyConfiguration.Controls.PropertyCtrlEditDropButton"/> with 
        /// focus only behavior in general.
        /// </para>
        /// </summary>
        FeelEditList
    }
}
