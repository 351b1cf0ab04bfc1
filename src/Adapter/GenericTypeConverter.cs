using System;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.Windows.Forms;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
	/// <summary>
	/// A generic type converter for all types having a static TryParse method, e.g. double
	/// </summary>
    /// <typeparam name="T">Type</typeparam>
	public class GenericTypeConverter<T> : TypeConverter where T : IComparable<T>, IEquatable<T>
	{
		private NumberStyles styles;
        private bool removeWhiteSpace;
        private bool hexFormat;
		private static readonly Type[] parameterTypes = new Type[] { 
				typeof(string), typeof(NumberStyles), typeof(IFormatProvider) };
        private MethodInfo parseMethod;

        /// <summary>
        /// Initializes a new instance of the GenericTypeConverter<typeparamref name="T"/> class
        /// </summary>
        public GenericTypeConverter()
            : this(NumberStyles.Float)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GenericTypeConverter<typeparamref name="T"/> class
        /// </summary>
        /// <param name="styles">Parsing style</param>
        public GenericTypeConverter(NumberStyles styles)
            : this(styles, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the GenericTypeConverter<typeparamref name="T"/> class
        /// </summary>
        /// <param name="styles">Parsing style</param>
        /// <param name="removeWhiteSpaces">Indicates whether white spaces shall be removed before validating</param>
        public GenericTypeConverter(NumberStyles styles, bool removeWhiteSpaces)
		{
            // The by-reference type of T matches the out parameter of
            // TryParse(string, NumberStyles, IFormatProvider, out T).
            Type[] parameterTypes = new Type[] {typeof(string),
                typeof(NumberStyles), typeof(IFormatProvider), typeof(T).MakeByRefType()};
            // Stays null when T has no public static TryParse with that exact signature;
            // ConvertFrom then returns null for every input.
            parseMethod = typeof(T).GetMethod("TryParse",
                            BindingFlags.Static | BindingFlags.Public,
                            null, CallingConventions.Standard,
                            parameterTypes,
                            null);

            // The hex flag is stripped from the styles passed to TryParse, because hex text is
            // turned into decimal text before T parses it.
            if ((styles & NumberStyles.AllowHexSpecifier) == NumberStyles.AllowHexSpecifier)
            {
                hexFormat = true;
                // Subtraction is only correct because the test above proved the flag is set; it
                // clears just that bit.
                this.styles = (NumberStyles)(styles - NumberStyles.AllowHexSpecifier);
            }
            else
            {
                this.styles = styles;
            }
            this.removeWhiteSpace = removeWhiteSpaces;
		}

		/// <summary>
		/// Checks whether it is possible to convert an instance of a source type to an instance 
		/// of the type of this type converter, using the specified context.
		/// </summary>
		/// <param name="context">Context that provides format information</param>
		/// <param name="sourceType">Source type</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}

			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Checks whether it is possible to convert an instance of the of this type
		/// converter to a specified type, using the specified context.
		/// </summary>
		/// <param name="context">Context that provides format information</param>
		/// <param name="destinationType">Destination type</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return true;
			}

			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts given object to the type of this converter, using the context and use culture information.
		/// </summary>
		/// <param name="context">Context that provides format information</param>
		/// <param name="culture">Culture information</param>
		/// <param name="value">Object instance to convert</param>
		/// <returns>true if this converter can perform the conversion; otherwise, false</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (parseMethod == null)
			{
				return null;
			}

            // Any non-string value becomes null here, and that null goes on to TryParse.
            string s = value as string;

            // Whitespace is removed before the hex check, so a prefix with spaces around it can
            // still be recognised.
            if (removeWhiteSpace)
            {
                s = FormatHelper.RemoveWhitespaces(s);
            }

            // Hex input with a recognised prefix is parsed as a 64-bit value and written back as
            // decimal text in the same culture. For example, a hex value of 1F becomes "31", which
            // T then parses with the remaining styles.
            if (hexFormat)
            {
                HexPrefix hex = FormatHelper.CheckHexFormat(s, culture);
                if (hex != HexPrefix.None)
                {
                    s = FormatHelper.RemoveHexPrefix(s, hex);
                    // Throws FormatException or OverflowException on digits that are not valid or
                    // that exceed 64 bits; these exceptions are not caught here.
                    long lValue = Int64.Parse(s, NumberStyles.HexNumber, culture);
                    s = lValue.ToString(culture);
                }
            }

            // TryParse writes its out result back into the parameters array, not into this local,
            // so the result is read from index 3.
            T result = default(T);
            object[] parameters = new object[] { s, styles, culture, result };

			// A failed parse returns null rather than throwing; the wrapper turns that null into a
			// FormatException.
			if ((bool)parseMethod.Invoke(null, BindingFlags.InvokeMethod, null, parameters, culture))
			{
                return (T)parameters[3];
			}

			return null;
		}

		/// <summary>
		/// Converts the specified value object to the specified type. 
		/// </summary>
		/// <param name="context">Context that provides format information</param>
		/// <param name="culture">Culture information</param>
		/// <param name="value">Object instance to convert.</param>
		/// <param name="destinationType">Destination type.</param>
		/// <returns>The converted value object; otherwise null if conversion was not done</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				return string.Format(culture, "{0}", value);
			}
			
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Checks whether a given object is of the type of this converter, using the context.
		/// </summary>
		/// <param name="context">Context that provides format information</param>
		/// <param name="value">object instance to check</param>
		/// <returns>true if object is of the type of this converter</returns>
        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            // With a context, validity means the value is a T and lies in the attached range.
            if (context != null)
            {
                return value is T && CheckIsValid(context, (T)value) == 0;
            }

            return base.IsValid(context, value);
        }

		#region Helping

        /// <summary>
        /// Returns 0 (valid) when no descriptor, property value or range is present; otherwise it
        /// returns the range's -1/0/1 result.
        /// </summary>
        private static int CheckIsValid(ITypeDescriptorContext context, T value)
        {
            PropertyValuePropertyDescriptor pd = context.PropertyDescriptor as PropertyValuePropertyDescriptor;
            if (pd != null)
            {
                IPropertyValue pv = pd.PropertyValue;
                if (pv != null)
                {
                    IPropertyValueRange r = pv.Range;
                    if (r != null)
                    {
                        return r.Check(value);
                    }
                }
            }
            return 0;
        }
		#endregion
	}
}
