/*
 * Describes an IPropertyValue as a single property named "Value" so a property grid can read,
 * write and convert it. Get and set go straight to the wrapped item's Value, ignoring the
 * component argument, while read-only state and visibility come from the item. The converter is
 * picked once at construction and wrapped in a TypeConverterWrapper, so the item's display format
 * and value filter apply.
 */
using System;
using System.ComponentModel;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    internal sealed class PropertyValuePropertyDescriptor : PropertyDescriptor
    {
        private TypeConverter converter;
        private IPropertyValue propertyValue;

        public PropertyValuePropertyDescriptor(IPropertyValue propertyValue)
            :base(propertyValue.Name, null)
        {
            this.propertyValue = propertyValue;
            TypeConverter c = null;
            // A custom type descriptor's converter takes precedence. Otherwise the code uses a
            // registered default converter for the runtime type of Value, and failing that the
            // standard TypeDescriptor lookup on the value itself.
            if (propertyValue.CustomTypeDescriptor == null)
            {
                if (!DefaultTypeConverter.TryGetConverter(propertyValue.Value.GetType(), out c))
                {
                    c = TypeDescriptor.GetConverter(propertyValue.Value);
                }
            }
            else
            {
                c = propertyValue.CustomTypeDescriptor.GetConverter();
            }
            converter = new TypeConverterWrapper(c, propertyValue);
        }

        #region Overrides of PropertyDescriptor

        public override Type ComponentType
        {
            get
            {
                return propertyValue.GetType();
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return propertyValue.ReadOnly;
            }
        }

        public override Type PropertyType
        {
            get
            {
                // The type comes from the current value, not from a declared type. It can
                // therefore change if Value is later assigned an object of another type, and a
                // null Value throws here.
                return propertyValue.Value.GetType();
            }
        }

        /// <summary>
        /// Reset and serialization are not supported: CanResetValue and ShouldSerializeValue return
        /// false, and ResetValue does nothing.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override object GetValue(object component)
        {
            return propertyValue.Value;
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            propertyValue.Value = value;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override TypeConverter Converter
        {
            get
            {
                return converter;
            }
        }

        public override string Name
        {
            get
            {
                return "Value";
            }
        }
        public override bool IsBrowsable
        {
            get
            {
                return propertyValue.Visible;
            }
        }
        #endregion

        /// <summary>
        /// Lets consumers such as GenericTypeConverter reach the item, and through it the range,
        /// from a type descriptor context.
        /// </summary>
        public IPropertyValue PropertyValue
        {
            get
            {
                return propertyValue;
            }
        }
    }
}
