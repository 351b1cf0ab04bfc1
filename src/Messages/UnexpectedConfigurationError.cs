/*
 * Builds an error-severity message with code 12 and no parameters, shown in the plain message-box
 * format and stamped with the module identity from PropertyConfigurator.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 12
    /// </summary>
    public class UnexpectedConfigurationError : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public UnexpectedConfigurationError()
            : base(Severity.Error)
        {
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 12;
            // Because it has no parameters, the message cannot carry any detail about the cause of
            // the error.
            this.DialogFormat = DialogFormat.MessageBox;
        }
    }
}
