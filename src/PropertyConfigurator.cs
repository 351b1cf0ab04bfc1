using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.Common.PropertyConfiguration.Adapter;
using torneTec.Common.PropertyConfiguration.Messages;
using torneTec.Common.Configuration;

namespace torneTec.Common.PropertyConfiguration
{
	/// <summary>
	/// Manages the user control and offers funtionality like adapter loading, event handling and user control access.
	/// In addition, it offers functions that are overridden by the derived classes to provide more advanced functionality
	/// and simpler usage of the user control.
	/// </summary>	
	public abstract class PropertyConfigurator : IDisposable , IWin32Window
	{
        #region messaging constants
        public const string ModuleName = "Property Configuration";
        public const int MainModuleNumber = 201;
        public const int SubModuleNumber = 11;
        #endregion

        #region member variables

        private readonly CultureInfo language;
        private IHelpProvider              helpProvider;
        private PropertyConfiguratorUserControl  configuratorUserControl;
		private IDataSourceAdapter         adapter;
		private ParameterManager           paramManager;
        private PropertyNavigator          navigator;
		private ContextMenuStrip           menuTreeNodeContextMenu;
		private bool				       isDisposed;
		private bool					   enableApply;
		private bool					   dirty;//marks the state of configuration properties
		private TreeNode                   selectedNode;
		private IPropertyConfiguratorContext configuratorContext;
		private IMessageWrapper            messageWrapper;
		private bool						hasUserProvidedAdapter;
		private List<ITreeNodeItem>			hiddenTreeNodeItems;
		private IPropertyConfiguratorCallback configuratorCallback;
        private object currentDataSource;

        private bool showDescription = true;
        private bool showToolbar = true;
        private bool showTree = true;
        private PropertyConfiguratorSplitterOrientation spliterOrientation = PropertyConfiguratorSplitterOrientation.Vertical;

        private AdapterPluginManager pluginManager;
        private bool readonlyStatus;
        private bool cleanupInProgress;
        private LockedOperations m_LockedOperations;
        private string m_HelpDirectory;

        private static Converter<object, object> g_dataSourceIter = null;
        private Converter<object, object> m_dataSourceIter = null;

        private IEnvironmentAccessor envAccessor;

        private PropertyChangeValidator checkValueChange = null;
        private PropertyValidationFailAction validateFailAction = null;

        #endregion

        #region static variables, classes, delegates, enums.

        private class LockedOperations
        {
            internal enum OperationTypes
            {
                LockedRefresh = 1,
                LockedSelectedNode,
                LockedEnsureVisible,
                LockedUpdateTreeNodeItems
            }

            internal class Operation
            {
                internal OperationTypes operationType;
                internal object[] parameters;

                internal Operation(OperationTypes operationType, object[] parameters)
                {
                    this.operationType = operationType;
                    this.parameters = parameters;
                }
            }
            private class LockedOperationQueue
            {
                private LinkedList<Operation> operations;
                private bool hasLockedRefresh = false;
                private readonly object syncRoot = null;
                public LockedOperationQueue()
                {
                    operations = new LinkedList<Operation>();
                    syncRoot = ((ICollection)operations).SyncRoot;
                }
                /// <summary>
                /// Adds an operation to the pending queue and returns false when it is dropped. An
                /// empty queue takes any operation. A refresh first removes every queued operation
                /// that can no longer be added and then goes to the front. Other operations go to
                /// the back only if CanAddOperation allows them.
                /// </summary>
                public bool Enqueue(Operation op)
                {
                    bool addedOp = true;

                    if (op.operationType == OperationTypes.LockedRefresh)
                    {
                        hasLockedRefresh = true;

                        // remove all previous operations until refresh is added
                        LinkedListNode<Operation> node = operations.First;
                        while (node != null)
                        {
                            if (CanAddOperation(node.Value) == false)
                            {
                                LinkedListNode<Operation> temp = node.Next;
                                operations.Remove(node);
                                node = temp;
                            }
                            else
                            {
                                node = node.Next;
                            }
                        }
                        // The refresh goes to the front so that the tree is rebuilt before the
                        // EnsureVisible operations that were kept run against it.
                        operations.AddFirst(op);
                    }
                    else if (operations.Count == 0 || CanAddOperation(op))
                    {
                        operations.AddLast(op);
                    }
                    else
                    {
                        addedOp = false;
                    }

                    return addedOp;
                }
                /// <summary>
                /// The caller must check Count first, because operations.First is null on an empty
                /// queue and this line would throw.
                /// </summary>
                public Operation Dequeue()
                {
                    Operation op = operations.First.Value;
                    operations.RemoveFirst();
                    if (op.operationType == OperationTypes.LockedRefresh)
                    {
                        // Clearing the flag when the refresh leaves the queue lets later selection
                        // and update operations be queued again.
                        hasLockedRefresh = false;
                    }
                    return op;
                }
                /// <summary>
                /// While a refresh is queued, only EnsureVisible is accepted, because it needs the
                /// rebuilt tree. Any operation type that this switch does not list is refused.
                /// </summary>
                private bool CanAddOperation(Operation op)
                {
                    bool addOp = false;
                    switch (op.operationType)
                    {
                        case OperationTypes.LockedRefresh:
                        case OperationTypes.LockedSelectedNode:
                        case OperationTypes.LockedUpdateTreeNodeItems:
                            addOp = (hasLockedRefresh == false);
                            break;
                        case OperationTypes.LockedEnsureVisible:
                            addOp = true;
                            break;
                    }
                    return addOp;
                }
                public int Count
                { get { return operations.Count; } }
                public void Clear()
                {
                    operations.Clear();
                    hasLockedRefresh = false;
                }

                public object SyncRoot
                { get { return syncRoot; } }
            }

            private bool m_lockState = false;
            private bool m_executionRunning = false;
            private PropertyConfigurator m_Configurator = null;            
            private LockedOperationQueue m_Operations = null;

            internal LockedOperations(PropertyConfigurator propConf)
            {
                m_Configurator = propConf;
                m_Operations = new LockedOperationQueue();
            }

            /// <summary>
            /// Setting the lock to false replays the queued operations in order and then empties
            /// the queue. Setting it to true, or setting it at all while the queue is empty, only
            /// stores the flag.
            /// </summary>
            internal bool LockState
            {
                set
                {
                    m_lockState = value;
                    if (m_Operations.Count == 0)
                    {
                        return;
                    }
                    if (m_lockState == false)
                    {
                        // The lock flag is already false at this point, so Refresh and the other
                        // replayed calls run immediately instead of queueing themselves again.
                        PerformOperations();
                        // Reset empties the queue whether or not it is empty, because
                        // PerformOperations has already set ExecutionRunning back to false.
                        Reset();
                    }
                }
                get
                {
                    return m_lockState;
                }
            }

            internal bool ExecutionRunning
            {
                set { m_executionRunning = value; }
                get { return m_executionRunning; }
            }

            /// <summary>
            /// Operations requested while a replay is running are dropped, not queued. This keeps a
            /// replayed operation from queueing new work for the same pass.
            /// </summary>
            internal void AddOperation(OperationTypes operationType, object[] parameters)
            {
                if (ExecutionRunning)
                {
                    return;
                }
                lock (m_Operations.SyncRoot)
                {
                    m_Operations.Enqueue(new Operation(operationType, parameters));
                }
            }

