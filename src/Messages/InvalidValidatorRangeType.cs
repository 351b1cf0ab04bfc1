/*
 * Builds an error message with code 8 that carries three values (the offending type, the parameter
 * name and the expected type), formatted as type, code and text.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 8
    /// </summary>
    public class InvalidValidatorRangeType : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public InvalidValidatorRangeType(object invalidType, object paramName, object expectedType)
            : base(Severity.Error)
        {
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 8;
            this.DialogFormat = DialogFormat.MessageTypeCodeAndMessage;
            // Here the offending type comes before the parameter name, unlike code 1, where the
            // name is added first, so keep this order when changing either class.
            this.AddParameter(invalidType);
            this.AddParameter(paramName);
            this.AddParameter(expectedType);
        }
    }
}
