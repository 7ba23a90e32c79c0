using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.Visualization.Instruments.BusNavigatorInstrument;
using torneTec.Visualization.Layouter;
using Xunit;
using Instrument = torneTec.Visualization.Instruments.BusNavigatorInstrument.BusNavigatorInstrument;

// One layout window at a time: Windows Forms state is shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BusNavigatorInstrument.Tests
{
    /// <summary>
    /// Does the host's part for the tests, as the example does: the sample configuration, a layout
    /// window with the array instrument in it, and drops routed the way the host routes them.
    /// </summary>
    internal static class InstrumentHost
    {
        private static readonly Lazy<BusConfigurationFile> sample = new Lazy<BusConfigurationFile>(
            () => BusConfigurationFile.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleBusConfiguration.xml")));

        public static BusConfigurationFile Sample => sample.Value;

        public static object Item(string name) => Sample.ViewItems.Single(i => i.ToString() == name);

        /// <summary>A shown layout window holding a new array instrument.</summary>
        public static BusNavigatorArrayInstrument CreateArray(out Form window)
        {
            window = new Form { Width = 1000, Height = 700 };
            var panel = new Panel { Dock = DockStyle.Fill };
            window.Controls.Add(panel);
            window.Show();
            var array = new BusNavigatorArrayInstrument();
            array.Create(new InstrumentContainer(panel), null);
            array.Extent = panel.ClientRectangle;
            return array;
        }

        /// <summary>Drops the items, as one drag payload, onto the middle of the instrument.</summary>
        public static void Drop(InstrumentCore root, params object[] items)
        {
            Drop(root, BusAccessManager.CreateDataObject(items));
        }

        public static void Drop(InstrumentCore root, IDataObject data)
        {
            var center = root.Extent.Location + new System.Drawing.Size(root.Extent.Width / 2, root.Extent.Height / 2);
            var screen = root.PointToScreen(center);
            var e = new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.None);
            var router = new DropRouter(root);
            router.DragOver(e);
            router.DragDrop(e);
        }

        public static Instrument Tab(BusNavigatorArrayInstrument array, int index)
        {
            return (Instrument)array.SubInstruments.GetItem(index);
        }
    }
}
