using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Default converter for value types.
    /// </summary>
    public static class DefaultTypeConverter
    {
        private static Dictionary<Type, TypeConverter> Initialize()
        {
            // Capacity 10 matches the ten built-in numeric types added below.
            Dictionary<Type, TypeConverter> dict = new Dictionary<Type, TypeConverter>(10);

            // These fields are declared below, but static field initializers run in textual order,
            // so both styles are set before convDict calls Initialize.
            dict.Add(typeof(byte), new GenericTypeConverter<byte>(DefaultIntegerStyle));
            dict.Add(typeof(short), new GenericTypeConverter<short>(DefaultIntegerStyle));
            dict.Add(typeof(int), new GenericTypeConverter<int>(DefaultIntegerStyle));
            dict.Add(typeof(double), new GenericTypeConverter<double>(DefaultFloatStyle));
            dict.Add(typeof(float), new GenericTypeConverter<float>(DefaultFloatStyle));
            dict.Add(typeof(long), new GenericTypeConverter<long>(DefaultIntegerStyle));
            dict.Add(typeof(sbyte), new GenericTypeConverter<sbyte>(DefaultIntegerStyle));
            dict.Add(typeof(ushort), new GenericTypeConverter<ushort>(DefaultIntegerStyle));
            dict.Add(typeof(uint), new GenericTypeConverter<uint>(DefaultIntegerStyle));
            dict.Add(typeof(ulong), new GenericTypeConverter<ulong>(DefaultIntegerStyle));

            return dict;
        }
        /// <summary>
        /// Default style for integer values.
        /// </summary>
        public static readonly NumberStyles DefaultIntegerStyle =
            NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowHexSpecifier;

        /// <summary>
        /// Default style for float/double values.
        /// </summary>
        public static readonly NumberStyles DefaultFloatStyle =
            NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | NumberStyles.AllowHexSpecifier;

        /// <summary>
        /// Must stay above convDict: static fields initialize in textual order.
        /// </summary>
        private static object lockObject = new object();
        private static Dictionary<Type, TypeConverter> convDict = Initialize();

        /// <summary>
        /// Returns the type converter for a given type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The type converter.</returns>
        public static TypeConverter GetConverter(Type type)
        {
            // The indexer throws KeyNotFoundException for an unregistered type; use
            // TryGetConverter to avoid that.
            lock (lockObject)
            {
                return convDict[type];
            }
        }

        /// <summary>
        /// Tries to get the type converter for a given type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="converter">The type converter.</param>
        /// <returns>True if found.</returns>
        public static bool TryGetConverter(Type type, out TypeConverter converter)
        {
            lock (lockObject)
            {
                return convDict.TryGetValue(type, out converter);
            }
        }

        /// <summary>
        /// Registers a new type converter.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="converter">The type converter.</param>
        public static void RegisterTypeConverter(Type type, TypeConverter converter)
        {
            lock (lockObject)
            {
                // Indexer assignment adds or replaces, so registering an existing type overrides
                // the built-in converter.
                convDict[type] = converter;
            }
        }
    }
}
