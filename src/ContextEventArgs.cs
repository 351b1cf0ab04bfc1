namespace torneTec.Common.PropertyConfiguration
{
  using System;
  using System.ComponentModel;
  using System.Linq;
  using System.Windows.Forms;

  using torneTec.Common.PropertyConfiguration.Adapter;

  /// <summary>
  /// Provides information about a cancel requested event.
  /// </summary>
  public class CancelShowDialogEventArgs : CancelEventArgs
  {
    /// <summary>
    /// Flag to indicated if there are data changed
    /// </summary>
    private bool dirty;

    /// <summary>
    /// Dialog result of a dialog if CancelShow is called from within a dialog.
    /// </summary>
    private DialogResult dlgResult;

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="CancelShowDialogEventArgs"/> is dirty.
    /// </summary>
    /// <value><c>true</c> if data was changed; otherwise, <c>false</c>.</value>
    public bool Dirty
    {
      // Set by handlers to report unsaved changes, so the caller can react before closing.
      get { return dirty; }
      set { dirty = value; }
    }

    /// <summary>
    /// Gets or sets the result of a dialog that is closed.
    /// </summary>
    /// <value>The result of a dialog.</value>
    public DialogResult DialogResult
    {
      // The dialog's result when the cancel request comes from inside a dialog. Otherwise it keeps
      // the default None.
      get { return dlgResult; }
      set { dlgResult = value; }
    }
  }

  /// <summary>
  /// Provides information about a button clicked event.
  /// </summary>
  public class PropertyButtonClickedEventArgs : EventArgs
  {
    /// <summary>
    /// The property info item.
    /// </summary>
    IPropertyValue property;

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyButtonClickedEventArgs"/> class.
    /// </summary>
    /// <param name="property">The property.</param>
    public PropertyButtonClickedEventArgs(IPropertyValue property)
    {
      // Stored as given; null is not rejected.
      this.property = property;
    }

    /// <summary>
    /// Gets the property related of this event.
    /// </summary>
    /// <value>The property item.</value>
    public IPropertyValue Property
    {
      get { return this.property; }
    }
  }

  /// <summary>
  /// Provides information about a property value changed event.
  /// </summary>
  public class PropertyValueChangedEventArgs : EventArgs
  {
    /// <summary>
    /// The property info item.
    /// </summary>
    IPropertyValue property;

    /// <summary>
    /// Whether the property value was changed (or cancelled).
    /// </summary>
    bool changed = true;

    /// <summary>
    /// Initializes a new instance of the <see cref="PropertyValueChangedEventArgs"/> class.
    /// </summary>
    /// <param name="property">The property.</param>
    public PropertyValueChangedEventArgs(IPropertyValue property)
    {
      this.property = property;
    }

    /// <summary>
    /// Gets the property related of this event.
    /// </summary>
    /// <value>The property item.</value>
    public IPropertyValue Property
    {
      get { return this.property; }
    }

    /// <summary>
    /// Gets or sets whether the property value was changed.
    /// </summary>
    /// <value>
    /// <c>true</c> if changed; otherwise, <c>false</c>.
    /// </value>
    /// <remarks>Will not be checked anymore. Set <c>IPropertyConfiguratorCallback.ValidatePropertyChangeHandler</c> to allow/reject changes</remarks>
    [Obsolete("Will not be checked anymore. Set IPropertyConfiguratorCallback.ValidatePropertyChangeHandler to allow/reject changes")]
    public bool Changed
    {
      // Defaults to true. The value is kept for compatibility but no longer checked, so setting it
      // does not reject a change.
      get { return this.changed; }
      set { this.changed = value; }
    }
  }

  /// <summary>
  /// Provides information about a tree node context menu is clicked event.
  /// </summary>
  public class TreeNodeContextMenuClickedEventArgs : EventArgs
  {
    /// <summary>
    /// The tree node.
    /// </summary>
    private ITreeNodeItem node;

    /// <summary>
    /// Index of the context menu item that was clicked.
    /// </summary>
    private int menuIndex;

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNodeContextMenuClickedEventArgs"/> class.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="menuIndex">Index of the menu.</param>
    public TreeNodeContextMenuClickedEventArgs(ITreeNodeItem node, int menuIndex)
    {
      this.node = node;
      // The menu index is stored without range checking; its meaning depends on the menu that
      // raised the event.
      this.menuIndex = menuIndex;
    }

    /// <summary>
    /// Gets the node related to the context menu clicked event.
    /// </summary>
    /// <value>The node.</value>
    public ITreeNodeItem Node
    {
      get { return this.node; }
    }

    /// <summary>
    /// Gets the menu index of the context menu item that was clicked.
    /// </summary>
    /// <value>The index of the menu.</value>
    public int MenuIndex
    {
      get { return this.menuIndex; }
    }
  }

  /// <summary>
  /// Provides information about a node selected changed event.
  /// </summary>
  public class TreeNodeSelectionChangedEventArgs : EventArgs
  {
    /// <summary>
    /// The selected node.
    /// </summary>
    private ITreeNodeItem selected;

    /// <summary>
    /// The previous node.
    /// </summary>
    private ITreeNodeItem previous;

    /// <summary>
    /// Initializes a new instance of the <see cref="TreeNodeSelectionChangedEventArgs"/> class.
    /// </summary>
    /// <param name="selected">The selected node.</param>
    /// <param name="previous">The previous node.</param>
    public TreeNodeSelectionChangedEventArgs(ITreeNodeItem selected, ITreeNodeItem previous)
    {
      this.selected = selected;
      // Previous can be null when nothing was selected before; this class does not check either
      // argument.
      this.previous = previous;
    }

    /// <summary>
    /// Gets the selected node.
    /// </summary>
    /// <value>The selected node.</value>
    public ITreeNodeItem Selected
    {
      get { return this.selected; }
    }

    /// <summary>
    /// Gets the previous selected node.
    /// </summary>
    /// <value>The previous selected node.</value>
    public ITreeNodeItem Previous
    {
      get { return this.previous; }
    }
  }
}
