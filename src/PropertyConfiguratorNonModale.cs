using System;
using System.Windows.Forms;
using System.Drawing;

using torneTec.Common.PropertyConfiguration.Adapter;
using torneTec.Common.PropertyConfiguration.Messages;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Extends the base implementation of the PropertyConfigurator to support hosting in a different UI
    /// </summary>
    /// <remarks>
    /// The class is declared public, but it is in fact just for internal use and therefore should not be used externally. Changes in the
    /// class code are to be expected.
    /// </remarks>
    public class PropertyConfiguratorNonModale : PropertyConfigurator, IPropertyConfiguratorUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyConfiguratorNonModale"/> class.
        /// </summary>
        public PropertyConfiguratorNonModale()
            : this(null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyConfiguratorNonModale"/> class with a help provider.
        /// </summary>
        /// <param name="helpProvider">The help provider to be connected with the instance.</param>
        public PropertyConfiguratorNonModale(IHelpProvider helpProvider)
            : this(helpProvider, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyConfiguratorNonModale"/> class.
        /// </summary>
        /// <param name="helpProvider"></param>
        /// <param name="adapter"></param>
        /// <param name="wrapper"></param>
        /// <param name="callback"></param>
        public PropertyConfiguratorNonModale(IHelpProvider helpProvider,
                                                IDataSourceAdapter adapter,
                                                IMessageWrapper wrapper,
                                                IPropertyConfiguratorCallback callback)
            : base(helpProvider, adapter, wrapper, callback)
        {
            InitializePropertyConfiguratorNonModal();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyConfiguratorNonModale"/> class.
        /// </summary>
        /// <param name="helpProvider">The help provider to be connected with the instance.</param>
        /// <param name="adapter">Adapter used for prior initialization</param>
        public PropertyConfiguratorNonModale(IHelpProvider helpProvider, IDataSourceAdapter adapter)
            : base(helpProvider, adapter)
        {
            InitializePropertyConfiguratorNonModal();
        }

        /// <summary>
        /// The embedded variant takes its starting layout from the settings file; by default it shows
        /// no dialog buttons, the host UI owns commit and close.
        /// </summary>
        private void InitializePropertyConfiguratorNonModal()
        {
            InitializeControls();
            this.ShowTree = PropertyConfiguratorSettings.displayNavigatorNonModal;
            this.ShowToolbar = PropertyConfiguratorSettings.displayPPGToolbarNonModal;
            this.ShowDescription = PropertyConfiguratorSettings.displayPPGDescriptionNonModal;
            this.SplitterOrientation = PropertyConfiguratorSettings.splitterVerticalNonModal ? PropertyConfiguratorSplitterOrientation.Vertical : PropertyConfiguratorSplitterOrientation.Horizontal;
            this.ConfiguratorUserControl.DialogButtonsMode = PropertyConfiguratorSettings.displayButtonsNonModal ? PropertyConfiguratorDialogButtons.ShowAllButtons : PropertyConfiguratorDialogButtons.HideAllButtons;
        }

        #region User Control Handling

        /// <summary>
        /// Gets or sets a value indicating if the <see cref="PropertyConfigurator"/> is read-only.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if the configurator should show its content read-only, otherwise <see langword="false"/>.
        /// </value>
        /// <remarks>
        /// In readonly mode all entries are shown but can't be changed. The adapter logic is not aware of the readonly mode.
        /// </remarks>
        public bool PropertyConfiguratorUserControlReadOnly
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

        #endregion

        /// <summary>
        /// Reparents the control's native window into the host window via Win32 SetParent, then
        /// loads the data.
        /// </summary>
        void IPropertyConfiguratorUserControl.Show(IntPtr parentWindow, object dataSource, object selectedItem)
        {
            NativeMethods.SetParent(this.UserControl.Handle, parentWindow);
            this.SetSelectedObject(dataSource, selectedItem);
        }

        public void SetSelectedObject(object dataSource, object selectedItem)
        {
            PrepareUpdate(dataSource, selectedItem);
        }

        public bool Visible
        {
            get
            {
                return this.ConfiguratorUserControl.Visible;
            }
            set
            {
                this.ConfiguratorUserControl.Visible = value;
            }
        }

        public UserControl UserControl
        {
            get
            {
                return this.ConfiguratorUserControl;
            }
        }

        /// <summary>
        /// Enables the container to provide the PropertyConfigurator feedback about a dedicated content size
        /// </summary>
        /// <param name="width">The with to be used for the content</param>
        /// <param name="height">The height to be used for the content</param>
        public void SetContentSize(int width, int height)
        {
            this.ConfiguratorUserControl.ClientSize = new Size(width, height);
            this.ConfiguratorUserControl.Refresh();
        }

        /// <summary>
        /// Same data-source substitution rules as ShowDialog, but errors become an
        /// UnexpectedConfigurationError message rather than propagating to the host.
        /// </summary>
        private void PrepareUpdate(object dataSource, object selectedItem)
        {
            try
            {
                using (this.MessageWrapper.CreateContext())
                {
                    object newDataSource = dataSource;
                    // The overload taking selectedItem lets several configurators share one
                    // adapter instance.
                    if (this.PrepareAdapter(ref newDataSource, selectedItem))
                    {
                        object dataSourceToPass = dataSource;
                        object selectedItemToPass = selectedItem;
                        this.CurrentDataSource = dataSource;
                        if (selectedItemToPass == null && dataSourceToPass != newDataSource)
                        {
                            // means adapter has set new datasource and control is not able to 
                            // determin the new selected item from the list.
                            dataSourceToPass = newDataSource;
                            selectedItemToPass = dataSource;
                            this.CurrentDataSource = newDataSource;
                        }
                        this.DataSourceAdapter.BuildDataStructure(dataSourceToPass, selectedItemToPass);
                        ConfiguratorUserControl.PropertyEditorCtrl.ImageList = this.DataSourceAdapter.Images;
                        this.SetNavigatorImageList(this.DataSourceAdapter.Images);
                        this.PopulateNavigator(this.DataSourceAdapter.RootNode, this.DataSourceAdapter.SelectedNode, true);
                    }
                }
            }
            catch (Exception)
            {
                // Show messagebox with the error info
                MessageWrapper.Submit(new UnexpectedConfigurationError());
            }
        }

        // overrides base class implemantation to support multiple configurators handling one datasource through the same adapter instance
        // the given parameter may be changed by the adapter. The returned value indicates if an adapter was found
        private bool PrepareAdapter(ref object dataSource, object selectedItem)
        {
            IDataSourceAdapter tmpAdapter;

            // this delegate copies the parameters depending on the given source
            // see code below
            GetAdapter getAdapterMethod =
            delegate(object dSource, out IDataSourceAdapter adapter)
            {
                // current adapter shall be used in this case
                adapter = this.DataSourceAdapter;
                return true;
            };

            // An existing adapter is reused only when a data source iterator is set; in every
            // other case the base lookup chooses the adapter.
            if (this.DataSourceAdapter != null && this.DataSourceIteratorSet)
            {
                // here an adapter instance is initialized and it is the parent configurator
                if (this.DataSourceIteratorSet)
                {
                    // we are in a multiple configurator constellation, where the adapter has been initialized externally
                    // from the private delegate to select the same
                    return TryGetAdapterFromParent(ref dataSource, out tmpAdapter, getAdapterMethod);
                }
                else
                {
                    return this.DataSourceAdapter.CanConfigure(dataSource, selectedItem);
                }
            }
            else
            {
                // call base class method
                return this.PrepareAdapter(ref dataSource);
            }
        }

        /// <summary>
        /// Every edit is committed immediately, since the embedded control has no OK or Apply
        /// button.
        /// </summary>
        internal override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
        {
            base.OnPropertyValueChanged(e);
            PerformCommit(false);
        }

        protected override void Refresh()
        {
            DoRefresh(true);
        }

        /// <summary>
        /// Releases the associated resources.
        /// </summary>   
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }

                if (disposing)
                {
                    // Handlers are unregistered before disposal so no events reach a disposed
                    // control.
                    if (ConfiguratorUserControl != null && (!ConfiguratorUserControl.IsDisposed))
                    {
                        UnregisterEventHandler();
                        ConfiguratorUserControl.Dispose();
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
    }
}
