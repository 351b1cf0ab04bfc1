/*
 * Builds an information-severity message with code 5 and no parameters, formatted as type, code
 * and text, and stamped with the module identity from PropertyConfigurator.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 5
    /// </summary>
    public class InitDialog : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public InitDialog()
            : base(Severity.Information)
        {
            // This copies the shared module identity, so the message reports the same origin as
            // every other message here.
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 5;
            this.DialogFormat = DialogFormat.MessageTypeCodeAndMessage;
        }
    }
}
