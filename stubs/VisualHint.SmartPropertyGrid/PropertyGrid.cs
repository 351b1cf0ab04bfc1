// Stand-in for the third-party property grid control (display half: row tree, painting,
// selection, scrolling, toolbar, registration tables); written from the callers in src/
// (PropertyEditor, ParameterManager, PropertyConfiguratorUserControl, GridAccessibleObject).
// The editing half is in PropertyGrid.Editing.cs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VisualHint.SmartPropertyGrid
{
    /// <summary>
    /// A grid of rows (categories, properties, hyperlinks) under a toolbar switching between
    /// categorized and alphabetical display.
    /// </summary>
    public partial class PropertyGrid : UserControl
    {
        public enum NavigationKeyModes { Default, TabNavigationOnly }

        public enum DisplayModes { Categorized, Alphabetical }

        public enum EllipsisModes { None, EllipsisOnLabels, EllipsisOnValues, EllipsisOnLabelsAndValues }

        public enum ToolTipModes { None, ToolTipsOnLabels, ToolTipsOnValues, ToolTipsOnLabelsAndValues }

        public enum ReadOnlyVisuals { Disabled, ReadOnly }

        public enum ValueNotValidBehaviorModes { IgnoreAndRestore, RaiseValueValidationEvent }

        internal readonly List<Property> Roots = new List<Property>();
        private List<Property> visibleRows;
        private int totalHeight, scrollPos, updateCount, labelColumnWidth, leftColumnWidth = 16, verticalMargin = 2;
        private bool toolbarVisibility = true, scrolling;
        private DisplayModes displayMode;
        private readonly ToolStrip toolbar = new ToolStrip();
        private readonly ToolStripButton categorizedButton = new ToolStripButton();
        private readonly ToolStripButton alphabeticalButton = new ToolStripButton();
        private readonly GridPane pane;
        private readonly VScrollBar vbar = new VScrollBar();
        private readonly Dictionary<string, PropertyFeel> feels = new Dictionary<string, PropertyFeel>();
        private readonly Dictionary<Type, Type> lookAttachments = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, string> feelAttachments = new Dictionary<Type, string>();
        private readonly Dictionary<Type, Type> dropDownContents = new Dictionary<Type, Type>();

        public PropertyGrid()
        {
            pane = new GridPane(this);
            pane.Dock = DockStyle.Fill;
            HandHelpOn(pane);
            vbar.Dock = DockStyle.Right;
            vbar.Visible = false;
            vbar.ValueChanged += delegate { if (vbar.Value != scrollPos) ScrollTo(vbar.Value); };
            pane.Controls.Add(vbar);
            categorizedButton.Image = ToolbarImage(false);
            categorizedButton.ToolTipText = "Categorized";
            categorizedButton.Checked = true;
            categorizedButton.Click += delegate { DisplayMode = DisplayModes.Categorized; };
            alphabeticalButton.Image = ToolbarImage(true);
            alphabeticalButton.ToolTipText = "Alphabetical";
            alphabeticalButton.Click += delegate { DisplayMode = DisplayModes.Alphabetical; };
            toolbar.GripStyle = ToolStripGripStyle.Hidden;
            toolbar.Dock = DockStyle.Top;
            toolbar.Items.AddRange(new ToolStripItem[] { categorizedButton, alphabeticalButton, new ToolStripSeparator() });
            Controls.Add(pane);
            Controls.Add(toolbar);
            BackColor = SystemColors.Window;
            SelectedBackColor = SystemColors.Highlight;
            SelectedNotFocusedBackColor = SystemColors.Control;
            HighlightedTextColor = SystemColors.HighlightText;
            DisabledForeColor = ReadOnlyForeColor = SystemColors.GrayText;
            InitEditing();
        }

        /// <summary>The stand-in has no licensing: does nothing.</summary>
        public static void ActivateRuntimeLicense() { }

        /// <summary>The row height follows the font.</summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            RowsChanged();
        }

        /// <summary>Focus entering or leaving the grid changes the selection colour.</summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            pane.Invalidate();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            pane.Invalidate();
        }

        public NavigationKeyModes NavigationKeyMode { get; set; }
        public ValueNotValidBehaviorModes ValueNotValidBehaviorMode { get; set; }
        public bool ShowDefaultValues { get; set; }
        /// <summary>Labels (1) and/or values (2) are cut with "...".</summary>
        public EllipsisModes EllipsisMode { get; set; }
        /// <summary>Kept; the stand-in shows no tooltips on rows.</summary>
        public ToolTipModes ToolTipMode { get; set; }
        /// <summary>Read-only values use ReadOnlyForeColor (ReadOnly) or DisabledForeColor (Disabled).</summary>
        public ReadOnlyVisuals ReadOnlyVisual { get; set; }
        /// <summary>Kept, with CommentsLock; the stand-in has no comments pane.</summary>
        public bool CommentsVisibility { get; set; }
        public bool CommentsLock { get; set; }
        public Color SelectedBackColor { get; set; }
        public Color SelectedNotFocusedBackColor { get; set; }
        public Color HighlightedTextColor { get; set; }
        public Color ReadOnlyForeColor { get; set; }
        public Color DisabledForeColor { get; set; }
        /// <summary>Label colour of rows without a ForeColor of their own; Color.Empty uses ForeColor.</summary>
        public Color LabelForeColor { get; set; }

        /// <summary>Width of the margin column and of one indent level.</summary>
        public int LeftColumnWidth
        {
            get { return leftColumnWidth; }
            set { leftColumnWidth = value; RowsChanged(); }
        }

        /// <summary>Space added to the font height to make a row's height.</summary>
        public int PropertyVerticalMargin
        {
            get { return verticalMargin; }
            set { verticalMargin = value; RowsChanged(); }
        }

        /// <summary>Height in pixels of a row with HeightMultiplier 1.</summary>
        public int BasicPropertyHeight => Font.Height + verticalMargin;

        public bool ToolbarVisibility
        {
            get { return toolbarVisibility; }
            set { toolbar.Visible = toolbarVisibility = value; }
        }

        /// <summary>Categorized and Alphabetical buttons, then a separator.</summary>
        public ToolStrip Toolbar => toolbar;
        /// <summary>Images of the row labels (by Property.ImageIndex).</summary>
        public ImageList ImageList { get; set; }
        /// <summary>The feel of rows without their own or a type-attached one.</summary>
        public PropertyFeel DefaultFeel { get; set; }
        /// <summary>The control painting the rows; in-place controls are its children.</summary>
        public Control InternalGrid => pane;
        public bool GridContainsFocus => ContainsFocus;

        /// <summary>Categorized shows the tree; Alphabetical the property rows sorted by name.</summary>
        public DisplayModes DisplayMode
        {
            get { return displayMode; }
            set
            {
                displayMode = value;
                categorizedButton.Checked = value == DisplayModes.Categorized;
                alphabeticalButton.Checked = !categorizedButton.Checked;
                RowsChanged();
                // A selected category that the mode hides hands the selection to the first row shown.
                if (SelectedRow != null && !VisibleRows.Contains(SelectedRow) && VisibleRows.Count > 0)
                    SelectProperty(new PropertyVisibleDeepEnumerator(this, VisibleRows[0]));
                EnsureVisible(SelectedPropertyEnumerator);
            }
        }

        public void RegisterFeel(string name, PropertyFeel feel) => feels[name] = feel;

        /// <summary>The feel registered under name, null when none.</summary>
        public PropertyFeel GetRegisteredFeel(string name)
        {
            PropertyFeel feel;
            feels.TryGetValue(name, out feel);
            return feel;
        }

        /// <summary>Rows of valueType (or derived) without a look get a new lookType.</summary>
        public void RegisterLookAttachment(Type valueType, Type lookType) => lookAttachments[valueType] = lookType;
        /// <summary>Rows of valueType (or derived) without a feel get the named feel.</summary>
        public void RegisterFeelAttachment(Type valueType, string feelName) => feelAttachments[valueType] = feelName;
        /// <summary>The drop-down of list feels for valueType (or derived) shows a contentType.</summary>
        public void RegisterDropDownContent(Type valueType, Type contentType) => dropDownContents[valueType] = contentType;

        internal PropertyFeel GetAttachedFeel(Type valueType)
        {
            string name = Lookup(feelAttachments, valueType);
            return name == null ? null : GetRegisteredFeel(name);
        }

        internal PropertyLook CreateAttachedLook(Type valueType)
        {
            Type lookType = Lookup(lookAttachments, valueType);
            return lookType == null ? null : (PropertyLook)Activator.CreateInstance(lookType);
        }

        internal Type GetDropDownContentType(Type valueType) => Lookup(dropDownContents, valueType);

        private static T Lookup<T>(Dictionary<Type, T> table, Type type) where T : class
        {
            for (T found; type != null; type = type.BaseType)
                if (table.TryGetValue(type, out found))
                    return found;
            return null;
        }

        public PropertyEnumerator AppendRootCategory(int id, string name) => Append(null, new RootCategory(this, id, name));
        public PropertyEnumerator AppendSubCategory(PropertyEnumerator parent, int id, string name) => Append(parent, new SubCategory(this, id, name));

        /// <summary>A row whose value is the member memberName of container, read and written through TypeDescriptor.</summary>
        public PropertyEnumerator AppendProperty(PropertyEnumerator parent, int id, string name, object container, string memberName, string comment, params Attribute[] attributes)
        {
            Property row = new Property(this, id, name) { Comment = comment };
            row.Value = new PropertyValue(row, container, memberName, attributes);
            return Append(parent, row);
        }

        /// <summary>A row whose value the grid holds.</summary>
        public PropertyEnumerator AppendManagedProperty(PropertyEnumerator parent, int id, string name, Type valueType, object value, string comment, params Attribute[] attributes)
        {
            Property row = new Property(this, id, name) { Comment = comment };
            row.Value = new PropertyValue(row, valueType, value, attributes);
            return Append(parent, row);
        }

        /// <summary>A row showing text as a link.</summary>
        public PropertyEnumerator AppendHyperLinkProperty(PropertyEnumerator parent, int id, string text, string comment)
            => Append(parent, new Property(this, id, text) { Comment = comment, IsHyperLink = true });

        private PropertyEnumerator Append(PropertyEnumerator parent, Property row)
        {
            row.Parent = parent == null ? null : parent.Row;
            (row.Parent == null ? Roots : row.Parent.ChildList).Add(row);
            RowsChanged();
            return new PropertyEnumerator(this, row);
        }

        /// <summary>Removes every row.</summary>
        public void Clear()
        {
            Property previous = SelectedRow;
            SelectedRow = null;
            Roots.Clear();
            scrollPos = 0;
            if (previous != null)
                SelectionChanged(previous);
            RowsChanged();
        }

        public void ShowProperty(PropertyEnumerator propEnum, bool show)
        {
            if (propEnum.Row != null)
                propEnum.Row.OwnVisible = show;
            RowsChanged();
        }

        public void EnableProperty(PropertyEnumerator propEnum, bool enable)
        {
            if (propEnum.Row != null)
                propEnum.Row.OwnEnabled = enable;
            RowsChanged();
        }

        /// <summary>Shows or hides the child rows; raises OnPropertyExpanded on a change.</summary>
        public void ExpandProperty(PropertyEnumerator propEnum, bool expand)
        {
            Property row = propEnum.Row;
            if (row != null && row.Expanded != expand)
            {
                row.Expanded = expand;
                RowsChanged();
                OnPropertyExpanded(new PropertyExpandedEventArgs(propEnum, expand));
            }
        }

        /// <summary>Starts a batch of changes; the outermost EndUpdate repaints.</summary>
        public void BeginUpdate() => updateCount++;

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
                RowsChanged();
        }

        /// <summary>Fits the label column to the widest label.</summary>
        public void AdjustLabelColumn()
        {
            labelColumnWidth = 0;
            foreach (Property row in VisibleRows)
                if (!IsCategory(row))
                    labelColumnWidth = Math.Max(labelColumnWidth, LabelIndent(row) + TextRenderer.MeasureText(row.DisplayName ?? "", row.Font ?? Font).Width + 8);
            RowsChanged();
        }

        /// <summary>Called on any change of the rows: relayouts and repaints unless in an update.</summary>
        internal void RowsChanged()
        {
            visibleRows = null;
            if (updateCount == 0)
            {
                UpdateScroll();
                pane.Invalidate();
                LayoutChanged();
            }
        }

        internal static bool IsCategory(Property row) => row is RootCategory || row is SubCategory;

        /// <summary>The shown rows in display order.</summary>
        internal List<Property> VisibleRows
        {
            get
            {
                if (visibleRows == null)
                {
                    visibleRows = new List<Property>();
                    List<Property> top = Roots;
                    if (displayMode == DisplayModes.Alphabetical)
                    {
                        top = new List<Property>();
                        CollectProperties(Roots, top);
                        top.Sort((a, b) => string.Compare(a.DisplayName, b.DisplayName, StringComparison.CurrentCultureIgnoreCase));
                    }
                    AddVisible(top, 0);
                    totalHeight = 0;
                    foreach (Property row in visibleRows)
                    {
                        row.Top = totalHeight;
                        totalHeight += RowHeight(row);
                    }
                }
                return visibleRows;
            }
        }

        private void AddVisible(List<Property> rows, int depth)
        {
            foreach (Property row in rows)
                if (row.OwnVisible)
                {
                    row.DisplayDepth = depth;
                    visibleRows.Add(row);
                    if (row.Expanded)
                        AddVisible(row.ChildList, depth + 1);
                }
        }

        private static void CollectProperties(List<Property> rows, List<Property> result)
        {
            foreach (Property row in rows)
                if (row.OwnVisible && IsCategory(row))
                    CollectProperties(row.ChildList, result);
                else if (row.OwnVisible)
                    result.Add(row);
        }

        internal Property SelectedRow { get; private set; }
        /// <summary>The selected row; at the right bound when none is.</summary>
        public PropertyVisibleDeepEnumerator SelectedPropertyEnumerator => new PropertyVisibleDeepEnumerator(this, SelectedRow);
        /// <summary>The first top-level row.</summary>
        public PropertyEnumerator FirstProperty => new PropertyEnumerator(this, Roots.Count > 0 ? Roots[0] : null);

        /// <summary>The first row in view.</summary>
        public PropertyEnumerator FirstDisplayedProperty => new PropertyVisibleDeepEnumerator(this, VisibleRows.Find(r => r.Top + RowHeight(r) > scrollPos));

        /// <summary>Selects the row, scrolls it into view and raises OnPropertySelected.</summary>
        public bool SelectProperty(PropertyEnumerator propEnum)
        {
            Property row = propEnum == null ? null : propEnum.Row;
            if (row == null)
                return false;
            if (row != SelectedRow)
            {
                Property previous = SelectedRow;
                SelectedRow = row;
                EnsureVisible(propEnum);
                SelectionChanged(previous);
                OnPropertySelected(new PropertySelectedEventArgs(SelectedPropertyEnumerator));
            }
            return true;
        }

        /// <summary>Scrolls the row into view; false when it is not shown.</summary>
        public bool EnsureVisible(PropertyEnumerator propEnum)
        {
            Property row = propEnum == null ? null : propEnum.Row;
            if (row == null || !VisibleRows.Contains(row))
                return false;
            int view = pane.ClientSize.Height;
            if (view > 0 && row.Top < scrollPos)
                ScrollTo(row.Top);
            else if (view > 0 && row.Top + RowHeight(row) > scrollPos + view)
                ScrollTo(Math.Min(row.Top, row.Top + RowHeight(row) - view));
            return true;
        }

        /// <summary>The row's rectangle in InternalGrid coordinates; empty when it is not shown.</summary>
        public Rectangle GetItemRect(PropertyEnumerator propEnum)
        {
            Property row = propEnum == null ? null : propEnum.Row;
            if (row == null || !VisibleRows.Contains(row))
                return Rectangle.Empty;
            return new Rectangle(0, row.Top - scrollPos, ContentWidth, RowHeight(row));
        }

        internal int RowHeight(Property row) => BasicPropertyHeight * row.HeightMultiplier;
        private int ContentWidth => pane.ClientSize.Width - (scrolling ? vbar.Width : 0);

        /// <summary>Where the value column starts.</summary>
        internal int LabelColumnWidth
        {
            get
            {
                int wanted = labelColumnWidth > 0 ? labelColumnWidth : ContentWidth / 2;
                return Math.Max(2 * leftColumnWidth, Math.Min(wanted, ContentWidth * 3 / 5));
            }
        }

        /// <summary>Where the label text starts: after the indent, the glyph column and the image.</summary>
        internal int LabelIndent(Property row) => (row.DisplayDepth + 1) * leftColumnWidth + (RowImage(row) != null ? ImageList.ImageSize.Width + 2 : 0);

        internal bool EllipsisOnValues => ((int)EllipsisMode & 2) != 0;

        private Image RowImage(Property row)
        {
            return ImageList != null && row.ImageIndex >= 0 && row.ImageIndex < ImageList.Images.Count ? ImageList.Images[row.ImageIndex] : null;
        }

        /// <summary>Height of all shown rows (computed with VisibleRows).</summary>
        private int TotalHeight => VisibleRows.Count > 0 ? totalHeight : 0;

        private void UpdateScroll()
        {
            int view = pane.ClientSize.Height;
            vbar.Visible = scrolling = view > 0 && TotalHeight > view;
            if (scrolling)
            {
                vbar.Maximum = TotalHeight - 1;
                vbar.LargeChange = view;
                vbar.SmallChange = BasicPropertyHeight;
            }
            ScrollTo(scrollPos);
        }

        private void ScrollTo(int pos)
        {
            pos = Math.Max(0, Math.Min(pos, TotalHeight - pane.ClientSize.Height));
            if (scrolling && updateCount == 0)
                vbar.Value = pos;
            if (pos != scrollPos)
            {
                scrollPos = pos;
                pane.Invalidate();
                LayoutChanged();
            }
        }

        private bool HasVisibleChildren(Property row) => row.ChildList.Exists(c => c.OwnVisible);

        private void GridMouseDown(MouseEventArgs e)
        {
            pane.Focus();
            OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + pane.Left, e.Y + pane.Top, e.Delta));
            Property row = VisibleRows.Find(r => e.Y + scrollPos >= r.Top && e.Y + scrollPos < r.Top + RowHeight(r));
            if (row == null)
                return;
            int x0 = row.DisplayDepth * leftColumnWidth;
            PropertyEnumerator propEnum = new PropertyVisibleDeepEnumerator(this, row);
            if (HasVisibleChildren(row) && ((e.X >= x0 && e.X < x0 + leftColumnWidth) || (e.Clicks == 2 && e.X < LabelColumnWidth)))
                ExpandProperty(propEnum, !row.Expanded);
            SelectProperty(propEnum);
            RowClicked(row, e);
        }

        private void GridKeyDown(KeyEventArgs e)
        {
            EditingKeyDown(e);
            List<Property> rows = VisibleRows;
            if (e.Handled || rows.Count == 0)
                return;
            int i = rows.IndexOf(SelectedRow);
            Property row = SelectedRow;
            if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Home)
                row = rows[e.KeyCode == Keys.Home ? 0 : Math.Max(0, i - 1)];
            else if (e.KeyCode == Keys.Down || e.KeyCode == Keys.End)
                row = rows[e.KeyCode == Keys.End ? rows.Count - 1 : Math.Min(rows.Count - 1, i + 1)];
            else if ((e.KeyCode == Keys.Left || e.KeyCode == Keys.Right) && row != null && HasVisibleChildren(row))
                ExpandProperty(SelectedPropertyEnumerator, e.KeyCode == Keys.Right);
            else
                return;
            e.Handled = true;
            SelectProperty(new PropertyVisibleDeepEnumerator(this, row));
        }

        /// <summary>In TabNavigationOnly, Tab and Shift+Tab select the next and previous row; past the last and first row they leave the grid.</summary>
        protected override bool ProcessTabKey(bool forward)
        {
            if (NavigationKeyMode != NavigationKeyModes.TabNavigationOnly)
                return base.ProcessTabKey(forward);
            int i = VisibleRows.IndexOf(SelectedRow) + (forward ? 1 : -1);
            return i >= 0 && i < VisibleRows.Count && SelectProperty(new PropertyVisibleDeepEnumerator(this, VisibleRows[i]));
        }

        /// <summary>
        /// Windows Forms hands an unhandled HelpRequested on to the parent control, Mono does not: the
        /// pane, the in-place controls and their parts hand it on to the grid.
        /// </summary>
        private void HandHelpOn(Control ctrl)
        {
            ctrl.HelpRequested += (s, e) => { if (!e.Handled) OnHelpRequested(e); };
            ctrl.ControlAdded += (s, e) => HandHelpOn(e.Control);
            foreach (Control child in ctrl.Controls)
                HandHelpOn(child);
        }

        private void PaintRows(Graphics g, Rectangle clip)
        {
            using (SolidBrush back = new SolidBrush(BackColor))
                g.FillRectangle(back, clip);
            foreach (Property row in VisibleRows)
            {
                Rectangle r = new Rectangle(0, row.Top - scrollPos, ContentWidth, RowHeight(row));
                if (r.Bottom >= clip.Top && r.Top <= clip.Bottom)
                    PaintRow(g, row, r);
            }
        }

        private void PaintRow(Graphics g, Property row, Rectangle r)
        {
            bool category = IsCategory(row);
            int x0 = row.DisplayDepth * leftColumnWidth, labelX = LabelIndent(row), split = LabelColumnWidth, lineHeight = BasicPropertyHeight;
            Color lineColor = SystemColors.Control;
            Color labelFore = row.Selected ? HighlightedTextColor : !row.Enabled ? DisabledForeColor : !row.ForeColor.IsEmpty ? row.ForeColor : LabelForeColor.IsEmpty ? ForeColor : LabelForeColor;
            Color labelBack = row.Selected ? (ContainsFocus ? SelectedBackColor : SelectedNotFocusedBackColor) : row.BackColor;
            Font font = row.Font ?? Font;
            using (SolidBrush margin = new SolidBrush(category && !row.BackColor.IsEmpty ? row.BackColor : lineColor))
                g.FillRectangle(margin, 0, r.Y, category ? r.Width : leftColumnWidth, r.Height);
            Rectangle label = new Rectangle(x0 + leftColumnWidth, r.Y, (category || row.IsHyperLink ? r.Right : split) - x0 - leftColumnWidth, r.Height - 1);
            if (!labelBack.IsEmpty)
                using (SolidBrush b = new SolidBrush(labelBack))
                    g.FillRectangle(b, label);
            if (HasVisibleChildren(row))
                DrawGlyph(g, new Rectangle(x0, r.Y, leftColumnWidth, lineHeight), row.Expanded);
            Image image = RowImage(row);
            if (image != null)
                g.DrawImage(image, labelX - ImageList.ImageSize.Width - 2, r.Y + (lineHeight - ImageList.ImageSize.Height) / 2, ImageList.ImageSize.Width, ImageList.ImageSize.Height);
            Rectangle text = new Rectangle(labelX + 2, r.Y, Math.Max(0, label.Right - labelX - 2), lineHeight);
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix | (((int)EllipsisMode & 1) != 0 ? TextFormatFlags.EndEllipsis : 0);
            if (category)
            {
                using (Font bold = new Font(font, FontStyle.Bold))
                    TextRenderer.DrawText(g, row.DisplayName, bold, text, labelFore, flags);
                RootCategory root = row as RootCategory;
                if (root != null && !string.IsNullOrEmpty(root.ValueText))
                    TextRenderer.DrawText(g, root.ValueText, font, new Rectangle(split + 3, r.Y, Math.Max(0, r.Right - split - 3), lineHeight), labelFore, flags);
                return;
            }
            if (row.IsHyperLink)
                using (Font link = new Font(font, FontStyle.Underline))
                    TextRenderer.DrawText(g, row.DisplayName, link, text, row.Selected || !row.Enabled ? labelFore : Color.Blue, flags);
            else
                TextRenderer.DrawText(g, row.DisplayName, font, text, labelFore, flags);
            if (row.Value != null)
                PaintValue(g, row, row.GetValueRect(r));
            using (Pen pen = new Pen(lineColor))
            {
                g.DrawLine(pen, leftColumnWidth, r.Bottom - 1, r.Right, r.Bottom - 1);
                if (!row.IsHyperLink)
                    g.DrawLine(pen, split, r.Y, split, r.Bottom - 1);
            }
        }

        private void PaintValue(Graphics g, Property row, Rectangle valueRect)
        {
            PropertyValue value = row.Value;
            Color fore = !row.Enabled ? DisabledForeColor
                : value.IsReadOnly(value.OwnerEnumerator) ? (ReadOnlyVisual == ReadOnlyVisuals.Disabled ? DisabledForeColor : ReadOnlyForeColor)
                : value.ForeColor.IsEmpty ? ForeColor : value.ForeColor;
            using (SolidBrush b = new SolidBrush(value.BackColor))
                g.FillRectangle(b, valueRect);
            Region clip = g.Clip;
            g.SetClip(valueRect, System.Drawing.Drawing2D.CombineMode.Intersect);
            PropertyLook look = row.EffectiveLook;
            if (look != null)
                look.OnDraw(g, valueRect, fore);
            else
                value.DrawValue(g, valueRect, fore, value.OwnerEnumerator, value.DisplayString, false, PropertyValue.DrawValueIn.Grid);
            g.Clip = clip;
        }

        private static void DrawGlyph(Graphics g, Rectangle cell, bool expanded)
        {
            Rectangle box = new Rectangle(cell.X + (cell.Width - 9) / 2, cell.Y + (cell.Height - 9) / 2, 8, 8);
            g.FillRectangle(SystemBrushes.Window, box);
            g.DrawRectangle(SystemPens.ControlDark, box);
            g.DrawLine(SystemPens.ControlText, box.X + 2, box.Y + 4, box.X + 6, box.Y + 4);
            if (!expanded)
                g.DrawLine(SystemPens.ControlText, box.X + 4, box.Y + 2, box.X + 4, box.Y + 6);
        }

        private static Bitmap ToolbarImage(bool alphabetical)
        {
            Bitmap b = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(b))
            using (Font f = new Font(FontFamily.GenericSansSerif, 6f, FontStyle.Bold))
            {
                if (alphabetical)
                {
                    g.DrawString("A", f, Brushes.Black, 0, -1);
                    g.DrawString("Z", f, Brushes.Black, 0, 7);
                    g.DrawLines(Pens.Black, new[] { new Point(10, 11), new Point(12, 13), new Point(14, 11), new Point(12, 13), new Point(12, 2) });
                }
                else
                    for (int y = 1; y < 16; y += 5)
                    {
                        g.FillRectangle(Brushes.DimGray, 1, y, 4, 4);
                        g.DrawLine(Pens.Black, 7, y + 2, 15, y + 2);
                    }
            }
            return b;
        }

        protected virtual void OnPropertyChanging(PropertyChangingEventArgs e) { }
        /// <summary>A value changed: repaints.</summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) => pane.Invalidate();
        /// <summary>A row was selected: repaints.</summary>
        protected virtual void OnPropertySelected(PropertySelectedEventArgs e) => pane.Invalidate();
        protected virtual void OnValueValidation(ValueValidationEventArgs e) { }
        /// <summary>A commit ended: repaints.</summary>
        protected virtual void OnEndCommitChanges(CommitChangesEventArgs e) => pane.Invalidate();
        protected virtual void OnHyperLinkPropertyClicked(PropertyHyperLinkClickedEventArgs e) { }
        protected virtual void OnPropertyButtonClicked(PropertyButtonClickedEventArgs e) { }
        protected virtual void OnPropertyExpanded(PropertyExpandedEventArgs e) { }
        /// <summary>An up/down step; the handler may rewrite e.Value.</summary>
        protected virtual void OnPropertyUpDown(PropertyUpDownEventArgs e) { }
        protected virtual void OnInPlaceCtrlCreated(InPlaceCtrlCreatedEventArgs e) { }
        protected virtual void OnInPlaceCtrlVisible(InPlaceCtrlVisibleEventArgs e) { }
        /// <summary>An in-place control was hidden: repaints its cell.</summary>
        protected virtual void OnInPlaceCtrlHidden(InPlaceCtrlVisibleEventArgs e) => pane.Invalidate();

        /// <summary>Registers the built-in feels; called at the end of the constructor.</summary>
        partial void InitEditing();

        /// <summary>The selection moved from previous (may be null) to SelectedRow (may be null).</summary>
        partial void SelectionChanged(Property previous);

        /// <summary>A mouse press on row, after selection and glyph handling.</summary>
        partial void RowClicked(Property row, MouseEventArgs e);

        /// <summary>A key on InternalGrid, before the navigation keys; set e.Handled to take it.</summary>
        partial void EditingKeyDown(KeyEventArgs e);

        /// <summary>Rows moved, scrolled, resized or changed state: reposition or hide the in-place control.</summary>
        partial void LayoutChanged();

        /// <summary>The control painting the rows.</summary>
        private sealed class GridPane : Control
        {
            private readonly PropertyGrid grid;

            public GridPane(PropertyGrid grid)
            {
                this.grid = grid;
                SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            }

            protected override void OnPaint(PaintEventArgs e) => grid.PaintRows(e.Graphics, e.ClipRectangle);

            protected override void OnResize(EventArgs e)
            {
                base.OnResize(e);
                grid.UpdateScroll();
                grid.LayoutChanged();
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                grid.GridMouseDown(e);
            }

            protected override void OnMouseWheel(MouseEventArgs e)
            {
                base.OnMouseWheel(e);
                grid.ScrollTo(grid.scrollPos - e.Delta / 120 * 3 * grid.BasicPropertyHeight);
            }

            protected override bool IsInputKey(Keys keyData)
            {
                Keys key = keyData & Keys.KeyCode;
                return (key >= Keys.End && key <= Keys.Down) || base.IsInputKey(keyData);
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                base.OnKeyDown(e);
                grid.GridKeyDown(e);
            }
        }
    }
}
