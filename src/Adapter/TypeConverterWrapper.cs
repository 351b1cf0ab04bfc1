/*
 * Wraps the converter chosen for one property item and forwards every query to it except two
 * conversions. Parsing first lets the item's value filter map a matching display string straight
 * to its value; otherwise it falls back to the inner converter and turns a null result into a
 * FormatException. Formatting to string goes through FormatHelper with the item's display format
 * and the inner converter.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    internal sealed class TypeConverterWrapper : TypeConverter
    {
        private TypeConverter converter;
        private IPropertyItem propertyItem;
        public TypeConverterWrapper(TypeConverter converter, IPropertyItem propertyItem)
        {
            this.converter = converter;
            this.propertyItem = propertyItem;
        }

        #region Overrides of TypeConverter

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return converter.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return converter.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            DisplayValueFormatter formatter = propertyItem.DisplayValueFormat;
            // Example: with a PropertyValueFilter built from "Auto" and -1, entering "Auto"
            // returns -1 without calling the inner converter.
            if (formatter != null && formatter.PropertyValueFilter != null)
            {
                IPropertyValueFilter filter = formatter.PropertyValueFilter;
                // A non-string value becomes null here, so only a filter that accepts null can
                // match it.
                string sVal = value as string;
                if (filter.CanFilter(sVal))
                {
                    return filter.Filter(sVal);
                }
            }
            // GenericTypeConverter signals a failed parse by returning null. That null is turned
            // into an exception here, so the grid sees an error instead of a null value.
            object res = converter.ConvertFrom(context, culture, value);
            if (res == null)
            {
                // Names the type of the item's value; a null value leaves the type name empty.
                throw new FormatException(string.Format("{0} is not a valid {1}; Property: {2}", value, propertyItem.Value == null ? null : propertyItem.Value.GetType().Name, propertyItem.Name));
            }
            return res;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return FormatHelper.FormatValueToString(value, culture, propertyItem.DisplayValueFormat , converter);
            }

            // Destinations other than string bypass the item's display format.
            return converter.ConvertTo(context, culture, value, destinationType);
        }

        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            return converter.IsValid(context, value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return converter.GetStandardValues(context);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return converter.GetStandardValuesSupported(context);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return converter.GetStandardValuesExclusive(context);
        }

        #endregion
    }
}
