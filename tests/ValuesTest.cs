/*
 * Each test makes its own array instrument, whose window a using block disposes, drops EngineData
 * on it, and finds variable cells by cell type and by variable path below the EngineData message.
 * Values go both ways through VariableStore. Tests either write the store and check what the cells
 * show, or edit a cell and read what was stored while RecordEvents logs the instrument's three
 * value change events. Host variables reach cells through a drop sent via DropRouter, through the
 * array's ConnectionObject or through a cell's automation wrapper, and the tab's Connections list
 * is checked after each.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.VariableAccessLib;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.Visualization.Instruments.BusNavigatorInstrument;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation;
using torneTec.Visualization.Instruments.VariableGrid;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.Caption;
using torneTec.Visualization.Instruments.VariableGrid.Common;
using torneTec.Visualization.Instruments.VariableGrid.Grid;
using torneTec.Visualization.Layouter;
using Xunit;
using Instrument = torneTec.Visualization.Instruments.BusNavigatorInstrument.BusNavigatorInstrument;

namespace BusNavigatorInstrument.Tests
{
    /// <summary>Editing cells writes the platform variables; displays follow; variables from the host.</summary>
    public class ValuesTest
    {
        /// <summary>
        /// Variable path prefix of the EngineData message; the tests append a relative path such as
        /// Speed/RX/Constant.
        /// </summary>
        private const string Message = "CANBus/CAN1/Body/Engine/EngineTx/EngineData/";

        private static IEnumerable<Control> Controls(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (var d in Controls(child))
                    yield return d;
            }
        }

        /// <summary>The variable cells of a tab.</summary>
        private static IEnumerable<VariableCell> Cells(Instrument tab)
        {
            // Takes every variable cell of every grid below the tab's root panel; label cells are
            // not VariableCell and drop out.
            return Controls(((IPanelAccess)tab).GetRootPanel()).OfType<VariableGrid>()
                .SelectMany(g => g.Rows.Cast<DataGridViewRow>()).SelectMany(r => r.Cells.OfType<VariableCell>());
        }

        private static VariableCell Cell(Instrument tab, CellType type, string path)
        {
            // The type is part of the key because one path can have several cells, such as the
            // display and the LED on Speed/RX/Constant. Cells without a main variable are skipped
            // by the null check.
            return Cells(tab).First(c => c.Type == type && c.Manager.MainVariable?.GetVariableInfo().VariablePath == Message + path);
        }

        private static Instrument EngineDataTab(BusNavigatorArrayInstrument array)
        {
            InstrumentHost.Drop(array, InstrumentHost.Item("EngineData"));
            return InstrumentHost.Tab(array, 0);
        }

        /// <summary>Records the instrument's value change events as "Begin r c", "Changed r c", "End r c", checking the grid holds the cell.</summary>
        private static List<string> RecordEvents(Instrument tab)
        {
            var log = new List<string>();
            void Add(string name, IBnGrid grid, IBnRow row, object cell)
            {
                // The handler checks that the grid returns this same cell at column bn.Index and
                // the event's row. A failing Assert here fails the test at the moment the event is
                // raised.
                var bn = (BnCell)cell;
                Assert.Equal(grid.GetCell(bn.Index, row.Index), cell);
                log.Add(name + " " + row.Index + " " + bn.Index);
            }
            tab.BeginValueChange += (s, g, r, c) => Add("Begin", g, r, c);
            tab.ValueChanged += (s, g, r, c) => Add("Changed", g, r, c);
            tab.EndValueChange += (s, g, r, c) => Add("End", g, r, c);
            return log;
        }

        private static void Click(DataGridViewCell cell)
        {
            // OnCellClick is protected, so reflection calls it to run the grid's click handling
            // for the cell without mouse input.
            typeof(DataGridView).GetMethod("OnCellClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(cell.DataGridView, new object[] { new DataGridViewCellEventArgs(cell.ColumnIndex, cell.RowIndex) });
        }

        /// <summary>
        /// Each case gives the cell to edit, the value the edit must store, and the text shown by
        /// the one other cell on the same path, or null when there is none.
        /// </summary>
        [Theory]
        [InlineData(CellType.ctAlphaNumericInput, "Mode/TX/Constant", 1.0, "Run")]
        [InlineData(CellType.ctSelectionBox, "Mode/TX/Constant", 1.0, "1")]
        [InlineData(CellType.ctCheckBox, "TX/Cyclic", 5.0, null)]
        [InlineData(CellType.ctPushButton, "TX/Kout", 7.0, null)]
        public void EditingACellWritesItsVariableBetweenTheThreeEvents(CellType type, string path, double written, string otherCellShows)
        {
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                var tab = EngineDataTab(array);
                // The variable starts at 0.0, the first value the handlers below must see.
                VariableStore.Write(Message + path, 0.0);
                var cell = Cell(tab, type, path);
                var grid = cell.DataGridView;
                var log = RecordEvents(tab);
                var seen = new List<object>();
                // Added after RecordEvents, these read the store at Begin and at Changed. The
                // expected 0.0 followed by the new value shows that the write happens between
                // those two events.
                tab.BeginValueChange += (s, g, r, c) => seen.Add(VariableStore.Read(Message + path));
                tab.ValueChanged += (s, g, r, c) => seen.Add(VariableStore.Read(Message + path));
                switch (type)
                {
                    case CellType.ctAlphaNumericInput:
                        grid.CurrentCell = cell;
                        // Starts the edit with all text selected, types 1 and ends the edit, which
                        // commits the text and stores it as 1.0.
                        Assert.True(grid.BeginEdit(true));
                        grid.EditingControl.Text = "1";
                        Assert.True(grid.EndEdit());
                        break;
                    case CellType.ctSelectionBox:
                        cell.Value = "Run"; // what the item picked from the cell's menu does
                        break;
                    case CellType.ctCheckBox:
                        ((CheckBoxCell)cell).OnValueConverted = 5;
                        // With the converted on value set to 5, the click stores 5.
                        Click(cell);
                        break;
                    default:
                        ((PushButtonCell)cell).SendValueConverted = 7;
                        // With the converted send value set to 7, the click stores 7.
                        Click(cell);
                        break;
                }
                Assert.Equal(written, VariableStore.Read(Message + path));
                Assert.Equal(new object[] { 0.0, written }, seen);
                // bn.Index is logged as the column, so each entry must name the cell's own row and
                // column, in the order Begin, Changed, End.
                string at = " " + cell.RowIndex + " " + cell.ColumnIndex;
                Assert.Equal(new[] { "Begin" + at, "Changed" + at, "End" + at }, log);
                // the other cell of the path (an input and a selection box share the signal's constant)
                Assert.Equal(otherCellShows, Cells(tab).Where(c => c != cell && c.Manager.MainVariable?.GetVariableInfo().VariablePath == Message + path)
                    .Select(c => (string)c.FormattedValue).SingleOrDefault());
            }
        }

        [Fact]
        public void DisplaysAndLEDsFollowTheStore()
        {
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                var tab = EngineDataTab(array);
                var display = Cell(tab, CellType.ctAlphaNumericDisplay, "Speed/RX/Constant");
                var selection = Cell(tab, CellType.ctSelectionDisplay, "Mode/RX/Constant");
                var led = (MultiStateLEDCell)Cell(tab, CellType.ctMultiStateLED, "Speed/RX/Constant");
                var background = (MultiStateLEDCell)Cell(tab, CellType.ctMultiStateBackgroundLED, "Mode/RX/Constant");
                // The first LED state and the default colour must differ, or the on and off checks
                // below could not tell the states apart.
                var on = (LEDState)led.LEDStateList.Get(0);
                var off = ((GridColor)led.LEDStateList.DefaultColor).ToColor();
                Assert.NotEqual(off, ((GridColor)on.Color).ToColor());

                // Writing the state's RangeMaxConverted must light it, so the range includes its
                // upper end.
                VariableStore.Write(Message + "Speed/RX/Constant", on.RangeMaxConverted);
                VariableStore.Write(Message + "Mode/RX/Constant", 1.0);
                VariableStore.Write(Message + "RX/RawBytes/Byte[0]", 255.0);
                // 255 written to the first raw byte shows as 0xFF.
                Assert.Equal("0xFF", Cell(tab, CellType.ctAlphaNumericDisplay, "RX/RawBytes/Byte[0]").FormattedValue);
                // The number is formatted with the invariant culture so the expected text does not
                // depend on the machine's settings; then the unit km/h is added.
                Assert.Equal(on.RangeMaxConverted.ToString(System.Globalization.CultureInfo.InvariantCulture) + " km/h", display.FormattedValue);
                Assert.Equal(((GridColor)on.Color).ToColor(), led.CurrentColor);
                Assert.Equal("Run", selection.FormattedValue);
                Assert.NotEqual(background.CurrentColor, ((GridColor)background.LEDStateList.DefaultColor).ToColor());

                // Two above the range end, the LED falls back to the default colour; mode 0 shows
                // Idle and returns the background LED to its default colour.
                VariableStore.Write(Message + "Speed/RX/Constant", on.RangeMaxConverted + 2);
                VariableStore.Write(Message + "Mode/RX/Constant", 0.0);
                Assert.Equal(off, led.CurrentColor);
                Assert.Equal("Idle", selection.FormattedValue);
                Assert.Equal(((GridColor)background.LEDStateList.DefaultColor).ToColor(), background.CurrentColor);
            }
        }

        [Fact]
        public void AVariableDroppedOntoACellConnectsItAndIsListed()
        {
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                var tab = EngineDataTab(array);
                var cell = Cell(tab, CellType.ctAlphaNumericDisplay, "Temperature/RX/Constant");
                var grid = cell.DataGridView;
                // The first visible cell of the row that is not a variable cell, the signal's
                // label, refuses the drop.
                var text = grid.Rows[cell.RowIndex].Cells.Cast<DataGridViewCell>().First(c => !(c is VariableCell) && c.Visible);
                Assert.Equal(DragDropEffects.None, DropVariable(array, text, "Sim/Dropped/Nowhere"));
                // On the variable cell the drop is linked: the cell's main variable is replaced,
                // the old message path leaves Connections, and the refused path never entered it.
                Assert.Equal(DragDropEffects.Link, DropVariable(array, cell, "Sim/Dropped/Temperature"));

                Assert.Equal("Sim/Dropped/Temperature", cell.Manager.MainVariable.GetVariableInfo().VariablePath);
                Assert.Contains("Sim/Dropped/Temperature", tab.Connections);
                Assert.DoesNotContain(Message + "Temperature/RX/Constant", tab.Connections);
                Assert.DoesNotContain("Sim/Dropped/Nowhere", tab.Connections);
                VariableStore.Write("Sim/Dropped/Temperature", 21.0);
                // 21.0 shows with the cell's unit as 21 degC.
                Assert.Equal("21 degC", cell.FormattedValue);
                // Turning the cell into a text cell removes its variable from Connections.
                cell.ChangeType(CellType.ctText);
                Assert.DoesNotContain("Sim/Dropped/Temperature", tab.Connections);
            }
        }

        [Fact]
        public void TheArrayConnectsHostVariablesToTheSelectedCellOfTheActiveTab()
        {
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                var tab = EngineDataTab(array);
                var cell = Cell(tab, CellType.ctAlphaNumericInput, "Speed/TX/Constant");
                // The grid takes the focus; the connection request then goes to its current cell,
                // as the two cases below show.
                cell.DataGridView.Focus();
                // With a label selected the request is ignored.
                cell.DataGridView.CurrentCell = cell.DataGridView.Rows[cell.RowIndex].Cells.Cast<DataGridViewCell>().First(c => !(c is VariableCell) && c.Visible);
                array.ConnectionObject.ConnectWithVariables(Infos("Sim/Selected/Label"));
                Assert.DoesNotContain("Sim/Selected/Label", tab.Connections);
                cell.DataGridView.CurrentCell = cell;
                // Once the variable cell is current, the single host variable becomes its main
                // variable and is listed.
                array.ConnectionObject.ConnectWithVariables(Infos("Sim/Selected/Speed"));
                Assert.Equal("Sim/Selected/Speed", cell.Manager.MainVariable.GetVariableInfo().VariablePath);
                Assert.Contains("Sim/Selected/Speed", tab.Connections);
            }
        }

        [Fact]
        public void AutomationConnectsAMainVariableThroughTheInstrumentAndRefusesArrays()
        {
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                var tab = EngineDataTab(array);
                var cell = Cell(tab, CellType.ctAlphaNumericDisplay, "Temperature/RX/Constant");
                // The cell's automation wrapper; its MainVariable takes either a path string or a
                // variable info.
                var bn = (BnVariableAccessCell)BnCell.CreateCell(cell, null);
                bn.MainVariable = "Sim/Automation/Temperature";
                Assert.Equal("Sim/Automation/Temperature", bn.MainVariable);
                Assert.Contains("Sim/Automation/Temperature", tab.Connections);

                var arrayVariable = new VaVariableInfo("Sim/Automation/Array", VaVariableCharacteristicsConstants.VaArrayVariable);
                // A variable with the array characteristic is refused with ArgumentException, and
                // the previous variable stays connected.
                Assert.Throws<System.ArgumentException>(() => bn.MainVariable = arrayVariable);
                Assert.Equal("Sim/Automation/Temperature", bn.MainVariable);
                // null disconnects the variable, which then leaves Connections.
                bn.MainVariable = null;
                Assert.DoesNotContain("Sim/Automation/Temperature", tab.Connections);
            }
        }

        [Fact]
        public void TheInstrumentsFontsAndColoursReachItsGridsAndCaptions()
        {
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                var tab = EngineDataTab(array);
                var text = new Font(FontFamily.GenericSansSerif, 11f);
                var numeric = new Font(FontFamily.GenericMonospace, 12f);
                var header = new Font(FontFamily.GenericSerif, 13f, FontStyle.Bold);
                // TextFont is expected on every grid, NumericOutputFont as the very same instance
                // on every variable cell, and HeaderCaptionFont on every caption, along with the
                // two colours on the grids.
                tab.GlobalProperties.TextFont = text;
                tab.GlobalProperties.NumericOutputFont = numeric;
                tab.GlobalProperties.HeaderCaptionFont = header;
                tab.ColorProvider.Background = Color.LightYellow;
                tab.ColorProvider.Foreground = Color.Navy;

                var root = ((IPanelAccess)tab).GetRootPanel();
                var grids = Controls(root).OfType<VariableGrid>().ToList();
                Assert.NotEmpty(grids);
                // The font and both colours are compared as one array, so a mismatch shows all
                // three.
                Assert.All(grids, g => Assert.Equal(new object[] { text, Color.LightYellow, Color.Navy }, new object[] { g.Font, g.BackgroundColor, g.DefaultCellStyle.ForeColor }));
                Assert.All(Cells(tab), c => Assert.Same(numeric, c.Style.Font));
                Assert.All(Controls(root).OfType<MultiStateLEDCaption>(), c => Assert.Same(header, c.Font));
            }
        }

        private static IVaVariableInfos Infos(string path)
        {
            return new VaVariableInfos(new[] { new VaVariableInfo(path) });
        }

        /// <summary>Drags a variable of the host's variable browser onto the middle of a cell, as the host routes it.</summary>
        private static DragDropEffects DropVariable(InstrumentCore root, DataGridViewCell cell, string path)
        {
            var data = new DataObject();
            // The infos are stored with the full type name of IVaVariableInfos as the data format.
            data.SetData(typeof(IVaVariableInfos).FullName, Infos(path));
            var r = cell.DataGridView.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
            // The point is the centre of the cell's display rectangle, in screen coordinates.
            var screen = cell.DataGridView.PointToScreen(new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
            var e = new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.None);
            var router = new DropRouter(root);
            router.DragOver(e);
            // The effect is taken right after DragOver, so the result is what the router decided
            // while hovering, whatever DragDrop does next.
            var effect = e.Effect;
            router.DragDrop(e);
            return effect;
        }
    }
}