            internal void Reset()
            {
                if (ExecutionRunning)
                {
                    return;
                }
                lock (m_Operations.SyncRoot)
                {
                    m_Operations.Clear();
                }
            }
            internal void PerformOperations()
            {
                lock (m_Operations.SyncRoot)
                {
                    // This flag stops AddOperation and Reset from changing the queue while the
                    // loop is draining it.
                    ExecutionRunning = true;
                    if (m_Configurator != null)
                    {
                        while (m_Operations.Count > 0)
                        {
                            Operation op = m_Operations.Dequeue();
                            switch (op.operationType)
                            {
                                case OperationTypes.LockedRefresh:
                                    m_Configurator.Refresh();
                                    break;
                                case OperationTypes.LockedEnsureVisible:
                                    IDataItem ida = op.parameters[0] as IDataItem;
                                    m_Configurator.EnsureVisible(ida);
                                    break;
                                case OperationTypes.LockedSelectedNode:
                                    m_Configurator.SetSelectedNode();
                                    break;
                                case OperationTypes.LockedUpdateTreeNodeItems:
                                    IEnumerable<TreeNodeItemChangedEventArgs> tns = op.parameters[0] as IEnumerable<TreeNodeItemChangedEventArgs>;
                                    m_Configurator.UpdateTreeNodeItems(tns);
                                    break;

                            }
                        }
                    }
                    ExecutionRunning = false;
                }
            }
        }
        /// <summary>
        /// Kept for marshalling a refresh onto the UI thread. DoRefresh uses Action&lt;bool&gt;
        /// instead.
        /// </summary>
        private delegate void ConfiguratorRefresh();
        /// <summary>
        /// Adapter lookup strategy passed to TryGetAdapterFromParent. It returns false when
        /// dataSource has no adapter.
        /// </summary>
        protected delegate bool GetAdapter(object dataSource, out IDataSourceAdapter dataAdapter);
        private delegate void TreeNodeItemUpdate(object sender, TreeNodeItemChangedEventArgs e);
        #endregion

        #region event handling

        /// <summary>
        /// Object that adapters receive as their callback. Each event accessor forwards
        /// subscriptions to the configurator's private events, and those events are raised with
        /// this callback as the sender.
        /// </summary>
        private sealed class PropertyConfiguratorCallback : IPropertyConfiguratorCallback
        {
            private PropertyConfigurator configurator;
            private string helpFile;

            public PropertyConfiguratorCallback(PropertyConfigurator configurator)
            {
                this.configurator = configurator;
            }

            public event EventHandler<TreeNodeContextMenuClickedEventArgs> TreeNodeContextMenuClicked
            {
                add { configurator.TreeNodeContextMenuClicked += value; }
                remove { configurator.TreeNodeContextMenuClicked -= value; }
            }

            public event EventHandler<PropertyValueChangedEventArgs> PropertyValueChanged
            {
                add { configurator.PropertyValueChanged += value; }
                remove { configurator.PropertyValueChanged -= value; }
            }

            public event EventHandler<PropertyButtonClickedEventArgs> PropertyButtonClicked
            {
                add { configurator.PropertyButtonClicked += value; }
                remove { configurator.PropertyButtonClicked -= value; }
            }

            public event EventHandler<CancelShowDialogEventArgs> Showing
            {
                add { configurator.Showing += value; }
                remove { configurator.Showing -= value; }
            }

            public event EventHandler<PropertyConfiguratorDialogClosingEventArgs> Closing
            {
                add { configurator.Closing += value; }
                remove { configurator.Closing -= value; }
            }

            public event EventHandler<TreeNodeSelectionChangedEventArgs> TreeNodeSelectionChanged
            {
                add { configurator.TreeNodeSelectionChanged += value; }
                remove { configurator.TreeNodeSelectionChanged -= value; }
            }

            public void Refresh()
            {
                configurator.Refresh();
            }

            public CultureInfo Language
            {
                get { return configurator.ConfiguratorContext.Language; }
            }

            public String DialogTitle
            {
                get
                {
                    // Returns an empty string when the user control is not hosted directly in a
                    // Form.
                    string formText = "";
                    if (configurator.configuratorUserControl != null && configurator.configuratorUserControl.Parent != null)
                    {
                        Form formParent = configurator.configuratorUserControl.Parent as Form;
                        if (formParent != null)
                        {
                            formText = formParent.Text;
                        }
                    }
                    return formText;
                }
                set
                {
                    if (configurator.configuratorUserControl != null && configurator.configuratorUserControl.Parent != null)
                    {
                        Form formParent = configurator.configuratorUserControl.Parent as Form;
                        if (formParent != null)
                        {
                            formParent.Text = value;
                        }
                    }
                }
            }

            public String HelpFile
            {
                get { return helpFile; }
                set { helpFile = value; }
            }

            public event EventHandler<PropertySelectionChangedEventArgs> PropertySelectionChanged
            {
                add { configurator.PropertySelectionChanged += value; }
                remove { configurator.PropertySelectionChanged -= value; }
            }

            public IPropertyConfigurationInfoBar PropertyInfoBar
            {
                get
                {
                    IPropertyConfigurationInfoBar result = null;
                    if (configurator.configuratorUserControl != null)
                    {
                        result = configurator.configuratorUserControl.PropertyConfigurationInfoBar;
                    }
                    return result;
                }
            }

            public bool EnsureVisible(IDataItem ida)
            {
                return configurator.EnsureVisible(ida);
            }

            /// <summary>
            /// Returns the configurator itself, which implements IWin32Window through its own
            /// Handle property.
            /// </summary>
            public IWin32Window Handle
            {
                get
                {
                    return configurator;
                }
            }

            public void UpdatePropertyItems(params PropertyItemChangedEventArgs[] items)
            {
                // Property item updates are silently ignored until InitializeControls has created
                // the ParameterManager.
                if (configurator.ParameterManager != null)
                {
                    configurator.ParameterManager.Update(items);
                }
            }

            public void UpdateTreeNodeItems(params TreeNodeItemChangedEventArgs[] items)
            {
                configurator.UpdateTreeNodeItems(items);
            }
            public IHelpProvider HelpProvider
            {
                get { return configurator.HelpProvider; }
            }

            public PropertyChangeValidator ValidatePropertyChangeHandler
            {
                get { return configurator.ValidatePropertyChange; }
                set { configurator.ValidatePropertyChange = value; }
            }

            public PropertyValidationFailAction PropertyValidationFailHandler
            {
                get { return configurator.PropertyValidationFail; }
                set { configurator.PropertyValidationFail = value; }
            }
        }
        /// <summary>
        /// Occurs when the dirty state of the configuration has been changed.
        /// Click on the apply button sets the dirty state to false for example.
        /// </summary>
        public event ConfigurationDirtyEventHandler ConfigurationDirty;
        private event EventHandler<TreeNodeContextMenuClickedEventArgs> TreeNodeContextMenuClicked;
        private event EventHandler<PropertyValueChangedEventArgs> PropertyValueChanged;
        private event EventHandler<PropertyButtonClickedEventArgs> PropertyButtonClicked;
        private event EventHandler<CancelShowDialogEventArgs> Showing;
        private event EventHandler<PropertyConfiguratorDialogClosingEventArgs> Closing;
        private event EventHandler<TreeNodeSelectionChangedEventArgs> TreeNodeSelectionChanged;
        private event EventHandler<PropertySelectionChangedEventArgs> PropertySelectionChanged;
    
        #endregion

        /// <summary>
        /// User can add an iterator that navigates from the current selected data source up to the highest data source.
        /// The highest data source is the root element of the data model.
        /// Normaly the derived classes implement a GetParent function. To assign this function to the iterator use:
        /// PropertyConfigurator.GlobalDataSourceIterator = new Converter&lt;object, object&gt;( GetParent )
        /// 
        /// The new parent found is passed into the Configure function of the data source adapter to indentify the right
        /// data source and to make available the right properties.
        /// </summary>
        [CLSCompliant(false)]
        static public Converter<object,object> GlobalDataSourceIterator
        {
            get { return g_dataSourceIter; }
            set { g_dataSourceIter = value; }
        }

