// Stand-in for the maker's library torneTec.Common.MessageHandler.MessageWrapper (reporting messages).
using System;
using System.Windows.Forms;

namespace torneTec.Common.MessageHandler.MessageWrapper
{
    /// <summary>
    /// Reports messages, optionally grouped in scopes.
    /// </summary>
    public interface IMessageWrapper : IDisposable
    {
        /// <summary>Reports a message.</summary>
        void Submit(BaseMessage message);

        /// <summary>Opens a scope that groups the messages submitted inside it.</summary>
        IDisposable CreateContext();

        /// <summary>Opens a scope headed by the given message.</summary>
        IDisposable CreateContext(BaseMessage heading);
    }

    /// <summary>
    /// Writes each message as one line to standard error; errors meant for a box (not the Details ones) are also shown in a MessageBox.
    /// </summary>
    public class MessageWrapper : IMessageWrapper
    {
        private const DialogFormat BoxFormats = DialogFormat.MessageBox | DialogFormat.MessageBoxAndTechnicalDetails | DialogFormat.Ok;

        private readonly int mainModuleNumber;
        private readonly int subModuleNumber;
        private readonly string moduleName;
        private int depth;

        /// <summary>
        /// Creates a wrapper for a module; its identity fills messages that have none.
        /// </summary>
        public MessageWrapper(int mainModuleNumber, int subModuleNumber, string moduleName)
        {
            this.mainModuleNumber = mainModuleNumber;
            this.subModuleNumber = subModuleNumber;
            this.moduleName = moduleName;
        }

        /// <inheritdoc/>
        public void Submit(BaseMessage message)
        {
            if (message.ModuleName == null)
            {
                message.ModuleName = moduleName;
                message.MainModuleNumber = mainModuleNumber;
                message.SubModuleNumber = subModuleNumber;
            }
            Console.Error.WriteLine(new string(' ', 2 * depth) + message.Text);
            if (message.Severity == Severity.Error && (message.DialogFormat & BoxFormats) != 0)
            {
                MessageBox.Show(message.Text, message.ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <inheritdoc/>
        public IDisposable CreateContext()
        {
            return new Scope(this, false);
        }

        /// <inheritdoc/>
        public IDisposable CreateContext(BaseMessage heading)
        {
            Submit(heading);
            return new Scope(this, true);
        }

        /// <summary>
        /// Ends the wrapper and any scope still open.
        /// </summary>
        public void Dispose()
        {
            depth = 0;
        }

        /// <summary>
        /// A scope; one under a heading indents the messages inside it.
        /// </summary>
        private sealed class Scope : IDisposable
        {
            private MessageWrapper owner;
            private readonly bool indent;

            public Scope(MessageWrapper owner, bool indent)
            {
                this.owner = owner;
                this.indent = indent;
                if (indent)
                {
                    owner.depth++;
                }
            }

            public void Dispose()
            {
                if (owner != null && indent && owner.depth > 0)
                {
                    owner.depth--;
                }
                owner = null;
            }
        }
    }
}
