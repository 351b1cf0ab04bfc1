/*
 * Builds an error-severity message with code 11 and no parameters, shown in the plain message-box
 * format, with module identity from PropertyConfigurator.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 11
    /// </summary>
    public class NoAdapterPluginAvailable : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public NoAdapterPluginAvailable()
            : base(Severity.Error)
        {
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 11;
            // The plain MessageBox format is shared only with codes 1, 2, 7 and 12.
            this.DialogFormat = DialogFormat.MessageBox;

        }
    }
}
