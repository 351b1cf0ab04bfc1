using System.Collections.Generic;

namespace torneTec.Common.PropertyConfiguration.Adapter
{
    /// <summary>
    /// Interface for grouped property value items
    /// <para>To configure smaller unit items, use the PropertyItems interface to enable a configurator to drill down to 
    /// such item parts.</para>
    /// </summary>
    public interface IPropertyValueGrouped : IPropertyValue
    {
        /// <summary>
        /// Values of a compound property (struct or superposition of values).
        /// </summary>
        ICollection<IPropertyValue> PropertyValues { get; set; }

        /// <summary>
        /// Link source and destination property item.
        /// </summary>
        bool Linked { get; set; }

        /// <summary>
        /// Separator char to use for mult-item property in view.
        /// </summary>
        char Separator { get; set; }
    }
}
