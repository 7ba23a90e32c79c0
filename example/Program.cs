// The start: does the host's part (load the bus configuration, open a layout window, create the
// Bus Navigator array instrument, drop the configuration's items onto it, save and load the layout).
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.Accessor;
using torneTec.Visualization.Instruments.BusNavigatorInstrument;
using torneTec.Visualization.Layouter;

namespace BusNavigatorExample
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            // Stays null unless "--instrument <name>" is given, and then the array gets no
            // sub-instrument of its own before the drop.
            string instrumentName = null;
            var files = args.ToList();
            // The option may stand anywhere among the arguments. It is removed together with its
            // name, so files[0] and files[1] are always the positional arguments. If
            // "--instrument" is the last argument, it has no name after it and stays in the list
            // as a file name.
            int option = files.IndexOf("--instrument");
            if (option >= 0 && option + 1 < files.Count)
            {
                instrumentName = files[option + 1];
                files.RemoveRange(option, 2);
            }
            if (files.Count < 1)
            {
                Console.Error.WriteLine("usage: BusNavigatorExample <bus configuration file> [<layout file>] [--instrument <name>]");
                return 2;
            }
            BusConfigurationFile configuration = BusConfigurationFile.Load(files[0]);
            string layoutFile = files.Count > 1 ? files[1] : null;

            Application.EnableVisualStyles();
            var window = new Form { Text = "Layout", Width = 1000, Height = 700 };
            var panel = new Panel { Dock = DockStyle.Fill };
            window.Controls.Add(panel);
            // the layout window is open before instruments are placed in it, as in the host
            window.Show();

            BusNavigatorArrayInstrument array;
            // With an existing layout file, the saved array is restored as it was. The instrument
            // option and the drop of the configuration's items are skipped on this path.
            if (layoutFile != null && File.Exists(layoutFile))
            {
                using (Stream stream = File.OpenRead(layoutFile))
                {
                    // The cast throws if the saved root instrument is not a Bus Navigator array.
                    array = (BusNavigatorArrayInstrument)InstrumentRoot.Load(stream);
                }
                Place(array, panel);
            }
            else
            {
                array = new BusNavigatorArrayInstrument();
                Place(array, panel);
                if (instrumentName != null)
                {
                    // A null type means no instrument type in the array's assembly answers to the
                    // name. The program exits with code 2 even though the window is already shown.
                    Type type = InstrumentAttributes.FindType(typeof(BusNavigatorArrayInstrument).Assembly, instrumentName);
                    if (type == null)
                    {
                        Console.Error.WriteLine("unknown instrument: " + instrumentName);
                        return 2;
                    }
                    array.SubInstruments.AddNew(type);
                }
                var data = BusAccessManager.CreateDataObject(configuration.ViewItems);
                var dropRouter = new DropRouter(array);
                // DragEventArgs carries screen coordinates, so the centre of the panel is
                // converted with PointToScreen.
                var point = panel.PointToScreen(new System.Drawing.Point(panel.Width / 2, panel.Height / 2));
                var drop = new DragEventArgs(data, 0, point.X, point.Y, DragDropEffects.All, DragDropEffects.None);
                // DragOver comes before DragDrop, the same order a real drag delivers to the
                // router.
                dropRouter.DragOver(drop);
                dropRouter.DragDrop(drop);
            }
            // This fresh router, along with the context menu and keyboard ones, serves the user's
            // own drags and input from here on.
            new DropRouter(array).Attach(panel);
            new ContextMenuRouter(array).Attach(panel);
            Application.AddMessageFilter(new KeyboardRouter(array));
            // The layout is saved only when a layout path was given. The next start then finds the
            // file and restores the array instead of dropping the items again.
            window.FormClosing += (sender, e) =>
            {
                if (layoutFile != null)
                {
                    using (Stream stream = File.Create(layoutFile))
                    {
                        InstrumentRoot.Save(array, stream);
                    }
                }
            };
            Application.Run(window);
            return 0;
        }

        private static void Place(BusNavigatorArrayInstrument array, Control panel)
        {
            // Wraps the panel as the instrument's container, and Extent is then kept equal to the
            // panel's client area on every resize.
            array.Create(new InstrumentContainer(panel), null);
            array.Extent = panel.ClientRectangle;
            panel.Resize += (sender, e) => array.Extent = panel.ClientRectangle;
        }
    }
}
