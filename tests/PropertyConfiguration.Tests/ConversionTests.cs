/*
 * Tests that text typed into a grid row, or handed straight to a converter, becomes a value of the
 * item's own type, and that display formats, filters and ranges give the expected results. The
 * grid tests build an Embedded host over a TestAdapter, select the item's row, fill its in-place
 * text box and raise Enter through the private Type helper. The other tests call the converters,
 * FormatHelper and PropertyValueRange directly, without a grid.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Numerics;
using System.Reflection;
using System.Windows.Forms;
using torneTec.Common.PropertyConfiguration;
using torneTec.Common.PropertyConfiguration.Adapter;
using Xunit;

namespace PropertyConfiguration.Tests
{
    public class ConversionTests
    {
        /// <summary>
        /// A fixed culture, so that texts such as "1.5e3" and "-2.5" are read with a dot as decimal
        /// separator whatever culture the machine uses.
        /// </summary>
        private static readonly CultureInfo English = new CultureInfo("en-US");

        /// <summary>
        /// The result keeps the type of the initial value. "0x1F" is hexadecimal 31 for an int, and
        /// " 2.5 " is trimmed for a double. In the third row the PercentConverter strips the
        /// trailing "%" and spaces, so "40 %" gives 40.
        /// </summary>
        [Theory]
        [InlineData(5, "0x1F", 31, false)]
        [InlineData(1.5, " 2.5 ", 2.5, false)]
        [InlineData(5, "40 %", 40, true)]
        public void TypedTextBecomesTheValue(object initial, string typed, object expected, bool customDescriptor)
        {
            PropertyValue value = new PropertyValue("Value", initial);
            if (customDescriptor)
            {
                // Puts the tests' own converter in place of the default converter for the value's
                // type.
                value.CustomTypeDescriptor = new DefaultCustomTypeDescriptor(new PercentConverter());
            }
            using (Embedded host = new Embedded(new TestAdapter(value)))
            {
                Type(host, value, typed);
                Assert.Equal(expected, value.Value);
                // One Enter press must lead to exactly one commit on the adapter.
                Assert.Equal(1, host.Adapter.Commits);
            }
        }

        [Fact]
        public void RowsShowTheFormattedOrFilteredValue()
        {
            // With "F2", 3.14159 is shown as "3.14".
            PropertyValue ratio = new PropertyValue("Ratio", 3.14159) { DisplayValueFormat = new DisplayValueFormatter("F2") };
            // The filter maps the value -1 to the text "off".
            PropertyValue level = new PropertyValue("Level", -1) { DisplayValueFormat = new DisplayValueFormatter(new PropertyValueFilter("off", -1)) };
            using (Embedded host = new Embedded(new TestAdapter(ratio, level)))
            {
                Assert.Equal("3.14", host.Row(ratio).Property.Value.DisplayString);
                Assert.Equal("off", host.Row(level).Property.Value.DisplayString);
                // A value the filter does not match is shown as its plain text, so 7 appears as
                // "7".
                Type(host, level, "7");
                Assert.Equal(new object[] { 7, "7" }, new object[] { level.Value, host.Row(level).Property.Value.DisplayString });
                // Typing the filter's text maps it back to the filtered value -1.
                Type(host, level, "off");
                Assert.Equal(-1, level.Value);
            }
        }

        /// <summary>
        /// A null expected value means the text must raise FormatException. Spaces inside " 1 024 "
        /// are dropped, giving 1024, and Double takes hexadecimal too ("0x10" is 16). "1.5" is no
        /// integer, and "0x1FF" is 511, which exceeds Byte's maximum of 255.
        /// </summary>
        [Theory]
        [InlineData("Int32", "0x1F", 31)]
        [InlineData("Int32", "X1f", 31)]
        [InlineData("Int32", " 1 024 ", 1024)]
        [InlineData("Int32", "\t0x1F", 31)]
        [InlineData("Int32", "-12", -12)]
        [InlineData("Double", "0x10", 16.0)]
        [InlineData("Double", "1.5e3", 1500.0)]
        [InlineData("Int32", "abc", null)]
        [InlineData("Int32", "1.5", null)]
        [InlineData("Int32", "", null)]
        [InlineData("Int32", "0xZZ", null)]
        [InlineData("Byte", "0x1FF", null)]
        public void DefaultConvertersParseTextOrRefuseIt(string type, string text, object expected)
        {
            Type valueType = System.Type.GetType("System." + type);
            // The wrapper gets a PropertyValue that holds the type's default value, as an item of
            // that type would supply it.
            TypeConverter converter = new TypeConverterWrapper(DefaultTypeConverter.GetConverter(valueType), new PropertyValue("Value", Activator.CreateInstance(valueType)));
            if (expected == null)
            {
                Assert.Throws<FormatException>(() => converter.ConvertFrom(null, English, text));
            }
            else
            {
                // ChangeType turns the expected value into the exact type under test, because
                // Assert.Equal on objects also compares the boxed types.
                Assert.Equal(Convert.ChangeType(expected, valueType), converter.ConvertFrom(null, English, text));
            }
        }

        [Fact]
        public void ConvertersWithoutStylesParseSignedDecimalTextOfAnyAssemblysType()
        {
            // A generic converter without number styles still reads a leading minus sign, for a
            // double and for BigInteger from System.Numerics.
            Assert.Equal(-2.5, new GenericTypeConverter<double>().ConvertFrom(null, English, "-2.5"));
            Assert.Equal(new BigInteger(-12), new GenericTypeConverter<BigInteger>().ConvertFrom(null, English, "-12"));
        }

        /// <summary>
        /// The filter is tried before the format. -1 matches the filter and shows "off", while 2.5
        /// does not and is formatted as "2.50". A filter whose value is null leaves 5 as "5", and
        /// "{0:N1}" with de-DE gives "1.234,5" in place of the English culture.
        /// </summary>
        [Theory]
        [InlineData(3.14159, null, null, null, null, "3.14159")]
        [InlineData(3.14159, "F2", null, null, null, "3.14")]
        [InlineData(-1, "F2", null, -1, "off", "off")]
        [InlineData(2.5, "F2", null, -1, "off", "2.50")]
        [InlineData(5, null, null, null, "none", "5")]
        [InlineData(1234.5, "{0:N1}", "de-DE", null, null, "1.234,5")]
        public void FormatHelperAppliesFilterThenFormat(object value, string format, string provider, object filtered, string filterText, string shown)
        {
            DisplayValueFormatter formatter = new DisplayValueFormatter(provider == null ? null : new CultureInfo(provider), format, filterText == null ? null : new PropertyValueFilter(filterText, filtered));
            Assert.Equal(shown, FormatHelper.FormatValueToString(value, English, formatter));
        }

        /// <summary>
        /// Check returns -1 below the range 0..10, 0 inside it and 1 above it. LeftOpen excludes 0,
        /// so 0 gives -1, and RightOpen excludes 10, so 10 gives 1. With both flags set, only
        /// values strictly between the bounds give 0.
        /// </summary>
        [Theory]
        [InlineData(RangeBoundaries.Default, -1, -1)]
        [InlineData(RangeBoundaries.Default, 0, 0)]
        [InlineData(RangeBoundaries.Default, 10, 0)]
        [InlineData(RangeBoundaries.Default, 11, 1)]
        [InlineData(RangeBoundaries.LeftOpen, 0, -1)]
        [InlineData(RangeBoundaries.LeftOpen, 10, 0)]
        [InlineData(RangeBoundaries.RightOpen, 0, 0)]
        [InlineData(RangeBoundaries.RightOpen, 10, 1)]
        [InlineData(RangeBoundaries.LeftOpen | RangeBoundaries.RightOpen, 0, -1)]
        [InlineData(RangeBoundaries.LeftOpen | RangeBoundaries.RightOpen, 5, 0)]
        [InlineData(RangeBoundaries.LeftOpen | RangeBoundaries.RightOpen, 10, 1)]
        public void RangeChecksItsBoundaries(RangeBoundaries boundary, int value, int check)
        {
            Assert.Equal(check, new PropertyValueRange<int>(0, 10, 1, boundary).Check(value));
        }

        /// <summary>
        /// Increase and Decrease move by the step: 5 ± 2 gives 7 or 3, and 1.5 ± 0.25 gives 1.75 or
        /// 1.25.
        /// </summary>
        [Theory]
        [InlineData(5, 2, true, 7)]
        [InlineData(5, 2, false, 3)]
        [InlineData(1.5, 0.25, true, 1.75)]
        [InlineData(1.5, 0.25, false, 1.25)]
        public void RangeStepsByItsStep(object value, object step, bool up, object stepped)
        {
            // Chooses an int or a double range to match the type of the boxed test value.
            IPropertyValueRange range = value is int
                ? (IPropertyValueRange)new PropertyValueRange<int>(0, 10, (int)step)
                : new PropertyValueRange<double>(0, 10, (double)step);
            Assert.Equal(stepped, up ? range.Increase(value) : range.Decrease(value));
        }

        /// <summary>Selects the item's row, types the text into its in-place text box and presses Enter.</summary>
        private static void Type(Embedded host, PropertyValue item, string text)
        {
            host.Grid.SelectProperty(host.Row(item));
            TextBox box = (TextBox)host.Grid.InPlaceControl;
            box.Text = text;
            // OnKeyDown is protected, so reflection raises the Enter key on the text box directly.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { new KeyEventArgs(Keys.Return) });
        }

        /// <summary>The tests' own converter for the custom type descriptor: percent text.</summary>
        private class PercentConverter : TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return sourceType == typeof(string);
            }

            /// <summary>
            /// Trims the trailing '%' and spaces, so "40 %" parses as 40.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                return int.Parse(((string)value).TrimEnd('%', ' '), culture);
            }

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                // Appends " %", which is how a value is shown in the row.
                return value + " %";
            }
        }
    }
}
