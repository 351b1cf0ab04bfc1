using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using torneTec.Common.PropertyConfiguration.Adapter;

namespace torneTec.Common.PropertyConfiguration
{
    /// <summary>
    /// Interface for external property configurator callback notifications.
    /// All events, callback functions and properties of the Configurator.
    /// </summary>
    public interface IPropertyConfiguratorCallback
    {
        /// <summary>
        /// Fires when a context menu with a treeview node is clicked.
        /// </summary>
        event EventHandler<TreeNodeContextMenuClickedEventArgs> TreeNodeContextMenuClicked;

        /// <summary>
        /// Fires when a value of a propertyitem has changed.
        /// </summary>
        event EventHandler<PropertyValueChangedEventArgs> PropertyValueChanged;

        /// <summary>
        /// Fires when a button of a property item is clicked.
        /// <para>Note: The backdoor to the property configurator, delivering the properties collection is a 
        /// strongly advised pattern for your implementation.</para>
        /// <para>Docking:<br/>Since the configurator passes a container window handle to your model and this handler, you also have the backdoor to the Configurator dialog.
        /// You are able to call the <see cref="WOSC.Win32.Interop.User32.SetParent"/> to dock your own dialog. 
        /// In your dialog use <see cref="torneTec.Common.PropertyConfiguration.WinFormsUtil"/> for several utility methods.</para>
        /// </summary>
        event EventHandler<PropertyButtonClickedEventArgs> PropertyButtonClicked;

        /// <summary>
        /// Fires when the configurator dialog is shown.
        /// </summary>
        event EventHandler<CancelShowDialogEventArgs> Showing;

        /// <summary>
        /// Fires before the configurator dialog is closed.
        /// </summary>
        event EventHandler<PropertyConfiguratorDialogClosingEventArgs> Closing;

        /// <summary>
        /// Fires when a new node of the treeview is selected.
        /// </summary>
        event EventHandler<TreeNodeSelectionChangedEventArgs> TreeNodeSelectionChanged;

        /// <summary>
        /// Signals an outside refresh of the property configurator.
        /// </summary>
        void Refresh();

        /// <summary>
        /// The language to use for display (some text or icons).
        /// </summary>
        CultureInfo Language { get; }

        /// <summary>
        /// Set the title for the configurator dialog.
        /// </summary>
        string DialogTitle { get; set; }

        /// <summary>
        /// Set the file containing help items to display help...
        /// </summary>
        string HelpFile { get; set; }

        /// <summary>
        /// Fires when the data item selection has changed.
        /// </summary>
        event EventHandler<PropertySelectionChangedEventArgs> PropertySelectionChanged;

        /// <summary>
        /// Supply a custom info bar to the property configurator.
        /// </summary>
        IPropertyConfigurationInfoBar PropertyInfoBar { get; }

        /// <summary>
        /// Ensure the specified item is visible and selected.
        /// </summary>
        /// <param name="ida">The item to ensure visible</param>
        /// <returns>true if successful</returns>
        bool EnsureVisible(IDataItem ida);

        /// <summary>
        /// Returns the frame handle associated with the frame that holds the configurator.
        /// Use frame.Handle.ToInt32() to get the frame window handle.
        /// </summary>
        IWin32Window Handle { get; }

        /// <summary>
        /// Apply updated information to a scheduled item.
        /// </summary>
        /// <param name="items">items to update</param>
        void UpdatePropertyItems(params PropertyItemChangedEventArgs[] items);

        /// <summary>
        /// Apply changes to a scheduled node.
        /// </summary>
        /// <param name="items">items to update, or null to refresh all nodes</param>
        void UpdateTreeNodeItems(params TreeNodeItemChangedEventArgs[] items);
        
        /// <summary>
        /// Get the interface to help the provider, if it exists.
        /// </summary>
        IHelpProvider HelpProvider { get; }

        /// <summary>
        /// Set checker to check for value change on change.
        /// </summary>
        PropertyChangeValidator ValidatePropertyChangeHandler { get; set; }
        /// <summary>
        /// Set callback to fail action for property update.
        /// </summary>
        PropertyValidationFailAction PropertyValidationFailHandler { get; set; }
    }

    /// <summary>
    /// Delegate to define your own value check for further validations.
    /// <example>
    /// Assign a handler to this on your implementation:
    /// <code>
    /// callback.ValidatePropertyChangeHandler = delegate(IPropertyValue value, object newValue)
    ///	{
    ///		const int borderline = 4096; // 4kb
    ///		if (value.Name.Equals("TestParameterRCP") && ((int)newValue) > borderline)
    ///		{
    ///			return false; // Incorrect((value.Max.ToString(), value.Min.ToString()));
    ///			}
    ///			return true;
    ///		};
    /// </code>
    /// </example>
    /// </summary>
    /// <param name="propertyValue">the property value on the area of interest</param>
    /// <param name="newValue">the suspicous value</param>
    /// <returns>true for "change allowed", false for "incorrect value"</returns>
    public delegate bool PropertyChangeValidator(IPropertyValue propertyValue, object newValue);

    /// <summary>
    /// A collecting delegate for some actions the configurator model should do when the view,
    /// the property grid, denies a property change.
    /// Using this delegate you are able to signal the user that a fail had happened or to 
    /// take action in the model.
    /// <example>
    /// Assign a handler to this one on your implementation:
    /// <code>
    /// callback.ValidatePropertyChangeHandler = delegate(IPropertyValue value, object newValue)
    ///	{
    ///		const int borderline = 4096; // 4kb
    ///		if (value.Name.Equals("TestParameterRCP") && ((int)newValue) > borderline)
    ///		{
    ///			return false; // Incorrect();
    ///			}
    ///			return true;
    ///		};
    /// </code>
    /// </example>
    /// </summary>
    /// <param name="propertyValue">the property value the fail belongs to</param>
    /// <param name="invalidValue">the invalid value the user had set</param>
    public delegate void PropertyValidationFailAction(IPropertyValue propertyValue, object invalidValue);
}
