using System;
using VisualHint.SmartPropertyGrid;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Validates text by its length against the range, after the change validator has run first.
    /// </summary>
    internal sealed class PropertyValueTextRangeValidator : PropertyValueRangeValidator
    {
        private bool maxOnly;
        private PropertyValueChangeValidator propChangeVal;

        public PropertyValueTextRangeValidator(PropertyEnumerator propEnum, IPropertyValueRange range, PropertyChangeValidator changeValidator):
            base(propEnum, range)
        {
            propChangeVal = new PropertyValueChangeValidator(propEnum, changeValidator);
            int minLength;
            // A minimum of 0 in a range closed at both ends makes every length up to the maximum
            // acceptable, so only the maximum is left to check.
            if (int.TryParse(range.Min.ToString(), out minLength))
            {
                if (minLength == 0)
                {
                    // maxOnly is set only for a zero minimum of a range closed at both ends. With it
                    // set, Check skips the length test entirely and the editor enforces the maximum.
                    maxOnly = range.Boundary == RangeBoundaries.Default;
                }
            }
        }

        #region Overrides of PropertyValueRangeValidator

        public override bool Check(PropertyEnumerator propEnum, object value, bool modify)
        {
            // Change validation runs first; a rejection here skips the range test.
            if (!propChangeVal.Check(propEnum, value, modify))
            {
                return false;
            }

            if (maxOnly)
            {
                return true;
            }
            string val = value as string;
            // The length is converted to the range's type, for example to a double 5.0 for a range
            // of double, so the range comparison casts cleanly.
            object checkVal = Convert.ChangeType(val.Length, this.Range.Max.GetType(), propEnum.Property.Value.CultureInfo);
            return this.Range.Check(checkVal) == 0;
        }
        public bool MaxOnly { get { return maxOnly; } }
        #endregion
    }
}
