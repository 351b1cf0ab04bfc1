/*
 * Builds an error message with code 1 that carries three caller-supplied values (parameter name,
 * value and type) and is shown in the plain message-box format.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 1
    /// </summary>
    public class InvalidParameterType : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public InvalidParameterType(object paramName, object paramValue, object paramType)
            : base(Severity.Error)
        {
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 1;
            this.DialogFormat = DialogFormat.MessageBox;

            // The calls follow the constructor's argument order, so reordering them changes the
            // position at which each value is passed to the message.
            this.AddParameter(paramName);
            this.AddParameter(paramValue);
            this.AddParameter(paramType);
        }
    }
}
