namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// MIL provided property value looks representing the appearance of a property item (possible in-place edit control).
    /// </summary>
    public enum PropertyValueLook
    {
        /// <summary>
        /// An LookNone representation/inplace edit control
        /// </summary>
        LookNone,

        /// <summary>
        /// A LookAlphaColor representation of item/inplace contol.
        /// </summary>
        LookAlphaColor,

        /// <summary>
        /// A LookCheckbox representation of item/inplace contol.
        /// </summary>
        LookCheckbox,

        /// <summary>
        /// A LookColor representation of item/inplace contol.
        /// </summary>
        LookColor,

        /// <summary>
        /// A LookDateTime representation of item/inplace contol.
        /// </summary>
        LookDateTime,

        /// <summary>
        /// A LookFontName representation of item/inplace contol.
        /// </summary>
        LookFontName,

        /// <summary>
        /// A LookHyperlink representation of item/inplace contol.
        /// </summary>
        LookHyperlink,

        /// <summary>
        /// A LookMaskedEdit representation of item/inplace contol.
        /// </summary>
        LookMaskedEdit,

        /// <summary>
        /// A LookMultilineEdit representation of item/inplace contol.
        /// </summary>
        LookMultilineEdit,

        /// <summary>
        /// A LookPassword representation of item/inplace contol.
        /// </summary>
        LookPassword,

        /// <summary>
        /// A LookRadioButton representation of item/inplace contol.
        /// </summary>
        LookRadioButton,

        /// <summary>
        /// A LookTrackBar representation of item/inplace contol.
        /// </summary>
        LookTrackBar
    }
}
