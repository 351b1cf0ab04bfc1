using System;
using System.Windows.Forms;
using System.Drawing.Configuration;
using System.Drawing;
using System.Runtime.CompilerServices;

using torneTec.Common.PropertyConfiguration.Adapter;
using torneTec.Common.PropertyConfiguration.Messages;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;


namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// The propertyconfigurator implementation in its default settings <c>modal</c> mode.
    /// </summary>
    public sealed class PropertyConfiguratorModal : PropertyConfigurator, IPropertyConfigurator
    {
        private PropertyConfiguratorDialogForm configuratorDialogForm;
        private Size dialogSize;
        private Point dialogLocation;
        private bool locationSaved;
        private FormWindowState windowState;
        private PropertyConfiguratorDialogButtons buttonsMode;
        private bool gripperHidden;

        /// <summary>
        /// Creates a new instance of the <see cref="PropertyConfiguratorModal"/> class.
        /// </summary>
        public PropertyConfiguratorModal()
            : this(null, null)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="PropertyConfiguratorModal"/> class.
        /// </summary>
        /// <param name="helpProvider">The new help provider.</param>
        public PropertyConfiguratorModal(IHelpProvider helpProvider)
            : this(helpProvider, null)
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="PropertyConfiguratorModal"/> class.
        /// </summary>
        /// <param name="helpProvider">The new help provider</param>
        /// <param name="adapter"></param>
        public PropertyConfiguratorModal(IHelpProvider helpProvider, IDataSourceAdapter adapter)
            : base(helpProvider, adapter)
        {
            InitializePropertyConfiguratorModal();
        }

        internal PropertyConfiguratorModal(IHelpProvider helpProvider,
                                            IDataSourceAdapter adapter,
                                            IMessageWrapper wrapper,
                                            IPropertyConfiguratorCallback callback)
            : base(helpProvider, adapter, wrapper, callback)
        {
            InitializePropertyConfiguratorModal();
        }

        /// <summary>
        /// Button mode and gripper flag get defaults first, then GetDefaultsFromConfigFile may
        /// overwrite the gripper flag, so this order matters.
        /// </summary>
        private void InitializePropertyConfiguratorModal()
        {
            // init local variables with defaults
            this.buttonsMode = PropertyConfiguratorDialogButtons.ShowAllButtons;
            this.gripperHidden = false;
            GetDefaultsFromConfigFile();
        }

        #region DialogForm handling

        /// <summary>
        /// Builds a fresh dialog form for every ShowDialog call; a form left over from an earlier
        /// call is torn down first, and failures during that teardown are swallowed.
        /// </summary>
        internal void InitializePropertyConfiguratorDialog()
        {
            // cleanup an existing form
            if (this.configuratorDialogForm != null)
            {
                try
                {
                    // Clean UpTreeNode when previous Dialog instance was already dispossed.
                    this.CleanUpNavigatorTree();
                    this.configuratorDialogForm.Dispose();
                    this.configuratorDialogForm = null;
                }
                catch (Exception)
                {
                    // catch Exception when form is already INVALID / closed
                }
                finally
                {
                    // Cleared in finally as well, so a failed Dispose never leaves a half-disposed
                    // form referenced.
                    this.configuratorDialogForm = null;
                }
            }

            // init context for usercontrol and controls
            InitializeControls();

            // create a new dialogform, copy the user control to it and set it visible again
            this.configuratorDialogForm = new PropertyConfiguratorDialogForm(!this.gripperHidden);
            // The same user control instance is moved into each new form, so its state (tree,
            // grid) carries over from one dialog to the next unless cleaned up.
            this.ConfiguratorUserControl.Parent = configuratorDialogForm;
            this.configuratorDialogForm.ConfiguratorUserControl = this.ConfiguratorUserControl;
            this.configuratorDialogForm.Size = this.dialogSize;
            this.configuratorDialogForm.Location = this.dialogLocation;
            if (this.locationSaved)
                this.configuratorDialogForm.StartPosition = FormStartPosition.Manual;
            this.configuratorDialogForm.WindowState = this.windowState;
            this.configuratorDialogForm.GripperHidden = this.gripperHidden;
            // Size, location and window state applied above come from the previous close (or
            // config defaults), restoring the last dialog geometry.
            this.ConfiguratorUserControl.Dock = DockStyle.Fill;
            this.ConfiguratorUserControl.DialogButtonsMode = this.buttonsMode;
            this.ConfiguratorUserControl.ControlVisible = true;
            // sign in for saving window size after close
            this.configuratorDialogForm.FormClosing += new FormClosingEventHandler(configuratorDialogForm_FormClosing);
        }

        /// <summary>
        /// Runs in ShowDialog's finally, so it must tolerate a form that is already closed or
        /// disposed; the handler is detached before Dispose so a late FormClosing cannot reach a
        /// cleared field.
        /// </summary>
        private void CleanUpDialogForm()
        {
            try
            {
                this.CleanUpControls();
                this.configuratorDialogForm.FormClosing -= new FormClosingEventHandler(configuratorDialogForm_FormClosing);
                this.configuratorDialogForm.Dispose();
            }
            catch (Exception)
            {
                // catch Exception when form is already INVALID / closed
            }
            finally
            {
                this.configuratorDialogForm = null;
            }
        }
        

        #endregion

        #region configuration

        /// <summary>
        /// Config size is taken only when width is over 350 and height over 200; e.g. 300x400 is
        /// ignored and dialogSize keeps its default.
        /// </summary>
        private void GetDefaultsFromConfigFile()
        {
            // read dialogsettings from config file (if any)
            if ((PropertyConfiguratorSettings.dialogWidth > PropertyConfiguratorConstants.DIALOG_MINIMUM_WIDTH) && (PropertyConfiguratorSettings.dialogHeight > PropertyConfiguratorConstants.DIALOG_MINIMUM_HEIGHT))
                this.dialogSize = new Size(PropertyConfiguratorSettings.dialogWidth, PropertyConfiguratorSettings.dialogHeight);
            this.gripperHidden = PropertyConfiguratorSettings.gripperHiddenModal;
            if (!PropertyConfiguratorSettings.AppSettingSucceeded)
            {
                // A missing config file is reported as an informational message only; construction
                // continues with defaults.
                this.ConfiguratorContext.MessageWrapper.Submit(new ConfigFileNotFound());
            }
        }

        /// <summary>
        /// Captures geometry and button mode while the form is still alive so the next
        /// InitializePropertyConfiguratorDialog can restore them.
        /// </summary>
        private void configuratorDialogForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // save dialog size before closing
            this.dialogSize = this.configuratorDialogForm.Size;
            this.dialogLocation = this.configuratorDialogForm.Location;
            this.locationSaved = true;
            this.gripperHidden = this.configuratorDialogForm.GripperHidden;
            this.buttonsMode = this.ConfiguratorUserControl.DialogButtonsMode;
            this.windowState = this.configuratorDialogForm.WindowState;
            // Minimized is stored as Normal so the next dialog never opens minimized.
            if (this.windowState == FormWindowState.Minimized)
                this.windowState = FormWindowState.Normal;  // don't save minimized state!
            PropertyConfiguratorDialogClosingEventArgs propertyConfiguratorClosingEventArgs = new PropertyConfiguratorDialogClosingEventArgs(this.configuratorDialogForm.DialogResult, e);
            base.OnClosing(propertyConfiguratorClosingEventArgs);
        }

        #endregion

        #region IPropertyConfigurator Members

        // Properties

        //*******************************************************
        /// <summary>
        /// Gets or sets a value that indicates, if the <see cref="PropertyConfigurator"/> is read-only.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the propertyeditor is readonly; otherwise, <see langword="false"/>.
        /// </value>
        /// <remarks>
        /// In read-only mode the buttons are all disabled. Even Not apply changes can be done.
        /// </remarks>
        public bool PropertyConfiguratorDialogReadOnly
        {
            get
            {
                return ReadOnlyStatus;
            }
            set
            {
                ReadOnlyStatus = value;
            }
        }

        /// <summary>
        /// Shows the property configurator with the initial selection of an item of the datasource.
        /// </summary>
        /// <param name="dataSource">The datasource which is to configured.</param>
        /// <param name="selectedItem">The initial selectedItem in the datasource.</param>
        /// <param name="dialogName">Specifies the window title.</param>
        /// <returns>The dialog result.</returns>
        public DialogResult ShowDialog(object dataSource, object selectedItem, string dialogName)
        {
            // Init Dialog and Controls
            this.InitializePropertyConfiguratorDialog();

            // Default result of the dialog
            DialogResult result = DialogResult.Cancel;

            // Set Dialoganme to configurator dialog 
            this.configuratorDialogForm.Text = dialogName;
            try
            {
                // Every message submitted while the dialog is prepared and shown belongs to this
                // message context, which ends when the using block exits.
                using (this.MessageWrapper.CreateContext())
                {
                    object newDataSource = dataSource;

                    // PrepareAdapter may replace newDataSource, which the branch below detects by
                    // reference comparison.
                    if (this.PrepareAdapter(ref newDataSource))
                    {
                        object dataSourceToPass = dataSource;
                        object selectedItemToPass = selectedItem;
                        this.CurrentDataSource = dataSource;
                        // When the adapter substituted a new data source and no item was selected,
                        // the original object becomes the selected item within the new source.
                        if (selectedItemToPass == null && dataSourceToPass != newDataSource)
                        {
                            // means adapter has set new datasource and control is not able to 
                            // determin the new selected item from the list.
                            dataSourceToPass = newDataSource;
                            selectedItemToPass = dataSource;
                            this.CurrentDataSource = newDataSource;
                        }

                        this.DataSourceAdapter.BuildDataStructure(dataSourceToPass, selectedItemToPass);

                        CancelShowDialogEventArgs showEventArgs = new CancelShowDialogEventArgs();
                        // A subscriber may cancel showing; it then supplies the dialog result and
                        // dirty flag itself, and the form is never displayed.
                        this.OnShowing(showEventArgs);
                        if (!showEventArgs.Cancel)
                        {
                            ConfiguratorUserControl.PropertyEditorCtrl.ImageList = this.DataSourceAdapter.Images;
                            SetNavigatorImageList(this.DataSourceAdapter.Images);
                            PopulateNavigator(this.DataSourceAdapter.RootNode, this.DataSourceAdapter.SelectedNode, false);
                            // Images must be assigned before PopulateNavigator so tree nodes can
                            // resolve their image indices.
                            result = this.configuratorDialogForm.ShowDialog();
                        }
                        else
                        {
                            result = showEventArgs.DialogResult;
                            SetConfigurationDirty(showEventArgs.Dirty);
                            if (this.Dirty)
                                OnConfigurationDirty(new ConfigurationDirtyEventArgs(this.CurrentDataSource));
                        }
                    }
                    else
                    {
                        ConfiguratorContext.MessageWrapper.Submit(new NoAdapterPluginAvailable());
                    }
                }
            }
            catch (Exception)
            {
                // Show messagebox with the error info
                MessageWrapper.Submit(new UnexpectedConfigurationError());
            }
            finally
            {
                // Only an adapter located by the configurator itself is disposed; a
                // caller-supplied adapter stays alive for reuse.
                if (!this.HasUserProvidedAdapter && this.DataSourceAdapter != null)
                {
                    this.DataSourceAdapter.Dispose();
                    this.DataSourceAdapter = null;
                }
                CleanUpDialogForm();
            }
            return result;
        }

        //*******************************************************
        /// <summary>
        /// Gets a value that specifies the dialog buttons to be shown at the lower end of the dialog.
        /// </summary>
        /// <value>
        /// One of the values specified in <see cref="PropertyConfiguratorDialogButtons"/>.
        /// </value>
        public PropertyConfiguratorDialogButtons DialogButtonsMode
        {
            get
            {
                return this.buttonsMode;
            }
            set
            {
                this.buttonsMode = value;
                // Forwarded to the control only while a dialog exists; otherwise the value is
                // applied when the next dialog is built.
                if (this.configuratorDialogForm != null)
                {
                    this.ConfiguratorUserControl.DialogButtonsMode = value;
                }

            }
        }
        #endregion

        /// <summary>
        /// Release the associated resources.
        /// </summary>   
        protected override void Dispose(bool disposing)
        {
            // Dispose is marshalled to the form's UI thread, because closing a form from another
            // thread is not allowed in Windows Forms.
            if (this.configuratorDialogForm != null && this.configuratorDialogForm.InvokeRequired)
            {
                this.configuratorDialogForm.Invoke(new Action<bool>(Dispose), disposing);
                return;
            }

            if (this.IsDisposed)
            {
                return;
            }

            try
            {
                // Close rather than Dispose is used here; the form's own disposal is left to the
                // close path.
                if (disposing && this.configuratorDialogForm != null && !this.configuratorDialogForm.IsDisposed)
                {
                    this.configuratorDialogForm.Close();
                    this.configuratorDialogForm = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Returns IntPtr.Zero when no dialog is open, i.e. outside ShowDialog.
        /// </summary>
        public override IntPtr Handle
        {
            get
            {
                if (this.configuratorDialogForm != null)
                    return this.configuratorDialogForm.Handle;
                else
                    return IntPtr.Zero;
            }
        }
    }
}
