using System.Windows.Forms;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// The modal property configurator: shows a data source in a dialog.
    /// </summary>
    public interface IPropertyConfigurator
    {
        /// <summary>
        /// Gets or sets a value that indicates, if the property configurator is read-only.
        /// </summary>
        bool PropertyConfiguratorDialogReadOnly { get; set; }

        /// <summary>
        /// Gets or sets which dialog buttons are shown.
        /// </summary>
        PropertyConfiguratorDialogButtons DialogButtonsMode { get; set; }

        /// <summary>
        /// Shows the property configurator with the initial selection of an item of the datasource.
        /// </summary>
        /// <param name="dataSource">The datasource which is to configured.</param>
        /// <param name="selectedItem">The initial selectedItem in the datasource.</param>
        /// <param name="dialogName">Specifies the window title.</param>
        /// <returns>The dialog result.</returns>
        DialogResult ShowDialog(object dataSource, object selectedItem, string dialogName);
    }
}
