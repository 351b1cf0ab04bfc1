/*
 * Builds the dialog window that hosts the property configurator. The constructor passes the
 * negation of its resizeGripper flag to the DSForm base and runs InitializeComponent. It then sets
 * size limits, key preview, window chrome and double buffering between SuspendLayout and
 * ResumeLayout. A PropertyConfiguratorUserControl is attached afterwards through a write-only
 * property, and SetActiveControl forwards to it only once it is attached.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using torneTec.Common.BasicDotNetControls;
using System.Diagnostics.CodeAnalysis;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Form for the dsPropertyConfigurator
    /// </summary>
    public class PropertyConfiguratorDialogForm : DSForm, IActiveControl
    {
        #region member variables
        /// <summary>
        /// Created in InitializeComponent and disposed only when Dispose runs with disposing true.
        /// </summary>
        IContainer components;
        /// <summary>
        /// Stays null until ConfiguratorUserControl is assigned; until then SetActiveControl does
        /// nothing.
        /// </summary>
        PropertyConfiguratorUserControl configuratorUserControl;
        #endregion member variables

        #region constructor
        /// <summary>
        /// Constructor for the PropertyConfiguratorDialogForm
        /// </summary>
        /// <param name="resizeGripper">indicates whether the dialog can be resized per gripper in the right bottom corner</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "No public access.")]
        public PropertyConfiguratorDialogForm(bool resizeGripper) : base(!resizeGripper) 
        {
            // Runs before the settings below, so the components container exists and the
            // designer's AutoScaleMode and Text are already applied.
            InitializeComponent();

            this.SuspendLayout();

            this.MinimumSize = new System.Drawing.Size(PropertyConfiguratorConstants.DIALOG_MINIMUM_WIDTH, PropertyConfiguratorConstants.DIALOG_MINIMUM_HEIGHT);
            // The upper bound is the system's maximum window tracking size, so MaximumSize never
            // limits the form below what Windows allows for a sizable window.
            this.MaximumSize = SystemInformation.MaxWindowTrackSize;
            // With KeyPreview on, the form receives key events before the focused child control
            // does.
            this.KeyPreview = true;

            this.Name = "dsPropertyConfiguratorDialog";
            this.AccessibleName = this.Name;
            this.MaximizeBox = true;
            this.MinimizeBox = false;
            this.ShowIcon = false;
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.BackColor = Color.FromName("Control");

            this.ResumeLayout();
        }
        #endregion constructor

        #region public, internal

        /// <summary>
        /// Indicates whether the gripper can be resized (resizeGripper at constructor with 'true' needed)
        /// </summary>
        public bool GripperHidden
        {
            // Reads and writes the Hidden flag of the base class's Gripper; no state of its own is
            // kept here.
            get { return Gripper.Hidden; }
            set { Gripper.Hidden = value; }
        }

        /// <summary>
        /// PropertyConfiguratorUserControl
        /// </summary>
        internal PropertyConfiguratorUserControl ConfiguratorUserControl
        {
            // Write-only: the form keeps the control only to forward SetActiveControl calls to it.
            set
            {
                configuratorUserControl = value;
            }
        }

        /// <summary>
        /// activ control for EditorPanel
        /// </summary>
        /// <param name="activeControl">The activeControl</param>
        public void SetActiveControl(Control activeControl)
        {
            if (configuratorUserControl != null)
            {
                configuratorUserControl.SetActiveControl(activeControl);
            }

        }
        #endregion public, internal

        #region ovverides
        /// <summary>
        /// Standard method overwritten.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check makes a repeated Dispose call do nothing, so components and the
            // base are released at most once.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);

            }
        }
        #endregion overrides

        #region Windows Form Designer generated code

        /// <summary>
        /// Method which initializes the components (generated code from designer).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "No public access.")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "PropertyConfiguratorDialogForm";

        }
        #endregion
    }
}
