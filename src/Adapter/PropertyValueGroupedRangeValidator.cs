/*
 * Range validator for grouped property values that may arrive as text. A value whose type differs
 * from the range's Max type is first converted through the property's type converter, then
 * accepted only if the range reports 0.
 */
using System;
using VisualHint.SmartPropertyGrid;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    internal class PropertyValueGroupedRangeValidator : PropertyValueRangeValidator
    {
        public PropertyValueGroupedRangeValidator(PropertyEnumerator propEnum, IPropertyValueRange range)
            :base(propEnum, range)
        {
        }

        #region Overrides of PropertyValueRangeValidator

        public override bool Check(PropertyEnumerator propEnum, object value, bool modify)
        {
            Property p = propEnum.Property;
            Type valueType = value == null ? null : value.GetType();
            object checkVal = value;
            // A null value also takes the conversion path. Example: for an int range of 1..10, the
            // input "12" converts to 12, Check gives 1, and the result is false.
            if (valueType != this.Range.Max.GetType())
            {
                try
                {
                    checkVal = p.Value.TypeConverter.ConvertFrom(p.Value.GetTypeDescriptorContext(propEnum), p.Value.CultureInfo, value);
                }
                catch
                {
                    // Any conversion failure counts as invalid instead of propagating.
                    return false;
                }
            }
            // Unlike the base class, this never clamps, and modify is ignored.
            return Range.Check(checkVal) == 0;
        }

        #endregion
    }
}
