/*
 * Builds an error-severity message with code 16 and no parameters, formatted as type, code and
 * text, and stamped with the module identity from PropertyConfigurator.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 16
    /// </summary>
    public class ConfigurationDataNotSet : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public ConfigurationDataNotSet()
            : base(Severity.Error)
        {
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            // Codes 1 through 16 each appear once across these message classes, so reusing a
            // number would make two messages impossible to tell apart by code.
            this.MessageCode = 16;
            this.DialogFormat = DialogFormat.MessageTypeCodeAndMessage;
        }
    }
}
