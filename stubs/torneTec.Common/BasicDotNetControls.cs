// Stand-in for the maker's library torneTec.Common.BasicDotNetControls (standard tree view, form and rich text box).
using System;
using System.Windows.Forms;

namespace torneTec.Common.BasicDotNetControls
{
    /// <summary>
    /// The standard tree view.
    /// </summary>
    public class DSTreeView : TreeView
    {
        /// <summary>
        /// Like a native tree view, it paints straight to the screen, so an owner draw on the
        /// control's own Graphics is not overwritten by a back buffer.
        /// </summary>
        protected override bool DoubleBuffered
        {
            get { return false; }
            set { }
        }
    }

    /// <summary>
    /// The standard dialog form, whose size grip can be hidden.
    /// </summary>
    public class DSForm : Form
    {
        private readonly FormGripper gripper;

        /// <summary>
        /// Creates the form with its size grip hidden or shown.
        /// </summary>
        public DSForm(bool gripperHidden)
        {
            gripper = new FormGripper(this);
            gripper.Hidden = gripperHidden;
        }

        /// <summary>The form's size grip.</summary>
        protected FormGripper Gripper
        {
            get { return gripper; }
        }

        /// <summary>
        /// The size grip of a form.
        /// </summary>
        protected sealed class FormGripper
        {
            private readonly Form form;

            internal FormGripper(Form form)
            {
                this.form = form;
            }

            /// <summary>Whether the size grip is hidden.</summary>
            public bool Hidden
            {
                get { return form.SizeGripStyle == SizeGripStyle.Hide; }
                set { form.SizeGripStyle = value ? SizeGripStyle.Hide : SizeGripStyle.Show; }
            }
        }
    }
}

namespace torneTec.Common.BasicDotNetControls.TextBox
{
    /// <summary>
    /// Standard functions offered in the context menu.
    /// </summary>
    [Flags]
    public enum ExtendedRichTextBoxStandardFunctions
    {
        None = 0,
        SelectAll = 1,
        Copy = 2
    }

    /// <summary>
    /// Options of the find dialog.
    /// </summary>
    public enum ExtendedRichTextBoxFind
    {
        NoOptions
    }

    /// <summary>
    /// A rich text box with a context menu of standard functions.
    /// </summary>
    public class ExtendedRichTextBox : RichTextBox
    {
        private ExtendedRichTextBoxStandardFunctions standardOptions;

        /// <summary>
        /// Standard functions in the context menu; setting it rebuilds the menu.
        /// </summary>
        public ExtendedRichTextBoxStandardFunctions StandardOptions
        {
            get { return standardOptions; }
            set
            {
                standardOptions = value;
                ContextMenuStrip old = ContextMenuStrip;
                ContextMenuStrip menu = null;
                if (value != ExtendedRichTextBoxStandardFunctions.None)
                {
                    menu = new ContextMenuStrip();
                    if ((value & ExtendedRichTextBoxStandardFunctions.SelectAll) != 0)
                    {
                        menu.Items.Add("Select All", null, (s, e) => SelectAll());
                    }
                    if ((value & ExtendedRichTextBoxStandardFunctions.Copy) != 0)
                    {
                        menu.Items.Add("Copy", null, (s, e) => Copy());
                    }
                }
                ContextMenuStrip = menu;
                if (old != null)
                {
                    old.Dispose();
                }
            }
        }

        /// <summary>Options of the find dialog.</summary>
        public ExtendedRichTextBoxFind DisplayFindDialog { get; set; }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (disposing && ContextMenuStrip != null)
            {
                ContextMenuStrip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
