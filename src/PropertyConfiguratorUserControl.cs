/*
 * Builds and runs a property configuration panel: a navigator tree in the first pane of an outer
 * splitter, and in the second pane an inner splitter with a status strip and property grid editor
 * above a description area holding an icon and a rich text box, plus a dialog button panel docked
 * at the bottom. The constructor stores the configurator context, then InitializeUserControl
 * creates, lays out and wires the children, ending with RegisterEventHandler, whose subscriptions
 * Dispose removes again. Public properties toggle panes, orientation, buttons and label colors by
 * writing straight to the children. Read-only changes go out through DialogReadOnlyStatusChanged
 * to the navigator, editor and button panel. Help requests resolve a help id from the focused
 * editor property or navigator node, walking up parents and falling back to the dialog help id.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using Microsoft.Win32;

using torneTec.Common.PropertyConfiguration.Adapter;

using VisualHint.SmartPropertyGrid;
using PropertyGrid = VisualHint.SmartPropertyGrid.PropertyGrid;
using torneTec.Common.PropertyConfiguration.Properties;

namespace torneTec.Common.PropertyConfiguration
{
    class PropertyConfiguratorUserControl : UserControl, IActiveControl
    {
        /// <summary>
        /// Receives a resolved, non-negative help id when PerformHelpRequested decides help should
        /// be shown.
        /// </summary>
        internal delegate void DisplayHelpCallBack(int helpID);

        /// <summary>
        /// Raised only by the ReadOnlyStatus setter, and only when the value actually changes;
        /// RegisterEventHandler subscribes the navigator, editor and button panel so all three
        /// switch their read-only state together.
        /// </summary>
        public event EventHandler<DialogReadOnlyStatusChangedEventArgs> DialogReadOnlyStatusChanged;

        private bool showTree;
        private bool useVisualStyles;
        private bool readOnlyStatus;
        /// <summary>
        /// Dialog-wide fallback help id; -1 means none, and PerformHelpRequested treats any
        /// negative value as no help.
        /// </summary>
        private int dialoghelpID;

        /// <summary>
        /// Child that help requests are resolved against; only the editor gets special handling,
        /// and any other value makes PerformHelpRequested use the navigator selection.
        /// </summary>
        private Control currentactiveControl;

        private PropertyConfiguratorDialogButtons dialogButtonsMode;
        private PropertyConfiguratorSplitterOrientation splitterOrientation;

        private PropertyNavigator propertyNavigator;
        private PropertyEditor propertyEditor;
        private PropertyConfiguratorSplitContainer configuratorSplitter;
        private PropertyConfiguratorButtonPanel configuratorButtonPanel;

        private IPropertyConfiguratorContext configuratorContext;

        #region Documentationtab_members
        /// <summary>
        /// Kept even while UseLabelColor is off, so switching label coloring back on can restore it
        /// without it being set again.
        /// </summary>
        private Color propertyLabelForeColor;
        private bool useLabelColor;
        private SplitContainer m_SplitterDocumentArea;
        private Panel m_PanelDocumentArea;
        private PictureBox m_PicDocumentArea;
        private PropertyDocumentRichTextBox m_RTBDocumentArea;
        private PropertyConfigurationInfoBar m_StripPropertyStatus;
        private IContainer components;
        private ImageList m_imageList;
        #endregion

        /// <summary>
        /// When null, PerformHelpRequested shows nothing and reports the request as unhandled.
        /// </summary>
        internal DisplayHelpCallBack displayHelpCB;

        #region Creation & Initialization & Destruction
        public PropertyConfiguratorUserControl(IPropertyConfiguratorContext configuratorContext)
        {
            // Runs first so the components container and font auto-scaling exist before the
            // children are built.
            InitializeComponent();

            // Must be stored before InitializeUserControl, because the button panel, the editor
            // and the toolbar tooltip lookup all read the context.
            this.configuratorContext = configuratorContext;
            InitializeUserControl();
        }

        private void InitializeUserControl()
        {
            // -1 marks no dialog help id until HelpID is set.
            this.dialoghelpID = -1;

            this.useVisualStyles = true;
            // Activates the grid library's runtime license before the first editor is constructed
            // on the next lines.
            PropertyGrid.ActivateRuntimeLicense();
            // The context and the number passed here go into the button panel's constructor
            // unchanged.
            this.configuratorButtonPanel = new PropertyConfiguratorButtonPanel(this.configuratorContext, 6);
            this.configuratorSplitter = new PropertyConfiguratorSplitContainer();
            this.propertyNavigator = new PropertyNavigator();
            this.propertyEditor = new PropertyEditor(this.configuratorContext);
            this.m_PanelDocumentArea = new Panel();
            this.m_PicDocumentArea = new PictureBox();
            this.m_SplitterDocumentArea = new System.Windows.Forms.SplitContainer();
            this.m_RTBDocumentArea = new PropertyDocumentRichTextBox();
            this.m_StripPropertyStatus = new PropertyConfigurationInfoBar();
            this.m_imageList = new ImageList();

            // Layout is suspended on every container touched below, so the many property changes
            // cause a single layout pass when the matching ResumeLayout calls run near the end.
            this.configuratorButtonPanel.SuspendLayout();
            this.propertyNavigator.SuspendLayout();
            this.propertyEditor.SuspendLayout();
            this.configuratorSplitter.Panel1.SuspendLayout();
            this.configuratorSplitter.Panel2.SuspendLayout();
            this.configuratorSplitter.SuspendLayout();
            this.m_SplitterDocumentArea.SuspendLayout();
            this.m_PanelDocumentArea.SuspendLayout();
            this.SuspendLayout();

            // 
            // this
            // 
            this.Name = "dsPropertyConfiguratorControl";
            this.AccessibleName = this.Name;
            this.Size = new System.Drawing.Size(700, 500);
            this.BorderStyle = BorderStyle.None;
            this.DoubleBuffered = true;
            // Painting everything in WM_PAINT into an off-screen buffer avoids flicker while the
            // nested splitters redraw; UpdateStyles applies the new styles to the existing window.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            // 
            // buttonPanel
            // 
            this.configuratorButtonPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            // These go through the property setters, so the navigator pane, toolbar and
            // description pane are configured by the same code used later at run time;
            // ControlVisible false keeps the whole control hidden until a caller shows it.
            this.ShowTree = true;
            this.ShowToolbar = true;
            this.ShowDescription = true;
            this.ControlVisible = false;
            this.dialogButtonsMode = PropertyConfiguratorDialogButtons.ShowAllButtons;
            this.splitterOrientation = PropertyConfiguratorSplitterOrientation.Vertical;
            // 
            // splitContainer
            // 
            this.configuratorSplitter.Parent = this;
            this.configuratorSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.configuratorSplitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

            // 
            // m_imageList
            // 
            ((System.ComponentModel.ISupportInitialize)(this.m_PicDocumentArea)).BeginInit();
            // The image list size matches the picture box size, so the icon added here is shown
            // unscaled; magenta pixels are drawn as transparent.
            this.m_imageList.ImageSize = new System.Drawing.Size(PropertyConfiguratorConstants.PICTUREBOX_WIDTH, PropertyConfiguratorConstants.PICTUREBOX_HEIGHT);
            this.m_imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.m_imageList.Images.Add(Resources.Information32x32);
            // 
            // m_SplitterDocumentArea
            // 
            this.m_SplitterDocumentArea.Name = "dsPropertyEditorSplitter";
            this.m_SplitterDocumentArea.AccessibleName = this.m_SplitterDocumentArea.Name;
            this.m_SplitterDocumentArea.Dock = DockStyle.Fill;
            // Horizontal orientation stacks the panes: Panel1 on top holds the status strip and
            // the editor, Panel2 below holds the description area.
            this.m_SplitterDocumentArea.Orientation = Orientation.Horizontal;

            this.m_SplitterDocumentArea.Panel1.Name = "dsSplitterGrid";
            this.m_SplitterDocumentArea.Panel1.AccessibleName = this.m_SplitterDocumentArea.Panel1.Name;

            this.m_SplitterDocumentArea.Panel2.Name = "dsSplitterDescription";
            this.m_SplitterDocumentArea.Panel2.AccessibleName = this.m_SplitterDocumentArea.Panel2.Name;

            // With Panel2 fixed, resizing the control grows or shrinks only the grid pane, while
            // the description keeps its height.
            this.m_SplitterDocumentArea.FixedPanel = FixedPanel.Panel2;
            this.m_SplitterDocumentArea.BorderStyle = BorderStyle.None;
            this.m_SplitterDocumentArea.Panel1MinSize = PropertyConfiguratorConstants.EDITOR_DOCUMENTAREA_GRIDPANEL_MINSIZE;
            // The inner splitter fills the second pane of the outer splitter, the first pane being
            // the navigator.
            this.m_SplitterDocumentArea.Parent = this.configuratorSplitter.Panel2;


            // 
            // m_StripPropertyStatus
            // 
            this.m_StripPropertyStatus.GripStyle = ToolStripGripStyle.Hidden;
            this.m_StripPropertyStatus.SizingGrip = false;
            this.m_StripPropertyStatus.Dock = DockStyle.Top;
            // The strip is docked to the top of the grid pane, while the editor is not docked; the
            // editor is positioned below the strip by AdjustPropertyEditorSize.
            this.m_StripPropertyStatus.Parent = this.m_SplitterDocumentArea.Panel1;
            // The visibility and overflow behavior of the status strip come from shared settings.
            // The items wrap when they do not overflow.
            this.m_StripPropertyStatus.VisibleMode = PropertyConfiguratorSettings.infoBarVisibleMode;
            this.m_StripPropertyStatus.CanOverflow = PropertyConfiguratorSettings.infoBarOverflow;
            // Wrap is the inverse of the overflow setting, so items either spill into an overflow
            // menu or wrap onto more rows, never both.
            this.m_StripPropertyStatus.Wrap = !PropertyConfiguratorSettings.infoBarOverflow;
            this.m_StripPropertyStatus.AutoSize = false;
            
            // 
            // m_PanelDocumentArea
            // 
            this.m_PanelDocumentArea.Dock = DockStyle.Fill;
            this.m_PanelDocumentArea.Parent = this.m_SplitterDocumentArea.Panel2;
            this.m_PanelDocumentArea.Name = "dsPropertyDescriptionPanel";
            this.m_PanelDocumentArea.AccessibleName = this.m_PanelDocumentArea.Name;
            
            // 
            // m_PicDocumentArea
            // 
            this.m_PicDocumentArea.Name = "dsPropertyDescriptionIcon";
            this.m_PicDocumentArea.AccessibleName = this.m_PicDocumentArea.Name;
            this.m_PicDocumentArea.AccessibleRole = AccessibleRole.Graphic;
            this.m_PicDocumentArea.Location = new System.Drawing.Point(PropertyConfiguratorConstants.DOCUMENTAREA_PICTUREBOX_LOCATION_LEFT, PropertyConfiguratorConstants.DOCUMENTAREA_PICTUREBOX_LOCATION_TOP);
            this.m_PicDocumentArea.Size = new System.Drawing.Size(PropertyConfiguratorConstants.PICTUREBOX_WIDTH, PropertyConfiguratorConstants.PICTUREBOX_HEIGHT);
            // Index 0 is the single image added to the list above.
            this.m_PicDocumentArea.Image = this.m_imageList.Images[0];
            this.m_PicDocumentArea.InitialImage = this.m_imageList.Images[0];
            this.m_PicDocumentArea.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.m_PicDocumentArea.TabIndex = 0;
            this.m_PicDocumentArea.TabStop = false;
            ((System.ComponentModel.ISupportInitialize)(this.m_PicDocumentArea)).EndInit();

            // The text box starts right of the icon and is anchored on all sides, so it stretches
            // with the panel after this initial sizing.
            this.m_RTBDocumentArea.Location = new System.Drawing.Point(59, 3);
            this.m_RTBDocumentArea.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Fills the rest of the panel minus padding on the right and bottom; with a 300 by 80
            // panel and a padding of 5 it becomes 300 - 59 - 5 = 236 wide and 80 - 3 - 5 = 72
            // high.
            this.m_RTBDocumentArea.Size = new System.Drawing.Size(this.m_PanelDocumentArea.Width - this.m_RTBDocumentArea.Location.X - PropertyConfiguratorConstants.DOCUMENTAREA_CONTROL_PADDING, this.m_PanelDocumentArea.Height - this.m_RTBDocumentArea.Location.Y - PropertyConfiguratorConstants.DOCUMENTAREA_CONTROL_PADDING);
            this.m_PanelDocumentArea.Controls.Add(this.m_PicDocumentArea);
            this.m_PanelDocumentArea.Controls.Add(this.m_RTBDocumentArea);
            // 
            // buttonPanel
            //  
            this.configuratorButtonPanel.Parent = this;
            this.configuratorButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.configuratorButtonPanel.WrapContents = false;
            this.configuratorButtonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.configuratorButtonPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            // A throwaway button is used only to measure how tall a standard button is with the
            // current font, and it is disposed once the panel height is derived from it.
            Button sampleButton = new Button();
            sampleButton.Text = "OK";
            // Scales the measured height by a constant factor, falling back to a fixed height when
            // the measure is zero; with a preferred height of 23 and a factor of 2 the panel is 46
            // high, and the next lines give it 46 / 4 = 11 pixels of padding top and bottom.
            int buttonPanelHeight = sampleButton.PreferredSize.Height > 0 ? (int)(sampleButton.PreferredSize.Height * PropertyConfiguratorConstants.BUTTONPANEL_HEIGHT_FACTOR) : PropertyConfiguratorConstants.BUTTONPANEL_FIXED_HEIGHT;
            this.configuratorButtonPanel.Size = new Size(this.configuratorButtonPanel.Size.Width, buttonPanelHeight);
            this.configuratorButtonPanel.Padding = new System.Windows.Forms.Padding(0, buttonPanelHeight / 4, 0, buttonPanelHeight / 4);

            Button helpButton = this.configuratorButtonPanel.HelpButton;
            // The panel may expose no help button, so the click handler is attached only when one
            // exists.
            if (helpButton != null)
            {
                helpButton.Click += new EventHandler(this.btHelp_Click);
            }

            sampleButton.Dispose();

            // 
            // propertyNavigator
            // 
            this.propertyNavigator.BorderStyle = BorderStyle.None;
            this.propertyNavigator.Parent = this.configuratorSplitter.Panel1;
            this.propertyNavigator.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // propertyNavigator
            // 
            this.propertyNavigator.BorderStyle = BorderStyle.None;
            this.propertyNavigator.HideSelection = false;
            // 
            // propertyEditor
            // 
            this.propertyEditor.Location = new System.Drawing.Point(0, this.m_StripPropertyStatus.PreferredSize.Height);
            this.propertyEditor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.propertyEditor.Parent = this.m_SplitterDocumentArea.Panel1;
            // Comments stay hidden and locked because descriptions are shown in the separate rich
            // text box below the grid instead.
            this.propertyEditor.CommentsVisibility = false;
            this.propertyEditor.CommentsLock = true;
            this.propertyEditor.BorderStyle = BorderStyle.None;
            this.propertyEditor.DisplayMode = PropertyGrid.DisplayModes.Categorized;
            this.propertyEditor.EllipsisMode = (PropertyGrid.EllipsisModes)2;
            this.propertyEditor.Font = System.Drawing.SystemFonts.DialogFont;
            this.propertyEditor.LeftColumnWidth = PropertyConfiguratorConstants.EDITOR_DEFAULT_LEFTCOLUMN_WIDTH;
            this.propertyEditor.PropertyVerticalMargin = PropertyConfiguratorConstants.EDITOR_VERTICAL_MARGIN_WIDTH;
            this.propertyEditor.Text = "Editor";
            this.propertyEditor.ToolTipMode = (PropertyGrid.ToolTipModes)3;
            // The tab-key navigation mode of the grid comes from a shared setting.
            this.propertyEditor.NavigationKeyMode = PropertyConfiguratorSettings.editorTabbedBrowsing ? PropertyEditor.TabbedBrowsingMode : PropertyEditor.DefaultBrowsingMode;
            this.propertyEditor.ReadOnlyVisual = (PropertyGrid.ReadOnlyVisuals)1;
            this.propertyEditor.SelectedBackColor = System.Drawing.SystemColors.Highlight;
            this.propertyEditor.SelectedNotFocusedBackColor = System.Drawing.SystemColors.ActiveBorder;
            this.propertyEditor.HighlightedTextColor = System.Drawing.SystemColors.HighlightText;
            // Both label color setters recompute the editor label color from both fields, so at
            // this point the editor gets the final color only after PropertyLabelForeColor is set
            // three lines below.
            this.UseLabelColor = PropertyConfiguratorSettings.gridUseOwnPropertyLabelColor;
            this.propertyEditor.DisabledForeColor = PropertyConfiguratorSettings.gridDisabledForeColor;
            this.propertyEditor.ReadOnlyForeColor = PropertyConfiguratorSettings.gridReadOnlyForeColor;
            this.PropertyLabelForeColor = PropertyConfiguratorSettings.gridPropertyLabelColor;

            System.Windows.Forms.ToolStrip toolBar = this.propertyEditor.Toolbar;
            // Tooltips are localized only when the toolbar has exactly three items; the first two
            // get the categorized and alphabetical texts in the context language.
            if (toolBar != null && toolBar.Items != null && toolBar.Items.Count == 3)
            {
                toolBar.Items[0].ToolTipText = Resources.ResourceManager.GetString("EditorToolbarToolTipCategorized", configuratorContext.Language);
                toolBar.Items[1].ToolTipText = Resources.ResourceManager.GetString("EditorToolbarToolTipAlphabetical", configuratorContext.Language);
            }


            // 
            // PropertyConfiguratorUserControl
            // 
            this.TabStop = true;
            this.TabIndex = 1;
            // 
            // PropertyConfiguratorSplitContainer
            // 
            this.configuratorSplitter.TabStop = true;
            this.configuratorSplitter.TabIndex = 3;
            // 
            // PropertyNavigator
            // 
            this.propertyNavigator.TabStop = true;
            this.propertyNavigator.TabIndex = 2;
            // 
            // PropertyEditor
            // 
            this.propertyEditor.TabStop = true;
            this.propertyEditor.TabIndex = 4;
            // 
            // PropertyConfiguratorButtonPanel
            // 
            this.configuratorButtonPanel.TabStop = true;
            this.configuratorButtonPanel.TabIndex = 5;

            // Captures whether visual styles currently apply, so SystemEventsUserPreferenceChanged
            // can tell when that changes.
            this.useVisualStyles = VisualStyleRenderer.IsSupported && Application.RenderWithVisualStyles;

            this.configuratorButtonPanel.ResumeLayout(false);
            this.propertyNavigator.ResumeLayout(false);
            this.propertyEditor.ResumeLayout(false);
            this.configuratorSplitter.Panel1.ResumeLayout(false);
            this.configuratorSplitter.Panel2.ResumeLayout(false);
            this.configuratorSplitter.ResumeLayout(false);
            this.m_SplitterDocumentArea.ResumeLayout(false);
            this.m_PanelDocumentArea.ResumeLayout(false);
            this.ResumeLayout(false);

            if (this.DialogButtonsMode == PropertyConfiguratorDialogButtons.HideAllButtons)
            {
                this.configuratorButtonPanel.Visible = false;
            }



            // Subscriptions are made last, after all children exist and are laid out, so the size
            // and visibility handlers do not run against half-built children.
            RegisterEventHandler();
        }

        /// <summary>
        /// Each subscription here has a matching removal in UnregisterEventHandler; a handler added
        /// here without its removal would keep the control referenced after disposal.
        /// </summary>
        private void RegisterEventHandler()
        {
            this.m_SplitterDocumentArea.Panel1.SizeChanged += new EventHandler(SplitContainerPanel1SizeChanged);
            this.m_StripPropertyStatus.VisibleChanged += new EventHandler(StripPropertyStatusVisibleChanged);

            this.DialogReadOnlyStatusChanged += new EventHandler<DialogReadOnlyStatusChangedEventArgs>(propertyNavigator.DialogReadOnlyStatusChanged);
            this.DialogReadOnlyStatusChanged += new EventHandler<DialogReadOnlyStatusChangedEventArgs>(propertyEditor.DialogReadOnlyStatusChanged);
            this.DialogReadOnlyStatusChanged += new EventHandler<DialogReadOnlyStatusChangedEventArgs>(configuratorButtonPanel.DialogReadOnlyStatusChanged);

            // SystemEvents is static, so this subscription keeps the control alive until
            // UnregisterEventHandler removes it during disposal.
            SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(SystemEventsUserPreferenceChanged);

            this.HelpRequested += new HelpEventHandler(this.PropertyConfiguratorUserControl_HelpRequested);
            // The editor and navigator route their help requests through control_HelpRequested,
            // which first records which of them asked.
            this.propertyEditor.HelpRequested += new HelpEventHandler(this.control_HelpRequested);
            this.propertyNavigator.HelpRequested += new HelpEventHandler(this.control_HelpRequested);

        }

        private void UnregisterEventHandler()
        {
            // Removing a newly created delegate works because delegates compare equal when they
            // wrap the same method on the same target.
            this.m_SplitterDocumentArea.Panel1.SizeChanged -= new EventHandler(SplitContainerPanel1SizeChanged);
            this.m_StripPropertyStatus.VisibleChanged -= new EventHandler(StripPropertyStatusVisibleChanged);

            this.DialogReadOnlyStatusChanged -= new EventHandler<DialogReadOnlyStatusChangedEventArgs>(propertyNavigator.DialogReadOnlyStatusChanged);
            this.DialogReadOnlyStatusChanged -= new EventHandler<DialogReadOnlyStatusChangedEventArgs>(propertyEditor.DialogReadOnlyStatusChanged);
            this.DialogReadOnlyStatusChanged -= new EventHandler<DialogReadOnlyStatusChangedEventArgs>(configuratorButtonPanel.DialogReadOnlyStatusChanged);

            SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler(SystemEventsUserPreferenceChanged);

            this.HelpRequested -= new HelpEventHandler(this.PropertyConfiguratorUserControl_HelpRequested);
            this.propertyEditor.HelpRequested -= new HelpEventHandler(this.control_HelpRequested);
            this.propertyNavigator.HelpRequested -= new HelpEventHandler(this.control_HelpRequested);
        }

        private void SystemEventsUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            // Only visual style changes matter, and the navigator repaints only when whether
            // styles apply has actually flipped, not on every notification.
            if (e.Category == UserPreferenceCategory.VisualStyle)
            {
                if ((VisualStyleRenderer.IsSupported && Application.RenderWithVisualStyles) != this.useVisualStyles)
                {
                    this.useVisualStyles = VisualStyleRenderer.IsSupported && Application.RenderWithVisualStyles;
                    if (this.propertyNavigator != null)
                    {
                        this.propertyNavigator.InitializePainting();
                    }
                }
            }
        }
        #endregion

        #region Methods & Properties

        /// <summary>
        /// The editor is positioned manually rather than docked, so it must be resized whenever the
        /// grid pane changes size.
        /// </summary>
        private void SplitContainerPanel1SizeChanged(object sender, EventArgs e)
        {
            AdjustPropertyEditorSize();
        }

        /// <summary>
        /// Showing or hiding the status strip moves the top edge of the editor.
        /// </summary>
        private void StripPropertyStatusVisibleChanged(object sender, EventArgs e)
        {
            AdjustPropertyEditorSize();
        }

        internal PropertyDocumentRichTextBox DocuTextBox
        {
            get { return this.m_RTBDocumentArea; }
        }

        internal IPropertyConfigurationInfoBar PropertyConfigurationInfoBar
        {
            get { return this.m_StripPropertyStatus; }
        }

        public bool UseLabelColor
        {
            get
            {
                return this.useLabelColor;
            }

            set
            {
                this.useLabelColor = value;
                // Color.Empty clears the custom color, so the editor falls back to its default
                // label color when the flag is off.
                this.propertyEditor.LabelForeColor = value ? this.propertyLabelForeColor : Color.Empty;
            }
        }

        public Color PropertyLabelForeColor
        {
            get
            {
                return this.propertyLabelForeColor;
            }

            set
            {
                this.propertyLabelForeColor = value;
                this.propertyEditor.LabelForeColor = this.useLabelColor ? value : Color.Empty;
            }
        }

        public bool ReadOnlyStatus
        {
            get
            {
                return this.readOnlyStatus;
            }
            set
            {
                // Setting the same value again raises nothing, so subscribers see one event per
                // real change.
                if(this.readOnlyStatus != value)
                {
                    this.readOnlyStatus = value;
                    if (this.DialogReadOnlyStatusChanged != null)
                    {
                        this.DialogReadOnlyStatusChanged(this, new DialogReadOnlyStatusChangedEventArgs(this.readOnlyStatus));
                    }
                }
            }
        }

        public int HelpID
        {
            get
            {
                return this.dialoghelpID;
            }

            set
            {
                this.dialoghelpID = value;
            }

        }

        internal PropertyNavigator PropertyNavigatorCtrl
        {
            get
            {
                return this.propertyNavigator;
            }
        }

        internal PropertyEditor PropertyEditorCtrl
        {
            get 
            {
                return this.propertyEditor;
            }
        }

        internal PropertyConfiguratorButtonPanel ButtonPanel
        {
            get
            {
                return this.configuratorButtonPanel;
            }
        }

        /// <summary>
        /// Only a change updates the splitter; Horizontal maps to horizontal orientation, and every
        /// other value maps to vertical.
        /// </summary>
        public PropertyConfiguratorSplitterOrientation SplitterOrientation
        {
            get
            {
                return this.splitterOrientation;
            }

            set
            {
                if (this.splitterOrientation != value)
                {
                    this.splitterOrientation = value;
                    if (this.splitterOrientation == PropertyConfiguratorSplitterOrientation.Horizontal)
                    {
                        this.configuratorSplitter.Orientation = Orientation.Horizontal;
                    }
                    else
                    {
                        this.configuratorSplitter.Orientation = Orientation.Vertical;
                    }
                }
            }
        }

        public PropertyConfiguratorDialogButtons DialogButtonsMode
        {
            get
            {
                return this.dialogButtonsMode;
            }

            set
            {
                if (this.dialogButtonsMode != value)
                {
                    this.dialogButtonsMode = value;
                    // HideAllButtons hides the whole panel; any other mode shows it, and which
                    // buttons it shows is left to the panel.
                    if (this.dialogButtonsMode == PropertyConfiguratorDialogButtons.HideAllButtons)
                    {
                        this.configuratorButtonPanel.Visible = false;
                    }
                    else
                    {
                        this.configuratorButtonPanel.Visible = true;
                    }
                }
            }
        }

        public bool ShowTree
        {
            get
            {
                return this.showTree;
            }

            // Hiding the tree collapses its pane, freezes the splitter and takes both it and the
            // navigator out of the tab order, handing tab index 2 to the editor; showing it
            // restores the order used at startup.
            set
            {
                this.showTree = value;
                if (this.showTree)
                {
                    this.propertyNavigator.Visible = true;
                    this.configuratorSplitter.Panel1Collapsed = false;
                    this.configuratorSplitter.Panel1MinSize = 5;
                    this.configuratorSplitter.IsSplitterFixed = false;
                    this.configuratorSplitter.TabStop = true;
                    this.configuratorSplitter.TabIndex = 3;
                    this.propertyNavigator.TabStop = true;
                    this.propertyNavigator.TabIndex = 2;
                    this.propertyEditor.TabIndex = 4;
                }
                else
                {
                    this.propertyNavigator.Visible = false;
                    this.configuratorSplitter.Panel1Collapsed = true;
                    this.configuratorSplitter.IsSplitterFixed = true;
                    this.configuratorSplitter.TabStop = false;
                    this.propertyNavigator.TabStop = false;
                    this.propertyEditor.TabIndex = 2;
                }
            }
        }

        public bool ShowToolbar
        {
            get
            {
                return this.propertyEditor.ToolbarVisibility;
            }

            set
            {
                if (this.propertyEditor.ToolbarVisibility != value)
                {
                    this.propertyEditor.ToolbarVisibility = value;
                }
            }
        }

        public bool ShowDescription
        {
            get
            {
                return !this.m_SplitterDocumentArea.Panel2Collapsed;
            }

            set
            {
                // The property is stored inverted as Panel2Collapsed, so true means the
                // description pane is expanded.
                bool newValue = !value;
                if (this.m_SplitterDocumentArea.Panel2Collapsed != newValue)
                {
                    this.m_SplitterDocumentArea.Panel2Collapsed = newValue;
                }
            }
        }

        public bool ControlVisible
        {
            get
            {
                return this.Visible;
            }

            set
            {
                if (this.Visible != value)
                {
                    this.Visible = value;
                }
            }
        }

        protected override bool ProcessKeyPreview(ref Message msg)
        {
            // Key-down messages are turned into key data that include the currently held modifier
            // keys; a key code of Keys.Alt is passed to ProcessDialogKey and reported as handled,
            // and every other message goes to the base preview.
            if (msg.Msg == NativeMethods.WM_KEYDOWN)
            {
                KeyEventArgs e = new KeyEventArgs((Keys)(msg.WParam.ToInt32() | (int)ModifierKeys));
                switch (e.KeyCode)
                {
                    case Keys.Alt:
                        ProcessDialogKey(Keys.Alt);
                        return true;
                }
            }
            return base.ProcessKeyPreview(ref msg);
        }

        #region HelptextSupport

        /// <summary>
        /// Finds the help target from the editor when it is the recorded active control and has a
        /// selected property, otherwise from the selected navigator node, otherwise from the first
        /// root node, and returns whether the callback was invoked, which the help handlers use as
        /// Handled.
        /// </summary>
        internal bool PerformHelpRequested()
        {
            int helpID = -1;
            IDataItem dataItem = null;
            if ((currentactiveControl != null) && (currentactiveControl == propertyEditor))
            {
                if (propertyEditor.SelectedPropertyEnumerator.Property != null)
                {
                    dataItem = propertyEditor.SelectedPropertyEnumerator.Property.Tag as IDataItem;
                }
            }
            else if (propertyNavigator.SelectedNode != null)
            {
                dataItem = propertyNavigator.SelectedNode.Tag as IDataItem;
            }
            else if (propertyNavigator.Nodes.Count > 0)
            {
                dataItem = propertyNavigator.Nodes[0].Tag as IDataItem;
            }
            helpID = GetHelpIDFromDataItem(dataItem);
            // A negative id from the data item hierarchy falls back to the dialog help id; if that
            // is also negative, no help is shown and false is returned.
            if (helpID < 0)
            {
                helpID = dialoghelpID;
            }

            bool ok = false;
            if ((displayHelpCB != null) && (helpID >= 0))
            {
                this.displayHelpCB(helpID);
                ok = true;
            }
            return (ok);
        }

        /// <summary>
        /// Returns the first non-negative HelpId found by walking up from the given item; a
        /// property item with HelpId -1 whose parent has HelpId 42 yields 42, and a null item or a
        /// chain with no id yields -1.
        /// </summary>
        internal static int GetHelpIDFromDataItem(IDataItem dataItem)
        {
            int helpID = -1;
            IDataItem parentDataItem = null;
            do
            {
                parentDataItem = null;
                if (dataItem != null)
                {
                    helpID = dataItem.HelpId;
                    if (helpID < 0)
                    {
                        // Tree nodes are checked before property items; a tree node stops at a
                        // VirtualTreeNodeItem parent, so such a parent never supplies a help id.
                        ITreeNodeItem treeNodeItem = dataItem as ITreeNodeItem;
                        if (treeNodeItem != null)
                        {
                            if ((treeNodeItem.Parent != null) && !(treeNodeItem.Parent is VirtualTreeNodeItem))
                            {
                                parentDataItem = treeNodeItem.Parent;
                            }
                        }
                        else
                        {
                            IPropertyItem propertyItem = dataItem as IPropertyItem;
                            if ((propertyItem != null) && (propertyItem.Parent != null))
                            {
                                parentDataItem = propertyItem.Parent;
                            }
                        }
                        dataItem = parentDataItem;
                    }
                }
            }
            while ((parentDataItem != null) && (helpID < 0));
            return (helpID);
        }

        /// <summary>
        /// Call-Back for Help-Context-Requests (Help-Button Clicked)
        /// </summary>
        /// <param name="sender">Source of the event. </param>
        /// <param name="e">Contains the event data.</param>
        private void btHelp_Click(object sender, EventArgs e)
        {
            // Uses whatever control was active before the click, because SetActiveControl ignores
            // the help button itself.
            PerformHelpRequested();
            // Restore focus to button as HTML Help may replace containing window
            this.configuratorButtonPanel.HelpButton.Focus();
        }

        /// <summary>
        /// Delegate for support of HelpRequested
        /// </summary>
        /// <param name="sender">Source of the event. </param>
        /// <param name="hlpevent">Contains the event data.</param>
        private void PropertyConfiguratorUserControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            hlpevent.Handled = PerformHelpRequested();
        }

        /// <summary>
        /// Delegate for support of HelpRequested
        /// </summary>
        /// <param name="sender">Source of the event. </param>
        /// <param name="hlpevent">Contains the event data.</param>
        private void control_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Records whether the editor or the navigator raised the request, so
            // PerformHelpRequested resolves help against the right selection.
            this.SetActiveControl(sender as Control);
            hlpevent.Handled = PerformHelpRequested();
        }

        public void SetActiveControl(Control activeControl)
        {
            // Ignoring the help button keeps the previously focused editor or navigator as the
            // help target when focus moves onto the button.
            if (this.configuratorButtonPanel.HelpButton != activeControl)
            {
                currentactiveControl = activeControl;
            }
        }

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Sizes the description pane to a fixed number of text lines; with a splitter 400
            // high, a preferred text height of 20 and 3 lines, the grid pane gets 340 and the
            // description 60.
            this.m_SplitterDocumentArea.SplitterDistance = this.m_SplitterDocumentArea.Height - this.m_RTBDocumentArea.PreferredHeight * PropertyConfiguratorConstants.EDITOR_DOCUMENTAREA_RTBPANEL_PREFERED_TEXTLINES;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            // Only a direct Form parent is wired, so Enter and Escape in that form trigger the
            // panel's OK and Cancel buttons.
            Form parentForm = this.Parent as Form;
            if (parentForm != null)
            {
                parentForm.AcceptButton = this.configuratorButtonPanel.OKButton;
                parentForm.CancelButton = this.configuratorButtonPanel.CancelButton;
            }
        }

        protected override void OnParentVisibleChanged(EventArgs e)
        {
            // When the control is shown inside a modal configurator dialog, initial focus goes to
            // the navigator, or to the editor if the tree is hidden.
            if (this.Visible == true)
            {
                PropertyConfiguratorDialogForm configuratorDialogForm = this.Parent as PropertyConfiguratorDialogForm;
                if ((configuratorDialogForm != null) && configuratorDialogForm.Modal == true)
                {
                    if (this.ShowTree)
                    {
                        this.ActiveControl = this.propertyNavigator;
                    }
                    else
                    {
                        this.ActiveControl = this.propertyEditor;
                    }
                }
            }
            base.OnParentVisibleChanged(e);
        }

        /// <summary>
        /// Places the editor under the status strip and fills the rest of the grid pane; with a 400
        /// by 300 client area and a strip 25 high the editor sits at (0, 25) sized 400 by 275, and
        /// with the strip hidden it fills all 400 by 300.
        /// </summary>
        private void AdjustPropertyEditorSize()
        {
            if (this.propertyEditor != null)
            {
                System.Drawing.Point location = new System.Drawing.Point(0, 0);
                location.Y = this.m_StripPropertyStatus.Visible ? this.m_StripPropertyStatus.PreferredSize.Height : 0;

                this.propertyEditor.Size = new Size(this.m_SplitterDocumentArea.Panel1.ClientSize.Width, this.m_SplitterDocumentArea.Panel1.ClientSize.Height - location.Y);
                this.propertyEditor.Location = location;
                this.propertyEditor.Update();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check makes a second Dispose call return early instead of
            // unregistering the handlers again.
            if (this.IsDisposed)
            {
                return;
            }
            if (disposing)
            {
                // Handlers are removed only on explicit disposal, chiefly to drop the static
                // UserPreferenceChanged subscription that would otherwise keep the control alive.
                UnregisterEventHandler();
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
