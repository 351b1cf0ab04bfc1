/*
 * Builds an error message with code 2 that carries four values (the rejected value, the parameter
 * name, and the minimum and maximum bounds), shown in the plain message-box format.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 2
    /// </summary>
    public class ValidationErrorMinMax : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public ValidationErrorMinMax(object paramValue, object paramName, object minValue, object maxValue)
            : base(Severity.Error)
        {
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 2;
            this.DialogFormat = DialogFormat.MessageBox;
            // The value is added before the name, the reverse of code 1, and the minimum comes
            // before the maximum, so each value's position is set by this call order.
            this.AddParameter(paramValue);
            this.AddParameter(paramName);
            this.AddParameter(minValue);
            this.AddParameter(maxValue);
        }
    }
}
