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
            // Module 201, submodule 11 and code 4 identify this message; shown with technical
            // details.
            this.ModuleName = "Property Configuration";
            this.MainModuleNumber = 201;
            this.SubModuleNumber = 11;
            this.MessageCode = 4;
            this.DialogFormat = DialogFormat.MessageBoxAndTechnicalDetails;
        }
    }
}