        /// <summary>
        /// The constructor chain ends in the four-argument constructor. Null there means a default
        /// message wrapper, a default callback, and adapter lookup through the plugin manager.
        /// </summary>
        protected PropertyConfigurator()
            : this(null, null, null, null)
        {
        }

        protected PropertyConfigurator(IHelpProvider helpProvider)
            : this(helpProvider, null, null, null)
        {
        }

        protected PropertyConfigurator(IHelpProvider helpProvider, IDataSourceAdapter adapter)
            : this(helpProvider, adapter, null, null)
        {
        }

        protected internal PropertyConfigurator(IHelpProvider helpProvider, IDataSourceAdapter adapter, IMessageWrapper msgWrapper, IPropertyConfiguratorCallback callback)
        {
            hiddenTreeNodeItems = new List<ITreeNodeItem>();
            messageWrapper = msgWrapper;
            if (messageWrapper == null)
            {
                // Default message wrapper that carries this module's message numbers.
                messageWrapper = new torneTec.Common.MessageHandler.MessageWrapper.MessageWrapper(MainModuleNumber, SubModuleNumber, ModuleName);
            }
            // The language is always fixed to en-US. The user's culture is not used.
            language = new CultureInfo("en-US");
            configuratorContext = new PropertyConfiguratorContext(this, language, messageWrapper);
            configuratorCallback = callback;
            if (configuratorCallback == null)
            {
                configuratorCallback = new PropertyConfiguratorCallback(this);
            }
            this.helpProvider = helpProvider;
            // When an adapter is passed in, PrepareAdapter uses it as is and never searches the
            // plugins.
            hasUserProvidedAdapter = (adapter != null);
            DataSourceAdapter = adapter;
            pluginManager = new AdapterPluginManager(configuratorContext);
            m_LockedOperations = new LockedOperations(this);
            envAccessor = new EnvironmentAccessor();
        }

        /// <summary>
        /// Creates the user control and registers the event handlers.
        /// </summary>
        protected void InitializeControls()
        {
            configuratorUserControl = new PropertyConfiguratorUserControl(configuratorContext);
            navigator = configuratorUserControl.PropertyNavigatorCtrl;
            menuTreeNodeContextMenu = navigator.MenuTreeNode;
            paramManager = new ParameterManager(configuratorUserControl.PropertyEditorCtrl, configuratorContext);
            // Registration needs navigator and menuTreeNodeContextMenu, so it must run after the
            // two lines above have assigned them.
            RegisterEventHandler();
            configuratorUserControl.displayHelpCB = new PropertyConfiguratorUserControl.DisplayHelpCallBack(DisplayHelp);
            configuratorUserControl.VisibleChanged += new EventHandler(ConfiguratorUserControlVisibleChanged);
            // Applies the display settings that were stored while no user control existed.
            configuratorUserControl.ShowDescription = ShowDescription;
            configuratorUserControl.ShowToolbar = ShowToolbar;
            configuratorUserControl.ShowTree = ShowTree;
            configuratorUserControl.SplitterOrientation = SplitterOrientation;
            // Throws away operations left over from an earlier session before the lock is
            // released. Otherwise releasing the lock would replay them against the new controls.
            m_LockedOperations.Reset();
            m_LockedOperations.LockState = false;
            // A new session starts clean: the dirty flag of an earlier dialog is not carried over.
            SetConfigurationDirty(false);
        }

        /// <summary>
        /// Reapplies the read-only state each time the control becomes visible, because the flag
        /// may have changed while no control was attached.
        /// </summary>
        private void ConfiguratorUserControlVisibleChanged(object sender, EventArgs e)
        {
            if (ConfiguratorUserControl.Visible)
            {
                ConfiguratorUserControl.ReadOnlyStatus = ReadOnlyStatus;
            }
        }

        /// <summary>
        /// Releases the user control and unregisters the event handlers.
        /// </summary>
        protected void CleanUpControls()
        {
            // Set first so that NavigatorBeforeSelect does not raise selection events while the
            // nodes are being removed.
            CleanupInProgress = true;
            CleanUpNavigatorTree();
            SelectedNode = null;
            // Must come before the fields below are nulled, because unregistering reads navigator
            // and the button panel.
            UnregisterEventHandler();
            menuTreeNodeContextMenu = null;
            paramManager.Dispose();
            paramManager = null;
            configuratorUserControl = null;
            navigator = null;
            currentDataSource = null;
        }

        /// <summary>
        /// User can add an iterator that navigates from the current selected data source
        /// up to the highest data source. The highest data source is the root element of the
        /// data model.
        /// Normaly the derived classes implement a GetParent function. To assign this function
        /// to the iterator use:
        /// einPropertyConfigurator.DataSourceIterator = new Converter&lt;object, object&gt;( GetParent )
        /// 
        /// The new parent found is passed into the Configure function of the data source adapter to indentify
        /// the right data source and to make available the right properties.
        /// </summary>
        [CLSCompliant(false)]
		[Browsable(false)]
		public Converter<object,object> DataSourceIterator
		{
			get { return m_dataSourceIter; }
			set { m_dataSourceIter = value;}
		}
		/// <summary>
        /// Determines if the controls of the property configurator are being cleaned up.
        /// Not thread safe.
		/// </summary>
		[Browsable(false)]
		internal bool CleanupInProgress
		{
            private set { cleanupInProgress = value; }
			get { return cleanupInProgress; }
		}
		/// <summary>
		/// Gets/Sets the readonly status of the configurator.
		/// </summary>
		public bool ReadOnlyStatus
		{
			set
			{
				// The new value is always stored. It is only pushed to the user control when the
				// value changes and a control exists.
				if ( readonlyStatus != value )
				{
                    readonlyStatus = value;
					if (configuratorUserControl != null)
					{
						configuratorUserControl.ReadOnlyStatus = value;
					}
				}
			}
			get
			{
				return readonlyStatus;
			}
		}
        /// <summary>
        /// Gets/Sets adapter that operates the model data system.
        /// </summary>
        internal IDataSourceAdapter DataSourceAdapter
        {
            set { adapter = value; }
            get { return adapter; }
        }
		/// <summary>
		/// Gets/Sets the help provider of the configurator.
		/// </summary>
		public IHelpProvider HelpProvider
		{
			set
			{ 
				helpProvider = value; 
			}
			get{ return helpProvider; }
		}
        /// <summary>
        /// Gets a bool value determining whether the property configurator has been disposed.
        /// </summary>
        protected bool IsDisposed
        {
            private set { isDisposed = value; }
            get { return isDisposed;}
        }

		internal PropertyConfiguratorUserControl ConfiguratorUserControl
		{
			get{ return configuratorUserControl; }
		}
		internal IParameterManager ParameterManager
		{ 
            get 
            { 
                return paramManager; 
            }
		}

        internal bool Dirty
        {
            get { return dirty; }
            set { dirty = value; }
        }

        internal TreeNode SelectedNode
        {
            get { return selectedNode; }
            set { selectedNode = value; }
        }

        /// <summary>
        /// InitializeControls must have run first, because the setter reaches the Apply button on
        /// the user control.
        /// </summary>
        internal bool EnableApply
        {
            get { return enableApply; }
            set
            {
                enableApply = value;
                configuratorUserControl.ButtonPanel.ApplyButton.Enabled = value;
            }
        }
        /// <summary>
        /// gets the context for property configurator to enable accessing the property navigator tree, message wrapper, etc
        /// </summary>
        internal IPropertyConfiguratorContext ConfiguratorContext
        {
            get { return configuratorContext; }
        }
        /// <summary>
        /// gets the message wrapper object to handle logging and message write
        /// </summary>
        internal IMessageWrapper MessageWrapper
        {
            get { return messageWrapper; }
        }

