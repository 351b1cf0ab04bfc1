/*
 * Wraps one value of T so that + and - work on it. Each operator fetches the add or subtract
 * delegate from GenericOperatorFactory once, using T for both operands and the result and this
 * class as owner, caches it statically, and returns a new wrapper.
 */
namespace torneTec.Common.PropertyConfiguration.Adapter
{
    internal class GenericType<T>
    {
        private static BinaryOperator<T, T, T> addTT;
        private static BinaryOperator<T, T, T> subTT;
        public T Value;

        public GenericType()
            : this(default(T))
        {
        }

        public GenericType(T newValue)
        {
            this.Value = newValue;
        }

        public static GenericType<T> operator +(GenericType<T> p1, GenericType<T> p2)
        {
            if (addTT == null)
            {
                addTT = GenericOperatorFactory<T, T, T, GenericType<T>>.Add;
            }

            // Neither operand changes; for example, wrappers holding 2 and 3 give a new wrapper
            // holding 5.
            return new GenericType<T>(addTT(p1.Value, p2.Value));
        }

        public static GenericType<T> operator -(GenericType<T> p1, GenericType<T> p2)
        {
            if (subTT == null)
            {
                subTT = GenericOperatorFactory<T, T, T, GenericType<T>>.Subtract;
            }

            return new GenericType<T>(subTT(p1.Value, p2.Value));
        }
    }
}
