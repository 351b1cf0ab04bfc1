using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Panel for the dialog buttons, as a FlowLayoutPanel for automatic placement of the buttons
    /// </summary>
    [Localizable(true)]
    internal class PropertyConfiguratorButtonPanel : FlowLayoutPanel
    {
        #region member variables
        PropertyConfiguratorDialogButton buttonOk;
        PropertyConfiguratorDialogButton buttonCancel;
        PropertyConfiguratorDialogButton buttonApply;
        PropertyConfiguratorDialogButton buttonHelp;
        Size buttonMinSize;
        IPropertyConfiguratorContext configuratorContext;
        #endregion member variables

        #region constructor
        /// <summary>
        /// Constructor of the PropertyConfiguratorButton panel
        /// </summary>
        /// <param name="configuratorContext">The context, which is used for resource language</param>
        /// <param name="tabStartIndex">The start tab index value, which is used for the first buttons, next buttons increments this value</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "No Public access.")]
        public PropertyConfiguratorButtonPanel(IPropertyConfiguratorContext configuratorContext, int tabStartIndex)
        {
            // The context must not be null: its Language is read below to pick the button texts.
            this.configuratorContext = configuratorContext;
            // Double buffering here and in the styles below reduces flicker while the buttons are
            // laid out again.
            DoubleBuffered = true;
            Name = "dsPropertyConfiguratorButtons";
            AccessibleName = Name;
            buttonOk = new PropertyConfiguratorDialogButton();
            buttonCancel = new PropertyConfiguratorDialogButton();
            buttonApply = new PropertyConfiguratorDialogButton();
            buttonHelp = new PropertyConfiguratorDialogButton();

            SuspendLayout();

            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();

            // A temporary default Button supplies the standard button size, which is used as the
            // minimum for all four buttons.
            Button tmpControl = new System.Windows.Forms.Button();
            buttonMinSize = tmpControl.Size;

            //OK button: its click handler sets the form's DialogResult once the commit succeeded
            buttonOk.Name = "dsOK";
            buttonOk.AccessibleName = buttonOk.Name;
            buttonOk.TabStop = true;
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.MinimumSize = buttonMinSize;
            buttonOk.TabIndex = tabStartIndex;
            // Tab order is consecutive from tabStartIndex: OK, Cancel, Apply, Help. For example, a
            // start of 5 gives 5, 6, 7, 8.
            tabStartIndex++;
            //Cancel button and DialogResult
            buttonCancel.Name = "dsCancel";
            buttonCancel.AccessibleName = buttonCancel.Name;
            buttonCancel.TabStop = true;
            buttonCancel.TabIndex = tabStartIndex;
            buttonCancel.MinimumSize = buttonMinSize;
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.DialogResult = DialogResult.Cancel;
            tabStartIndex++;
            //Apply button
            buttonApply.Name = "dsApply";
            buttonApply.AccessibleName = buttonApply.Name;
            buttonApply.TabStop = true;
            buttonApply.TabIndex = tabStartIndex;
            buttonApply.MinimumSize = buttonMinSize;
            buttonApply.UseVisualStyleBackColor = true;
            buttonApply.TabIndex = tabStartIndex;
            // Apply starts disabled. Nothing in this panel enables it.
            buttonApply.Enabled = false;
            tabStartIndex++;
            //Help Button
            buttonHelp.Name = "dsHelp";
            buttonHelp.AccessibleName = buttonHelp.Name;
            buttonHelp.TabStop = true;
            buttonHelp.TabIndex = tabStartIndex;
            buttonHelp.MinimumSize = buttonMinSize;
            buttonHelp.UseVisualStyleBackColor = true;
            buttonHelp.TabIndex = tabStartIndex;

            //set Text of buttons
            buttonOk.Text = Properties.Resources.ResourceManager.GetString("ButtonTextOK", this.configuratorContext.Language);
            buttonCancel.Text = Properties.Resources.ResourceManager.GetString("ButtonTextCancel", this.configuratorContext.Language);
            buttonApply.Text = Properties.Resources.ResourceManager.GetString("ButtonTextApply", this.configuratorContext.Language);
            buttonHelp.Text = Properties.Resources.ResourceManager.GetString("ButtonTextHelp", this.configuratorContext.Language);
            // Parents are set in reverse order, so the controls are added Help, Apply, Cancel, OK.
            // Their order in Controls decides how the flow layout places them.
            buttonHelp.Parent = this;
            buttonApply.Parent = this;
            buttonCancel.Parent = this;
            buttonOk.Parent = this;

            ResumeLayout(false);
        }
        #endregion constructor

        #region public, internal
        /// <summary>
        /// Eventhandler for switching between readonly and editable mode, makes buttons visible or unvisible dependend on mode
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data, whethere the readonly modus is active</param>
        internal void DialogReadOnlyStatusChanged(object sender, DialogReadOnlyStatusChangedEventArgs e)
        {
            // The event can come from a worker thread. BeginInvoke posts the call to the UI thread
            // without blocking the sender.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new ThreadSafeDialogReadOnlyStatusChanged(DialogReadOnlyStatusChanged), sender, e);
                return;
            }
            if (e.ReadOnly)
            {
                // In read-only mode there is nothing to save, so OK and Apply are hidden and
                // Cancel is relabelled "Close".
                this.buttonOk.Visible = false;
                this.buttonApply.Visible = false;
                this.buttonCancel.Text = Properties.Resources.ResourceManager.GetString("ButtonTextClose", configuratorContext.Language);
            }
            else
            {
                this.buttonOk.Visible = true;
                this.buttonApply.Visible = true;
                this.buttonCancel.Text = Properties.Resources.ResourceManager.GetString("ButtonTextCancel", configuratorContext.Language);
            }

        }

        /// <summary>
        /// Calculates the width of the buttons
        /// </summary>
        private void CalculateAndSetButtonWidth()
        {
            if (this.Controls.Count > 0)
            {
                int maxWidth;
                // Each button's share of the client width, minus two frame borders. For example,
                // width 400 with 4 controls and a border of 4 gives 400/4 - 8 = 92.
                int width = (this.ClientSize.Width / this.Controls.Count) - SystemInformation.FrameBorderSize.Width * 2;
                // If the share is not larger than the default button width, the widths are left
                // alone.
                if (buttonMinSize.Width < width)
                {
                    Size availableSize = new Size(width, buttonMinSize.Height);
                    maxWidth = 0;
                    bool changed = false;
                    //look whether it is need to set the size
                    foreach (Control ctrl in Controls)
                    {
                        // A resize is needed if any control differs from its preferred width or is
                        // wider than its share.
                        if (ctrl.Size.Width != ctrl.GetPreferredSize(availableSize).Width || ctrl.Size.Width > availableSize.Width)
                        {
                            changed = true;
                        }
                        if (ctrl.GetPreferredSize(availableSize).Width > maxWidth)
                        {
                            maxWidth = ctrl.GetPreferredSize(availableSize).Width;
                        }
                    }
                    if (changed)
                    {
                        for (int i = 0; i < Controls.Count; i++)
                        {
                            // All buttons get the same width: the widest preferred width, limited
                            // to the available share.
                            Controls[i].Width = maxWidth < availableSize.Width ? maxWidth : availableSize.Width;

                        }

                    }
                }
            }
        }

        /// <summary>
        /// Method equals base method. Additional the button width os set
        /// </summary>
        /// <param name="e">Event data </param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Widths are set before base.OnSizeChanged, so the layout triggered by the base call
            // uses the new widths.
            CalculateAndSetButtonWidth();
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// OK Button
        /// </summary>
        internal System.Windows.Forms.Button OKButton
        {
            get { return buttonOk; }
        }

        /// <summary>
        /// Apply button
        /// </summary>
        internal System.Windows.Forms.Button ApplyButton
        {
            get { return buttonApply; }
        }

        /// <summary>
        /// Cancel button
        /// </summary>
        internal System.Windows.Forms.Button CancelButton
        {
            get { return buttonCancel; }
        }

        /// <summary>
        /// Help button
        /// </summary>
        internal System.Windows.Forms.Button HelpButton
        {
            get { return buttonHelp; }
        }
        #endregion public,internal

        #region overwrites
        /// <summary>
        /// Standard method overwritten.
        /// </summary>
        /// <param name="e">Event data </param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Nothing to do.")]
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
            // Dispose passes through only once, even if it is called again.
            if (!IsDisposed)
            {
                base.Dispose(disposing);
            }
        }
        #endregion overwrites
        #region helper classes
        /// <summary>
        /// Delegates used for thread safe invocation for DialogReadOnlyStatusChanged
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        protected delegate void ThreadSafeDialogReadOnlyStatusChanged(object sender, DialogReadOnlyStatusChangedEventArgs e);
        #endregion helper classes
    }
}
