/*
 * An owner-drawn tree view that keeps each node in step with the ITreeNodeItem stored in its Tag.
 * Expanding or collapsing a node is written back to the item's Expanded flag, context menu entries
 * are built from the item's list when a menu opens, and the help id of the selected item is
 * reported. InitializePainting must run before drawing: it switches DrawMode to owner-draw-all and
 * computes the level-0 rectangles for the glyph, checkbox, state image and image, which the
 * DrawNode handler and the Draw helpers shift by node level and row top. The contextMenuNode field
 * is shared by the mouse handlers, selection, menu opening and closing, and highlighting; it
 * decides both which node the menu is built for and which node is drawn highlighted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using torneTec.Common.BasicDotNetControls;
using torneTec.Common.PropertyConfiguration.Adapter;

namespace torneTec.Common.PropertyConfiguration
{
  /// <summary>
  /// Extension of the tree view.
  /// </summary>
  internal class PropertyNavigator : DSTreeView, IHelpProviderInternal
  {
    /// <summary>
    /// definition of an event for "Context Menu Item Clicked"
    /// </summary>
    /// <param name="nodeItem">corresponding node</param>
    /// <param name="index">Menu item</param>
    public delegate void ContextMenuItemClickedHandler(ITreeNodeItem nodeItem, int index);

    /// <summary>
    /// event variable
    /// </summary>
    public ContextMenuItemClickedHandler ContextMenuClickHandler = null;

    /// <summary>
    /// Node the context menu is built for and the node drawn highlighted. Set by a mouse down on a
    /// label or image and by selection, and reset to the selected node on a left click and when a
    /// menu closes.
    /// </summary>
    private TreeNode contextMenuNode = null;
    private ToolTip toolTip = null;
    private ContextMenuStrip menuTreeNodeContextMenu;
    /// <summary>
    /// While true, ContextMenuStrip_Opening cancels every menu opening; only
    /// DialogReadOnlyStatusChanged changes it.
    /// </summary>
    private bool readonlyStatus;
    /// <summary>
    /// X position of the level-0 vertical connector line; InitializePainting sets it to the
    /// owner-drawn or the visual-styles constant.
    /// </summary>
    private int intlineOffset;
    /// <summary>
    /// Left edge of the plus/minus glyph at level 0; like the line offset, it depends on whether
    /// visual styles are in use.
    /// </summary>
    private int intglyphOffset;
    /// <summary>
    /// The four layout rectangles describe level 0 at row top 0; each drawing call copies one and
    /// offsets it by Indent times Level and by the node's top.
    /// </summary>
    private Rectangle rectPlusMinus;
    private Rectangle rectStateImage;
    private Rectangle rectCheckBox;
    private Rectangle rectImage;
    /// <summary>
    /// Node whose checkbox OnMouseMove last drew in the hot state, kept so it can be repainted
    /// normal once the mouse leaves it.
    /// </summary>
    private TreeNode nodehotCheckBox;
    /// <summary>
    /// True only while InitialExpand runs; it makes OnBeforeExpand cancel nodes whose item is not
    /// marked Expanded.
    /// </summary>
    private bool initialExpanding;
    /// <summary>
    /// Themed glyph renderers; both are null when visual styles are unavailable, which makes
    /// DrawPlusMinus draw the box by hand.
    /// </summary>
    private VisualStyleRenderer rendererTreeGlyphExpanded;
    private VisualStyleRenderer rendererTreeGlyphCollapsed;

    /// <summary>
    /// Constructor
    /// </summary>
    public PropertyNavigator()
    {
      // The strip created here is the one returned by MenuTreeNode and disposed in Dispose.
      this.menuTreeNodeContextMenu = new ContextMenuStrip();
      this.menuTreeNodeContextMenu.Name = "dsPropertyNavigatorContextMenu";
      this.menuTreeNodeContextMenu.AccessibleName = this.menuTreeNodeContextMenu.Name;

      // The built-in node tooltips are turned off; hovering shows the node's ToolTipText through
      // this control's own ToolTip at a custom position.
      this.ShowNodeToolTips = false;
      this.toolTip = new ToolTip();

      this.NodeMouseHover += new TreeNodeMouseHoverEventHandler(this.PropertyNavigator_NodeMouseHover);
      // DrawNode is only raised once DrawMode is an owner-draw mode, which InitializePainting or
      // SetDrawMode sets.
      this.DrawNode += new DrawTreeNodeEventHandler(this.PropertyNavigator_DrawNode);

      this.AfterCollapse += new TreeViewEventHandler(this.PropertyNavigator_AfterCollapse);
      this.AfterExpand += new TreeViewEventHandler(this.PropertyNavigator_AfterExpand);
      this.AfterSelect += new TreeViewEventHandler(this.PropertyNavigator_AfterSelect);

      this.Name = "dsPropertyNavigator";
      this.AccessibleName = this.Name;
    }

    /// <summary>
    /// Event
    /// </summary>
    internal void DialogReadOnlyStatusChanged(object sender, DialogReadOnlyStatusChangedEventArgs e)
    {
      // Only stores the flag; it takes effect at the next menu opening, and a menu that is already
      // open is not affected.
      this.readonlyStatus = e.ReadOnly;
    }

    /// <summary>
    /// mark node
    /// </summary>
    /// <param name="item">Multiple possible interfaces</param>
    /// <returns>state interactability</returns>
    internal bool EnsureVisible(ITreeNodeItem item)
    {
      // Searches root nodes, then their children, then deeper levels through EnsureVisibleChild,
      // comparing items by reference. The first match is selected and scrolled into view. A node
      // whose Tag is not an ITreeNodeItem is skipped together with its whole subtree. If nothing
      // matches, the selection is left unchanged and false is returned.
      foreach (TreeNode parent in this.Nodes)
      {
        ITreeNodeItem parentItem = parent.Tag as ITreeNodeItem;
        if (parentItem != null)
        {
          if (parentItem == item)
          {
            this.SelectedNode = parent;
            parent.EnsureVisible();
            return true;
          }

          foreach (TreeNode n in parent.Nodes)
          {
            ITreeNodeItem childItem = n.Tag as ITreeNodeItem;
            if (childItem != null)
            {
              if (childItem == item)
              {
                this.SelectedNode = n;
                n.EnsureVisible();
                return true;
              }

              // Depth first: the whole subtree of this child is searched before its next sibling
              // is looked at.
              if (this.EnsureVisibleChild(n, item))
              {
                return true;
              }
            }
          }
        }
      }

      return false;
    }
    
    /// <summary>
    /// mark node
    /// </summary>
    /// <param name="node">subordinated node</param>
    /// <param name="item">Multiple possible interfaces</param>
    /// <returns>state interactability</returns>
    private bool EnsureVisibleChild(TreeNode node, ITreeNodeItem item)
    {
      // Recursive form of the same search; the recursion goes as deep as the tree, and, as above,
      // nodes without an item tag end the descent into their branch.
      if (node.Nodes != null)
      {
        foreach (TreeNode child in node.Nodes)
        {
          ITreeNodeItem childItem = child.Tag as ITreeNodeItem;
          if (childItem != null)
          {
            if (childItem == item)
            {
              this.SelectedNode = child;
              child.EnsureVisible();
              return true;
            }

            if (this.EnsureVisibleChild(child, item))
            {
              return true;
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// suppress the erase background message to reduce flickering
    /// </summary>
    /// <param name="m">windows message</param>
    protected override void WndProc(ref Message m)
    {
      if (m.Msg == NativeMethods.WM_ERASEBKGND)
      {
        // The message still reaches the base WndProc, but as WM_NULL, so the default background
        // erase never happens and all painting is left to the owner draw.
        m.Msg = NativeMethods.WM_NULL;          // zeroing the Msg
      }

      base.WndProc(ref m);
    }

    /// <summary>
    /// Initial Expand
    /// </summary>
    internal void InitialExpand()
    {
      // The flag must be reset after ExpandAll. Otherwise every later user expand would be
      // cancelled for items that are not yet marked Expanded. The selected node is kept, since
      // Mono's ExpandAll selects the last root node once a scrollbar appears.
      TreeNode selected = this.SelectedNode;
      // With the flag set, OnBeforeExpand cancels every node whose item has Expanded false, so
      // ExpandAll only reopens the saved state. Example: root A has Expanded true and its child B
      // has false; A opens and B stays closed.
      this.initialExpanding = true;
      this.ExpandAll();
      this.initialExpanding = false;
      this.SelectedNode = selected;
    }

    /// <summary>
    /// Overridden BeforeExpand
    /// </summary>
    /// <param name="e">event arguments</param>
    protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
    {
      // Outside InitialExpand, every expand records Expanded = true on the item so that a later
      // InitialExpand reopens it. Nodes without an item tag are never cancelled.
      if (e.Node != null)
      {
        ITreeNodeItem tni = e.Node.Tag as ITreeNodeItem;
        if (tni != null)
        {
          if (this.initialExpanding)
          {
            if (!tni.Expanded)
            {
              e.Cancel = true;
            }
          }
          else
          {
            tni.Expanded = true;
          }
        }
      }

      base.OnBeforeExpand(e);
    }

    /// <summary>
    /// Overridden BeforeCollapse
    /// </summary>
    /// <param name="e">event arguments</param>
    protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
    {
      // Each collapse records Expanded = false on the item, so InitialExpand keeps the node closed
      // from then on.
      if (e.Node != null)
      {
        ITreeNodeItem tni = e.Node.Tag as ITreeNodeItem;
        if (tni != null)
        {
          if (tni.Expanded)
          {
            tni.Expanded = false;
          }
        }
      }

      base.OnBeforeCollapse(e);
    }

    /// <summary>
    /// Event-Implementation
    /// </summary>
    private void PropertyNavigator_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
    {
      // The tooltip is anchored at the node's top-left corner, moved right by twice the row height
      // and down by a constant. Example: a node at (20, 40) with height 16 is shifted to x = 52.
      Point p = e.Node.Bounds.Location;
      p.Offset(e.Node.Bounds.Height * 2, PropertyConfiguratorConstants.NODE_TOOLTIP_RIGHTOFFSET);
      this.toolTip.ForeColor = Color.FromKnownColor(KnownColor.InfoText);
      this.toolTip.Show(e.Node.ToolTipText, this, p, PropertyConfiguratorConstants.NODE_TOOLTIP_AUTOPOPDELAY);
    }

    /// <summary>
    /// Gets child element
    /// </summary>
    internal ContextMenuStrip MenuTreeNode
    {
      get
      {
        // Returns the same strip instance created in the constructor on every call.
        return this.menuTreeNodeContextMenu;
      }
    }

    /// <summary>
    /// Sets current selection
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      // Check if the treeview has the focus
      // if the user is changing between dialogs focus will be on other control (i.e. upper TreeView) - in this case we have to suppress the context menu context
      if (this.Focused == true)
      {
        // Only a hit on the label or the image records the node as the menu target, before base
        // processing; clicks on the indent, glyph or checkbox leave the target unchanged.
        TreeViewHitTestInfo tvhti = this.HitTest(e.Location);
        
        if ((tvhti.Node != null) && 
            (tvhti.Location == TreeViewHitTestLocations.Label || tvhti.Location == TreeViewHitTestLocations.Image))
        { 
          // Context menu action only allow at right position
          this.contextMenuNode = tvhti.Node;
        }
      }

      base.OnMouseDown(e);
    }

    /// <summary>
    /// Handling after mouse has moved
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      // Hot tracking of checkboxes only applies in checkbox mode. It paints directly through
      // CreateGraphics, outside the normal paint cycle, and drawing errors are ignored.
      if (this.CheckBoxes == true)
      {
        TreeViewHitTestInfo info = this.HitTest(e.X, e.Y);
        TreeNode n = null;
        if (info.Location == TreeViewHitTestLocations.StateImage)
        {
          n = this.GetNodeAt(e.X, e.Y);
          if (n != null)
          {
            // Same placement as DrawCheckBox, the level-0 rectangle offset by Indent times Level
            // and the row top, so the hot box lands exactly on the drawn box.
            Rectangle rectNode = this.rectCheckBox;
            rectNode.Offset(this.Indent * n.Level, n.Bounds.Top);
            try
            {
              using (Graphics gr = this.CreateGraphics())
              {
                CheckBoxState state = CheckBoxState.UncheckedHot;
                if (n.Checked == true)
                {
                  state = CheckBoxState.CheckedHot;
                }
                CheckBoxRenderer.DrawCheckBox(gr, rectNode.Location, state);
              }
            }
            catch (Exception)
            {
              // consume exception
            }
          }
        }

        // The previously hot node is repainted in its normal state when the mouse moves to another
        // node's checkbox or leaves the state-image area altogether, where n is null.
        if (this.nodehotCheckBox != null && this.nodehotCheckBox != n)
        {
          try
          {
            using (Graphics gr = this.CreateGraphics())
            {
              Rectangle rectNode = this.rectCheckBox;
              rectNode.Offset(this.Indent * this.nodehotCheckBox.Level, this.nodehotCheckBox.Bounds.Top);
              CheckBoxState state = CheckBoxState.UncheckedNormal;
              if (this.nodehotCheckBox.Checked == true)
              {
                state = CheckBoxState.CheckedNormal;
              }

              CheckBoxRenderer.DrawCheckBox(gr, rectNode.Location, state);
            }
          }
          catch (Exception)
          {
            // consume exception
          }
        }

        // n is null whenever the mouse is not over a state image, so the hot node is forgotten
        // then.
        this.nodehotCheckBox = n;
      }

      base.OnMouseMove(e);

      // Whenever the mouse is over any node and the menu target differs from the selection, the
      // target returns to the selected node and both texts are redrawn. A target set by a
      // right-button mouse down is therefore replaced once the mouse moves over a node.
      if (this.GetNodeAt(e.Location) != null)
      {
        if ((this.SelectedNode != null) && (this.contextMenuNode != this.SelectedNode))
        {
          // Mouse over other node, different from the current selected
          // Perform/show draw actions
          TreeNode oldmarker = this.contextMenuNode;
          this.contextMenuNode = this.SelectedNode;

          try
          {
            using (Graphics gr = this.CreateGraphics())
            {
              // The empty rectangle does not matter because DrawNodeText takes its area from
              // NodeBounds. The Indeterminate state carries no Selected flag, so
              // CheckNodeHighlighting highlights only the node equal to contextMenuNode: the
              // selected node is highlighted and the old target is drawn plain.
              this.DrawNodeText(new DrawTreeNodeEventArgs(gr, this.SelectedNode, new Rectangle(), TreeNodeStates.Indeterminate));
              this.DrawNodeText(new DrawTreeNodeEventArgs(gr, oldmarker, new Rectangle(), TreeNodeStates.Indeterminate));
            }
          }
          catch (Exception)
          {
            // consume exception
          }
        }
      }
    }

    /// <summary>
    /// Overridden: Sets mouse click
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      TreeNode nodeMouseOver = this.GetNodeAt(e.Location);

      if (e.Button == MouseButtons.Right)
      {
        // For the right button, if the target is not the selection and the node under the mouse
        // has an item with no menu entries, the menu falls back to the selected node. If the node
        // under the mouse has no item tag, the target is kept.
        if (this.contextMenuNode != this.SelectedNode)
        {
          if (nodeMouseOver != null)
          {
            ITreeNodeItem tni = nodeMouseOver.Tag as ITreeNodeItem;
            if ((tni != null) && ((tni.ContextMenuItems == null) || ((tni.ContextMenuItems != null) && (tni.ContextMenuItems.Count <= 0))))
            {
              // no other node with context menu entries selected - try the selected ?
              this.contextMenuNode = this.SelectedNode;
            }
          }
        }
      }
      else if (e.Button == MouseButtons.Left)
      {
        // Mouse-click action only allow at right position
        this.contextMenuNode = this.SelectedNode;
      }
      base.OnMouseUp(e);
    }

    /// <summary>
    /// Redraws the affected nodes on double click
    /// </summary>
    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      // Only nodes without an image index are invalidated, each just within its own row bounds and
      // without erasing the background.
      if ((this.contextMenuNode != null) && (this.contextMenuNode.ImageIndex < 0))
      {
        this.Invalidate(this.contextMenuNode.Bounds, false);
      }

      if ((this.SelectedNode != null) && (this.SelectedNode.ImageIndex < 0))
      {
        this.Invalidate(this.SelectedNode.Bounds, false);
      }

      base.OnMouseDoubleClick(e);
    }

    /// <summary>
    /// Event-Implementation
    /// </summary>
    private void PropertyNavigator_AfterSelect(object sender, TreeViewEventArgs e)
    {
      // Every selection change also makes the new node the menu target.
      this.contextMenuNode = e.Node;
    }

    /// <summary>
    /// Check if conttext menu should be shown (in combination with readonly status)
    /// </summary>
    internal void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
    {
      // In read-only mode every opening is cancelled before the target is examined.
      if (this.readonlyStatus == true)
      {
        e.Cancel = true;
        return;
      }

      if (this.contextMenuNode == null)
      {
        this.contextMenuNode = this.SelectedNode;
      }

      // The menu is built on the target node's own ContextMenuStrip, which must be assigned to the
      // node beforehand; if it is missing, the method returns and leaves e.Cancel as it came in.
      if (this.contextMenuNode != null)
      {
        if (this.contextMenuNode.ContextMenuStrip == null)
        {
          return;
        }

        // The old entries are only removed here; disposing them is the job of CleanUpContextMenu
        // when the menu closes or an item is clicked.
        this.contextMenuNode.ContextMenuStrip.Items.Clear();
        ITreeNodeItem tni = this.contextMenuNode.Tag as ITreeNodeItem;
        if ((tni != null) && (tni.ContextMenuItems != null) && (tni.ContextMenuItems.Count > 0))
        {
          // One entry is added per string, with the string as both text and name. The item is
          // stored in the Tag so the click handler can get it back.
          foreach (string contextMenuItem in tni.ContextMenuItems)
          {
            // Menu 
            ToolStripMenuItem tsmi = new ToolStripMenuItem();
            tsmi.Text = contextMenuItem;
            tsmi.Name = contextMenuItem;
            tsmi.AutoToolTip = true;
            tsmi.Tag = tni;

            // Method/Event
            tsmi.Click += new EventHandler(this.ContextMenuItemClickedEvent);
            this.contextMenuNode.ContextMenuStrip.Items.Add(tsmi);
          }

          // Cancel is cleared only when entries were added; with an empty or null list, the
          // incoming value stands.
          e.Cancel = false;
        }
      }
    }

    /// <summary>
    /// Closing contextmenustrip
    /// </summary>
    internal void ContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
    {
      // After the menu closes, the selection becomes the target again. On ItemClicked the entries
      // are kept so that their Click handler can still run; ContextMenuItemClickedEvent disposes
      // them afterwards.
      this.contextMenuNode = this.SelectedNode;

      if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
      {
        // No action from user
        ContextMenuStrip cs = sender as ContextMenuStrip;
        this.CleanUpContextMenu(cs);
      }
    }

    /// <summary>
    /// Cleanup old context menu
    /// </summary>
    /// <param name="cs">context menu</param>
    private void CleanUpContextMenu(ContextMenuStrip cs)
    {
      if (cs != null)
      {
        // Cleanup
        for (int index = cs.Items.Count - 1; index >= 0; index--)
        {
          // The cast expects every entry to be a ToolStripMenuItem, as ContextMenuStrip_Opening
          // adds only those. Counting down keeps the remaining indexes valid while disposing
          // removes items from the strip.
          ToolStripMenuItem tsmi = (ToolStripMenuItem)cs.Items[index];
          if (tsmi != null)
          {
            // Detach
            tsmi.Click -= new EventHandler(this.ContextMenuItemClickedEvent);

            // Cleanup
            tsmi.Dispose();
          }
        }
      }
    }

    /// <summary>
    /// (inner)message processing of clicked contextmenu-items
    /// </summary>
    /// <param name="sender">activating contextmenu-item</param>
    /// <param name="e">event arguments</param>
    private void ContextMenuItemClickedEvent(object sender, EventArgs e)
    {
      ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
      if (tsmi != null)
      {
        ITreeNodeItem tni = tsmi.Tag as ITreeNodeItem;
        if (tni != null)
        {
          // Get correct index
          int index = tni.ContextMenuItems.IndexOf(tsmi.Text);
          if (this.ContextMenuClickHandler != null)
          {
            // Call specific menu item clicked event
            this.ContextMenuClickHandler(tni, index);
          }
        }

        // Cleanup owner
        ContextMenuStrip cs = (ContextMenuStrip)tsmi.GetCurrentParent();
        this.CleanUpContextMenu(cs);
      }
    }

    /// <summary>
    /// Period to show the help-topic
    /// </summary>
    public int GetHelpIndex()
    {
      // Returns -1 when nothing is selected or the selected node carries no item; otherwise the
      // item's HelpId, whatever its value.
      int helpNr = -1;
      if (this.SelectedNode != null)
      {
        ITreeNodeItem tni = this.SelectedNode.Tag as ITreeNodeItem;
        if (tni != null)
        {
          helpNr = tni.HelpId;
        }
      }

      return helpNr;
    }

    /// <summary>
    /// Sets active control-element
    /// </summary>
    /// <param name="e">event parameter</param>
    protected override void OnGotFocus(EventArgs e)
    {
      // Publish: this control is an acive control
      // necessary to handle context menu calls and disable it during property navigator glops focus
      Control ctrl = this.TopLevelControl;

      if (ctrl != null)
      {
        IActiveControl activeControl = ctrl as IActiveControl;
        if (activeControl != null)
        {
          activeControl.SetActiveControl(this);
        }
      }

      base.OnGotFocus(e);
    }

    /// <summary>
    /// Set styles and properties accordingly tp theme
    /// </summary>
    public void InitializePainting()
    {
      // Ownerdraw styles and honote themes
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      // Call this after ImageList, StateImageList and CheckBoxes are set, since the layout is
      // derived from them; calling it again recomputes everything.
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      this.UpdateStyles();
      this.DrawMode = TreeViewDrawMode.OwnerDrawAll;

      this.intglyphOffset = PropertyConfiguratorConstants.NAVIGATOR_LEFTINDENT_OWNERDRAWN_GLYPH;
      this.intlineOffset = PropertyConfiguratorConstants.NAVIGATOR_LINEOFFSET_OWNERDRAWN;
      int intGlyph = 0;
      int intDifference = 0;

      // Used as the checkbox size if it cannot be measured, for example when CreateGraphics fails.
      Size checkBoxGlyphSize = new Size(13, 13);

      try
      {
        using (Graphics g = this.CreateGraphics())
        {
          checkBoxGlyphSize = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.CheckedNormal);
        }
      }
      catch (Exception)
      {
        // consume exception
      }

      // Treeview with images or checkboxes -> calculate size of items
      if ((this.StateImageList != null) || (this.CheckBoxes == true))
      {
        if (this.ImageList != null)
        {
          // The image size is forced to 16 by 16 only when checkboxes or state images are in use.
          this.ImageList.ImageSize = new Size(16, 16); // scaling down higher resolutions (which is normal for HighDPI displays)
        }

        this.Indent = PropertyConfiguratorConstants.NAVIGATOR_BASEINDENT;
      }

      bool useVisualStyles = false;
      try
      {
        // All three elements must be defined for the themed glyphs to be used; otherwise, or if an
        // exception is thrown, the owner-drawn offsets set above stay in effect.
        if (VisualStyleRenderer.IsSupported && Application.RenderWithVisualStyles &&
            VisualStyleRenderer.IsElementDefined(VisualStyleElement.TreeView.Glyph.Closed) &&
            VisualStyleRenderer.IsElementDefined(VisualStyleElement.TreeView.Glyph.Opened) &&
            VisualStyleRenderer.IsElementDefined(VisualStyleElement.Button.CheckBox.CheckedNormal))
        {
          if (this.rendererTreeGlyphExpanded == null)
          {
            this.rendererTreeGlyphExpanded = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Opened);
          }

          if (this.rendererTreeGlyphCollapsed == null)
          {
            this.rendererTreeGlyphCollapsed = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Closed);
          }

          this.intglyphOffset = PropertyConfiguratorConstants.NAVIGATOR_LEFTINDENT_VISUALSTYLES_GLYPH;
          this.intlineOffset = PropertyConfiguratorConstants.NAVIGATOR_LINEOFFSET_VISUALSTYLES;
          useVisualStyles = true;
        }
      }
      catch (ArgumentException)
      {
        //// Due to a bug in Windows, when the visual style used by the application is updated, the new visual style is not loaded.
      }
      catch (InvalidOperationException)
      {
        // consume exception
      }

      if (useVisualStyles == false)
      {
        // Clearing the renderers makes a repeated call fall back to hand-drawn glyphs once visual
        // styles are no longer available.
        this.rendererTreeGlyphExpanded = null;
        this.rendererTreeGlyphCollapsed = null;
      }

      // calculate spacing (margin)
      int xGlyph = this.intglyphOffset;
      int yGlyph = PropertyConfiguratorConstants.NAVIGATOR_TOPINDENT_GLYPH;
      int iImgWidth = 0;
      int iImgHeight = 0;
      if (this.ImageList != null)
      {
        iImgWidth = this.ImageList.ImageSize.Width;
        iImgHeight = this.ImageList.ImageSize.Height;
        // For images that are not 16 pixels high, without checkboxes or state images, the glyph
        // moves down by three fifths of the height difference. Example: for 32-pixel images,
        // yGlyph = (32 - NAVIGATOR_GLYPH_HEIGHT) * 3 / 5, truncated by integer division.
        if (this.ImageList.ImageSize.Height != 16 && this.CheckBoxes == false && this.StateImageList == null)
        {
          yGlyph = this.ImageList.ImageSize.Height - PropertyConfiguratorConstants.NAVIGATOR_GLYPH_HEIGHT;
          yGlyph = (3 * yGlyph) / 5;
        }
      }

      this.rectPlusMinus = new Rectangle(xGlyph, yGlyph, PropertyConfiguratorConstants.NAVIGATOR_GLYPH_WIDTH, PropertyConfiguratorConstants.NAVIGATOR_GLYPH_HEIGHT);

      // Left edge of the checkbox or state image at level 0. It equals the end of the horizontal
      // connector that DrawPlusMinus draws at midPoint.X + Indent - 8, so the connector meets the
      // box.
      intDifference = (this.intlineOffset + this.Indent) - 8;

      intGlyph = intDifference;

      // Checkboxes
      this.rectCheckBox = new Rectangle(intDifference, 16 - checkBoxGlyphSize.Height, checkBoxGlyphSize.Width, checkBoxGlyphSize.Height);
      this.rectCheckBox.Offset(PropertyConfiguratorConstants.NAVIGATOR_CHECKBOXOFFSET_LEFT, PropertyConfiguratorConstants.NAVIGATOR_CHECKBOXOFFSET_TOP);

      if ((this.StateImageList != null) || (this.CheckBoxes == true))
      {
        // With checkboxes or state images, the node image is pushed right by the state-image
        // width; otherwise it starts where the connector ends.
        intGlyph = intDifference + PropertyConfiguratorConstants.NAVIGATOR_STATEIMAGE_SIZE;
      }

      this.rectStateImage = new Rectangle(intDifference, 0, PropertyConfiguratorConstants.NAVIGATOR_STATEIMAGE_SIZE, PropertyConfiguratorConstants.NAVIGATOR_STATEIMAGE_SIZE);
      this.rectImage = new Rectangle(intGlyph, 0, iImgWidth, iImgHeight);
    }

    /// <summary>
    /// Event-Implementation
    /// </summary>
    private void PropertyNavigator_AfterExpand(object sender, TreeViewEventArgs e)
    {
      // Only the node's own row is invalidated, without erase, so its glyph is redrawn in the new
      // state.
      this.Invalidate(e.Node.Bounds, false);
    }

    /// <summary>
    /// Event-Implementation
    /// </summary>
    private void PropertyNavigator_AfterCollapse(object sender, TreeViewEventArgs e)
    {
      this.Invalidate(e.Node.Bounds, false);
    }

    /// <summary>
    /// Evaluates highlighting status of node
    /// </summary>
    /// <param name="e">event parameters</param>
    /// <returns>highlighting yes/no</returns>
    private bool CheckNodeHighlighting(DrawTreeNodeEventArgs e)
    {
      // A selected node is highlighted only when it is the menu target or no target is set; a node
      // that is not selected is highlighted when it is the target. Example: after a right-click on
      // another node, that node shows the highlight and the selected node does not.
      bool highlighting = false;
      if ((e.State & TreeNodeStates.Selected) != 0)
      {
        if (e.Node == this.contextMenuNode || this.contextMenuNode == null)
        {
          highlighting = true;
        }
      }
      else if ((e.State & TreeNodeStates.Selected) == 0 && e.Node == this.contextMenuNode)
      {
        highlighting = true;
      }

      return highlighting;
    }

    /// <summary>
    /// Event-Implementation (zum Zeichnen)
    /// </summary>
    private void PropertyNavigator_DrawNode(object sender, DrawTreeNodeEventArgs e)
    {
      // Nodes with empty or non-positive bounds are not drawn at all.
      if (e.Node == null)
      {
        return;
      }
      
      if (e.Node.Bounds.IsEmpty == true)
      {
        return;
      }

      if (e.Node.Bounds.Width <= 0)
      {
        return;
      }

      if (e.Node.Bounds.Height <= 0)
      {
        return;
      }

      using (Graphics gr = this.CreateGraphics())
      {
        // Drawing goes to a Graphics from CreateGraphics that copies every setting of the event's
        // Graphics, clip and transform included, and is then moved right by e.Bounds.X.
        gr.Clip = e.Graphics.Clip;
        gr.CompositingMode = e.Graphics.CompositingMode;
        gr.InterpolationMode = e.Graphics.InterpolationMode;
        gr.PageScale = e.Graphics.PageScale;
        gr.PageUnit = e.Graphics.PageUnit;
        gr.PixelOffsetMode = e.Graphics.PixelOffsetMode;
        gr.RenderingOrigin = e.Graphics.RenderingOrigin;
        gr.SmoothingMode = e.Graphics.SmoothingMode;
        gr.TextContrast = e.Graphics.TextContrast;
        gr.TextRenderingHint = e.Graphics.TextRenderingHint;
        gr.Transform = e.Graphics.Transform;
        gr.TranslateTransform(e.Bounds.X, 0);

        DrawTreeNodeEventArgs e2 = new DrawTreeNodeEventArgs(gr, e.Node, e.Bounds, e.State);

        // Drawing order: connectors and glyph, then the checkbox or state image (the checkbox wins
        // when both are set), then the image, and the text last.
        this.DrawPlusMinus(e2);
        if (this.CheckBoxes == true)
        {
          this.DrawCheckBox(e2);
        }
        else if (this.StateImageList != null)
        {
          this.DrawStateImage(e2);
        }

        if (this.ImageList != null)
        {
          this.DrawImage(e2);
        }

        this.DrawNodeText(e2);
      }
    }

    /// <summary>
    /// Draws Glyphs
    /// </summary>
    /// <param name="e">event parameters</param>
    private void DrawPlusMinus(DrawTreeNodeEventArgs e)
    {
      try
      {
        using (Pen p = new Pen(Color.FromKnownColor(KnownColor.ControlDark), 1F))
        {
          p.DashStyle = DashStyle.Dot;
          // X of this node's connector. Example: at level 2 it is intlineOffset + 2 * Indent.
          int intNodePos = this.intlineOffset + (this.Indent * e.Node.Level);

          Point topPoint = new Point(intNodePos, e.Bounds.Top);
          Point midPoint = new Point(intNodePos, e.Bounds.Top + (e.Bounds.Height / 2));
          Point bottomPoint = new Point(intNodePos, e.Bounds.Top + e.Bounds.Height);

          // Only the first root skips the upper half of its line, so the tree's line starts in the
          // middle of that row.
          if (this.Nodes[0] != e.Node)
          {
            e.Graphics.DrawLine(p, topPoint, midPoint);
          }

          // The lower half is drawn only when a next sibling follows, so the last child's line
          // stops at its middle.
          if (e.Node.NextNode != null)
          {
            e.Graphics.DrawLine(p, midPoint, bottomPoint);
          }

          // vertical dots
          Point topPointParallel = new Point(this.intlineOffset, e.Bounds.Top);
          Point bottomPointParallel = new Point(this.intlineOffset, e.Bounds.Bottom);
          // For each ancestor level i, a full-height line is drawn at intlineOffset + i * Indent
          // when the ancestor at that level has a next sibling, continuing that branch through
          // this row.
          for (int i = 0; i < e.Node.Level; i++)
          {
            if (CheckParentsSibling(e.Node, i) == true)
            {
              e.Graphics.DrawLine(p, topPointParallel, bottomPointParallel);
            }

            topPointParallel.X += this.Indent;
            bottomPointParallel.X += this.Indent;
          }

          // horizontal line
          Point p1 = new Point(midPoint.X + this.Indent - 8, midPoint.Y);
          e.Graphics.DrawLine(p, midPoint, p1);

          // A glyph is drawn only for nodes that have children.
          if (e.Node.Nodes != null && e.Node.Nodes.Count > 0)
          {
            Rectangle rectNode = this.rectPlusMinus;
            rectNode.Offset(this.Indent * e.Node.Level, e.Node.Bounds.Top);

            if (this.rendererTreeGlyphCollapsed != null && this.rendererTreeGlyphExpanded != null)
            {
              if (e.Node.IsExpanded)
              {
                this.rendererTreeGlyphExpanded.DrawBackground(e.Graphics, rectNode);
              }
              else
              {
                this.rendererTreeGlyphCollapsed.DrawBackground(e.Graphics, rectNode);
              }
            }
            else
            {
              // The 1-pixel shrink keeps the outline inside the glyph area, since DrawRectangle
              // covers width plus one pixel.
              rectNode.Size -= new Size(1, 1);
              e.Graphics.FillRectangle(Brushes.White, rectNode);
              using (Pen pen = new Pen(Color.FromKnownColor(KnownColor.GrayText)))
              {
                e.Graphics.DrawRectangle(pen, rectNode);
              }

              // Minus sign inset by 2 pixels; the collapsed state adds the vertical bar to form a
              // plus.
              Point p2 = new Point(rectNode.Left + 2, rectNode.Top + (rectNode.Height / 2));
              Point p3 = new Point(rectNode.Right - 2, rectNode.Top + (rectNode.Height / 2));

              if (e.Node.IsExpanded)
              {
                e.Graphics.DrawLine(Pens.Black, p2, p3);
              }
              else // Collapsed
              {
                Point p4 = new Point(rectNode.Left + (rectNode.Width / 2), rectNode.Top + 2);
                Point p5 = new Point(rectNode.Left + (rectNode.Width / 2), rectNode.Bottom - 2);
                e.Graphics.DrawLine(Pens.Black, p2, p3);
                e.Graphics.DrawLine(Pens.Black, p4, p5);
              }
            }
          }
        }
      }
      catch (Exception)
      {
        // consume exception
      }
    }

    /// <summary>
    /// Draws nodetexts
    /// </summary>
    /// <param name="e">event parameters</param>
    private void DrawNodeText(DrawTreeNodeEventArgs e)
    {
      try
      {
        // Color.Empty means the node sets no color of its own, so the control's colors are used.
        Color textColor = e.Node.ForeColor == Color.Empty ? this.ForeColor : e.Node.ForeColor;
        Color bgColor = e.Node.BackColor == Color.Empty ? this.BackColor : e.Node.BackColor;

        if (this.CheckNodeHighlighting(e) == true)
        {
          textColor = SystemColors.HighlightText;
          bgColor = SystemColors.Highlight;
        }

        // NodeBounds rather than e.Bounds gives the text area, so the calls from OnMouseMove with
        // an empty rectangle still draw in the right place.
        Rectangle bgRect = this.NodeBounds(e.Node);
        Font nodeFont = e.Node.NodeFont;
        if (nodeFont == null)
        {
          nodeFont = this.Font;
        }

        // The background is filled first: Mono's TextRenderer draws no background colour.
        using (SolidBrush bgBrush = new SolidBrush(bgColor))
        {
          e.Graphics.FillRectangle(bgBrush, bgRect);
        }
        TextRenderer.DrawText(e.Graphics, e.Node.Text, nodeFont, bgRect, textColor, bgColor, TextFormatFlags.VerticalCenter);
      }
      catch (Exception)
      {
        // consume exception
      }
    }

    /// <summary>
    /// Draws State-Images
    /// </summary>
    /// <param name="e">event parameters</param>
    private void DrawStateImage(DrawTreeNodeEventArgs e)
    {
      try
      {
        Rectangle imageRect = this.rectStateImage;
        imageRect.Offset(e.Node.Level * this.Indent, e.Node.Bounds.Top);

        // A negative or out-of-range index draws a dotted line in place of the image.
        if ((this.StateImageList != null) && (e.Node.StateImageIndex >= 0) && (this.StateImageList.Images.Count > e.Node.StateImageIndex))
        {
          e.Graphics.DrawImage(this.StateImageList.Images[e.Node.StateImageIndex], imageRect);
        }
        else
        {
          DrawImageLine(e.Graphics, imageRect);
        }
      }
      catch (Exception)
      {
        // consume exception
      }
    }

    /// <summary>
    /// Draws CheckBoxes
    /// </summary>
    /// <param name="e">event parameters</param>
    private void DrawCheckBox(DrawTreeNodeEventArgs e)
    {
      try
      {
        CheckBoxState state = CheckBoxState.UncheckedNormal;
        bool hot = false;
        Rectangle rectNode = this.rectCheckBox;
        rectNode.Offset(this.Indent * e.Node.Level, e.Node.Bounds.Top);

        // The hot state is taken from the current mouse position at paint time.
        if (rectNode.Contains(this.PointToClient(Control.MousePosition)) == true)
        {
          hot = true;
        }

        if (e.Node.Checked == true)
        {
          if (hot == true)
          {
            state = CheckBoxState.CheckedHot;
          }
          else
          {
            state = CheckBoxState.CheckedNormal;
          }
        }
        else if (hot == true)
        {
          state = CheckBoxState.UncheckedHot;
        }
        else
        {
          state = CheckBoxState.UncheckedNormal;
        }

        CheckBoxRenderer.DrawCheckBox(e.Graphics, rectNode.Location, state);
      }
      catch (Exception)
      {
        // consume exception
      }
    }

    /// <summary>
    /// Draws useable images
    /// </summary>
    /// <param name="e">event parameters</param>
    private void DrawImage(DrawTreeNodeEventArgs e)
    {
      try
      {
        Rectangle imageRect = this.rectImage;
        imageRect.Offset(this.Indent * e.Node.Level, e.Node.Bounds.Top);
        if ((this.ImageList != null) && (e.Node.ImageIndex >= 0) && (this.ImageList.Images.Count > e.Node.ImageIndex))
        {
          e.Graphics.DrawImage(this.ImageList.Images[e.Node.ImageIndex], imageRect);
        }
        else
        {
          DrawImageLine(e.Graphics, imageRect);
        }
      }
      catch (Exception)
      {
        // consume exception
      }
    }

    /// <summary>
    /// Draws Lines if not set
    /// </summary>
    /// <param name="gr">used graphics for drawing</param>
    /// <param name="rect">rectangle</param>
    private static void DrawImageLine(Graphics gr, Rectangle rect)
    {
      try
      {
        using (Pen p = new Pen(Color.FromKnownColor(KnownColor.ControlDark)))
        {
          p.DashStyle = DashStyle.Dot;
          // Dotted line through the vertical middle of the rectangle, inset 3 pixels on each side.
          gr.DrawLine(p, new Point(rect.Left + 3, rect.Top + (rect.Height / 2)), new Point(rect.Right - 3, rect.Top + (rect.Height / 2)));
        }
      }
      catch (Exception)
      {
        // consume exception
      }
    }

    /// <summary>
    /// Sets up drawmode
    /// </summary>
    /// <param name="tMode">used drawmode</param>
    internal void SetDrawMode(TreeViewDrawMode tMode)
    {
      // Switching away from owner draw stops DrawNode; the computed rectangles are left as they
      // are.
      this.DrawMode = tMode;
    }

    /// <summary>
    /// Seeks parent and has childnode
    /// </summary>
    /// <param name="treeNode">node to check</param>
    /// <param name="currentlevel">level</param>
    /// <returns>do elements exist? no/yes</returns>
    private static bool CheckParentsSibling(TreeNode treeNode, int currentlevel)
    {
      bool status = false;
      TreeNode searchNode = null;
      TreeNode parentNode = treeNode;
      // Climbs Level - currentlevel parents and ends at the ancestor whose level is currentlevel.
      // Example: for a node at level 2 and currentlevel 0, two steps reach the root, and the
      // result is true if a later root follows it.
      int count = treeNode.Level - currentlevel;
      for (int i = 0; i < count; i++)
      {
        if (parentNode != null)
        {
          searchNode = parentNode.Parent;
          parentNode = searchNode;
        }
      }

      if (searchNode != null && searchNode.NextNode != null)
      {
        status = true;
      }

      return status;
    }

    /// <summary>
    /// Gets node boundaries
    /// </summary>
    /// <param name="node">used node</param>
    /// <returns>retrieved boundaries</returns>
    private Rectangle NodeBounds(TreeNode node)
    {
      Rectangle bounds = new Rectangle(0, 0, 0, 0);
      if (node != null)
      {
        bounds = node.Bounds;
        // Widens the node's bounds to the right by the measured text width plus the extension: the
        // offset by half followed by the inflate by half keeps the left edge. Example: x 40, width
        // 50 and a length of 30 become x 40, width 80. An odd length loses one pixel to integer
        // division, then a constant shift follows.
        int stringLength = this.GetStringLength(node) + PropertyConfiguratorConstants.NODE_NODEBOUND_EXTENDING;
        bounds.Offset(stringLength / 2, 0);
        bounds = Rectangle.Inflate(bounds, stringLength / 2, 0);
        bounds.Offset(PropertyConfiguratorConstants.NAVIGATOR_BOUNDSOFFSET, 0); // because of missing padding
      }

      return bounds;
    }

    /// <summary>
    /// Gets node text length
    /// </summary>
    /// <param name="node">choosen node</param>
    /// <returns>returned length</returns>
    private int GetStringLength(TreeNode node)
    {
      int width = 0;
      try
      {
        // Returns 0 for a null node, empty text or a failed measurement; otherwise the
        // MeasureString width in the node's font, or the control's font, truncated to int.
        if (node != null && node.Text.Length > 0)
        {
          Font f = null;

          if (node.NodeFont == null)
          {
            f = this.Font;
          }
          else
          {
            f = node.NodeFont;
          }

          using (Graphics gr = this.CreateGraphics())
          {
            width = (int)gr.MeasureString(node.Text, f).Width;
          }
        }
      }
      catch (Exception)
      {
        // consume exception
      }

      return width;
    }

    /// <summary>
    /// Overridden dispose method to clean up unmanaged resources.
    /// </summary>
    /// <param name="disposing">true if called from Dispose(), false if called from GC finalization.</param>
    protected override void Dispose(bool disposing)
    {
      // Repeated calls return early. The tooltip and menu are disposed only when disposing is
      // true, and node references are cleared then as well.
      if (this.IsDisposed)
      {
        return;
      }
      
      if (disposing)
      {
        // get rid of managed resources
        if (this.toolTip != null)
        {
          this.toolTip.Dispose();
        }

        if (this.menuTreeNodeContextMenu != null)
        {
          this.menuTreeNodeContextMenu.Dispose();
        }

        this.nodehotCheckBox = null;
        this.contextMenuNode = null;
      }

      base.Dispose(disposing);
    }
  }
}
