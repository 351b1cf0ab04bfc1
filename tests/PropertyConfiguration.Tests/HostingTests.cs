/*
 * Tests for hosting the property configurator as a modal dialog or as an embedded control, all
 * driven through the WinForms message loop. ShowModal hooks Application.Idle so that test code
 * runs inside the dialog's own modal loop once the form is visible. It then closes the dialog, so
 * ShowDialog can return a result for the asserts. The model types at the end of the file feed the
 * plug-in lookup. ModelAdapter is found by its attribute for ISomeTestModel, and its static Last
 * field lets a test reach the instance the configurator created itself. Because Last is static,
 * that state carries across tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using torneTec.Common.PropertyConfiguration;
using torneTec.Common.PropertyConfiguration.Adapter;
using Xunit;

namespace PropertyConfiguration.Tests
{
    public class HostingTests
    {
        /// <summary>
        /// Shows the modal dialog and runs <paramref name="whileOpen"/> on its form once it is up.
        /// </summary>
        internal static DialogResult ShowModal(PropertyConfiguratorModal configurator, object dataSource, Action<PropertyConfiguratorDialogForm> whileOpen)
        {
            // Declared as null first so that the anonymous method can name itself and remove
            // itself from Application.Idle.
            EventHandler idle = null;
            idle = delegate
            {
                // Idle fires many times before the form exists and is shown, so each pass looks
                // for a visible dialog form and does nothing until one appears.
                PropertyConfiguratorDialogForm form = Application.OpenForms.OfType<PropertyConfiguratorDialogForm>().FirstOrDefault();
                if (form != null && form.Visible)
                {
                    // Unhooked before whileOpen runs, because whileOpen clicks buttons or closes
                    // the form, which pumps more messages and raises Idle again. Without this, the
                    // callback would run a second time.
                    Application.Idle -= idle;
                    whileOpen(form);
                }
            };
            Application.Idle += idle;
            // Blocks in the modal loop until whileOpen, or a Showing handler, ends the dialog. The
            // idle hook above is the only way test code runs while it is open.
            return configurator.ShowDialog(dataSource, null, "Test");
        }

        internal static PropertyConfiguratorModal Modal(TestAdapter adapter, RecordingWrapper messages = null, IHelpProvider help = null)
        {
            // Passes null as the fourth argument; in CallersOwnCallbackIsHandedToTheAdapter that
            // slot carries a callback. A null adapter leaves the configurator to look one up
            // through the plug-ins.
            return new PropertyConfiguratorModal(help, adapter, messages ?? new RecordingWrapper(), null);
        }

        [Fact]
        public void ModalDialogWithCallersAdapterShowsTreeAndGivesResult()
        {
            PropertyValue name = new PropertyValue("Name", "pump");
            TestAdapter adapter = new TestAdapter(name);
            RecordingWrapper messages = new RecordingWrapper();
            using (PropertyConfiguratorModal configurator = new PropertyConfiguratorModal(null, adapter, messages, null))
            {
                string title = null;
                int nodes = 0;
                DialogResult result = ShowModal(configurator, new object(), form =>
                {
                    title = form.Text;
                    // GetNodeCount(true) counts nodes in all subtrees, so the expected 2 is the
                    // whole tree built from the one-property adapter.
                    nodes = configurator.ConfiguratorUserControl.PropertyNavigatorCtrl.GetNodeCount(true);
                    configurator.ConfiguratorUserControl.ButtonPanel.OKButton.PerformClick();
                });
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("Test", title);
                Assert.Equal(2, nodes);
                // The configurator hands its own callback to the adapter it was given, and builds
                // that adapter exactly once per show.
                Assert.Same(configurator.ConfiguratorCallback, adapter.Callback);
                Assert.Equal(1, adapter.Builds);
            }
        }

        [Fact]
        public void ModalDialogFindsThePluginAdapterByTheModelsInterfaceAndDisposesIt()
        {
            // With no adapter given, the configurator has to find ModelAdapter through its
            // DataSourceAdapterPlugin attribute, because Model implements ISomeTestModel.
            using (PropertyConfiguratorModal configurator = new PropertyConfiguratorModal())
            {
                int nodes = 0;
                DialogResult result = ShowModal(configurator, new Model(), form =>
                {
                    nodes = configurator.ConfiguratorUserControl.PropertyNavigatorCtrl.GetNodeCount(true);
                    configurator.ConfiguratorUserControl.ButtonPanel.OKButton.PerformClick();
                });
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(2, nodes);
                // Last is the most recently constructed ModelAdapter, which here is the one the
                // configurator created. One disposal shows the configurator disposes the adapter
                // it created itself.
                Assert.Equal(1, ModelAdapter.Last.Disposals);
            }
        }

        [Fact]
        public void PluginLookupReportsThePluginFoundAndCreatesItsAdapter()
        {
            // Clears the manager's static plug-in cache so the lookup runs again in this test.
            // Without this, a lookup from an earlier test would be reused and its messages would
            // not reach this RecordingWrapper.
            typeof(AdapterPluginManager).GetField("plugins", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            RecordingWrapper messages = new RecordingWrapper();
            AdapterPluginManager manager = new AdapterPluginManager(new PropertyConfiguratorContext(CultureInfo.InvariantCulture, messages));
            IDataSourceAdapter adapter;
            Assert.True(manager.TryGetAdapter(new Model(), out adapter));
            Assert.IsType<ModelAdapter>(adapter);
            // A plain object implements no interface that any plug-in is registered for, so no
            // adapter is returned.
            Assert.False(manager.TryGetAdapter(new object(), out adapter));
            List<string> names = messages.Names.ToList();
            Assert.Contains(messages.Messages, m => m.GetType().Name == "PluginFound" && m.Parameters.Contains(typeof(ModelAdapter).Assembly.FullName));
            // Every PluginFound message must come before the message that ends the lookup.
            Assert.True(names.LastIndexOf("PluginFound") < names.IndexOf("LookUpAdapterPluginsFinished"));
            Assert.DoesNotContain("AdapterPluginsNotFound", names);
        }

        [Fact]
        public void ModalDialogOpensOnTheParentWithTheChildSelected()
        {
            using (PropertyConfiguratorModal configurator = Modal(null))
            {
                Model owner = new Model();
                Part part = new Part { Owner = owner };
                // The dialog is given the Part, and the iterator maps it to its owner. The asserts
                // below then show the adapter built for the owner, with the part passed on as the
                // selected item.
                configurator.DataSourceIterator = o => ((Part)o).Owner;
                string selected = null;
                ShowModal(configurator, part, form =>
                {
                    selected = configurator.ConfiguratorUserControl.PropertyNavigatorCtrl.SelectedNode.Text;
                    form.Close();
                });
                // "Child" is selected because ModelAdapter selects that node whenever the selected
                // item is a Part.
                Assert.Equal("Child", selected);
                Assert.Same(owner, ModelAdapter.Last.DataSource);
                Assert.Same(part, ModelAdapter.Last.Selected);
            }
        }

        [Theory]
        [InlineData(true, ConfigureState.Configurable)]
        [InlineData(false, ConfigureState.NotConfigurable)]
        [InlineData(null, ConfigureState.NotSupported)]
        public void ConfigureStateTellsWhetherAPluginAdapterTakesTheObject(bool? configurable, ConfigureState expected)
        {
            // true and false give a Model that ModelAdapter accepts or rejects through its
            // Configurable flag. null gives a plain object, for which no plug-in exists, so the
            // expected state is NotSupported.
            object dataSource = configurable.HasValue ? new Model { Configurable = configurable.Value } : new object();
            using (PropertyConfiguratorModal configurator = Modal(null))
            {
                Assert.Equal(expected, configurator.GetConfigureState(dataSource));
            }
        }

        [Fact]
        public void EmbeddedControlTakesItsSizeAndCommitsEachEditAtOnce()
        {
            PropertyValue name = new PropertyValue("Name", "pump");
            using (Embedded host = new Embedded(new TestAdapter(name)))
            {
                // Undocked first; otherwise docking would override the client size set on the next
                // line.
                host.Configurator.UserControl.Dock = DockStyle.None;
                host.Configurator.SetContentSize(320, 240);
                // The edit goes straight into the property's value. Once pending messages are
                // pumped, the embedded control has written it to the model and committed once,
                // with nothing left to apply.
                host.Row(name).Property.Value.SetValue("valve");
                Embedded.Pump();
                Assert.Equal(new Size(320, 240), host.Configurator.UserControl.ClientSize);
                Assert.Equal("valve", name.Value);
                Assert.Equal(1, host.Adapter.Commits);
                Assert.False(host.Configurator.ConfiguratorUserControl.ButtonPanel.ApplyButton.Enabled);
                // Hiding the configurator hides the user control it hosts.
                host.Configurator.Visible = false;
                Assert.False(host.Configurator.UserControl.Visible);
            }
        }

        [Fact]
        public void EmbeddedControlOpensOnTheSelectedNodeOfATreeThatScrolls()
        {
            ShapedAdapter adapter = new ShapedAdapter(a =>
            {
                for (int i = 2; i <= 40; i++)
                {
                    a.RootNode.TreeNodeItems.Add(new TreeNodeItem("Section" + i) { Parent = a.RootNode });
                }
                // ElementAt(29) is the 30th child. The assert expecting Section30 means one child
                // comes before Section2, so the selection sits far enough down a list of 40 to
                // need scrolling.
                a.SelectedNode = a.RootNode.TreeNodeItems.ElementAt(29);
            });
            using (Embedded host = new Embedded(adapter))
            {
                Assert.Equal("Section30", NavigationTests.Tree(host).SelectedNode.Text);
            }
        }

        [Fact]
        public void EmbeddedConfiguratorsShareOneAdapterThroughTheIterator()
        {
            // One adapter instance serves both embedded hosts, so each SetSelectedObject rebuilds
            // it for the same owner.
            ModelAdapter adapter = new ModelAdapter();
            Model owner = new Model();
            using (Embedded first = new Embedded(adapter))
            using (Embedded second = new Embedded(adapter))
            {
                foreach (Embedded host in new[] { first, second })
                {
                    host.Configurator.DataSourceIterator = o => ((Part)o).Owner;
                    host.Configurator.SetSelectedObject(new Part { Owner = owner }, null);
                    Assert.Equal("Child", host.Configurator.ConfiguratorUserControl.PropertyNavigatorCtrl.SelectedNode.Text);
                    // After each host's selection, the shared adapter holds the owner reached
                    // through the iterator, not the part that was passed in.
                    Assert.Same(owner, adapter.DataSource);
                }
            }
        }

        [Fact]
        public void ShowingHandlerCanCancelAndGiveTheResultAndDirtyFlag()
        {
            using (PropertyConfiguratorModal configurator = Modal(new TestAdapter()))
            using (ManualResetEventSlim dirty = new ManualResetEventSlim())
            {
                // Cancelling in Showing makes ShowDialog return at once with the handler's result,
                // so no form appears and no idle hook is needed.
                configurator.ConfiguratorCallback.Showing += (s, e) => { e.Cancel = true; e.DialogResult = DialogResult.Retry; e.Dirty = true; };
                configurator.ConfigurationDirty += (s, e) => dirty.Set();
                Assert.Equal(DialogResult.Retry, configurator.ShowDialog(new object(), null, "Test"));
                // Waits up to 5 seconds instead of checking a flag at once, so the test also
                // passes if ConfigurationDirty is raised after ShowDialog has returned.
                Assert.True(dirty.Wait(5000));
            }
        }

        [Fact]
        public void ClosingReportsTheDialogsResult()
        {
            using (PropertyConfiguratorModal configurator = Modal(new TestAdapter()))
            {
                DialogResult reported = DialogResult.None;
                // The Closing event carries the dialog's result; clicking Cancel gives
                // DialogResult.Cancel.
                configurator.ConfiguratorCallback.Closing += (s, e) => reported = e.Result;
                ShowModal(configurator, new object(), form => configurator.ConfiguratorUserControl.ButtonPanel.CancelButton.PerformClick());
                Assert.Equal(DialogResult.Cancel, reported);
            }
        }

        [Fact]
        public void CallersOwnCallbackIsHandedToTheAdapter()
        {
            TestAdapter adapter = new TestAdapter();
            using (PropertyConfiguratorModal other = Modal(null))
            using (PropertyConfiguratorNonModale configurator = new PropertyConfiguratorNonModale(null, adapter, new RecordingWrapper(), other.ConfiguratorCallback))
            {
                configurator.SetSelectedObject(new object(), null);
                Assert.Same(other.ConfiguratorCallback, adapter.Callback);
            }
        }

        [Fact]
        public void LayoutPropertiesShapeTheDialog()
        {
            using (PropertyConfiguratorModal configurator = Modal(new TestAdapter()))
            {
                configurator.ShowTree = false;
                configurator.ShowToolbar = false;
                configurator.ShowDescription = false;
                configurator.SplitterOrientation = PropertyConfiguratorSplitterOrientation.Horizontal;
                configurator.DialogButtonsMode = PropertyConfiguratorDialogButtons.HideAllButtons;
                bool[] shown = null;
                Orientation orientation = Orientation.Vertical;
                ShowModal(configurator, new object(), form =>
                {
                    PropertyConfiguratorUserControl control = configurator.ConfiguratorUserControl;
                    shown = new[] { control.PropertyNavigatorCtrl.Visible, control.PropertyEditorCtrl.Toolbar.Visible, control.DocuTextBox.Visible, control.ButtonPanel.Visible };
                    // The navigator sits in a SplitterPanel, whose parent is the SplitContainer
                    // that SplitterOrientation sets.
                    orientation = ((SplitContainer)control.PropertyNavigatorCtrl.Parent.Parent).Orientation;
                    form.Close();
                });
                // Tree, toolbar, description box and button panel must all be hidden.
                Assert.Equal(new[] { false, false, false, false }, shown);
                Assert.Equal(Orientation.Horizontal, orientation);
            }
        }

        [Fact]
        public void DialogStartsWithTheConfigFilesSizeAndKeepsItsSizeAndPlaceBetweenShows()
        {
            RecordingWrapper messages = new RecordingWrapper();
            using (PropertyConfiguratorModal configurator = Modal(new TestAdapter(), messages))
            {
                Rectangle first = Rectangle.Empty, second = Rectangle.Empty;
                ShowModal(configurator, new object(), form =>
                {
                    first = form.Bounds;
                    // New bounds set during the first show must come back as the exact rectangle
                    // on the second show of the same configurator.
                    form.Bounds = new Rectangle(30, 40, 640, 420);
                    form.Close();
                });
                ShowModal(configurator, new object(), form =>
                {
                    second = form.Bounds;
                    form.Close();
                });
                Assert.DoesNotContain("ConfigFileNotFound", messages.Names);
                // The 700 by 500 starting size is expected to come from the config file, which is
                // why the test also requires that no ConfigFileNotFound message was recorded.
                Assert.Equal(new Size(700, 500), first.Size);
                Assert.Equal(new Rectangle(30, 40, 640, 420), second);
            }
        }

        [Fact]
        public void ReadOnlyDialogOffersOnlyCloseAndLocksGridAndTreeMenu()
        {
            TestAdapter adapter = new TestAdapter(new PropertyValue("Name", "pump"));
            using (PropertyConfiguratorModal configurator = Modal(adapter))
            {
                configurator.PropertyConfiguratorDialogReadOnly = true;
                // Gives the root node a context-menu entry, so that the menu has an item to show.
                configurator.ConfiguratorCallback.Showing += (s, e) => ((TreeNodeItem)adapter.RootNode).ContextMenuItems = new[] { "Rename" };
                bool[] state = null;
                string cancel = null;
                ShowModal(configurator, new object(), form =>
                {
                    PropertyConfiguratorUserControl control = configurator.ConfiguratorUserControl;
                    ContextMenuStrip menu = control.PropertyNavigatorCtrl.MenuTreeNode;
                    menu.Show(control.PropertyNavigatorCtrl, Point.Empty);
                    state = new[] { control.ButtonPanel.OKButton.Visible, control.ButtonPanel.ApplyButton.Visible, control.PropertyEditorCtrl.Enabled, menu.Visible };
                    cancel = control.ButtonPanel.CancelButton.Text;
                    menu.Close();
                    // Read-only is lifted while the dialog is still open. The value in index 3 is
                    // then replaced by whether the selected property is editable again, and the
                    // asserts expect true.
                    configurator.PropertyConfiguratorDialogReadOnly = false;
                    state[3] = control.PropertyEditorCtrl.SelectedPropertyEnumerator.Property.Enabled;
                    control.ButtonPanel.CancelButton.PerformClick();
                });
                Assert.Equal(new[] { false, false, false, true }, state);
                // The ampersand marks C as the Alt-key mnemonic in WinForms button text.
                Assert.Equal("&Close", cancel);
            }
        }
    }

    /// <summary>The model the plug-in adapter configures.</summary>
    public interface ISomeTestModel
    {
    }

    /// <summary>A part of the tests' model; its owner is its parent.</summary>
    internal class Part
    {
        /// <summary>
        /// The iterator in the tests follows this field from a part to its parent data source.
        /// </summary>
        public Part Owner;
    }

    /// <summary>
    /// The only test type that implements ISomeTestModel, and so the only one the plug-in lookup
    /// can find an adapter for.
    /// </summary>
    internal class Model : Part, ISomeTestModel
    {
        /// <summary>
        /// Read by ModelAdapter's Accepts check. Setting it false makes a Model not configurable
        /// while still being supported.
        /// </summary>
        public bool Configurable = true;
    }

    /// <summary>
    /// The test assembly's plug-in adapter for <see cref="ISomeTestModel"/>: keeps what it was handed,
    /// selects "Child" when a part is selected, counts its disposals.
    /// </summary>
    [DataSourceAdapterPlugin(typeof(ISomeTestModel))]
    internal class ModelAdapter : TestAdapter, IDataSourceAdapter
    {
        /// <summary>
        /// Set by each constructor call, so it always names the newest instance. Tests read it
        /// after the configurator has created an adapter out of their sight.
        /// </summary>
        public static ModelAdapter Last;
        public object DataSource, Selected;
        public int Disposals;

        public ModelAdapter()
            : base(new PropertyValue("Name", "pump"))
        {
            Last = this;
            // Rejects only a Model whose Configurable flag is false; every other data source
            // passes this check.
            Accepts = ds => !(ds is Model) || ((Model)ds).Configurable;
        }

        void IDataSourceAdapter.BuildDataStructure(object dataSource, object selectedItem)
        {
            // Builds the tree through the base adapter with no selected item. The next lines
            // record what the configurator actually passed in.
            BuildDataStructure(dataSource, null);
            DataSource = dataSource;
            Selected = selectedItem;
            if (selectedItem is Part)
            {
                // Child is the node that the tests expect to be selected when a part was handed
                // over.
                SelectedNode = Child;
            }
        }

        void IDisposable.Dispose()
        {
            // Counts calls without releasing anything, so a test can check that the configurator
            // disposed the adapter exactly once.
            Disposals++;
        }
    }
}
