/*
 * Builds an error-severity message with code 4 and no parameters, shown as a message box with
 * technical details and stamped with the module identity held on PropertyConfigurator.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration.Messages
{
    /// <summary>
    /// Message Class for MessageCode 4
    /// </summary>
    public class AdapterPluginsNotFound : BaseMessage
    {
        /// <summary>
        /// Constructor to construct a <see cref="BaseMessage"/>.
        /// </summary>
        public AdapterPluginsNotFound()
            : base(Severity.Error)
        {
            this.ModuleName = PropertyConfigurator.ModuleName;
            this.MainModuleNumber = PropertyConfigurator.MainModuleNumber;
            this.SubModuleNumber = PropertyConfigurator.SubModuleNumber;
            this.MessageCode = 4;
            // Among the message classes here, only this one uses the message box together with
            // technical details.
            this.DialogFormat = DialogFormat.MessageBoxAndTechnicalDetails;
        }
    }
}
