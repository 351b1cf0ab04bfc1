/*
 * Test doubles for the property configurator. RecordingWrapper captures submitted messages.
 * TestAdapter builds a fixed two-level tree of nodes and values, and counts builds and commits.
 * Embedded hosts a non-modal configurator in a shown form, wired to both doubles. Its constructor
 * adds the control, shows the form, selects a data source, makes the configurator visible and
 * pumps messages, so a test can read the grid straight away. Row then finds the grid row whose tag
 * is a given value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.Common.PropertyConfiguration;
using torneTec.Common.PropertyConfiguration.Adapter;
using Grid = VisualHint.SmartPropertyGrid;

namespace PropertyConfiguration.Tests
{
    /// <summary>
    /// The tests' own message wrapper: keeps every submitted message.
    /// </summary>
    internal class RecordingWrapper : IMessageWrapper
    {
        /// <summary>
        /// Messages are kept in submission order. Names maps them to their runtime type names,
        /// evaluated lazily on each read.
        /// </summary>
        public readonly List<BaseMessage> Messages = new List<BaseMessage>();

        public IEnumerable<string> Names
        {
            get { return Messages.Select(m => m.GetType().Name); }
        }

        public void Submit(BaseMessage message) { Messages.Add(message); }
        /// <summary>
        /// The context comes from a fresh MessageWrapper, not from this recorder, so its behaviour
        /// is that class's own.
        /// </summary>
        public IDisposable CreateContext() { return new MessageWrapper(0, 0, "test").CreateContext(); }
        /// <summary>
        /// The heading is recorded before the context is created, so it shows up in Messages.
        /// </summary>
        public IDisposable CreateContext(BaseMessage heading) { Submit(heading); return CreateContext(); }
        public void Dispose() { }
    }

    /// <summary>
    /// The tests' own adapter: a root node "Root" with the given values in the category "General",
    /// and a child node "Child" with one value "ChildValue".
    /// </summary>
    internal class TestAdapter : IDataSourceAdapter
    {
        public readonly PropertyValue[] Values;
        public readonly PropertyValue ChildValue = new PropertyValue("ChildValue", 1);
        public IPropertyConfiguratorCallback Callback;
        public int Builds, Commits;
        /// <summary>
        /// Tests replace these hooks. Accepts decides CanConfigure from the data source alone and
        /// ignores the selected item. OnCommit gives Commit's result after the counter is
        /// incremented, so Commits also counts commits that return false.
        /// </summary>
        public Func<object, bool> Accepts = ds => true;
        public Func<bool> OnCommit = () => true;

        public TestAdapter(params PropertyValue[] values)
        {
            Values = values;
        }

        public ITreeNodeItem RootNode { get; set; }
        public ITreeNodeItem SelectedNode { get; set; }
        public ImageList Images { get; set; }
        /// <summary>
        /// This needs BuildDataStructure to have run first. Before that, RootNode is null, and
        /// First throws if the root has no children.
        /// </summary>
        public TreeNodeItem Child { get { return (TreeNodeItem)RootNode.TreeNodeItems.First(); } }

        public void Initialize(IPropertyConfiguratorCallback propertyConfigurator) { Callback = propertyConfigurator; }
        public bool CanConfigure(object dataSource, object selectedItem) { return Accepts(dataSource); }
        public bool Commit() { Commits++; return OnCommit(); }
        public void Dispose() { }

        public void BuildDataStructure(object dataSource, object selectedItem)
        {
            Builds++;
            TreeNodeItem root = new TreeNodeItem("Root");
            // The same Values instances are re-parented on every build, so after a rebuild they
            // point at the newest "General" node.
            root.PropertyNodes.Add(Category("General", root, Values));
            TreeNodeItem child = new TreeNodeItem("Child") { Parent = root };
            child.PropertyNodes.Add(Category("Other", child, ChildValue));
            root.TreeNodeItems.Add(child);
            RootNode = root;
            // The selected item becomes the selected node only if it is an ITreeNodeItem; anything
            // else, including null, selects the root.
            SelectedNode = selectedItem as ITreeNodeItem ?? root;
        }

        private static PropertyNode Category(string name, ITreeNodeItem parent, params PropertyValue[] values)
        {
            PropertyNode node = new PropertyNode(name) { Parent = parent };
            foreach (PropertyValue value in values)
            {
                value.Parent = node;
                node.PropertyItems.Add(value);
            }
            return node;
        }
    }

    /// <summary>
    /// An embedded configurator in a shown form, as a caller hosts it.
    /// </summary>
    internal sealed class Embedded : IDisposable
    {
        public readonly Form Form = new Form { Width = 700, Height = 500 };
        public readonly RecordingWrapper Messages = new RecordingWrapper();
        public readonly PropertyConfiguratorNonModale Configurator;
        public readonly TestAdapter Adapter;

        public Embedded(TestAdapter adapter, IHelpProvider help = null)
        {
            Adapter = adapter;
            Configurator = new PropertyConfiguratorNonModale(help, adapter, Messages, null);
            Configurator.UserControl.Dock = DockStyle.Fill;
            Form.Controls.Add(Configurator.UserControl);
            Form.Show();
            // A new plain object serves as the data source, and the default Accepts lets it
            // through.
            Configurator.SetSelectedObject(new object(), null);
            Configurator.Visible = true;
            Pump();
        }

        internal Grid.PropertyGrid Grid
        {
            get { return Configurator.ConfiguratorUserControl.PropertyEditorCtrl; }
        }

        /// <summary>The grid row that shows the given item.</summary>
        public Grid.PropertyEnumerator Row(IPropertyItem item)
        {
            // Only visible rows are walked, from the first property to the right bound. A value
            // whose row is not visible is not found, and the method returns null.
            for (Grid.PropertyEnumerator pe = Grid.FirstProperty.GetVisibleDeepEnumerator(); pe != pe.RightBound; pe.MoveNext())
            {
                // Rows are matched by reference equality on Tag.
                if (pe.Property.Tag == item)
                {
                    return pe;
                }
            }
            return null;
        }

        public static void Pump()
        {
            // A fixed five rounds of DoEvents let queued layout and paint messages run; this does
            // not wait until the queue is idle.
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
            }
        }

        public void Dispose()
        {
            // The configurator is disposed before the form that hosts its control.
            Configurator.Dispose();
            Form.Dispose();
        }
    }
}
