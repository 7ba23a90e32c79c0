/*
 * Each test gets a fresh array instrument in its own window with the EngineData item dropped on
 * it, so tab 0 shows a signal grid with the rows Mode, Speed and Temperature; Dispose closes the
 * window again. Drops go through a DropRouter as the host sends them, DragOver before DragDrop, at
 * screen points taken from the row rectangles. Rows are selected only after the grid has taken the
 * focus. Cell texts are looked up by column header rather than by position, and Column returns
 * null for a missing column, which lets tests check that the Message Name and Gateway columns come
 * and go with the signals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.Common.MessageHandler.DotNetAdapter;
using torneTec.Visualization.Instruments.BusNavigatorInstrument;
using torneTec.Visualization.Instruments.VariableGrid.Grid;
using torneTec.Visualization.Layouter;
using Xunit;
using Instrument = torneTec.Visualization.Instruments.BusNavigatorInstrument.BusNavigatorInstrument;

namespace BusNavigatorInstrument.Tests
{
    /// <summary>
    /// The jobs of a tab with the instrument running: signal rows dropped into and deleted from a
    /// signal grid, sorting, the menus, the property grid and the "not configured" message.
    /// </summary>
    public class SignalRowsAndMenusTest : IDisposable
    {
        /// <summary>
        /// Passed to ExecuteCommand. The tests expect true and the selected rows removed while the
        /// signal grid holds the selection context, and false with nothing changed otherwise.
        /// </summary>
        private const uint RowDeleteCommand = 37800;

        private readonly BusNavigatorArrayInstrument array;
        private readonly Form window;
        private readonly Instrument tab;
        private readonly VariableGrid grid;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from the same three rows
        /// and no earlier drop or deletion carries over.
        /// </summary>
        public SignalRowsAndMenusTest()
        {
            array = InstrumentHost.CreateArray(out window);
            InstrumentHost.Drop(array, InstrumentHost.Item("EngineData"));
            tab = InstrumentHost.Tab(array, 0);
            grid = SignalGrid();
        }

        public void Dispose()
        {
            window.Dispose();
        }

        [Fact]
        public void DroppedSignalOfAnotherMessageIsInsertedAtTheDropRowWithItsMessageName()
        {
            // Row 1 is Speed; dropping on its upper half puts Pressure before it. Because Pressure
            // belongs to BrakeData, the Message Name column appears and shows EngineData for the
            // tab's own signals.
            DragEventArgs e = DropOnRow(1, Signal("BrakeData", "Pressure"));

            Assert.Equal(DragDropEffects.Link, e.Effect);
            Assert.Equal(new[] { "Mode", "Pressure", "Speed", "Temperature" }, Column("Signal Name"));
            Assert.Equal(new[] { "EngineData", "BrakeData", "EngineData", "EngineData" }, Column("Message Name"));

            // Several signals dropped outside any row (on the column headers) are appended in their order.
            DropOnRow(-1, BusAccessManager.CreateDataObject(new[] { Signal("BrakeData", "Pressure"), Signal("EngineData", "Speed") }));
            // Pressure is already listed but is added again: duplicates are kept, and the new rows
            // follow the order of the data object.
            Assert.Equal(new[] { "Mode", "Pressure", "Speed", "Temperature", "Pressure", "Speed" }, Column("Signal Name"));
        }

        [Fact]
        public void SignalsOfAnotherBusAndForeignDataAreRefused()
        {
            var text = new DataObject(DataFormats.Text, "Pressure");
            // LightCmd belongs to the LIN bus, not to the CAN bus of EngineData, and plain text
            // carries no signal. Both drops end with effect None and leave the rows and columns as
            // they were.
            foreach (DragEventArgs e in new[] { DropOnRow(1, Signal("LightCmd", "Headlight")), DropOnRow(1, text) })
            {
                Assert.Equal(DragDropEffects.None, e.Effect);
            }
            Assert.Equal(new[] { "Mode", "Speed", "Temperature" }, Column("Signal Name"));
            Assert.Null(Column("Message Name"));
        }

        [Fact]
        public void SelectedRowsAreDeletedByTheCommandAndByTheMenuWithTheSignalListInStep()
        {
            DropOnRow(1, Signal("BrakeData", "Pressure"));
            Select(1, 2);
            Assert.True(array.ExecuteCommand(RowDeleteCommand));
            Assert.Equal(new[] { "Mode", "Temperature" }, Column("Signal Name"));
            // The columns left are those the remaining signals need: no message name, no gateway.
            Assert.Null(Column("Message Name"));
            Assert.Null(Column("Gateway"));

            // The rows are now Mode, Pressure, Temperature; the menu path deletes rows 0 and 1 the
            // same way the command did.
            DropOnRow(1, Signal("BrakeData", "Pressure"));
            Select(0, 1);
            ClickMenu("Signals", "Delete");
            Assert.Equal(new[] { "Temperature" }, Column("Signal Name"));
            Assert.Null(Column("Message Name"));
        }

        [Fact]
        public void TheDeleteKeyDeletesTheSelectedRowsOnlyInTheSelectionContext()
        {
            var keyboard = new KeyboardRouter(array);
            // 0x0100 is the Win32 WM_KEYDOWN message, here for the Delete key aimed at the grid.
            // With no row selected through Select yet, the router does not take it.
            Message delete = Message.Create(grid.Handle, 0x0100, (IntPtr)Keys.Delete, IntPtr.Zero);
            Assert.False(keyboard.PreFilterMessage(ref delete));

            Select(0);
            // After Select the grid has the focus and row 0 (Mode) is selected, so the key is
            // consumed and that row is deleted.
            Assert.True(keyboard.PreFilterMessage(ref delete));
            Assert.Equal(new[] { "Speed", "Temperature" }, Column("Signal Name"));
        }

        [Fact]
        public void WithoutSelectionContextTheDeleteMenuIsDisabledAndTheCommandDoesNothing()
        {
            // With no row selected yet the Signals submenu is disabled; Select gives the grid the
            // focus and selects row 0, which enables it.
            Assert.False(MenuItem("Signals").Enabled);
            Select(0);
            Assert.True(MenuItem("Signals").Enabled);

            // Another grid of the tab takes the focus and with it the selection context.
            Controls(window).OfType<VariableGrid>().First(g => g != grid).Focus();
            Assert.False(MenuItem("Signals").Enabled);
            // The row is still selected in this grid, but the command refuses and all three rows
            // stay.
            Assert.False(array.ExecuteCommand(RowDeleteCommand));
            Assert.Equal(3, grid.Rows.Count);
        }

        [Fact]
        public void SortingKeepsTheSignalListInStepWithTheRows()
        {
            DropOnRow(1, Signal("BrakeData", "Pressure"));
            // The column is found by its header text because the set of columns changes with the
            // signals. Descending order gives Temperature, Speed, Pressure, Mode.
            grid.Sort(grid.Columns[Headers().IndexOf("Signal Name")], ListSortDirection.Descending);
            Assert.Equal(new[] { "Temperature", "Speed", "Pressure", "Mode" }, Column("Signal Name"));

            // Deleting the row of the foreign signal removes the message name column only if the
            // list of signals was sorted with the rows.
            Select(2);
            // Row 2 after the sort is Pressure, the only BrakeData signal.
            Assert.True(array.ExecuteCommand(RowDeleteCommand));
            Assert.Equal(new[] { "Temperature", "Speed", "Mode" }, Column("Signal Name"));
            Assert.Null(Column("Message Name"));
        }

        [Fact]
        public void ARegionDisabledThroughThePropertyGridIsHidden()
        {
            // The property grid reads the instrument's properties through its type converter.
            PropertyDescriptorCollection properties = TypeDescriptor.GetConverter(tab).GetProperties(tab);
            var regions = (RegionsCollection)properties["Regions"].GetValue(tab);
            Assert.True(regions.Count > 0);
            object region = regions.Item(0);
            // The caption is matched by its control type name and by showing the same text as the
            // region; Single fails unless exactly one caption matches.
            Control caption = Controls(window).Single(c => c.GetType().Name == "MultiStateLEDCaption" && c.ToString() == region.ToString());
            Assert.True(caption.Visible);

            // Setting Enabled through a property descriptor is what the property grid does; the
            // caption hides, then shows again when the value is restored.
            TypeDescriptor.GetProperties(region)["Enabled"].SetValue(region, false);
            Assert.False(caption.Visible);
            TypeDescriptor.GetProperties(region)["Enabled"].SetValue(region, true);
            Assert.True(caption.Visible);
        }

        [Fact]
        public void SignalsDroppedOntoAViewWhoseSignalsAreGoneShowTheNotConfiguredMessage()
        {
            // A configuration of its own, loaded again without the tab's message: the tab's view
            // no longer resolves its signals.
            XElement configuration = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleBusConfiguration.xml")).Root;
            // Only the root's first child is kept and saved under a new bus name, so the file
            // still holds EngineData for the first load.
            configuration.Elements().Skip(1).Remove();
            configuration.Element("BusConfiguration").SetAttributeValue("Name", "ReloadedBus");
            string file = Path.GetTempFileName();
            var shown = new List<SubmittedMessage>();
            // Display is static and shared, so the original is saved here and put back in finally.
            // The replacement records each message and answers Cancel instead of opening a dialog.
            Func<SubmittedMessage, IWin32Window, string, DialogResult> display = MessageHandlerBase.Display;
            MessageHandlerBase.Display = (message, owner, caption) => { shown.Add(message); return DialogResult.Cancel; };
            try
            {
                configuration.Save(file);
                BusConfigurationFile first = BusConfigurationFile.Load(file);
                InstrumentHost.Drop(array, first.ViewItems.Single(i => i.ToString() == "EngineData"));
                // The new item becomes tab 1. It is made active so that SignalGrid, which looks
                // only at visible grids, finds its grid and not the one of tab 0.
                array.ActiveTab = InstrumentHost.Tab(array, 1);
                VariableGrid reloadedGrid = SignalGrid();

                // A second load of the same file, now without EngineData, supplies the signal to
                // drop; Single requires BrakeData to have exactly one physical signal there.
                configuration.Descendants("CANMessage").Single(m => (string)m.Attribute("Name") == "EngineData").Remove();
                configuration.Save(file);
                BusConfigurationFile second = BusConfigurationFile.Load(file);
                var pressure = ((IBnMessage)second.ViewItems.Single(i => i.ToString() == "BrakeData")).PhysicalSignals.Cast<object>().Single();
                // The drop lands on row 0 of the reloaded tab's grid. The expected result is
                // exactly one shown message and the grid still at three rows, so nothing is
                // inserted.
                DropOnRow(reloadedGrid, 0, pressure);

                Assert.Equal("BusNavigatorInstrument (71-1090-1) Error", shown.Single().Text);
                Assert.Equal(3, reloadedGrid.Rows.Count);
            }
            finally
            {
                MessageHandlerBase.Display = display;
                File.Delete(file);
            }
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control descendant in Controls(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>The signal grid of the active tab (the one grid that is a selection context).</summary>
        private VariableGrid SignalGrid()
        {
            // Single throws when no grid or more than one grid matches; the Visible test leaves
            // out the grids of inactive tabs.
            return Controls(window).OfType<VariableGrid>().Single(g => g.SelectionContext != null && g.Visible);
        }

        private static object Signal(string message, string name)
        {
            return ((IBnMessage)InstrumentHost.Item(message)).PhysicalSignals.Cast<IBnPhysicalSignal>().Single(s => s.Name == name);
        }

        private DragEventArgs DropOnRow(int row, object item)
        {
            return DropOnRow(grid, row, item);
        }

        /// <summary>A drop onto the upper half of a row (-1: the column headers), routed as the host routes it (drag over, then drop).</summary>
        private DragEventArgs DropOnRow(VariableGrid target, int row, object item)
        {
            // A data object passed in is used unchanged, which lets tests drop several signals at
            // once or plain text; any other item is wrapped alone.
            IDataObject data = item as IDataObject ?? BusAccessManager.CreateDataObject(new[] { item });
            // For a row, the point lies 10 px right of its left edge and 2 px below its top, in
            // its upper half. An empty rectangle puts the point at (10, 2) of the grid, over the
            // column headers.
            var r = row < 0 ? System.Drawing.Rectangle.Empty : target.GetRowDisplayRectangle(row, false);
            var screen = target.PointToScreen(new System.Drawing.Point(r.X + 10, r.Y + 2));
            // The effect starts as None; the router's DragOver sets it, and the caller reads it
            // after the drop.
            var e = new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.None);
            var router = new DropRouter(array);
            router.DragOver(e);
            router.DragDrop(e);
            return e;
        }

        private List<string> Headers()
        {
            return grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderCell.Value as string).ToList();
        }

        /// <summary>The texts of the column with the header; null when there is no such column.</summary>
        private string[] Column(string header)
        {
            int index = Headers().IndexOf(header);
            return index < 0 ? null : grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[index].FormattedValue)).ToArray();
        }

        /// <summary>The user clicks the rows' headers: the grid takes the focus and the rows are selected.</summary>
        private void Select(params int[] rows)
        {
            // The focus comes first so the grid holds the selection context; clearing the
            // selection makes the given rows the only ones selected.
            grid.Focus();
            grid.ClearSelection();
            foreach (int row in rows)
            {
                grid.Rows[row].Selected = true;
            }
        }

        /// <summary>An item of the tab's context menu, asked for as the host does on a right click over the grid.</summary>
        private ToolStripMenuItem MenuItem(params string[] path)
        {
            var screen = grid.PointToScreen(new System.Drawing.Point(10, 10));
            // The point, 10 px into the grid, picks the instrument under it, which builds its
            // context menu for that point in its own client coordinates.
            InstrumentCore instrument = array.GetInstrumentAt(screen);
            ToolStripItemCollection items = instrument.GetContextMenu(instrument.PointToClient(screen)).Items;
            ToolStripMenuItem item = null;
            foreach (string text in path)
            {
                // Each text must match exactly one menu item at its level; the next text is then
                // looked up in that item's submenu.
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                items = item.DropDownItems;
            }
            return item;
        }

        private void ClickMenu(params string[] path)
        {
            MenuItem(path).PerformClick();
        }
    }
}
