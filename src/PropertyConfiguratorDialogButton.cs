using System;
using System.Windows.Forms;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Evolved Button for dsPropertyConfigurator for dialog-results
    /// </summary>
    internal class PropertyConfiguratorDialogButton : Button
    {
        #region constructor
        /// <summary>
        /// The constructor of the PropertyConfiguratorDialoButton
        /// </summary>
        public PropertyConfiguratorDialogButton()
        {
            DoubleBuffered = true;
            //padding movement
            Padding p = this.Padding;
            p.Left += PropertyConfiguratorConstants.BUTTON_PADDING_LEFT;
            p.Right += PropertyConfiguratorConstants.BUTTON_PADDING_RIGHT;
            this.Padding = p;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
        }
        #endregion constructor

        #region overrides
        /// <summary>
        /// Standard method overwritten.
        /// </summary>
        /// <param name="e">Event data </param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Standard method overwritten.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                base.Dispose(disposing);
            }
        }
        #endregion overrides
    }
}
