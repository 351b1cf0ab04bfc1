/*
 * Builds an information-severity message with code 15 and no parameters, formatted as type, code
 * and text, and carrying the module name and numbers read from PropertyConfigurator.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 15
    /// </summary>
    public class ConfigFileNotFound : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public ConfigFileNotFound()
            : base(Severity.Information)
        {
            // The module identity comes from PropertyConfigurator's class-level members, so it is
            // the same for every instance of every message in this module.
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 15;
            this.DialogFormat = DialogFormat.MessageTypeCodeAndMessage;
        }
    }
}
