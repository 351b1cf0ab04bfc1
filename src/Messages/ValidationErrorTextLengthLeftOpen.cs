/*
 * Builds an error message with code 7 that carries two values, the parameter name and a minimum,
 * shown in the plain message-box format with module identity from PropertyConfigurator.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 7
    /// </summary>
    public class ValidationErrorTextLengthLeftOpen : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public ValidationErrorTextLengthLeftOpen(object paramName, object minValue)
            : base(Severity.Error)
        {
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 7;
            this.DialogFormat = DialogFormat.MessageBox;
            this.AddParameter(paramName);

            // Only a lower bound is added, with no maximum, unlike the four-value code 2 message.
            this.AddParameter(minValue);
        }
    }
}
