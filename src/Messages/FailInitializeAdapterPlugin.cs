/*
 * Builds an error message with code 9 that carries one parameter, the plugin type name given by
 * the caller, formatted as type, code and text, with module identity from PropertyConfigurator.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 9
    /// </summary>
    public class FailInitializeAdapterPlugin : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public FailInitializeAdapterPlugin(object pluginTypeName)
            : base(Severity.Error)
        {
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 9;
            this.DialogFormat = DialogFormat.MessageTypeCodeAndMessage;
            // The argument is typed object, so whatever value the caller passes, null included,
            // goes on to AddParameter unchanged.
            this.AddParameter(pluginTypeName);
        }
    }
}
