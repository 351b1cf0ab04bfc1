/*
 * Builds an error message with code 13 that carries one parameter, the parameter name passed by
 * the caller, formatted as type, code and text.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 13
    /// </summary>
    public class ParameterFormatError : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public ParameterFormatError(object paramName)
            : base(Severity.Error)
        {
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 13;
            this.DialogFormat = DialogFormat.MessageTypeCodeAndMessage;
            // Only the name is passed, so the message text cannot include the value that failed to
            // parse.
            this.AddParameter(paramName);

        }
    }
}
