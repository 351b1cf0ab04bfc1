/*
 * Builds an information message with code 6 that carries a single parameter, the folder passed by
 * the caller, formatted as type, code and text, with module identity from PropertyConfigurator.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 6
    /// </summary>
    public class LookUpAdapterPlugins : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public LookUpAdapterPlugins(object pluginFolder)
            : base(Severity.Information)
        {
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 6;
            this.DialogFormat = DialogFormat.MessageTypeCodeAndMessage;
            // The folder is stored as given, so no path normalisation happens at this point.
            this.AddParameter(pluginFolder);
        }
    }
}
