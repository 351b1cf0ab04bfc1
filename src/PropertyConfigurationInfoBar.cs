using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace torneTec.Common.PropertyConfiguration
{
  /// <summary>
  /// Ein Infobar, die ähnlich der von Firefox die betroffenen Messages aus
  /// dem HelpInfoViewer anzeigt. Wird bei der Erstellung eine Messagehandlers
  /// im Defaultdialog gezeigt.
  /// </summary>
  internal sealed class PropertyConfigurationInfoBar : StatusStrip, IPropertyConfigurationInfoBar
  {
    // We use a separate syncRoot object instead of "this" or the internal syncRoot object of this
    // ToolStrip in order to control synchronization only at certain sections of our code.
    private readonly object syncRoot = new object();

    private delegate int ThreadSafeAddItem(PropertyConfigurationInfoBarItem item);
    private delegate void ThreadSafeCall();

    private InfoBarVisibleMode visibleMode;

    /// <summary>
    /// Ein einfacher Constructor.
    /// </summary>
    public PropertyConfigurationInfoBar()
      : base()
    {
      ShowItemToolTips = true;
      this.Name = "dsPropertyInfoBar";
      this.AccessibleName = this.Name;
    }

    /// <summary>
    /// Fügt der Infobar ein Item hinzu.
    /// </summary>
    /// <param name="item">Das Item, welches hinzugefügt werden soll.</param>
    /// <returns>Der Index des Items, welches hinzugefügt wurde.</returns>
    public int AddItem(PropertyConfigurationInfoBarItem item)
    {
      // Invoke blocks until the UI thread has added the item and returns its index.
      if (InvokeRequired)
        return (int)Invoke(new ThreadSafeAddItem(this.AddItem), new object[] { item });

      // In Default mode the bar shows itself with the first item and hides when it is empty.
      if (!Visible && visibleMode == InfoBarVisibleMode.Default)
      {
        Visible = true;
      }

      lock (syncRoot)
      {
        return Items.Add(item.ToolStripItem);
      }
    }

    /// <summary>
    /// Lösche das letzte Item in der Collection.
    /// </summary>
    /// <returns>Index des letzten gelöschten Items, -1 falls es kein Item gibt.</returns>
    public int RemoveLastItem()
    {
      if (InvokeRequired)
        return (int)Invoke(new Func<int>(this.RemoveLastItem));

      int index = -1;

      if (Items.Count > 0)
      {
        lock (syncRoot)
        {
          index = Items.Count - 1;
          Items.RemoveAt(index);
        }
      }

      // Hides only in Default mode; Hidden and Visible modes keep the visibility the caller chose.
      if (Items.Count == 0 && visibleMode == InfoBarVisibleMode.Default)
      {
        Visible = false;
      }

      return index;
    }

    public void Clear()
    {
      if (InvokeRequired)
      {
        Invoke(new ThreadSafeCall(this.Clear));
        return;
      }

      lock (syncRoot)
      {
        Items.Clear();
      }

      if (visibleMode == InfoBarVisibleMode.Default)
      {
        Visible = false;
      }
    }

    public int Count
    {
      get
      {
        return Items.Count;
      }
    }

    public IList<PropertyConfigurationInfoBarItem> InfoBarItems
    {
      get
      {
        lock (syncRoot)
        {
          List<PropertyConfigurationInfoBarItem> list = new List<PropertyConfigurationInfoBarItem>(Items.Count);
          foreach (ToolStripItem tsi in Items)
          {
            // Each ToolStripItem is expected to carry its infobar item in Tag; other items yield
            // null entries.
            list.Add(tsi.Tag as PropertyConfigurationInfoBarItem);
          }

          // Returns a read-only snapshot, so later additions do not change a list already handed
          // out.
          return list.AsReadOnly();
        }
      }
    }

    public InfoBarVisibleMode VisibleMode
    {
      get
      {
        return visibleMode;
      }
      set
      {
        visibleMode = value;
        switch (visibleMode)
        {
          case InfoBarVisibleMode.Hidden:
            Visible = false;
            break;
          case InfoBarVisibleMode.Default:
            Visible = (Count > 0);
            break;
          case InfoBarVisibleMode.Visible:
            Visible = true;
            break;
          // Unknown modes are treated like Visible.
          default:
            Visible = true;
            break;
        }
      }
    }

    public bool Wrap
    {
      get
      {
        // Wrap set to true maps to Flow and false to HorizontalStackWithOverflow.
        return LayoutStyle == ToolStripLayoutStyle.Flow;
      }
      set
      {
        LayoutStyle = value ? ToolStripLayoutStyle.Flow : ToolStripLayoutStyle.HorizontalStackWithOverflow;
      }
    }

    #region IPropertyConfigurationInfoBar Members

    bool IPropertyConfigurationInfoBar.Visible
    {
      get
      {
        return Visible;
      }
      set
      {
        Visible = value;
      }
    }

    bool IPropertyConfigurationInfoBar.CanOverflow
    {
      get
      {
        return this.CanOverflow;
      }
      set
      {
        this.CanOverflow = value;
      }
    }

    #endregion
  }
}
