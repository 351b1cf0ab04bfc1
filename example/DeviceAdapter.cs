using System;
using System.Collections.Generic;
using System.Windows.Forms;
using torneTec.Common.PropertyConfiguration;
using torneTec.Common.PropertyConfiguration.Adapter;
using torneTec.Common.PropertyConfiguration.Controls;

namespace Example
{
    /// <summary>
    /// The example's model: a device with settings and sub devices.
    /// </summary>
    public interface IDevice
    {
        string Name { get; set; }
        int Port { get; set; }
        bool Enabled { get; set; }
        string Mode { get; set; }
        DateTime StartDate { get; set; }
        IList<IDevice> Devices { get; }
    }

    /// <summary>
    /// A plain device.
    /// </summary>
    public class Device : IDevice
    {
        private readonly List<IDevice> devices = new List<IDevice>();

        public Device(string name, int port, string mode)
        {
            Name = name;
            Port = port;
            Mode = mode;
            Enabled = true;
            StartDate = new DateTime(2024, 1, 15);
        }

        public string Name { get; set; }
        public int Port { get; set; }
        public bool Enabled { get; set; }
        public string Mode { get; set; }
        public DateTime StartDate { get; set; }
        public IList<IDevice> Devices
        {
            get { return devices; }
        }

        public override string ToString()
        {
            return string.Format("{0}: Port={1}, Enabled={2}, Mode={3}, StartDate={4:yyyy-MM-dd}", Name, Port, Enabled, Mode, StartDate);
        }
    }

    /// <summary>
    /// The caller's part: shows an <see cref="IDevice"/> and its sub devices in the configurator
    /// and writes the edited values back on commit. Found as a plug-in by the model's interface.
    /// </summary>
    [DataSourceAdapterPlugin(typeof(IDevice))]
    public class DeviceAdapter : IDataSourceAdapter
    {
        private static readonly string[] modes = { "Auto", "Manual", "Service" };

        /// <summary>
        /// One entry per device: its tree node and the values shown for it.
        /// </summary>
        private class Entry
        {
            public IDevice Device;
            public TreeNodeItem Node;
            public PropertyValue Name, Port, Enabled, Mode, StartDate;
        }

        private readonly List<Entry> entries = new List<Entry>();

        public ITreeNodeItem RootNode { get; set; }
        public ITreeNodeItem SelectedNode { get; set; }
        public ImageList Images { get; set; }

        public void Initialize(IPropertyConfiguratorCallback propertyConfigurator)
        {
        }

        public bool CanConfigure(object dataSource, object selectedItem)
        {
            return dataSource is IDevice;
        }

        public void BuildDataStructure(object dataSource, object selectedItem)
        {
            entries.Clear();
            SelectedNode = null;
            RootNode = CreateNode((IDevice)dataSource, null, selectedItem);
            if (SelectedNode == null)
            {
                SelectedNode = RootNode;
            }
        }

        public bool Commit()
        {
            foreach (Entry e in entries)
            {
                e.Device.Name = (string)e.Name.Value;
                e.Device.Port = (int)e.Port.Value;
                e.Device.Enabled = (bool)e.Enabled.Value;
                e.Device.Mode = (string)e.Mode.Value;
                e.Device.StartDate = (DateTime)e.StartDate.Value;
                e.Node.DisplayName = e.Device.Name;
            }
            return true;
        }

        public void Dispose()
        {
            entries.Clear();
        }

        private TreeNodeItem CreateNode(IDevice device, ITreeNodeItem parent, object selectedItem)
        {
            var e = new Entry { Device = device, Node = new TreeNodeItem(device.Name) { Parent = parent } };
            e.Name = CreateValue("Name", device.Name, "Name of the device (1 to 16 characters).", new PropertyTextboxCtrl(false));
            e.Name.Range = new PropertyValueRange<int>(1, 16, 1);
            e.Port = CreateValue("Port", device.Port, "TCP port of the device.", new PropertyUpDownCtrl());
            e.Port.Range = new PropertyValueRange<int>(1, 65535, 1);
            e.Enabled = CreateValue("Enabled", device.Enabled, "Whether the device is used.", new PropertyCheckboxCtrl(new[] { "Yes", "No" }));
            e.Mode = CreateValue("Mode", device.Mode, "Operating mode.", new PropertyListboxCtrl(modes));
            e.StartDate = CreateValue("StartDate", device.StartDate, "Day the device goes into service.", new PropertyDateTimeCtrl(false, DateTimePickerFormat.Short));
            e.StartDate.DisplayName = "Start date";

            e.Node.PropertyNodes.Add(CreateCategory("Connection", e.Node, e.Name, e.Port, e.Enabled));
            e.Node.PropertyNodes.Add(CreateCategory("Operation", e.Node, e.Mode, e.StartDate));
            entries.Add(e);

            foreach (IDevice child in device.Devices)
            {
                e.Node.TreeNodeItems.Add(CreateNode(child, e.Node, selectedItem));
            }
            if (device == selectedItem)
            {
                SelectedNode = e.Node;
            }
            return e.Node;
        }

        private static PropertyValue CreateValue(string name, object value, string description, IPropertyCtrl control)
        {
            return new PropertyValue(name, value) { Description = description, PropertyControl = control };
        }

        private static PropertyNode CreateCategory(string name, ITreeNodeItem parent, params PropertyValue[] values)
        {
            var category = new PropertyNode(name) { Parent = parent };
            foreach (PropertyValue value in values)
            {
                value.Parent = category;
                category.PropertyItems.Add(value);
            }
            return category;
        }
    }
}
