using System;
using System.Windows.Forms;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Represents a reference to the event argument of the dialog's <see cref="System.Windows.Forms.Form.Closing"/> event.
    /// </summary>
    public class PropertyConfiguratorDialogClosingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyConfiguratorDialogClosingEventArgs"/> class.
        /// </summary>
        /// <param name="result">
        /// A <see cref="T:System.Windows.Forms.DialogResult"/> indicating the dialog's result.
        /// </param>
        /// <param name="evargs">A <see cref="FormClosingEventArgs"/> representing the closing event.</param>
        public PropertyConfiguratorDialogClosingEventArgs(DialogResult result, FormClosingEventArgs evargs)
        {
            _result = result;
            _closingEventArgs = evargs;
        }

        /// <summary>
        /// Gets the forms dialog result.
        /// </summary>
        public DialogResult Result
        {
            get { return _result; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the event should be canceled.
        /// </summary>
        /// <returns>True if the event should be canceled; otherwise, false.</returns>
        public bool Cancel
        {
            get { return _closingEventArgs.Cancel; }
            set { _closingEventArgs.Cancel = value; }
        }

        /// <summary>
        /// Gets the reason why the dialog is closing.
        /// </summary>
        public CloseReason CloseReason
        {
            get { return _closingEventArgs.CloseReason; }
        }

        private FormClosingEventArgs _closingEventArgs;
        private DialogResult _result;
    }
}
