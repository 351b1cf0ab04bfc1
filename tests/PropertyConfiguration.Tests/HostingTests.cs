using System;
using System.Linq;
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
            EventHandler idle = null;
            idle = delegate
            {
                PropertyConfiguratorDialogForm form = Application.OpenForms.OfType<PropertyConfiguratorDialogForm>().FirstOrDefault();
                if (form != null && form.Visible)
                {
                    Application.Idle -= idle;
                    whileOpen(form);
                }
            };
            Application.Idle += idle;
            return configurator.ShowDialog(dataSource, null, "Test");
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
                    nodes = configurator.ConfiguratorUserControl.PropertyNavigatorCtrl.GetNodeCount(true);
                    configurator.ConfiguratorUserControl.ButtonPanel.OKButton.PerformClick();
                });
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("Test", title);
                Assert.Equal(2, nodes);
                Assert.Same(configurator.ConfiguratorCallback, adapter.Callback);
                Assert.Equal(1, adapter.Builds);
            }
        }

        [Fact]
        public void EmbeddedControlShowsSelectedNodesRows()
        {
            PropertyValue name = new PropertyValue("Name", "pump");
            using (Embedded host = new Embedded(new TestAdapter(name)))
            {
                Assert.NotNull(host.Row(name));
                Assert.Equal("pump", host.Row(name).Property.Value.DisplayString);
            }
        }
    }
}
