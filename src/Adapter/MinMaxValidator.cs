/*
 * Adapts an IPropertyValueRange to the grid's min/max validator. The base class receives the
 * range's Min and Max as IComparable, but the decision is delegated to the range's own Check,
 * which clamps on request.
 */
using System;
using VisualHint.SmartPropertyGrid;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    internal class MinMaxValidator : PropertyValidatorMinMax
    {
        private IPropertyValueRange range;

        /// <summary>
        /// Throws ArgumentException when Min or Max is not IComparable, because the as-casts then
        /// pass null to the base constructor.
        /// </summary>
        public MinMaxValidator(PropertyEnumerator propEnum, IPropertyValueRange range)
            : base(range.Min as IComparable, range.Max as IComparable)
        {
            this.range = range;
            if (base.Min == null || base.Max == null)
            {
                throw new ArgumentException("IPropertyValueRange Min/Max values must be of type IComparable");
            }
        }

        #region Overrides of PropertyValidatorMinMax

        /// <summary>
        /// Like PropertyValueRangeValidator, this one clamps the value: when modify is set, an
        /// underflow is set to Min and an overflow to Max.
        /// </summary>
        public override bool Check(PropertyEnumerator propEnum, object value, bool modify)
        {
            bool valid = true;
            // The range reports -1 for underflow and 1 for overflow; any other result counts as
            // valid. Example: for a range of 0..10 and a value of 12, Check gives 1, so with
            // modify set the property becomes 10 and false is returned.
            int res = range.Check(value);
            if (res == -1)
            {
                if (modify)
                {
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
    }
}
