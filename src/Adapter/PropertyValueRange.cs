using System;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Represents the allowed range for a property value.
    /// </summary>
    /// <remarks>
    /// The typeparam T parameter indicates the type of the min,max and step.
    /// All values must be of the same type.
    /// </remarks>
    public class PropertyValueRange<T>:IPropertyValueRange where T: IComparable<T>, IEquatable<T>
    {
        private T min;
        private T max;
        private T step;
        private RangeBoundaries boundary;
        private bool acceptNaN;

        /// <summary>
        /// Initializes a new instance of PropertyValueRange class.
        /// </summary>
        /// <param name="min">Minimum value</param>
        /// <param name="max">Maximum value</param>
        /// <param name="step">Step value when increase or decrease</param>
        public PropertyValueRange(T min, T max, T step)
            :this(min, max, step, RangeBoundaries.Default)
        {
        }
        /// <summary>
        /// Initializes a new instance of PropertyValueRange class.
        /// </summary>
        /// <param name="min">Minimum value</param>
        /// <param name="max">Maximum value</param>
        /// <param name="step">Step value when increase or decrease</param>
        /// <param name="boundary">Specifies whether min ans/or max value are allowed values</param>
        public PropertyValueRange(T min, T max, T step, RangeBoundaries boundary)
        {
            this.min = min;
            this.max = max;
            this.step = step;
            this.boundary = boundary;
            Type t = typeof(T);
            // NaN passes every range check for floating-point T, since NaN comparisons would give
            // no meaningful order.
            acceptNaN = (t == typeof(double)) || (t == typeof(float));
        }

        #region IPropertyValueRange Members

        /// <summary>
        /// Checks value against this range
        /// </summary>
        /// <param name="value">Value to validate</param>
        /// <returns>0 if value is valid; -1 if value underflows or 1 if value is overflows</returns>
        public int Check(object value)
        {
            // Throws InvalidCastException if the value is not exactly T; a boxed int does not
            // unbox to long, for example.
            T val = (T)value;
            int ret = 0;
            bool isNaN = false;
            if (acceptNaN)
            {
              if (val.GetType() == typeof(double))
              {
                isNaN = double.IsNaN((double)value);
              }
              else
              {
                isNaN = float.IsNaN((float)value);
              }
            }
            if (!isNaN)
            {
              // Default means both ends are inclusive. For example, with min 0 and max 10, the
              // value 10 gives 0 and 11 gives 1.
              if (boundary == RangeBoundaries.Default)
              {
                  if (((val.CompareTo(max)) > 0))
                  {
                      ret = 1;
                  }
                  else if (val.CompareTo(min) < 0)
                  {
                      ret = -1;
                  }
              }
              else
              {
                  // LeftOpen and RightOpen are independent flags and are tested one at a time.
                  bool leftOpen = (boundary & RangeBoundaries.LeftOpen) == RangeBoundaries.LeftOpen;
                  bool rightOpen = (boundary & RangeBoundaries.RightOpen) == RangeBoundaries.RightOpen;

                  if (rightOpen)
                  {
                      if ((val.CompareTo(max)) >= 0)
                      {
                          ret = 1;
                      }
                  }
                  else
                  {
                      if ((val.CompareTo(max)) > 0)
                      {
                          ret = 1;
                      }
                  }


                  // The lower bound is tested after the upper one, so a value failing both (only
                  // possible if min > max) reports -1.
                  if (leftOpen)
                  {
                      // An open bound excludes the endpoint itself. For example, with a left-open
                      // min of 0, the value 0 gives -1.
                      if (val.CompareTo(min) <= 0)
                      {
                          ret = -1;
                      }
                  }
                  else
                  {
                      if (val.CompareTo(min) < 0)
                      {
                          ret = -1;
                      }
                  }
              }
            }
            return ret;
        }
        /// <summary>
        /// Increases a given value by the step value that indicates the increment value.
        /// </summary>
        /// <param name="value">Value to increase</param>
        /// <returns>Increased value</returns>
        public object Increase(object value)
        {
            // Adds one step without clamping; the result may leave the range and is not checked
            // here.
            T val = (T)value;
            return (new GenericType<T>(val) + new GenericType<T>(this.step)).Value;
        }
        /// <summary>
        /// Decreases a given value by the step value that indicates the decrement value.
        /// </summary>
        /// <param name="value">Value to decrease</param>
        /// <returns>Decreased value</returns>
        public object Decrease(object value)
        {
            T val = (T)value;
            return (new GenericType<T>(val) - new GenericType<T>(this.step)).Value;
        }
        /// <summary>
        /// Maximum value
        /// </summary>
        public object Max
        {
            get { return max; }
            // These setters throw InvalidCastException on values that are not T.
            set { max = (T)value; }
        }
        /// <summary>
        /// Minimum value
        /// </summary>
        public object Min
        {
            get { return min; }
            set { min = (T)value; }
        }
        /// <summary>
        /// Step vlaue
        /// </summary>
        public object Step
        {
            get { return step; }
            set { step = (T)value; }
        }
        /// <summary>
        /// Specifies indictors for boundary cehcks
        /// </summary>
        public RangeBoundaries Boundary
        {
            get { return boundary; }
            set { boundary = value; }
        }
        #endregion
    }
}
