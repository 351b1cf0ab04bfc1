using System;
using System.Windows.Forms;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// The property configurator hosted as a control in a caller's window; every change is committed at once.
    /// </summary>
    public interface IPropertyConfiguratorUserControl
    {
        /// <summary>
        /// Gets or sets a value indicating if the property configurator is read-only.
        /// </summary>
        bool PropertyConfiguratorUserControlReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the visibility of the control.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Gets the hosted control.
        /// </summary>
        UserControl UserControl { get; }

        /// <summary>
        /// Shows the control in the given parent window with the data source.
        /// </summary>
        /// <param name="parentWindow">The handle of the parent window.</param>
        /// <param name="dataSource">The datasource which is to configured.</param>
        /// <param name="selectedItem">The initial selectedItem in the datasource.</param>
        void Show(IntPtr parentWindow, object dataSource, object selectedItem);

        /// <summary>
        /// Loads the data source into the control.
        /// </summary>
        /// <param name="dataSource">The datasource which is to configured.</param>
        /// <param name="selectedItem">The initial selectedItem in the datasource.</param>
        void SetSelectedObject(object dataSource, object selectedItem);

        /// <summary>
        /// Sets the size of the content.
        /// </summary>
        /// <param name="width">The with to be used for the content</param>
        /// <param name="height">The height to be used for the content</param>
        void SetContentSize(int width, int height);
    }
}
