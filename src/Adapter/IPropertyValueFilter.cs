namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// MIL provided property value filter.
    /// <para>This filter is intended for parameter or measurment editors. It can convert properties from
    /// hexadecimal to decimal or vice-versa, format properties to include phycial units into the
    /// value string, or extract the filtered information back from a displayable property.</para>
    /// </summary>
    public interface IPropertyValueFilter
    {
        /// <summary>
        /// Filter value to string
        /// </summary>
        /// <param name="value">value to filter</param>
        /// <returns>the filtered value as string</returns>
        string Filter(object value);

        /// <summary>
        /// Filter string to object
        /// </summary>
        /// <param name="stringValue">string value to filter</param>
        /// <returns>the filtered value as object</returns>
        object Filter(string stringValue);

        /// <summary>
        /// Tells whether Filter(object) can handle this value.
        /// </summary>
        bool CanFilter(object value);

        /// <summary>
        /// Tells whether Filter(string) can parse this string back into a value.
        /// </summary>
        bool CanFilter(string stringValue);
    }
}
