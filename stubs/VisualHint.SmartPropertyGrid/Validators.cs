// Stand-in for the value validators of the third-party property grid; written from the callers
// in src/ (PropertyValueChangeValidator, the validators in src/Adapter/, ParameterManager).
using System;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>
    /// Checks a value: with modify false before it is applied (false refuses it), with modify true
    /// after it was applied (the validator may correct it).
    /// </summary>
    public abstract class PropertyValidatorBase
    {
        public abstract bool Check(PropertyEnumerator propEnum, object value, bool modify);
    }

    /// <summary>Accepts values with Min &lt;= value &lt;= Max.</summary>
    public class PropertyValidatorMinMax : PropertyValidatorBase
    {
        public PropertyValidatorMinMax(IComparable min, IComparable max)
        {
            Min = min;
            Max = max;
        }

        public IComparable Min { get; private set; }

        public IComparable Max { get; private set; }

        public override bool Check(PropertyEnumerator propEnum, object value, bool modify)
        {
            try
            {
                object v = Convert.ChangeType(value, Min.GetType(), propEnum.Property.Value.CultureInfo);
                return Min.CompareTo(v) <= 0 && Max.CompareTo(v) >= 0;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
