// Stand-in for the maker's library torneTec.Common.MessageHandler (messages, severities, dialog formats).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace torneTec.Common.MessageHandler
{
    /// <summary>
    /// How serious a message is.
    /// </summary>
    public enum Severity
    {
        Error,
        Information,
        Info
    }

    /// <summary>
    /// How a message is presented; values combine.
    /// </summary>
    [System.Flags]
    public enum DialogFormat
    {
        MessageTypeCodeAndMessage = 1,
        MessageBox = 2,
        MessageBoxAndTechnicalDetails = 4,
        Ok = 8,
        Details = 16,
        TECHNICAL_DETAIL = 32,
        INFO_DETAIL = 64,
        CLIPBOARD = 128
    }

    /// <summary>
    /// A message identified by module and code, with positional parameters.
    /// </summary>
    public class BaseMessage
    {
        private readonly List<object> parameters = new List<object>();

        /// <summary>
        /// Creates a message of the given severity.
        /// </summary>
        public BaseMessage(Severity severity)
        {
            Severity = severity;
            Parameters = parameters.AsReadOnly();
        }

        /// <summary>Severity of the message.</summary>
        public Severity Severity { get; private set; }

        /// <summary>Name of the module that sends the message.</summary>
        public string ModuleName { get; set; }

        /// <summary>Main module number.</summary>
        public int MainModuleNumber { get; set; }

        /// <summary>Sub module number.</summary>
        public int SubModuleNumber { get; set; }

        /// <summary>Code of the message within its module.</summary>
        public int MessageCode { get; set; }

        /// <summary>How the message is to be presented.</summary>
        public DialogFormat DialogFormat { get; set; }

        /// <summary>The parameters in the order they were added.</summary>
        public ReadOnlyCollection<object> Parameters { get; private set; }

        /// <summary>
        /// Appends a positional parameter.
        /// </summary>
        public void AddParameter(object parameter)
        {
            parameters.Add(parameter);
        }

        /// <summary>
        /// Text of the message: module name, numbers, severity and parameters.
        /// </summary>
        public string Text
        {
            get
            {
                string text = string.Format("{0} [{1}.{2}.{3}] {4}", ModuleName, MainModuleNumber, SubModuleNumber, MessageCode, Severity);
                if (parameters.Count > 0)
                {
                    text += ": " + string.Join("; ", parameters);
                }
                return text;
            }
        }

        /// <summary>
        /// Returns <see cref="Text"/>.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
