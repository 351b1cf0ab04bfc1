using System;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// The flag is settable, so a handler can change the value the raising code reads back after
    /// the event.
    /// </summary>
    class DialogReadOnlyStatusChangedEventArgs : EventArgs
    {
        public DialogReadOnlyStatusChangedEventArgs(bool readOnly)
        {
            _readOnly = readOnly;
        }

        /// <summary>
        /// Gets the flag which shows whether the dialog is read-only.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
            }
        }

        private bool _readOnly;
    }
}