        internal IEnvironmentAccessor Environment
        {
            get { return envAccessor; }
        }

        protected bool HasUserProvidedAdapter
        {
            get { return hasUserProvidedAdapter; }
        }

        /// <summary>
        /// Executes the callback functions of the configurator and launches the help windows.
        /// </summary>
        /// <param name="helpContextId">The context id assigned to the property. This context id matches with a id in the help file.</param>
        protected void DisplayHelp(int helpContextId)
        {
            // Help is shown only when a help provider is set. Without a parent window the handle
            // passed is IntPtr.Zero.
            if (helpProvider != null)
            {
                IntPtr hwnd = IntPtr.Zero;
                if (ConfiguratorUserControl.Parent != null)
                {
                    hwnd = ConfiguratorUserControl.Parent.Handle;
                }
                helpProvider.DisplayHelp(helpContextId, CombineHelpfilePath(configuratorCallback.HelpFile), hwnd);
            }
        }

        /// <summary>
        /// Resolves a help file name against the online help directory. The directory is looked up
        /// once and cached. Any path error, and a null name, give null.
        /// </summary>
        private string CombineHelpfilePath(string hf)
        {
            if (hf == null)
            {
                return null;
            }
            string hfPath = null;
            try
            {
                if (m_HelpDirectory == null)
                {
                    m_HelpDirectory = this.Environment.OnlineHelpPath;
                }
                hfPath = Path.GetFullPath(Path.Combine(m_HelpDirectory, hf));
            }
            catch
            {
                hfPath = null;
            }
            return hfPath;
        }
        /// <summary>
        /// Gets the callback object of the property configurator. Callback methods are handled in the property configurtor.
        /// </summary>
		protected internal IPropertyConfiguratorCallback ConfiguratorCallback
		{
			get { return configuratorCallback; }
		}

        protected object CurrentDataSource
        {
            get { return currentDataSource; }
            set { currentDataSource = value; }
        }

        /// <summary>
        /// Returns true if either the instance based or the global data source iterator is set.
        /// </summary>
        protected bool DataSourceIteratorSet
        {
            // The instance iterator takes precedence over the global one in
            // TryGetAdapterFromParent.
            get { return ((m_dataSourceIter != null) || (g_dataSourceIter != null)); }
        }

        public PropertyChangeValidator ValidatePropertyChange
        {
            get
            {
                return checkValueChange;
            }
            set
            {
                checkValueChange = value;
            }
        }

        public PropertyValidationFailAction PropertyValidationFail
        {
            get
            {
                return validateFailAction;
            }
            set
            {
                validateFailAction = value;
            }
        }


		/// <summary>
		/// refreshes the navigator tree and populates all nodes with the property items.
		/// </summary>
		virtual protected void Refresh()
		{
            DoRefresh(false);
		}

        /// <summary>
        /// While the lock is held, the refresh is queued and refreshTree is not kept, so the replay
        /// calls Refresh() with refreshTree set to false. Calls from other threads are posted to
        /// the UI thread.
        /// </summary>
        protected void DoRefresh(bool refreshTree)
        {
            if (m_LockedOperations.LockState)
            {
                m_LockedOperations.AddOperation(LockedOperations.OperationTypes.LockedRefresh, null);
                return;
            }
            if (navigator.InvokeRequired)
            {
                navigator.BeginInvoke(new Action<bool>(DoRefresh), refreshTree);
                return;
            }

            PopulateNavigator(DataSourceAdapter.RootNode, DataSourceAdapter.SelectedNode,refreshTree);
        }

        protected void SetNavigatorImageList(ImageList navigatorImages)
        {
            if (navigatorImages != null)
            {
                navigator.ImageList = navigatorImages;
            }
            navigator.InitializePainting();
        }
        
		/// <summary>
		/// populates the navigator with UI logic nodes and property nodes. 
		/// The tree nodes are populated before the pop up of the dialog.
		/// The property items are populated when a node is selected.
		/// </summary>
		/// <param name="rootNodeItem">root node item provided by the adapter. 
		/// The subnodes are provided by the treenode items.
		/// </param>
		/// <param name="selectedNodeItem">the selected node item.
		/// After the initial node creation, the selected node gets activated.
		/// </param>
		/// <param name="refreshTree">This flag defines if the modified state of the property items is reset while the tree is built.</param>
        protected internal void PopulateNavigator(ITreeNodeItem rootNodeItem, ITreeNodeItem selectedNodeItem,bool refreshTree)
		{
			SelectedNode = null;
            // A rebuild ends any cleanup phase, so selection events fire again from here on.
            CleanupInProgress = false;
            
            navigator.BeginUpdate();

            // set to null avoids selectbefore event
            navigator.SelectedNode = null;
            CleanUpNavigatorTree();

            TreeViewDrawMode treeViewDrawMode = navigator.DrawMode;
            // Normal drawing is forced during the rebuild, and the finally block restores the
            // saved draw mode.
            navigator.DrawMode                = TreeViewDrawMode.Normal;

			try
			{
				if( rootNodeItem != null )
				{					
					BuildTree( rootNodeItem, selectedNodeItem, refreshTree,rootNodeItem.Visible );

					// BuildTree only sets SelectedNode when the selected item is below the top
					// level. A top-level match is selected directly in the navigator, and
					// SetSelectedNode then falls back to the first root node.
					if( SelectedNode != null && SelectedNode.Tag == selectedNodeItem )
					{
						navigator.SelectedNode = SelectedNode;
					}
					else
					{
						SetSelectedNode();
					}                    
					
					// Sets the initial expand state of tree
					navigator.InitialExpand();
					
					if( SelectedNode != null )
					{
						SelectedNode.EnsureVisible();
					}

					// With the tree hidden, AfterSelect may not populate the property editor, so
					// the selected node's properties are loaded here.
					if( configuratorUserControl.ShowTree == false && navigator.SelectedNode != null )
					{
						ITreeNodeItem tni = navigator.SelectedNode.Tag as ITreeNodeItem;
						if( tni != null )
						{
							paramManager.Populate( tni.PropertyNodes );
						}
					}
				}
				else
				{
					// A null root item leaves the tree empty and only reports a message.
					messageWrapper.Submit(new ConfigurationDataNotSet() );
				}
			}
			finally
			{
				navigator.DrawMode = treeViewDrawMode;
				navigator.EndUpdate();
			}
		}

        /// <summary>
        /// Queued while the lock is held. Otherwise it selects the remembered node, or the first
        /// root node when nothing is selected.
        /// </summary>
        private void SetSelectedNode()
        {
            if (m_LockedOperations.LockState)
            {
                m_LockedOperations.AddOperation(LockedOperations.OperationTypes.LockedSelectedNode, null);
                return;
            }
            if (SelectedNode != null)
            {
                navigator.SelectedNode = SelectedNode;
            }
            else if (navigator.SelectedNode == null && navigator.Nodes.Count > 0)
            {
                // If there are no selected nodes then the first root tree node is selected by default
                navigator.SelectedNode = navigator.Nodes[0];
                SelectedNode = navigator.SelectedNode;
            }
            if (navigator.SelectedNode != null)
            {
                // force scroll to selected node
                navigator.SelectedNode.EnsureVisible();
            }

        }

