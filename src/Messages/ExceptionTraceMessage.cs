using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 3
    /// </summary>
    /// <remarks>
    /// This message is to be shown as simple trace message not in a messagebox.
    /// </remarks>
    public class ExceptionTraceMessage : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public ExceptionTraceMessage(object exceptionType, object message)
            : base(Severity.Info)
        {
            // Code 3 with Info severity; the two parameters fill the text in the order exception
            // type, then message.
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 3;
            this.DialogFormat = DialogFormat.MessageTypeCodeAndMessage;

            this.AddParameter(exceptionType);
            this.AddParameter(message);
        }
    }
}
