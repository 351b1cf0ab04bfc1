/*
 * Provides static helpers that turn property values into display strings and check hex input.
 * FormatValueToString chooses, in order, a value filter, a format provider, a format string, a
 * type converter, or plain culture formatting. The hex helpers find and remove a leading "0x" or
 * "x".
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using torneTec.Common.PropertyConfiguration.Adapter;
using System.ComponentModel;

namespace torneTec.Common.PropertyConfiguration
{
    class FormatHelper
    {
        /// <summary>
        /// The doubled braces are escapes: formatting this with "X4" gives "{0:X4}", which turns a
        /// bare format specifier into a composite format.
        /// </summary>
        public const string FormatString = "{{0:{0}}}";

        public static string FormatValueToString(Object value, CultureInfo culture, DisplayValueFormatter formatter, TypeConverter converter = null)
        {
            string formattedVal = string.Empty;
            if (formatter == null)
            {
                if (converter == null)
                {
                    formattedVal = string.Format(culture, "{0}", value);
                }
                else
                {
                    // The type converter is used only when no formatter is given.
                    formattedVal = converter.ConvertTo(null, culture, value, typeof(string)) as string;
                }
            }
            else
            {
                if (formatter.PropertyValueFilter != null)
                {
                    IPropertyValueFilter propValueFilter = formatter.PropertyValueFilter;
                    if (propValueFilter.CanFilter(value))
                    {
                        // The filter's output is returned as it is, skipping every formatting step
                        // below.
                        return propValueFilter.Filter(value);
                    }
                }
                if (formatter.FormatProvider != null)
                {
                    // With a provider, formatter.Format is used as the full composite format, such
                    // as "{0:N2}". The next branch expects only a bare specifier such as "N2": for
                    // value 3.14159 in en-US, that becomes "{0:N2}" and then "3.14".
                    formattedVal = string.Format(formatter.FormatProvider, formatter.Format, value);
                }
                else if (formatter.Format != null)
                {
                    string format = string.Format(culture, FormatString, formatter.Format);
                    formattedVal = string.Format(culture, format, value);
                }
                else
                {
                    formattedVal = string.Format(culture, "{0}", value);
                }
            }
            
            return formattedVal;
        }

        public static string RemoveWhitespaces(string val)
        {
            return val.Replace(" ", string.Empty);
        }

        public static HexPrefix CheckHexFormat(string hexVal, CultureInfo culture)
        {
            HexPrefix hexPrefix = HexPrefix.None;
            // "0x" is tested first because "x" would never match it; the test ignores case, so
            // "0X" and "X" also count. Leading whitespace is ignored here and by
            // RemoveHexPrefix.
            if (hexVal.Trim().StartsWith("0x", true, culture))
            {
                hexPrefix = HexPrefix.LeadingZero;
            }
            else if (hexVal.Trim().StartsWith("x", true, culture))
            {
                hexPrefix = HexPrefix.LeadingX;
            }

            return hexPrefix;
        }

        public static string RemoveHexPrefix(string hexVal, HexPrefix hexPrefix)
        {
            int index = 0;
            if (hexPrefix == HexPrefix.LeadingX)
                index = 1;
            else if (hexPrefix == HexPrefix.LeadingZero)
                index = 2;
            // The string is trimmed first, so the prefix length counts from the first character
            // that is not whitespace. Example: " 0x1F" with LeadingZero gives "1F".
            return hexVal.Trim().Remove(0, index);
        }
    }
}