        /// <summary>
		/// Creates the Tree structure by calling 
		/// the InitializeNode method for every navigator node scope of the property suite
		/// </summary>
        /// <param name="refreshTree">Flag to reset the modified state of configuration for all the items
        /// in configuration</param>
		private void BuildTree(ITreeNodeItem item, ITreeNodeItem selectedNodeItem, bool refreshTree, bool parentVisible)
		{
			try
			{
				if( item != null )
				{
					VirtualTreeNodeItem veItem = item as VirtualTreeNodeItem;
					if( veItem != null )
					{
						foreach( ITreeNodeItem virtualNode in item.TreeNodeItems )
						{
							BuildTree( virtualNode, selectedNodeItem,refreshTree,parentVisible && item.Visible );
						}
					}
					else
					{                        
                        if (refreshTree)
                        {                          
                            RefreshModifiedState(item.PropertyNodes, refreshTree);
                        }

						ICollection Nodes = navigator.Nodes;
						lock( Nodes.SyncRoot )
						{
							TreeNode rootNode = InitializeNode( item,parentVisible );
							// A hidden item yields a null node. Its children are still visited,
							// but they get no node either, nor do theirs, because parentVisible
							// passes on whether every ancestor is visible.
							if( rootNode != null )
							{
								navigator.Nodes.Add( rootNode );
							}
							
							// InitializeModel for all children
							foreach( ITreeNodeItem child in item.TreeNodeItems )
							{
								CreateTree( rootNode, child, selectedNodeItem,refreshTree,parentVisible && item.Visible );
							}
							
							// Registers the selected node in the TreeView to keep the selected node in the tree that's identical to the model.
							if( item == selectedNodeItem )
							{
								navigator.SelectedNode = rootNode;
							}							
						}
					}					
				}
			}
			catch( Exception )
			{
				MessageWrapper.Submit(new UnexpectedConfigurationError());
			}
		}
		/// <summary>
		/// Recursevly creates the sub nodes and add them to the parnet node.
		/// </summary>
        /// <param name="resetModified">Flag to reset the modified state for the configuration items.</param>
		private void CreateTree( TreeNode rootNode, ITreeNodeItem item, ITreeNodeItem selectedNodeItem,bool resetModified, bool parentVisible)
		{
			TreeNode initializedNode = InitializeNode( item,parentVisible );
			if( initializedNode != null )
			{
				rootNode.Nodes.Add( initializedNode );
			}
			if( item == selectedNodeItem )
			{
				SelectedNode = initializedNode;
			}

			foreach( ITreeNodeItem child in item.TreeNodeItems )
			{
				CreateTree( initializedNode, child, selectedNodeItem,resetModified, parentVisible && item.Visible );
			}

            // Children are reset before the item itself, which is the reverse of BuildTree.
            if (resetModified)
            {
                RefreshModifiedState(item.PropertyNodes, resetModified);
            }
            
		}

        /// <summary>
        /// A node is created only when the item and all of its ancestors are visible. Every item
        /// that is itself hidden is recorded in hiddenTreeNodeItems.
        /// </summary>
        private TreeNode InitializeNode(ITreeNodeItem item, bool parentVisible)
		{
			TreeNode initializedNode = null;
			if( item != null )
			{
				if( item.Visible )
				{
					if( parentVisible )
					{
						initializedNode = new TreeNode( item.DisplayName );
						SetTreeNodeProperties( item, initializedNode );
					}
				}

				if( item.Visible == false )
				{
                    hiddenTreeNodeItems.Add(item);
				}
			}
			return initializedNode;
		}

