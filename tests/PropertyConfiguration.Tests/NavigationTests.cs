/*
 * Exercises the configurator's visible behaviour through an embedded host or a modal dialog. The
 * tree is built from the adapter's TreeNodeItems and the grid from the selected node's property
 * nodes, with context menus, toolbar sorting, description pane, info bar, help and keys. Tests
 * also check the adapter's update, EnsureVisible and Refresh callbacks and accessibility
 * navigation. Each test changes state through the adapter's Callback or by setting controls
 * directly, then reads the TreeView, grid or accessibility objects. Key input is delivered by
 * handing WM_KEYDOWN or WM_CHAR messages to the focused control. ShapedAdapter lets a test reshape
 * the structure TestAdapter builds, before the configurator reads it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using torneTec.Common.MessageHandler;
using torneTec.Common.PropertyConfiguration;
using torneTec.Common.PropertyConfiguration.Adapter;
using torneTec.Common.PropertyConfiguration.Controls;
using Xunit;
using Grid = VisualHint.SmartPropertyGrid;

namespace PropertyConfiguration.Tests
{
    public class NavigationTests
    {
        /// <summary>
        /// Used as an enum property value whose combobox lists display strings in member order, so
        /// Mid shows as the second entry.
        /// </summary>
        public enum Level
        {
            Low,
            Mid,
            High
        }

        [Fact]
        public void TreeShowsTheAdaptersNodesAndSelectingOneFillsTheGrid()
        {
            PropertyValue name = new PropertyValue("Name", "pump");
            using (Embedded host = new Embedded(new TestAdapter(name)))
            {
                List<TreeNodeSelectionChangedEventArgs> changes = new List<TreeNodeSelectionChangedEventArgs>();
                // Subscribed after the build, so only the selection made below is recorded.
                host.Adapter.Callback.TreeNodeSelectionChanged += (s, e) => changes.Add(e);
                TreeNode root = Tree(host).Nodes.Cast<TreeNode>().Single();
                Assert.Equal(new[] { "Root", "Child" }, new[] { root.Text, root.Nodes[0].Text });
                Assert.NotNull(host.Row(name));
                Tree(host).SelectedNode = root.Nodes[0];
                // Exactly one change is raised, naming the new node and the one left.
                Assert.Same(host.Adapter.Child, changes.Single().Selected);
                Assert.Same(host.Adapter.RootNode, changes.Single().Previous);
                // Selecting Child replaces Root's rows with Child's, so Root's value is gone.
                Assert.Null(host.Row(name));
                Assert.NotNull(host.Row(host.Adapter.ChildValue));
            }
        }

        [Fact]
        public void NodeWithoutPropertyNodesShowsAnEmptyGridAndOnlyANotice()
        {
            // The child node keeps no property nodes at all.
            using (Embedded host = new Embedded(new ShapedAdapter(a => a.Child.PropertyNodes.Clear())))
            {
                Tree(host).SelectedNode = Tree(host).Nodes[0].Nodes[0];
                Assert.Null(host.Grid.FirstProperty.Property);
                // Single means exactly one EmptyParameterList notice, shown in the Details format.
                Assert.Equal(DialogFormat.Details, host.Messages.Messages.Single(m => m.GetType().Name == "EmptyParameterList").DialogFormat);
            }
        }

        [Fact]
        public void TreeNodesTakeTheItemsLookAndKeepTheirExpandState()
        {
            TreeNodeItem shown = new TreeNodeItem("A") { ForeColor = Color.Red, BackColor = Color.Yellow, Font = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold), ImageIndex = 1, Description = "tip", Expanded = false };
            shown.TreeNodeItems.Add(new TreeNodeItem("A1") { Parent = shown });
            // A hidden item hides its whole subtree, however deep.
            TreeNodeItem hidden = new TreeNodeItem("Hidden") { Visible = false }, inHidden = new TreeNodeItem("H1");
            hidden.TreeNodeItems.Add(inHidden);
            inHidden.TreeNodeItems.Add(new TreeNodeItem("H2"));
            TreeNodeItem broken = new TreeNodeItem("Broken");
            // A null child is a configuration error; the test expects it reported while Broken
            // itself still appears.
            broken.TreeNodeItems.Add(null);
            ShapedAdapter adapter = new ShapedAdapter(a =>
            {
                VirtualTreeNodeItem top = new VirtualTreeNodeItem("top");
                // The virtual item is not shown; its children become the tree's top-level nodes.
                top.TreeNodeItems = new List<ITreeNodeItem> { a.RootNode, hidden, shown, broken };
                a.RootNode = top;
            });
            // Two images so that ImageIndex 1 exists.
            adapter.Images = Images(2);
            using (Embedded host = new Embedded(adapter))
            {
                // Hidden and its descendants are absent; Root, A and Broken remain in the
                // adapter's order.
                Assert.Equal(new[] { "Root", "A", "Broken" }, Tree(host).Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Contains("UnexpectedConfigurationError", host.Messages.Names);
                TreeNode node = Tree(host).Nodes[1];
                Assert.Equal(new object[] { Color.Red, Color.Yellow, shown.Font, 1, "tip" }, new object[] { node.ForeColor, node.BackColor, node.NodeFont, node.ImageIndex, node.ToolTipText });
                // Root is expanded by default, while A honours Expanded = false.
                Assert.True(Tree(host).Nodes[0].IsExpanded);
                Assert.False(node.IsExpanded);
                node.Expand();
                // Refresh rebuilds the tree but keeps the expand state the user set on A.
                host.Adapter.Callback.Refresh();
                Assert.True(Tree(host).Nodes[1].IsExpanded);
            }
        }

        [Fact]
        public void TreeNodeContextMenuShowsTheItemsEntriesAndReportsTheClickedOne()
        {
            // Only Child gets menu entries, so Root must end up without a menu.
            using (Embedded host = new Embedded(new ShapedAdapter(a => a.Child.ContextMenuItems = new List<string> { "Copy", "Delete" })))
            {
                TreeNodeContextMenuClickedEventArgs clicked = null;
                host.Adapter.Callback.TreeNodeContextMenuClicked += (s, e) => clicked = e;
                TreeNode child = Tree(host).Nodes[0].Nodes[0];
                Assert.Null(Tree(host).Nodes[0].ContextMenuStrip);
                Tree(host).SelectedNode = child;
                ContextMenuStrip menu = child.ContextMenuStrip;
                // The menu is shown before its items are read and clicked.
                menu.Show(Tree(host), Point.Empty);
                Assert.Equal(new[] { "Copy", "Delete" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                menu.Items[1].PerformClick();
                Assert.Same(host.Adapter.Child, clicked.Node);
                // The click names the node and the zero-based position of the entry, so Delete is
                // 1.
                Assert.Equal(1, clicked.MenuIndex);
            }
        }

        [Fact]
        public void GridRowsShowCategoriesValuesAndTheirState()
        {
            PropertyValue speed = new PropertyValue("Speed", 12) { Unit = "mm" };
            PropertyValue colored = new PropertyValue("Colored", 1) { ForeColor = Color.Red, BackColor = Color.Yellow, ValueForeColor = Color.Blue, ImageIndex = 0 };
            PropertyValue off = new PropertyValue("Off", 1) { Enabled = false };
            PropertyValue fixedValue = new PropertyValue("Fixed", 1) { ReadOnly = true };
            PropertyValue hidden = new PropertyValue("Hidden", 1) { Visible = false };
            PropertyValue changed = new PropertyValue("Changed", 1);
            PropertyValue inner = new PropertyValue("Inner", 1);
            PropertyNode sub = new PropertyNode("Sub", 3);
            ShapedAdapter adapter = new ShapedAdapter(a =>
            {
                // Runs after TestAdapter builds its tree; the first property node of Root becomes
                // the General category.
                IPropertyNode general = a.RootNode.PropertyNodes.First();
                general.Value = 42;
                // With format "0.0" the category's value 42 is shown as "42.0".
                general.DisplayValueFormat = new DisplayValueFormatter("0.0");
                sub.Parent = general;
                inner.Parent = sub;
                sub.PropertyItems.Add(inner);
                general.PropertyItems.Add(sub);
            }, speed, colored, off, fixedValue, hidden, changed);
            // A single image so ImageIndex 0 on the row and its value is valid.
            adapter.Images = Images(1);
            using (Embedded host = new Embedded(adapter))
            {
                // Set after the build; selecting Child and then Root again rebuilds the rows, so
                // the flag is picked up.
                changed.Modified = ModificationType.Requested;
                Tree(host).SelectedNode = Tree(host).Nodes[0].Nodes[0];
                Tree(host).SelectedNode = Tree(host).Nodes[0];

                Grid.RootCategory general = (Grid.RootCategory)host.Row(adapter.RootNode.PropertyNodes.First()).Property;
                Assert.Equal(new object[] { "General", "42.0" }, new object[] { general.DisplayName, general.ValueText });
                // A property node nested under a category becomes a sub category holding its own
                // items.
                Assert.IsType<Grid.SubCategory>(host.Row(sub).Property);
                Assert.NotNull(host.Row(inner));
                Assert.Equal("mm", host.Row(speed).Property.GetValue("unit").DisplayString);
                Grid.Property row = host.Row(colored).Property;
                Assert.Equal(new object[] { Color.Red, Color.Yellow, Color.Blue, 0, 0, adapter.Images }, new object[] { row.ForeColor, row.BackColor, row.Value.ForeColor, row.ImageIndex, row.Value.ImageIndex, row.Value.ImageList });
                Assert.False(host.Row(off).Property.Enabled);
                Assert.True(host.Row(fixedValue).Property.Value.ReadOnly);
                Assert.Null(host.Row(hidden));
                // A requested modification marks the value as not default; an untouched one stays
                // default.
                Assert.False(host.Row(changed).Property.Value.IsDefault);
                Assert.True(host.Row(speed).Property.Value.IsDefault);
            }
        }

        [Fact]
        public void ToolbarSwitchesBetweenCategorizedAndAlphabeticalRows()
        {
            using (Embedded host = new Embedded(new TestAdapter(new PropertyValue("Beta", 1), new PropertyValue("Alpha", 2))))
            {
                host.Configurator.ShowToolbar = true;
                ToolStrip bar = host.Grid.Toolbar;
                // The second toolbar button sorts alphabetically.
                bar.Items[1].PerformClick();
                Assert.Equal(new[] { "Alpha", "Beta" }, Shown(host));
                Tree(host).SelectedNode = Tree(host).Nodes[0].Nodes[0];
                Tree(host).SelectedNode = Tree(host).Nodes[0];
                // The alphabetical order survives reselecting the node.
                Assert.Equal(new[] { "Alpha", "Beta" }, Shown(host));
                bar.Items[0].PerformClick();
                // The first button restores categories: General, then the values in the adapter's
                // order, Beta before Alpha.
                Assert.Equal(new[] { "General", "Beta", "Alpha" }, Shown(host));
            }
        }

        [Theory]
        [InlineData("Pressure at the inlet", "Inlet pressure\nPressure at the inlet")]
        [InlineData(@"{\rtf1\ansi Pressure at the {\b inlet}}", "Pressure at the inlet")]
        public void DescriptionPaneShowsTheSelectedPropertysHeadlineAndText(string description, string shown)
        {
            PropertyValue pressure = new PropertyValue("Pressure", 2.5) { DisplayName = "Inlet pressure", Description = description };
            using (Embedded host = new Embedded(new TestAdapter(new PropertyValue("First", 1), pressure)))
            {
                PropertySelectionChangedEventArgs selected = null;
                host.Adapter.Callback.PropertySelectionChanged += (s, e) => selected = e;
                // Selecting the row raises PropertySelectionChanged with the adapter's item.
                host.Grid.SelectProperty(host.Row(pressure));
                Assert.Same(pressure, selected.PropertyItem);
                RichTextBox box = host.Configurator.ConfiguratorUserControl.DocuTextBox;
                Assert.Equal(shown, box.Text.Replace("\r", "").Trim());
                box.Select(box.Text.IndexOf("Pressure"), 1);
                Assert.False(box.SelectionFont.Bold);
            }
        }

        [Fact]
        public void InfoBarShowsTheItemsTheAdapterAddsAboveTheGrid()
        {
            using (Embedded host = new Embedded(new TestAdapter(new PropertyValue("Name", "pump"))))
            {
                IPropertyConfigurationInfoBar bar = host.Adapter.Callback.PropertyInfoBar;
                Assert.False(bar.Visible);
                // AddItem returns the new item's index, 0 for the first.
                Assert.Equal(0, bar.AddItem(new PropertyConfigurationInfoBarItem("Mode", "Offline")));
                Assert.True(bar.Visible);
                Assert.Equal("Offline", bar.InfoBarItems.Single().Value);
                // A visible bar pushes the grid down; removing the last item hides the bar and
                // moves the grid back to the top.
                Assert.True(host.Grid.Top > 0);
                // A visibility handler may unsubscribe itself; the handlers after it still run.
                PropertyConfigurationInfoBarItem item = bar.InfoBarItems.Single();
                int seen = 0;
                EventHandler<EventArgs> once = null;
                // Removes itself on its first call while the event is being raised.
                once = (s, e) => item.VisibleChangedHandler -= once;
                item.VisibleChangedHandler += once;
                item.VisibleChangedHandler += (s, e) => seen++;
                item.Visible = false;
                // The second handler still ran once, although the first changed the subscriber
                // list during the raise.
                Assert.Equal(1, seen);
                bar.RemoveLastItem();
                Assert.Equal(0, bar.Count);
                Assert.False(bar.Visible);
                Assert.Equal(0, host.Grid.Top);
            }
        }

        [Theory]
        [InlineData(true, 42)]
        [InlineData(false, 7)]
        public void HelpShowsTheTopicOfTheSelectedPropertyOrNode(bool onGrid, int topic)
        {
            PropertyValue pressure = new PropertyValue("Pressure", 1) { HelpId = 42 };
            RecordingHelp help = new RecordingHelp();
            using (Embedded host = new Embedded(new ShapedAdapter(a => a.RootNode.HelpId = 7, pressure), help))
            {
                // The in-place control stands in for the grid's focused part; the tree for the
                // node pane.
                Control pressed = onGrid ? host.Grid.InPlaceControl : Tree(host);
                typeof(Control).GetMethod("OnHelpRequested", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pressed, new object[] { new HelpEventArgs(Point.Empty) });
                Assert.Equal(topic, help.Id);
                // Reset so the help button's request is seen on its own.
                help.Id = -1;
                // All buttons are shown so that the help button is present.
                host.Configurator.ConfiguratorUserControl.DialogButtonsMode = PropertyConfiguratorDialogButtons.ShowAllButtons;
                host.Configurator.ConfiguratorUserControl.ButtonPanel.HelpButton.PerformClick();
                Assert.Equal(topic, help.Id);
            }
        }

        [Theory]
        [InlineData(Keys.Enter, DialogResult.OK)]
        [InlineData(Keys.Escape, DialogResult.Cancel)]
        public void EnterConfirmsAndEscCancelsTheDialog(Keys key, DialogResult expected)
        {
            using (PropertyConfiguratorModal configurator = HostingTests.Modal(new TestAdapter(new PropertyValue("Name", "pump"))))
            {
                Grid.PropertyGrid.NavigationKeyModes mode = Grid.PropertyGrid.NavigationKeyModes.Default;
                DialogResult result = HostingTests.ShowModal(configurator, new object(), form =>
                {
                    mode = configurator.ConfiguratorUserControl.PropertyEditorCtrl.NavigationKeyMode;
                    Control focused = form;
                    // Follows ActiveControl down to the innermost focused control, which is where
                    // a key press would land.
                    while (focused is ContainerControl && ((ContainerControl)focused).ActiveControl != null)
                    {
                        focused = ((ContainerControl)focused).ActiveControl;
                    }
                    // 0x0100 is WM_KEYDOWN for the key under test.
                    Message down = Message.Create(focused.Handle, 0x0100, (IntPtr)key, IntPtr.Zero);
                    focused.PreProcessMessage(ref down);
                    // If the key did not close the dialog, Abort closes it anyway, so the test
                    // fails on the result instead of hanging.
                    if (form.DialogResult == DialogResult.None)
                    {
                        form.DialogResult = DialogResult.Abort;
                    }
                });
                Assert.Equal(expected, result);
                // The grid's navigation key mode follows the EditorTabbedBrowsing setting as
                // loaded in this domain.
                Assert.Equal(PropertyConfiguratorSettings.editorTabbedBrowsing ? Grid.PropertyGrid.NavigationKeyModes.TabNavigationOnly : Grid.PropertyGrid.NavigationKeyModes.Default, mode);
            }
        }

        [Fact]
        public void WithTabbedBrowsingTabGoesFromRowToRowAndLeavesTheGridPastTheLast()
        {
            // The setting is read from the config file, so the probe runs where the config has it
            // switched on.
            string shown = InfrastructureTests.InFreshDomain(config => InfrastructureTests.Set(config, "EditorTabbedBrowsing", "true"), probe => probe.TabThroughRows());
            Assert.Equal("Beta True Beta False", shown);
        }

        [Fact]
        public void AdapterUpdatesTheShownRows()
        {
            PropertyValue count = new PropertyValue("Count", 5);
            PropertyValue level = new PropertyValue("Level", Level.Mid) { PropertyControl = new PropertyComboboxCtrl(new List<string> { "low", "mid", "high" }) };
            PropertyValue note = new PropertyValue("Note", "x");
            PropertyValue gone = new PropertyValue("Gone", 1);
            // Each update below sets flags that name the parts of a row to reread; the assertions
            // check each named part.
            using (Embedded host = new Embedded(new TestAdapter(count, level, note, gone)))
            {
                // Level.Mid is the second member, so the second display string "mid" is shown.
                Assert.Equal("mid", host.Row(level).Property.Value.DisplayString);
                count.Value = 7;
                count.DisplayName = "Total";
                count.ReadOnly = true;
                count.Modified = level.Modified = ModificationType.Requested;
                ((PropertyComboboxCtrl)level.PropertyControl).DisplayValues = new List<string> { "L", "M", "H" };
                note.Enabled = gone.Visible = false;
                // A range attaches a validator to the row's value.
                note.Range = new PropertyValueRange<int>(0, 3, 1);
                host.Adapter.Callback.UpdatePropertyItems(
                    new PropertyItemChangedEventArgs(count, PropertyItemChangeStates.Value | PropertyItemChangeStates.DisplayName | PropertyItemChangeStates.ReadOnly),
                    new PropertyItemChangedEventArgs(level, PropertyItemChangeStates.DisplayValues),
                    new PropertyItemChangedEventArgs(note, PropertyItemChangeStates.Enable | PropertyItemChangeStates.Range),
                    new PropertyItemChangedEventArgs(gone, PropertyItemChangeStates.Visible));
                Grid.Property row = host.Row(count).Property;
                Assert.Equal(new object[] { "7", "Total", true }, new object[] { row.Value.DisplayString, row.DisplayName, row.Value.ReadOnly });
                Assert.Equal("M", host.Row(level).Property.Value.DisplayString);
                Assert.False(host.Row(note).Property.Enabled);
                Assert.NotNull(host.Row(note).Property.Value.Validator);
                // A value made invisible is taken out of the grid.
                Assert.Null(host.Row(gone));
            }
        }

        [Fact]
        public void AdapterUpdatesTheTreeNodes()
        {
            using (Embedded host = new Embedded(new TestAdapter()))
            {
                TreeNodeItem child = host.Adapter.Child;
                child.DisplayName = "Pump 2";
                // A DisplayName change renames the tree node in place.
                host.Adapter.Callback.UpdateTreeNodeItems(new TreeNodeItemChangedEventArgs(child, TreeNodeItemChangeState.DisplayName));
                Assert.Equal("Pump 2", Tree(host).Nodes[0].Nodes[0].Text);
                child.ForeColor = Color.Red;
                // Refresh rereads the node's look, here its fore colour.
                host.Adapter.Callback.UpdateTreeNodeItems(new TreeNodeItemChangedEventArgs(child, TreeNodeItemChangeState.Refresh));
                Assert.Equal(Color.Red, Tree(host).Nodes[0].Nodes[0].ForeColor);
                host.Adapter.RootNode.TreeNodeItems.Add(new TreeNodeItem("Valve") { Parent = host.Adapter.RootNode });
                // ChildAdded on the parent adds a tree node for the new child after the existing
                // one.
                host.Adapter.Callback.UpdateTreeNodeItems(new TreeNodeItemChangedEventArgs(host.Adapter.RootNode, TreeNodeItemChangeState.ChildAdded));
                Assert.Equal(new[] { "Pump 2", "Valve" }, Tree(host).Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        [Fact]
        public void EnsureVisibleSelectsTheNodeAndScrollsToTheProperty()
        {
            // Forty values make a list taller than the grid, so the last one starts out of view.
            PropertyValue[] values = Enumerable.Range(0, 40).Select(i => new PropertyValue("V" + i, i)).ToArray();
            using (Embedded host = new Embedded(new TestAdapter(values)))
            {
                // Child is selected first, so EnsureVisible must switch back to the node that owns
                // the value.
                Tree(host).SelectedNode = Tree(host).Nodes[0].Nodes[0];
                Assert.True(host.Adapter.Callback.EnsureVisible(values[39]));
                Assert.Same(host.Adapter.RootNode, Tree(host).SelectedNode.Tag);
                Grid.PropertyEnumerator row = host.Row(values[39]);
                Assert.True(row.Property.Selected);
                // The row's rectangle lies inside the pane, so the grid scrolled to it.
                Assert.True(host.Grid.InternalGrid.ClientRectangle.Contains(host.Grid.GetItemRect(row)));
            }
        }

        [Fact]
        public void RefreshRebuildsTreeAndGridFromTheAdapter()
        {
            using (Embedded host = new Embedded(new TestAdapter(new PropertyValue("Name", "pump"))))
            {
                IPropertyNode general = host.Adapter.RootNode.PropertyNodes.First();
                PropertyValue added = new PropertyValue("Added", 1) { Parent = general };
                general.PropertyItems.Add(added);
                host.Adapter.RootNode.TreeNodeItems.Add(new TreeNodeItem("Valve") { Parent = host.Adapter.RootNode });
                // Additions made behind the configurator's back show only after Refresh.
                Assert.Null(host.Row(added));
                host.Adapter.Callback.Refresh();
                Assert.NotNull(host.Row(added));
                // Root, Child and Valve make 3.
                Assert.Equal(3, Tree(host).GetNodeCount(true));
            }
        }

        [Fact]
        public void AccessibilityObjectsLeadFromTheGridToRowsCellsAndTheInPlaceControl()
        {
            PropertyValue speed = new PropertyValue("Speed", 12) { Unit = "mm" };
            using (Embedded host = new Embedded(new TestAdapter(speed, new PropertyValue("Name", "pump"))))
            {
                // Child 1 of the grid's accessible object is the table of rows.
                AccessibleObject table = host.Grid.AccessibilityObject.GetChild(1);
                Assert.Equal(AccessibleRole.Table, table.Role);
                // General, Speed and Name make 3 rows.
                Assert.Equal(3, table.GetChildCount());
                AccessibleObject row = table.GetChild(1);
                Assert.Equal("Speed", row.Name);
                // A row's child 0 is the label cell; Next moves to the value cell, whose value
                // includes the unit.
                AccessibleObject value = row.GetChild(0).Navigate(AccessibleNavigation.Next);
                Assert.Equal("12 mm", value.Value);
                // The default action on the value cell opens the in-place editor.
                value.DoDefaultAction();
                Assert.Equal("dsPropInPlaceEdit", host.Grid.InPlaceControl.AccessibleName);
                Assert.Equal("Name", row.Navigate(AccessibleNavigation.Next).Name);
            }
        }

        [Fact]
        public void AccessibleEditOnAnUnselectedRowSelectsItAndTypedDigitsReachItsUpDown()
        {
            PropertyValue count = new PropertyValue("Count", 5) { PropertyControl = new PropertyUpDownCtrl() };
            using (Embedded host = new Embedded(new TestAdapter(new PropertyValue("Name", "pump"), count)))
            {
                AccessibleObject table = host.Grid.AccessibilityObject.GetChild(1);
                table.GetChildCount();
                // Row 2 is Count after General and Name; its child 1 is the value cell, whose
                // default action must first select the unselected row.
                table.GetChild(2).GetChild(1).DoDefaultAction();
                Assert.True(host.Row(count).Property.Selected);
                // A typed digit goes to the focused control (key input does not reach windows under Xvfb).
                Control focused = host.Form;
                // Walks down through the child that contains focus until the focused control
                // itself.
                while (!focused.Focused)
                {
                    focused = focused.Controls.Cast<Control>().First(c => c.ContainsFocus);
                }
                // 0x0102 is WM_CHAR carrying the digit 7.
                Message digit = Message.Create(focused.Handle, 0x0102, (IntPtr)'7', IntPtr.Zero);
                // Calling WndProc directly delivers the character as if the window had received
                // it.
                typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(focused, new object[] { digit });
                // The digit reaches the text box inside the up-down control.
                Assert.Equal("7", host.Grid.InPlaceControl.Controls.OfType<TextBox>().Single().Text);
            }
        }

        [Theory]
        [InlineData(1, -1, AccessibleNavigation.Next, "Beta")]
        [InlineData(1, -1, AccessibleNavigation.Down, "Beta")]
        [InlineData(2, -1, AccessibleNavigation.Next, null)]
        [InlineData(1, -1, AccessibleNavigation.Up, "General")]
        [InlineData(0, -1, AccessibleNavigation.Previous, null)]
        [InlineData(1, 0, AccessibleNavigation.Next, "dsPropVal_Alpha")]
        [InlineData(1, 1, AccessibleNavigation.Next, null)]
        [InlineData(1, 1, AccessibleNavigation.Previous, "dsPropLbl_Alpha")]
        [InlineData(1, 0, AccessibleNavigation.Up, null)]
        public void AccessibleNavigationMovesBetweenRowsAndCells(int row, int cell, AccessibleNavigation direction, string reached)
        {
            using (Embedded host = new Embedded(new TestAdapter(new PropertyValue("Alpha", 1), new PropertyValue("Beta", 2))))
            {
                // A fresh table: rows start from its selected row, which another table selects.
                AccessibleObject table = host.Grid.AccessibilityObject.GetChild(1);
                if (cell < 0)
                {
                    // Selection goes through a second table object, so the first one learns of it
                    // only as the grid's selected row.
                    host.Grid.AccessibilityObject.GetChild(1).GetChild(row).Select(AccessibleSelection.TakeSelection);
                }
                AccessibleObject start = cell < 0 ? table.GetSelected() : table.GetChild(row).GetChild(cell);
                AccessibleObject end = start.Navigate(direction);
                Assert.Equal(reached, end == null ? null : end.Name);
            }
        }

        internal static PropertyNavigator Tree(Embedded host)
        {
            return host.Configurator.ConfiguratorUserControl.PropertyNavigatorCtrl;
        }

        /// <summary>The labels of the grid's shown rows, top to bottom.</summary>
        private static string[] Shown(Embedded host)
        {
            List<string> names = new List<string>();
            // Walks the visible rows, including nested ones, from the first until the enumerator
            // reaches its right bound.
            for (Grid.PropertyEnumerator pe = host.Grid.FirstProperty.GetVisibleDeepEnumerator().MoveFirst(); pe != pe.RightBound; pe.MoveNext())
            {
                names.Add(pe.Property.DisplayName);
            }
            return names.ToArray();
        }

        /// <summary>
        /// Blank 16 by 16 images, only so that image indexes exist.
        /// </summary>
        private static ImageList Images(int count)
        {
            ImageList images = new ImageList();
            for (int i = 0; i < count; i++)
            {
                images.Images.Add(new Bitmap(16, 16));
            }
            return images;
        }
    }

    /// <summary>
    /// A <see cref="TestAdapter"/> whose tree the test reshapes after each build.
    /// </summary>
    internal class ShapedAdapter : TestAdapter, IDataSourceAdapter
    {
        /// <summary>
        /// Called with the adapter after each build; it may replace or alter any part of the
        /// structure.
        /// </summary>
        private readonly Action<TestAdapter> shape;

        public ShapedAdapter(Action<TestAdapter> shape, params PropertyValue[] values)
            : base(values)
        {
            this.shape = shape;
        }

        void IDataSourceAdapter.BuildDataStructure(object dataSource, object selectedItem)
        {
            // Builds the usual TestAdapter structure first, so shape always edits a complete tree.
            BuildDataStructure(dataSource, selectedItem);
            // ShapedAdapter lists IDataSourceAdapter again, so this explicit method is what the
            // configurator calls through the interface.
            shape(this);
        }
    }
}
