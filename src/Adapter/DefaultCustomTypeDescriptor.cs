using System;
using System.ComponentModel;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Custom type descriptor with default type converter
    /// </summary>
    public class DefaultCustomTypeDescriptor : CustomTypeDescriptor
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="converter">Type converter</param>
        public DefaultCustomTypeDescriptor(TypeConverter converter)
        {
            // The converter is stored as given and GetConverter returns it even if null.
            this.converter = converter;
        }

        /// <summary>
        /// Returns the type converter.
        /// </summary>
        /// <returns></returns>
        public override TypeConverter GetConverter()
        {
            return converter;
        }

        private TypeConverter converter;
    }
}
