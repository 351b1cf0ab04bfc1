using System.Globalization;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Propagate the language and a message box to invoke on exceptions to all components
    /// implementing this context.
    /// </summary>
    internal interface IPropertyConfiguratorContext
    {
        /// <summary>
        /// Culture used for displayed text and icons.
        /// </summary>
        CultureInfo Language { get; }
        /// <summary>
        /// Message box wrapper used to report exceptions.
        /// </summary>
        IMessageWrapper MessageWrapper { get; }
        /// <summary>
        /// The configurator this context belongs to.
        /// </summary>
        PropertyConfigurator Configurator { get; }
    }
}
