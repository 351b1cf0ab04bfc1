using System;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.PropertyConfiguration;

namespace Example
{
    /// <summary>
    /// Opens the configurator on a small device model, as a caller would, and prints the model
    /// afterwards. With "--embedded" the configurator's control is shown in a form of its own.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            var model = new Device("Controller", 5000, "Auto");
            model.Devices.Add(new Device("Pump", 5001, "Manual"));
            model.Devices.Add(new Device("Valve", 5002, "Service"));

            if (args.Length > 0 && args[0] == "--embedded")
            {
                using (var configurator = new PropertyConfiguratorNonModale())
                using (var form = new Form())
                {
                    form.Text = "Example (embedded)";
                    form.Size = new Size(700, 500);
                    configurator.UserControl.Dock = DockStyle.Fill;
                    form.Controls.Add(configurator.UserControl);
                    configurator.SetSelectedObject(model, null);
                    configurator.Visible = true;
                    Application.Run(form);
                }
            }
            else
            {
                using (var configurator = new PropertyConfiguratorModal())
                {
                    DialogResult result = configurator.ShowDialog(model, null, "Example");
                    Console.WriteLine("DialogResult: " + result);
                }
            }
            Print(model, "");
        }

        private static void Print(IDevice device, string indent)
        {
            Console.WriteLine(indent + device);
            foreach (IDevice child in device.Devices)
            {
                Print(child, indent + "  ");
            }
        }
    }
}
