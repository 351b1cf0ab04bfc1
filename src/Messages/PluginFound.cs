/*
 * Builds an information message with code 10 that carries one parameter, the file name passed by
 * the caller, formatted as type, code and text, with module identity from PropertyConfigurator.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 10
    /// </summary>
    public class PluginFound : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public PluginFound(object fileName)
            : base(Severity.Information)
        {
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 10;
            this.DialogFormat = DialogFormat.MessageTypeCodeAndMessage;
            // The file name is typed object and is handed on to the message exactly as received.
            this.AddParameter(fileName);
        }
    }
}
