/*
 * Declares min, max and step bounds for a comparable, equatable type, with members to check a
 * value and step it up or down.
 */
#region Using directives

using System;

#endregion

namespace torneTec.Common.PropertyConfiguration.Adapter
{
   public interface IRange<T> where T : IComparable<T>, IEquatable<T>
   {
      T Min { get; set; }
      T Max { get; set; }
      T Step { get; set; }
      int Check(T value);
      T Increase(T value);
      T Decrease(T value);
   }
}
