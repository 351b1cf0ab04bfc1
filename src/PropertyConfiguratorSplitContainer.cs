using System.Windows.Forms;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// SplitContainer as configuration container between navigation tree and property editor
    /// </summary>
    internal class PropertyConfiguratorSplitContainer : SplitContainer
    {
        #region constructor
        /// <summary>
        /// Constructor of the PropertyConfiguratorSplitContainer
        /// </summary>
        public PropertyConfiguratorSplitContainer()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            UpdateStyles();
            Name = "dsSplitterNavigatorEditor";
            AccessibleName = Name;
            //left side is navigator
            if (this.Panel1 != null)
            {
                Panel1.AccessibleName = "dsSplitterNavigator";
                Panel1.AccessibleDescription = "Contains the PropertyNavigator";
            }
            //right side is editor
            if (this.Panel2 != null)
            {
                Panel2.AccessibleName = "dsSplitterEditor";
                Panel2.AccessibleDescription = "Contains the PropertyEditor";
            }
        }
        #endregion constructor
    }
}
