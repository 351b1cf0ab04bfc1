/*
 * Validates a grid property against an IPropertyValueRange by calling the range's Check and
 * treating its -1 and 1 results as invalid, optionally clamping. The grouped and text validators
 * derive from this class and read the range through the Range property.
 */
using System;
using VisualHint.SmartPropertyGrid;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    internal class PropertyValueRangeValidator : PropertyValidatorBase
    {
        private IPropertyValueRange range;

        public PropertyValueRangeValidator(PropertyEnumerator propEnum, IPropertyValueRange range)
        {
            this.range = range;
        }

        #region Overrides of PropertyValidatorBase

        /// <summary>
        /// Out-of-range values are reported as invalid. When modify is set, an underflow is set to
        /// Min and an overflow to Max.
        /// </summary>
        public override bool Check(PropertyEnumerator propEnum, object value, bool modify)
        {
            bool valid = true;
            // Other results count as valid. PropertyValueRange returns 0 for NaN in float and
            // double ranges, so NaN passes.
            int res = range.Check(value);
            if (res == -1)
            {
                if (modify)
                {
                    // Clamping writes the range's bound object directly into the grid property's
                    // value.
                    propEnum.Property.Value.SetValue(range.Min);
                }
                valid = false;
            }
            else if (res == 1)
            {
                if (modify)
                {
                    propEnum.Property.Value.SetValue(range.Max);
                }
                valid = false;
            }
            return valid;
        }

        #endregion

        public IPropertyValueRange Range
        {
            get
            {
                return range;
            }
        }
    }
}
