/*
 * Tests the configurator's plumbing. They cover what an adapter sees through its callback, how
 * messages and help requests are routed, and who disposes what. They also cover rebuilding the
 * tree on a null update, the private locked-operation queue (reached by reflection), walking a
 * data source's parents, and reading settings from the config file. Settings tests go through
 * InFreshDomain. It copies the library to a temporary folder with a config edited by Set, loads
 * DomainProbe in a new AppDomain and returns the probe's string result across the domain boundary.
 * RecordingHelp keeps the last help request so assertions can read it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using torneTec.Common.Configuration;
using torneTec.Common.PropertyConfiguration;
using torneTec.Common.PropertyConfiguration.Adapter;
using Xunit;

namespace PropertyConfiguration.Tests
{
    public class InfrastructureTests
    {
        [Fact]
        public void CallbackTellsLanguageTitleHelpProviderAndWindow()
        {
            RecordingHelp help = new RecordingHelp();
            TestAdapter adapter = new TestAdapter();
            using (PropertyConfiguratorModal configurator = HostingTests.Modal(adapter, null, help))
            {
                string title = null, language = null;
                bool sameWindow = false;
                // The lambda runs while the dialog is open, so the form and its handle exist when
                // the callback is read.
                ShowAndClose(configurator, form =>
                {
                    adapter.Callback.DialogTitle = "Renamed";
                    title = form.Text;
                    language = adapter.Callback.Language.Name;
                    // The callback's window must be the dialog form itself, not some inner
                    // control.
                    sameWindow = adapter.Callback.Handle.Handle == form.Handle;
                });
                Assert.Equal("Renamed", title);
                Assert.Equal("en-US", language);
                Assert.True(sameWindow);
                Assert.Same(help, adapter.Callback.HelpProvider);
            }
        }

        [Fact]
        public void MessagesGoThroughTheCallersWrapper()
        {
            RecordingWrapper messages = new RecordingWrapper();
            using (PropertyConfiguratorModal configurator = HostingTests.Modal(null, messages))
            {
                // With no adapter to show, the dialog returns Cancel, and the missing plug-in is
                // reported only through the wrapper passed in.
                Assert.Equal(DialogResult.Cancel, configurator.ShowDialog(new object(), null, "Test"));
                Assert.Contains("NoAdapterPluginAvailable", messages.Names);
            }
        }

        [Fact]
        public void DisposeReleasesControlAndTheAdapterItFoundButNotTheCallers()
        {
            ModelAdapter adapter = new ModelAdapter();
            // The caller hands the adapter in, so the configurator does not own it; host is not in
            // a using block and its form is disposed by hand below.
            Embedded host = new Embedded(adapter);
            host.Configurator.Dispose();
            Assert.True(host.Configurator.UserControl.IsDisposed);
            // Disposing the configurator must leave the caller's adapter untouched.
            Assert.Equal(0, adapter.Disposals);
            host.Form.Dispose();
            using (Embedded found = new Embedded(null))
            {
                // Given no adapter, the configurator looks one up for the Model; that lookup is
                // expected to create a fresh ModelAdapter, which the configurator then owns.
                found.Configurator.SetSelectedObject(new Model(), null);
                found.Configurator.Dispose();
                Assert.NotSame(adapter, ModelAdapter.Last);
                // The adapter the configurator found is disposed exactly once.
                Assert.Equal(1, ModelAdapter.Last.Disposals);
            }
        }

        [Fact]
        public void HelpOnAPropertyHandsTheProviderTheHelpFilesPathUnderTheOnlineHelpFolder()
        {
            // HelpId 42 is the topic the provider must receive for this row.
            PropertyValue name = new PropertyValue("Name", "pump") { HelpId = 42 };
            RecordingHelp help = new RecordingHelp();
            TestAdapter adapter = new TestAdapter(name);
            using (PropertyConfiguratorModal configurator = HostingTests.Modal(adapter, null, help))
            {
                ShowAndClose(configurator, form =>
                {
                    adapter.Callback.HelpFile = "props.chm";
                    // Selecting the row first makes its HelpId the one that applies when help is
                    // requested on the grid.
                    adapter.Callback.EnsureVisible(name);
                    // F1 on the grid: what the system raises on the focused control (no key input under Xvfb).
                    typeof(Control).GetMethod("OnHelpRequested", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(configurator.ConfiguratorUserControl.PropertyEditorCtrl, new object[] { new HelpEventArgs(Point.Empty) });
                });
            }
            // Checked after the using block, so the dialog has closed and the request is final.
            Assert.Equal(42, help.Id);
            // A relative help file name is resolved under the online help folder and handed over
            // as a full path.
            Assert.Equal(Path.GetFullPath(Path.Combine(new EnvironmentAccessor().OnlineHelpPath, "props.chm")), help.File);
        }

        [Fact]
        public void UpdateTreeNodeItemsWithNullRebuildsTheTree()
        {
            using (Embedded host = new Embedded(new TestAdapter()))
            {
                // Added behind the tree's back, so only a full rebuild can show it.
                host.Adapter.RootNode.TreeNodeItems.Add(new TreeNodeItem("Extra") { Parent = host.Adapter.RootNode });
                host.Adapter.Callback.UpdateTreeNodeItems(null);
                // Root and Child from TestAdapter plus Extra make 3; the count includes nested
                // nodes.
                Assert.Equal(3, host.Configurator.ConfiguratorUserControl.PropertyNavigatorCtrl.GetNodeCount(true));
            }
        }

        [Theory]
        [InlineData("SelectedNode UpdateTreeNodeItems EnsureVisible", "SelectedNode UpdateTreeNodeItems EnsureVisible")]
        [InlineData("SelectedNode EnsureVisible Refresh UpdateTreeNodeItems EnsureVisible", "Refresh EnsureVisible EnsureVisible")]
        [InlineData("SelectedNode Refresh Refresh", "Refresh")]
        [InlineData("EnsureVisible Refresh Take SelectedNode", "Refresh EnsureVisible SelectedNode")]
        [InlineData("Refresh SelectedNode UpdateTreeNodeItems EnsureVisible", "Refresh EnsureVisible")]
        public void LockedOperationsQueueRunsARefreshFirstAndDropsWhatItMakesStale(string operations, string expected)
        {
            const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
            Type locked = typeof(PropertyConfigurator).GetNestedType("LockedOperations", BindingFlags.NonPublic);
            Type queueType = locked.GetNestedType("LockedOperationQueue", BindingFlags.NonPublic);
            Type operationType = locked.GetNestedType("Operation", BindingFlags.NonPublic);
            Type kinds = locked.GetNestedType("OperationTypes", BindingFlags.NonPublic);
            object queue = Activator.CreateInstance(queueType);
            List<string> run = new List<string>();
            // Dequeues one operation, reads its private kind and strips the six-letter "Locked"
            // prefix, so LockedRefresh is recorded as "Refresh".
            Action take = () => run.Add(operationType.GetField("operationType", Hidden).GetValue(queueType.GetMethod("Dequeue").Invoke(queue, null)).ToString().Substring(6));
            foreach (string name in operations.Split(' '))
            {
                if (name == "Take")
                {
                    take();
                    continue;
                }
                // Builds an Operation through its non-public constructor from the kind and a null
                // second argument.
                object operation = Activator.CreateInstance(operationType, Hidden, null, new[] { Enum.Parse(kinds, "Locked" + name), null }, null);
                queueType.GetMethod("Enqueue").Invoke(queue, new[] { operation });
            }
            // Drains whatever the script left queued, in the order the queue releases it.
            while ((int)queueType.GetProperty("Count").GetValue(queue) > 0)
            {
                take();
            }
            Assert.Equal(expected, string.Join(" ", run));
        }

        [Theory]
        [InlineData("p m", ConfigureState.Configurable)]
        [InlineData("p p m", ConfigureState.Configurable)]
        [InlineData("p r m", ConfigureState.Configurable)]
        [InlineData("p r", ConfigureState.NotSupported)]
        [InlineData("p", ConfigureState.NotSupported)]
        public void ParentsAreWalkedUntilAnAdapterTakesOne(string chain, ConfigureState expected)
        {
            Part dataSource = null, last = null;
            foreach (string kind in chain.Split(' '))
            {
                // Model is assignable to Part here, so one chain mixes both kinds.
                Part part = kind == "p" ? new Part() : new Model { Configurable = kind == "m" };
                if (last == null)
                {
                    dataSource = part;
                }
                else
                {
                    last.Owner = part;
                }
                last = part;
            }
            using (PropertyConfiguratorModal configurator = HostingTests.Modal(null))
            {
                // The configurator's only way up the chain is this iterator, which returns null
                // after the last Owner.
                configurator.DataSourceIterator = o => ((Part)o).Owner;
                Assert.Equal(expected, configurator.GetConfigureState(dataSource));
            }
        }

        [Theory]
        [InlineData(null, null, "True 900 True")]
        [InlineData("GripperHiddenModal", null, "False 900 False")]
        [InlineData("GripperHiddenModal", "maybe", "False 900 False")]
        [InlineData("InfoBarVisibleMode", "Bogus", "False 900 True")]
        public void SettingsStopAtAMissingOrBadKeyAndKeepDefaultsAfterIt(string key, string value, string expected)
        {
            // Every case sets DialogWidth to 900 and DisplayButtonsNonModal to true, then applies
            // the case's own key edit; a null key leaves the text as is.
            Assert.Equal(expected, InFreshDomain(config => Set(Set(Set(config, "DialogWidth", "900"), "DisplayButtonsNonModal", "true"), key, value), probe => probe.Settings()));
        }

        [Fact]
        public void EmbeddedControlTakesItsLayoutAndLabelColourFromTheConfigFile()
        {
            // Flips each layout key away from the value the expected result checks against, and
            // asks for red labels drawn by the grid's own colour.
            Func<string, string> flip = text => Set(Set(Set(Set(Set(Set(Set(text, "DisplayNavigatorNonModal", "false"), "DisplayPPGToolbarNonModal", "true"),
                "DisplayPPGDescriptionNonModal", "false"), "SplitterVerticalNonModal", "false"), "DisplayButtonsNonModal", "true"),
                "GridPropertyLabelColor", "Red"), "GridUseOwnPropertyLabelColor", "true");
            // Reads as: tree hidden, toolbar shown, description hidden, horizontal splitter, all
            // buttons, red pixels found.
            Assert.Equal("False True False Horizontal True True", InFreshDomain(flip, probe => probe.EmbeddedLayout()));
        }

        [Fact]
        public void WithoutPluginsTheLookupAndTheDialogSaySo()
        {
            // The config is unchanged; the temporary folder holds no plug-ins, so the lookup finds
            // none and the dialog reports it.
            string names = InFreshDomain(config => config, probe => probe.ShowWithoutPlugins());
            Assert.Equal("LookUpAdapterPlugins2 LookUpAdapterPluginsFinished AdapterPluginsNotFound NoAdapterPluginAvailable", names);
        }

        private static void ShowAndClose(PropertyConfiguratorModal configurator, Action<PropertyConfiguratorDialogForm> whileOpen)
        {
            // Closing the form inside the callback lets ShowModal return.
            HostingTests.ShowModal(configurator, new object(), form =>
            {
                whileOpen(form);
                form.Close();
            });
        }

        /// <summary>
        /// Sets (or, for a null value, removes) one key of a config file's text.
        /// </summary>
        internal static string Set(string config, string key, string value)
        {
            // A null key means "no edit", which theory cases use to keep the defaults.
            if (key == null)
            {
                return config;
            }
            // First throws if no line names the key in quotes, so a mistyped key fails the test
            // instead of passing silently.
            string line = config.Split('\n').First(l => l.Contains("\"" + key + "\""));
            // For a null value the whole line is replaced by nothing, removing the key; otherwise
            // only the value attribute is rewritten.
            return config.Replace(line, value == null ? "" : Regex.Replace(line, "value=\"[^\"]*\"", "value=\"" + value + "\""));
        }

        /// <summary>
        /// Runs <paramref name="read"/> in a new AppDomain whose folder holds the library (no plug-ins)
        /// with its config file edited by <paramref name="edit"/>.
        /// </summary>
        internal static string InFreshDomain(Func<string, string> edit, Func<DomainProbe, string> read)
        {
            const string Config = "torneTec.Common.PropertyConfiguration.dll.config";
            // The library's folder, from the location it was loaded from; its dlls and config are
            // the source of the copy.
            string bin = Path.GetDirectoryName(new Uri(typeof(PropertyConfigurator).Assembly.CodeBase).LocalPath);
            string tests = new Uri(typeof(DomainProbe).Assembly.CodeBase).LocalPath;
            // A unique folder per call keeps parallel or repeated runs from sharing files.
            string folder = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The test assembly is left out of the main folder, as the comment below explains.
            foreach (string file in Directory.GetFiles(bin, "*.dll").Where(f => f != tests))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            File.WriteAllText(Path.Combine(folder, Config), edit(File.ReadAllText(Path.Combine(bin, Config))));
            // The probe's assembly lies apart, so that its references resolve from the folder and the
            // plug-in scan does not see it.
            string probe = Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "probe")).FullName, Path.GetFileName(tests));
            File.Copy(tests, probe);
            // ApplicationBase points at the temporary folder, so the library in the new domain
            // loads from there and reads the edited config.
            AppDomain domain = AppDomain.CreateDomain(folder, null, new AppDomainSetup { ApplicationBase = folder });
            try
            {
                // Only a proxy crosses into this domain; read's string result is the value brought
                // back.
                return read((DomainProbe)domain.CreateInstanceFromAndUnwrap(probe, typeof(DomainProbe).FullName));
            }
            finally
            {
                // The domain is unloaded before the folder is deleted, so its loaded files are
                // released first.
                AppDomain.Unload(domain);
                Directory.Delete(folder, true);
            }
        }
    }

    /// <summary>
    /// Reads the library's state inside another AppDomain.
    /// </summary>
    internal class DomainProbe : MarshalByRefObject
    {
        /// <summary>
        /// Reads the static settings as the library in this domain loaded them from the edited
        /// config.
        /// </summary>
        public string Settings()
        {
            try
            {
                return PropertyConfiguratorSettings.AppSettingSucceeded + " " + PropertyConfiguratorSettings.dialogWidth + " " + PropertyConfiguratorSettings.displayButtonsNonModal;
            }
            catch (Exception e)
            {
                // An exception becomes its type name, so a failure shows up in the compared string
                // rather than as an error crossing domains.
                return e.GetType().Name;
            }
        }

        /// <summary>The embedded control's layout, and whether a row's label is drawn in red.</summary>
        public string EmbeddedLayout()
        {
            using (Embedded host = new Embedded(new TestAdapter(new PropertyValue("Name", "pump"))))
            using (Bitmap rows = new Bitmap(host.Grid.InternalGrid.Width, host.Grid.InternalGrid.Height))
            {
                PropertyConfiguratorUserControl control = host.Configurator.ConfiguratorUserControl;
                host.Grid.InternalGrid.DrawToBitmap(rows, new Rectangle(Point.Empty, rows.Size));
                // Scans every pixel, with index i at x = i % width and y = i / width; any strongly
                // red pixel (R above 200, G and B below 60) counts as a red label.
                bool red = Enumerable.Range(0, rows.Width * rows.Height).Select(i => rows.GetPixel(i % rows.Width, i / rows.Width)).Any(c => c.R > 200 && c.G < 60 && c.B < 60);
                return string.Join(" ", control.ShowTree, control.ShowToolbar, control.ShowDescription, control.SplitterOrientation, control.DialogButtonsMode == PropertyConfiguratorDialogButtons.ShowAllButtons, red);
            }
        }

        /// <summary>Tab twice on the pane of a grid with two rows: the selected row and whether the grid has the focus after each.</summary>
        public string TabThroughRows()
        {
            using (Embedded host = new Embedded(new TestAdapter(new PropertyValue("Alpha", 1), new PropertyValue("Beta", 2))))
            {
                Control pane = host.Grid.InternalGrid;
                pane.Focus();
                string shown = "";
                for (int i = 0; i < 2; i++)
                {
                    // 0x0100 is WM_KEYDOWN, carrying the Tab key.
                    Message tab = Message.Create(pane.Handle, 0x0100, (IntPtr)Keys.Tab, IntPtr.Zero);
                    // Pre-processing is where the message loop would route Tab, so this stands in
                    // for a real key press.
                    pane.PreProcessMessage(ref tab);
                    // After each Tab the selected row and focus are recorded; "Beta True Beta
                    // False" means Tab moves Alpha to Beta, then leaves the grid.
                    shown += host.Grid.SelectedPropertyEnumerator.Property.DisplayName + " " + host.Grid.ContainsFocus + " ";
                }
                return shown.Trim();
            }
        }

        public string ShowWithoutPlugins()
        {
            RecordingWrapper messages = new RecordingWrapper();
            // Built directly with the wrapper as the message channel; nothing else is supplied.
            using (PropertyConfiguratorModal configurator = new PropertyConfiguratorModal(null, null, messages, null))
            {
                configurator.ShowDialog(new Model(), null, "Test");
            }
            return string.Join(" ", messages.Names);
        }
    }

    /// <summary>
    /// The tests' help provider: keeps the last request.
    /// </summary>
    internal class RecordingHelp : IHelpProvider
    {
        /// <summary>
        /// -1 means no request has arrived; tests reset it to check a second request.
        /// </summary>
        public int Id = -1;
        public string File;

        public void DisplayHelp(int helpContextId, string helpFile, IntPtr parentWindow)
        {
            Id = helpContextId;
            File = helpFile;
        }
    }
}
