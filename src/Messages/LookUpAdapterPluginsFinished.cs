/*
 * Builds an information-severity message with code 14 and no parameters, formatted as type, code
 * and text, and stamped with the module identity from PropertyConfigurator.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 14
    /// </summary>
    public class LookUpAdapterPluginsFinished : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public LookUpAdapterPluginsFinished()
            : base(Severity.Information)
        {
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            // Code 14 is distinct from the code 6 message that takes a folder, so the two can be
            // told apart by code alone.
            this.MessageCode = 14;
            this.DialogFormat = DialogFormat.MessageTypeCodeAndMessage;
        }
    }
}
