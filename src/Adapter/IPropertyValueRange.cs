using System;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// A delegate for an operator with two operators to implement.
    /// </summary>
    /// <param name="left">the left operator</param>
    /// <param name="right">the right operator</param>
    /// <returns>the calculated result</returns>
    public delegate TResult BinaryOperator<in TLeft, in TRight, out TResult>(TLeft left, TRight right);

    /// <summary>
    /// MIL provided property value integer range implementation 
    /// </summary>
    [Flags]
    public enum RangeBoundaries
    {
        /// <summary>
        /// Default boundaries
        /// </summary>
        Default = 0,
        /// <summary>
        /// Open to left
        /// </summary>
        LeftOpen = 1,
        /// <summary>
        /// Open to right
        /// </summary>
        RightOpen = 2
    }

    /// <summary>
    /// A range specification for numeric property values.
    /// <para>All range properties are declared as objects to reflect the different number types that could be 
    /// used as range.
    /// For also storing the range set from the xml file the range properties are stored as strings, when created via 
    /// <see cref="PropertyItem.SetRangeLimit"/></para>
    /// You can also create a custom range instance implementing this interface or use the default created by 
    /// <see cref="PropertyItem.SetRangeLimit"/> or <see cref="PropertyItem.CreateRange()"/>.
    /// 
    /// <para><b>For DS1005 there is the easy way to only switch between IntegerRange and 
    /// FloatingPointRange. Don't care about range calculations. For all other platforms there a
    /// more generic two range instances that can be used, like byte type in a int type range or similar 
    /// combinations</b></para>
    /// </summary>
    public interface IPropertyValueRange
    {
        /// <summary>
        /// Checks the value to be in range of the range limits.
        /// </summary>
        /// <param name="value">the value to check</param>
        /// <returns>-1 for "smaller than minimum", 0 for "is in range" or 1 for "bigger than maximum"</returns>
        int Check(object value);

        /// <summary>
        /// Increases the value by the defined resolution factor.
        /// </summary>
        /// <param name="value">the value to calculate with</param>
        /// <returns>the increased value as number</returns>
        object Increase(object value);

        /// <summary>
        /// Decreases the value by the defined resolution factor.
        /// </summary>
        /// <param name="value">the value to calculate with</param>
        /// <returns>the decreased value as number</returns>
        object Decrease(object value);

        /// <summary>
        /// Maximum range bound.
        /// </summary>
        object Max { get; set; }

        /// <summary>
        /// Minimum range bound.
        /// </summary>
        object Min { get; set; }

        /// <summary>
        /// Step value defining increasing or decreasing value.
        /// </summary>
        object Step { get; set; }

        /// <summary>
        /// Boundaries 
        /// </summary>
        RangeBoundaries Boundary { get; set; }
    }
}