		private void SetTreeNodeProperties( ITreeNodeItem item, TreeNode initializedNode )
		{
			initializedNode.Tag      = item;
			// Color.Empty means no color is set for the item, so the node keeps the tree's default
			// color.
			if( item.BackColor != Color.Empty )
			{
				initializedNode.BackColor = item.BackColor;
			}
			initializedNode.NodeFont = item.Font;
			if( item.ForeColor != Color.Empty )
			{
				initializedNode.ForeColor = item.ForeColor;
			}
			initializedNode.ImageIndex         = item.ImageIndex;
			initializedNode.ToolTipText        = item.Description;
			initializedNode.SelectedImageIndex = item.ImageIndex;
			initializedNode.Name = item.Name;
			initializedNode.Text = item.DisplayName;
            // Only items that have menu entries get the shared context menu, so an empty item
            // shows no menu.
            if (item.ContextMenuItems != null && item.ContextMenuItems.Count > 0)
            {
                initializedNode.ContextMenuStrip = menuTreeNodeContextMenu;
            }
		}
        /// <summary>
        /// Refreshes the modified state with respect to the context of the navigator.
        /// </summary>
        private void RefreshModifiedState(ICollection<IPropertyNode> propertyNodes, bool bReset)
		{
			foreach( IPropertyNode propNod in propertyNodes )
			{
				ResetModifiedState( propNod,bReset );				
			}
		}
        /// <summary>
        /// Resets the modified state for the IPropertyNode and recursively for it's property items
        /// </summary>
        private void ResetModifiedState(IPropertyNode propNode,bool bReset)
        {
            if (bReset)
            {
                PropertyItemBase propItemBase = propNode as PropertyItemBase;
                if (propItemBase != null && bReset && propItemBase.Modified != ModificationType.Triggered)
                {
                    propItemBase.Modified = ModificationType.None;
                }

                foreach (IPropertyItem propItem in propNode.PropertyItems)
                {
                    propItemBase = propItem as PropertyItemBase;
                    if (propItemBase != null && propItemBase.Modified != ModificationType.Triggered)
                    {
                        propItemBase.Modified = ModificationType.None;

                        IPropertyValueGrouped groupedItem = propItemBase as IPropertyValueGrouped;

                        if (groupedItem != null && groupedItem.PropertyValues != null)
                        {
                            ResetModifiedStateGroupedItems(groupedItem);                            
                        }
                    }
                    IPropertyNode node = propItem as IPropertyNode;
                    if (node != null)
                    {
                        ResetModifiedState(node,bReset);
                    }
                }
            }
        }
        ///  <summary>
        /// for Grouped items the refresh of grouped item need to be performed recursively
        /// </summary>
        private void ResetModifiedStateGroupedItems(IPropertyValueGrouped propGrouped)
        {
            foreach (IPropertyValue value in propGrouped.PropertyValues)
            {
                if (value is PropertyItemBase)
                {
                    value.Modified = ModificationType.None;

                    IPropertyValueGrouped groupedItem = value as IPropertyValueGrouped;
                    
                    if (groupedItem != null)
                    {
                        ResetModifiedStateGroupedItems(groupedItem);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the configuration dirty state.
        /// </summary>
        /// <param name="dirty">Flag to enable/disable apply button and dirty property.</param>
        internal void SetConfigurationDirty(bool dirty)
        {
            // Requires the user control to exist, because EnableApply sets the enabled state of
            // the Apply button.
            EnableApply = dirty;
            Dirty = dirty;
        }
        /// <summary>
        /// Makes the navigator node and, for a property item, the property visible by specifying the node item that
        /// is either a treenodeitem or Property item.
        /// </summary>
        /// <param name="ida">treenodeitem or property item</param>
        /// <returns>true if the item could be made visible</returns>
        public bool EnsureVisible(IDataItem ida)
        {
            if (m_LockedOperations.LockState)
            {
                m_LockedOperations.AddOperation(LockedOperations.OperationTypes.LockedEnsureVisible, new object[]{ida});
                return false;
            }
            IPropertyItem pi = ida as IPropertyItem;
            ITreeNodeItem tni = GetTreeNodeParent(ida);
            if (tni == null)
            {
                return false;
            }
            else if (navigator.Visible == false)
            {
                if (pi == null)
                {
                    return false;
                }
                else 
                {
                    return ConfiguratorUserControl.PropertyEditorCtrl.EnsurePropertyVisible(pi);
                }
            }
            return (navigator.EnsureVisible(tni) && (pi == null || ConfiguratorUserControl.PropertyEditorCtrl.EnsurePropertyVisible(pi)));
        }
        
        /// <summary>
        /// Walks up Parent links from a property item to its tree node item. Returns null when the
        /// chain ends without reaching one.
        /// </summary>
        private ITreeNodeItem GetTreeNodeParent(IDataItem dataItem)
        {
            ITreeNodeItem tni = dataItem as ITreeNodeItem;
            if (tni != null)
            {
                return tni;
            }
            else
            {
                IPropertyItem pi = dataItem as IPropertyItem;
                if (pi != null)
                {
                    return GetTreeNodeParent(pi.Parent);
                }
            }
            return null;
        }

        /// <summary>
		/// Updates the navigator treeview with the respective display and callback properties of the child items.
		/// </summary>
		/// <param name="treeItems">TreeNodeItemChangedEventArgs which have the information of the treenodeitems whose
        /// changes must be updated to the navigator.</param>
		protected void UpdateTreeNodeItems(IEnumerable<TreeNodeItemChangedEventArgs> treeItems)
		{
            if (m_LockedOperations.LockState)
            {
                m_LockedOperations.AddOperation(LockedOperations.OperationTypes.LockedUpdateTreeNodeItems, new object[]{treeItems} );
                return;
            }
            if (navigator.InvokeRequired)
            {
                navigator.BeginInvoke(new Action<IEnumerable<TreeNodeItemChangedEventArgs>>(UpdateTreeNodeItems), treeItems);
                return;
            }
			SetConfigurationDirty( true );

            // No items means every node is refreshed: the tree is rebuilt.
            bool refreshConfigurator = (treeItems == null);
            TreeViewDrawMode treeViewDrawMode = navigator.DrawMode;
            navigator.DrawMode = TreeViewDrawMode.Normal;

			try
			{
                foreach (TreeNodeItemChangedEventArgs tnea in treeItems ?? new TreeNodeItemChangedEventArgs[0])
                {
                    switch(tnea.ChangeState)
                    {
                        case TreeNodeItemChangeState.Deleted:
                        case TreeNodeItemChangeState.ChildAdded:
                        // A structural change needs a full rebuild, so the rebuild
                        // runs only once after the whole batch is processed.
                        case TreeNodeItemChangeState.ChildDeleted:
                        case TreeNodeItemChangeState.Visible:
                            refreshConfigurator = true;
                            break;
                        case TreeNodeItemChangeState.DisplayName:
                            UpdateTreeNodeDisplayName(tnea.Item);
                            break;
                        case TreeNodeItemChangeState.Refresh:
                            RefreshNode(tnea.Item);
                            break;
                    }
                }
			}
            finally
            {
                navigator.DrawMode = treeViewDrawMode;
                // This EndUpdate call has no matching BeginUpdate in this method.
                // PopulateNavigator has its own matching pair.
                navigator.EndUpdate();
            }
            if (refreshConfigurator)
            {
                PopulateNavigator(DataSourceAdapter.RootNode, DataSourceAdapter.SelectedNode, false);
            }
		}

        private void RefreshNode(ITreeNodeItem iTreeNodeItem)
        {
            TreeNode tn = FindTreeNode(iTreeNodeItem, navigator.Nodes);
            if (tn != null)
            {
                SetTreeNodeProperties(iTreeNodeItem, tn);
            }
            
        }
		/// <summary>
		/// Registers for the selection change event and the custom context menu click event. Also the Apply and Ok button event handlers get registered here.
		/// </summary>
		protected void RegisterEventHandler()
		{			
			navigator.BeforeSelect				+= new TreeViewCancelEventHandler( NavigatorBeforeSelect );
			navigator.AfterSelect				+= new TreeViewEventHandler( NavigatorAfterSelect );
			navigator.ContextMenuClickHandler   = new PropertyNavigator.ContextMenuItemClickedHandler( NavigatorContextMenuItemClickedHandler );
			menuTreeNodeContextMenu.Opening     += new System.ComponentModel.CancelEventHandler( configuratorUserControl.PropertyNavigatorCtrl.ContextMenuStrip_Opening );
			menuTreeNodeContextMenu.Closing     += new ToolStripDropDownClosingEventHandler( configuratorUserControl.PropertyNavigatorCtrl.ContextMenuStrip_Closing);
			configuratorUserControl.ButtonPanel.OKButton.Click += new EventHandler(OKButton_Click);
			configuratorUserControl.ButtonPanel.ApplyButton.Click += new EventHandler(ApplyButton_Click);
		}
        /// <summary>
        /// Removes all the event handlers registered in RegisterEventHandler.
        /// </summary>
        protected void UnregisterEventHandler()
        {
			navigator.BeforeSelect -= new TreeViewCancelEventHandler( NavigatorBeforeSelect );
			navigator.AfterSelect  -= new TreeViewEventHandler( NavigatorAfterSelect );			
            navigator.ContextMenuClickHandler -= new PropertyNavigator.ContextMenuItemClickedHandler( NavigatorContextMenuItemClickedHandler );
			menuTreeNodeContextMenu.Opening   -= new System.ComponentModel.CancelEventHandler(configuratorUserControl.PropertyNavigatorCtrl.ContextMenuStrip_Opening);
			menuTreeNodeContextMenu.Closing   -= new ToolStripDropDownClosingEventHandler(configuratorUserControl.PropertyNavigatorCtrl.ContextMenuStrip_Closing);
            configuratorUserControl.ButtonPanel.OKButton.Click -= new EventHandler(OKButton_Click);
            configuratorUserControl.ButtonPanel.ApplyButton.Click -= new EventHandler(ApplyButton_Click);
        }

        /// <summary>
        /// Removes the treenodes from the Treeview in the navigator control
        /// </summary>
		protected void CleanUpNavigatorTree()
        {
            // The enumeration runs before the null check, so that check does not protect it.
            foreach (TreeNode node in navigator.Nodes)
            {
                CleanUpNavigatorNodes(node);
            }
            if (navigator.Nodes != null)
            {
                navigator.Nodes.Clear();
            }
			// The hidden-item list is rebuilt by the next BuildTree, so stale entries must not
			// survive.
			hiddenTreeNodeItems.Clear();
        }

        private void CleanUpNavigatorNodes(TreeNode node)
        {
            if (node != null)
            {
                foreach (TreeNode chldNode in node.Nodes)
                {
                    ITreeNodeItem tni = chldNode.Tag as ITreeNodeItem;
                    if (tni != null)
                    {
                        CleanUpNavigatorNodes(chldNode);
                    }
                }
            }
        }
        #region adpater and data handling
		/// <summary>
		/// Loads the adapter for the intial data source. If an adapter is already existing, it will be overwritten. This is necessary if the user initially selected an invalid 
		/// node or invalid multiple selection and wants to select a valid node.
		/// </summary>
		/// <param name="dataSource">data source that should be configured in the property configuration.</param>
		protected internal bool PrepareAdapter(ref object dataSource)
		{
			bool result = false;

			try
			{
				if (hasUserProvidedAdapter == true)
				{
					DataSourceAdapter.Initialize(configuratorCallback);
					result = true;
				}
				else
				{
					bool getAdapterResult = true;
					// Load the corresponding adapter from plugin folder for the passed in data source
					IDataSourceAdapter dataSourceAdapter;

                    
					// The plugin adapter is used for the object itself only when it can configure
					// that object alone, because null is passed as the original source. Otherwise
					// the search moves to the parents.
					if( (pluginManager.TryGetAdapter( dataSource, out dataSourceAdapter ) == false)  ||
						(dataSourceAdapter.CanConfigure( dataSource, null ) == false) )
					{
						// TryGetAdapter from the parent element if the selected child element is not supported by the adapter found.
						getAdapterResult = TryGetAdapterFromParent( ref dataSource, out dataSourceAdapter, pluginManager.TryGetAdapter);
					}
                    if (getAdapterResult)
                    {
                        DataSourceAdapter = dataSourceAdapter;
                        DataSourceAdapter.Initialize(configuratorCallback);
                        result = true;
                    }
				}
			}
			catch( Exception )
			{
                string typeName = Properties.Resources.UnknownAdapterType;
                if (DataSourceAdapter != null)
                {
                    typeName = DataSourceAdapter.GetType().FullName;
                }
				configuratorContext.MessageWrapper.Submit( new FailInitializeAdapterPlugin( typeName ) );
			}
			return result;
		}

        /// <summary>
        /// Method to support the ConfigureState property in single selection case where the node itself doesnt
        /// have any matching adapter but its parents have adapter which has vendor logic to support the property configuration
        /// </summary>
        /// <returns>ConfigureState</returns>
        public ConfigureState GetConfigureState(object dataSource)
        {
            ConfigureState configureState = AdapterPluginManager.GetConfigureState(dataSource);
            if (configureState == ConfigureState.NotSupported)
            {
                try
                {
                    // if normal adapter selection fails then try getting the adapter from parent object so that
                    // nodes such as variable usage parent which are not part of normal model tree get configured and it will
                    // configure the child variable usage
                    object originalDataSource = dataSource;
                    object currentDataSource = dataSource;
                    IDataSourceAdapter dataSourceAdapter = null;
                    if (TryGetAdapterFromParent(ref currentDataSource, out dataSourceAdapter, pluginManager.TryGetAdapter))
                    {
                        configureState = dataSourceAdapter.CanConfigure(currentDataSource, originalDataSource) ? ConfigureState.Configurable : ConfigureState.NotConfigurable;
                    }
                }
                catch (Exception)
                {
                }
            }
            return configureState;
        }
        /// <summary>
        /// Gets an adapter for a parent of the data source in a separate method so that derived classes can
        /// pass in custom logic for getting the adapter.
        /// </summary>
        /// <returns>true on success</returns>
        protected bool TryGetAdapterFromParent(ref object dataSource, out IDataSourceAdapter dataAdapter, GetAdapter getAdapter)
        {
            dataAdapter = null;
            object originalDataSource = dataSource;
            object currentDataSource = dataSource; 
            if (DataSourceIteratorSet)
            {
                Converter<object, object> iter = (m_dataSourceIter != null) ? m_dataSourceIter : g_dataSourceIter;
                bool retry = true;
				
                do
                {
                    // Cleared on every step so that an adapter that refused a parent is not
                    // returned.
                    dataAdapter = null;
					currentDataSource = iter(currentDataSource);
                    // The loop ends only on success or on null. An iterator that never reaches
                    // null makes the loop run forever.
                    retry = ((currentDataSource != null) && ((getAdapter(currentDataSource, out dataAdapter) == false) ||
                            (dataAdapter.CanConfigure(currentDataSource, originalDataSource) == false)));
				} while (retry == true);
            }
            // dataSource becomes the matching parent, or null when the search fails.
            dataSource = currentDataSource;
            return (dataAdapter != null && dataSource != null);
        }
        #endregion // adapter loading

        private void UpdateTreeNodeDisplayName(ITreeNodeItem iTreeNodeItem)
        {
            TreeNode tn = FindTreeNode(iTreeNodeItem, navigator.Nodes);
            if (tn != null)
            {
                tn.Text = iTreeNodeItem.DisplayName;
            }
        }

        /// <summary>
        /// Recursively searches the tree node whose tag is the given tree node item.
        /// </summary>
        private TreeNode FindTreeNode(ITreeNodeItem iTreeNodeItem, TreeNodeCollection currentNodes)
        {
            TreeNode foundNode = null;
            foreach (TreeNode node in currentNodes)
            {
                if (node.Tag == iTreeNodeItem)
                {
                    foundNode = node;
                    break;
                }
                if (node.Nodes != null)
                {
                    foundNode = FindTreeNode(iTreeNodeItem, node.Nodes);
                    if (foundNode != null)
                    {
                        break;
                    }
                }
            }
            return foundNode;
        }

        /// <summary>
        /// Selection changes are blocked while the lock is held, so a plugin callback cannot switch
        /// nodes in the middle of an update. During cleanup no event is raised.
        /// </summary>
        protected void NavigatorBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (m_LockedOperations.LockState)
            {
                e.Cancel = true;
                return;
            }
            if (CleanupInProgress == false)
            {
                ITreeNodeItem previousItem = null;
                if (navigator.SelectedNode != null)
                {
                    previousItem = navigator.SelectedNode.Tag as ITreeNodeItem;
                }
                ITreeNodeItem newItem = e.Node.Tag as ITreeNodeItem;
                TreeNodeSelectionChangedEventArgs args = new TreeNodeSelectionChangedEventArgs(newItem, previousItem);
                if (TreeNodeSelectionChanged != null)
                {
                    TreeNodeSelectionChanged(configuratorCallback, args);
                }
            }
        }

        protected void NavigatorAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (configuratorUserControl.DocuTextBox != null)
            {
                configuratorUserControl.DocuTextBox.Clear();
            }
            ITreeNodeItem tni = e.Node.Tag as ITreeNodeItem;
            // Throws if the selected node's Tag is not an ITreeNodeItem. SetTreeNodeProperties
            // always sets it for nodes created here.
            paramManager.Populate(tni.PropertyNodes);
        }

        protected void NavigatorContextMenuItemClickedHandler(ITreeNodeItem item, int menuIndex)
        {
            TreeNodeContextMenuClickedEventArgs args = new TreeNodeContextMenuClickedEventArgs(item, menuIndex);
            OnTreeNodeContextMenuClicked(args);
        }

        internal void ApplyButton_Click(object sender, EventArgs e)
        {
            if (Dirty)
            {
                PerformCommit(true);
            }
        }

        /// <summary>
        /// Closes the form with OK only when nothing was dirty or the commit succeeded; after a
        /// failed commit it stays open.
        /// </summary>
        internal void OKButton_Click(object sender, EventArgs e)
        {
            Form form = configuratorUserControl.FindForm();
            if ((Dirty == false || PerformCommit(false)) && form != null)
            {
                form.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Commits the changes of the configuration through the data source adapter.
        /// </summary>
        /// <param name="bApply">true if the configuration stays open after the commit.</param>
        /// <returns>true if the commit succeeded</returns>
        protected bool PerformCommit(bool bApply)
        {
            bool committed = false;
            if (DataSourceAdapter != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                // The current expansion is copied into the items first, so the rebuild can restore
                // it through InitialExpand.
                SetInitialExpandedStateForRootNodes(navigator.Nodes);
                try
                {
                    committed = DataSourceAdapter.Commit();
                }
                catch (Exception)
                {
                    MessageWrapper.Submit(new UnexpectedConfigurationError());
                }
                if (committed)
                {
                    OnConfigurationDirty(new ConfigurationDirtyEventArgs(currentDataSource));
                    SetConfigurationDirty(false);
                }
                if (bApply || committed == false)
                {
                    // Assumes a node is selected. A null SelectedNode here would throw.
                    ITreeNodeItem selectedItem = navigator.SelectedNode.Tag as ITreeNodeItem;
                    // The modified flags are reset only after a successful commit. After a failed
                    // OK or Apply they remain, and the edits stay marked.
                    PopulateNavigator(DataSourceAdapter.RootNode, selectedItem, committed);
                }
                Cursor.Current = Cursors.Default;
            }
            return committed;
        }

        private void SetInitialExpandedStateForRootNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                SetInitialExpandedStateForNodes(node);
            }
        }

        private void SetInitialExpandedStateForNodes(TreeNode node)
        {
            if (node != null)
            {
                ITreeNodeItem tni = node.Tag as ITreeNodeItem;
                if (tni != null)
                {
                    tni.Expanded = node.IsExpanded;
                    if (node.Nodes != null)
                    {
                        foreach (TreeNode child in node.Nodes)
                        {
                            SetInitialExpandedStateForNodes(child);
                        }
                    }
                }
            }
        }

		protected void OnTreeNodeContextMenuClicked(TreeNodeContextMenuClickedEventArgs e)
		{
			if (TreeNodeContextMenuClicked != null)
			{
                TreeNodeContextMenuClicked(configuratorCallback, e);
			}
		}
		
        /// <summary>
        /// invokes handler for customization of parameter values
        /// </summary>
        /// <param name="e"></param>
        internal virtual void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
		{
			if (PropertyValueChanged != null)
			{
                // lock all updates to the property control
                // this occurs when the value of a property item is updated from within the plugin, which would then call the Update method for the updated property items. Lock
                // the state to prevent recursion.
                m_LockedOperations.LockState = true;
                try
                {
                    PropertyValueChanged(configuratorCallback, e);
                }
                finally
                {
                    // release update lock, also when a handler throws
                    m_LockedOperations.LockState = false;
                }
            }
		}
		
        /// <summary>
        /// invokes button clicked handler for customization
        /// </summary>
        /// <param name="e"></param>
		internal void OnPropertyButtonClicked(PropertyButtonClickedEventArgs e)
		{
			if (PropertyButtonClicked != null)
			{
				PropertyButtonClicked(configuratorCallback, e);
			}
		}
		
        /// <summary>
        /// invokes event when property configurator dialog is shown
        /// </summary>
        /// <param name="e"></param>
		virtual protected void OnShowing(CancelShowDialogEventArgs e)
		{
			if (Showing != null)
			{
				Showing(configuratorCallback, e);
			}
		}

        /// <summary>
        /// invokes event when configuration dialos is closed
        /// </summary>
        /// <param name="e"></param>
		protected virtual void OnClosing(PropertyConfiguratorDialogClosingEventArgs e)
		{
			if (Closing != null)
			{
				Closing(configuratorCallback, e);
			}
		}

		protected void OnConfigurationDirty(ConfigurationDirtyEventArgs configurationDirtyEventArgs)
		{
			ConfigurationDirtyEventHandler handler = ConfigurationDirty;
			if (handler != null)
			{
				// The sender is this object typed as IPropertyConfigurator if it implements that
				// interface, otherwise as IPropertyConfiguratorUserControl, and null if it
				// implements neither.
				object source = null;
				IPropertyConfigurator configurator = this as IPropertyConfigurator;
				if (configurator != null)
				{
					source = configurator;
				}
				else
				{
					source = this as IPropertyConfiguratorUserControl;
				}

                System.Delegate[] dels = handler.GetInvocationList();
                foreach (System.Delegate del in dels)
                {
                    ConfigurationDirtyEventHandler configHandler = del as ConfigurationDirtyEventHandler;
                    if (configHandler != null)
                    {
                        // Each handler runs on a thread-pool thread, so a handler must not touch
                        // controls directly. EndInvoke is passed as the state so the completion
                        // callback can collect exceptions.
                        configHandler.BeginInvoke(source, configurationDirtyEventArgs, new AsyncCallback(AsyncCallCompleted), new Action<IAsyncResult>(configHandler.EndInvoke));
                    }
                }
			}
		}

		internal void OnPropertySelectionChanged( PropertySelectionChangedEventArgs e )
		{
			if( PropertySelectionChanged != null )
			{
				PropertySelectionChanged(configuratorCallback, e);
			}
			if( configuratorUserControl.DocuTextBox != null )
			{
				configuratorUserControl.DocuTextBox.SetHeadline( e.PropertyItem.DisplayName );
				configuratorUserControl.DocuTextBox.SetInfoText( e.PropertyItem.Description );
			}					
		}       

        /// <summary>
        /// Completes the asynchronous call and discards any exception a handler raised.
        /// </summary>
        private static void AsyncCallCompleted(IAsyncResult asyncResult)
        {
            Action<IAsyncResult> endInvoke = asyncResult.AsyncState as Action<IAsyncResult>;
            if (endInvoke != null)
            {
                try
                {
                    endInvoke(asyncResult);
                }
                catch(Exception)
                { 
                }
            } 
        }

        /// <summary>
        /// Determines if the tree panel of the user control is visible.
        /// </summary>
        public bool ShowTree
        {
            get { return showTree; }
            set 
            { 
                showTree = value;
                if (ConfiguratorUserControl != null)
                {
                    ConfiguratorUserControl.ShowTree = showTree;
                }
            }
        }

        /// <summary>
        /// Determines if the toolbar of the user control is visible.
        /// </summary>
        public bool ShowToolbar
        {
            get { return showToolbar; }
            set
            {
                showToolbar = value;
                if (ConfiguratorUserControl != null)
                {
                    ConfiguratorUserControl.ShowToolbar = showToolbar;
                }
            }
        }

        /// <summary>
        /// Determines if the description panel of the user control is visible.
        /// </summary>
        public bool ShowDescription
        {
            get { return showDescription; }
            set
            {
                showDescription = value;
                if (ConfiguratorUserControl != null)
                {
                    ConfiguratorUserControl.ShowDescription = showDescription;
                }
            }
        }

        /// <summary>
        /// Determines if the splitter should be moved vertiacally or horizontally.
        /// </summary>
        public PropertyConfiguratorSplitterOrientation SplitterOrientation
        {
            get { return spliterOrientation; }
            set
            {
                spliterOrientation = value;
                if (ConfiguratorUserControl != null)
                {
                    ConfiguratorUserControl.SplitterOrientation = spliterOrientation;
                }
            }
        }
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize(this);
		}

        /// <summary>
        /// IsDisposed is set whether or not disposing is true. Disposal errors are swallowed, and
        /// the finally block drops the references even when a Dispose call throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
		{
			if( ! IsDisposed )
			{
				if( disposing )
				{
					try
					{
						// A caller's adapter is left alive; other configurators may share it.
						if ( DataSourceAdapter != null && !hasUserProvidedAdapter )
						{
							DataSourceAdapter.Dispose();
							DataSourceAdapter = null;
						}
						messageWrapper.Dispose();
						messageWrapper = null;
					}
					catch( Exception )
					{
					}
					finally
					{
						DataSourceAdapter  = null;
						messageWrapper     = null;
					}
				}
			}
			IsDisposed = true;			
		}

        /// <summary>
		/// gets the window handle of the user control, which is intended for ussage of embeddding the property configuration into an external environment.
		/// </summary>
		public virtual IntPtr Handle
		{
			get
			{
			    if (configuratorUserControl != null)
			    {
			        return configuratorUserControl.Handle;
			    }
			    return IntPtr.Zero;
			}
		}

		/// <summary>
		/// The finalizer only sets the disposed flag, because managed members are not released
		/// without disposing.
		/// </summary>
		~PropertyConfigurator()
		{
			Dispose( false );
		}		
	}
}
