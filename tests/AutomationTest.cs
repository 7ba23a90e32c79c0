/*
 * Drives the bus navigator's automation interfaces the way a script would, against the view built
 * from the EngineData item inside a host window. Every test calls Open to get a fresh array
 * instrument, its window and the first tab, and disposes the window at the end. Cells are reached
 * through Cell, which indexes by grid, column and row. Most checks write properties, fetch the
 * object again from its grid and compare, so the values are read back from the instrument rather
 * than from the object that was written. Colours go through Opaque because scripts read them with
 * full alpha.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.Visualization.Instruments.BusNavigatorInstrument;
using Xunit;
using Instrument = torneTec.Visualization.Instruments.BusNavigatorInstrument.BusNavigatorInstrument;
using SelectionBorderStyle = torneTec.Common.Automation.Enums.SelectionBorderStyle;
using WriteMode = torneTec.Common.Automation.Enums.WriteMode;

namespace BusNavigatorInstrument.Tests
{
    /// <summary>
    /// The automation API, as a script uses it, on the generated CAN TX view of EngineData: grid 1
    /// holds the CRC labels over a check box, a selection box and an input; grid 7 the signals.
    /// </summary>
    public class AutomationTest
    {
        /// <summary>
        /// Grid indexes in the EngineData view. CrcGrid is three columns by two rows: row 0 holds
        /// the labels, and row 1 holds the check box at column 0 and the input at column 2.
        /// SignalGrid holds the signal cells.
        /// </summary>
        private const int CrcGrid = 1, SignalGrid = 7;

        /// <summary>
        /// Drops one item into a new array and returns tab 0. The array comes back so tests can
        /// drop more items or delete it, and the window comes back so the caller can dispose it.
        /// </summary>
        private static IBnBusInstrument Open(out BusNavigatorArrayInstrument array, out Form window)
        {
            array = InstrumentHost.CreateArray(out window);
            InstrumentHost.Drop(array, InstrumentHost.Item("EngineData"));
            return InstrumentHost.Tab(array, 0);
        }

        // Scripts see colours as 0xAARRGGBB.
        private static int Opaque(int rgb) => unchecked((int)0xFF000000) | rgb;

        /// <summary>
        /// Reads the cell at (column, row) of a grid and casts it to T. The cast throws
        /// InvalidCastException if the cell is of another kind, so each lookup also checks the cell
        /// type.
        /// </summary>
        private static T Cell<T>(IBnBusInstrument bus, int grid, int column, int row) => (T)bus.Grids.Item(grid).GetCell(column, row);

        [Fact]
        public void GridsAreWalkedAddedInsertedRemovedAndShaped()
        {
            var bus = Open(out _, out var window);
            using (window)
            {
                var grids = bus.Grids;
                int count = grids.Count;
                var walked = new System.Collections.Generic.List<int>();
                // The enumerator is walked by hand and must yield the indexes 0 to 7 in order,
                // which shows the view starts with eight grids.
                for (var e = grids.GetEnumerator(); e.MoveNext();)
                    walked.Add(((IBnGrid)e.Current).Index);
                Assert.Equal(Enumerable.Range(0, 8), walked);

                var crc = grids.Item(CrcGrid);
                var added = grids.Add();
                var inserted = grids.AddAt(CrcGrid);
                // With count 8, Add gives index 8. AddAt(1) then pushes that grid to 9 and the CRC
                // grid to 2, so indexes held by live objects follow later inserts.
                Assert.Equal((count + 2, count + 1, CrcGrid, CrcGrid + 1), (grids.Count, added.Index, inserted.Index, crc.Index));
                inserted.Remove();
                added.Remove();
                // After both removals the count is back to 8 and the CRC grid is back at 1, still
                // reading CRC Alg. at (1,0), so removal closes the gap it leaves.
                Assert.Equal((count, CrcGrid, "CRC Alg."), (grids.Count, crc.Index, ((IBnTextCell)crc.GetCell(1, 0)).Text));

                crc.Height = 80;
                Assert.Equal(80, crc.Height);
                // OptimizeHeight must move the height away from the 80 set just before, so it
                // recomputes the height instead of keeping the set value.
                crc.OptimizeHeight();
                Assert.NotEqual(80, crc.Height);
                crc.ColumnHeadersVisible = true;
                crc.Visible = false;
                Assert.Equal((true, false), (crc.ColumnHeadersVisible, crc.Visible));

                // ChangeCaptionType returns the new caption, and Caption then holds the same kind.
                var led = (IBnMultiStateLEDCaption)crc.ChangeCaptionType(BusCaptionType.MultiStateLEDFromScript);
                Assert.Equal(BusCaptionType.MultiStateLEDFromScript, led.Type);
                Assert.IsAssignableFrom<IBnMultiStateLEDCaption>(crc.Caption);
                var text = (IBnTextCaption)crc.ChangeCaptionType(BusCaptionType.SimpleText);
                Assert.Equal(BusCaptionType.SimpleText, text.Type);
                text.Text = "Checksum";
                text.BackColor = Opaque(0x123456);
                var caption = (IBnTextCaption)crc.Caption;
                Assert.Equal(("Checksum", Opaque(0x123456)), (caption.Text, caption.BackColor));
                // Disabling the caption makes Caption null, not just hidden.
                crc.CaptionEnabled = false;
                Assert.Equal((false, null), (crc.CaptionEnabled, crc.Caption));
            }
        }

        [Fact]
        public void RowsAndColumnsAreAddedInsertedRemovedAndSized()
        {
            var bus = Open(out _, out var window);
            using (window)
            {
                var grid = bus.Grids.Item(CrcGrid);
                var rows = grid.Rows;
                var labels = rows.Item(0);
                var inserted = rows.AddAt(0);
                var added = rows.Add();
                // The grid starts with 2 rows. AddAt(0) moves the label row to index 1, Add
                // appends at index 3, and the new row gets one cell per column, which is 3.
                Assert.Equal((4, 0, 1, 3, 3), (rows.Count, inserted.Index, labels.Index, added.Index, added.Cells.Count));
                inserted.Remove();
                Assert.Equal((3, 0), (rows.Count, labels.Index));
                // The label row's cell 2 is switched to a check box and read back through the
                // row's cell list, where it keeps index 2.
                labels.ChangeCellType(2, BusCellType.CheckBox);
                var check = (IBnCheckBoxCell)labels.Cells.Item(2);
                Assert.Equal((BusCellType.CheckBox, 2), (check.Type, check.Index));

                var columns = grid.Columns;
                var column = columns.Item(1);
                column.ColumnHeaderCell.Text = "Algorithm";
                column.Width = 300;
                // Reads go through a fresh columns.Item(1), so the header text and width are the
                // stored values.
                Assert.Equal(("Algorithm", 300), (columns.Item(1).ColumnHeaderCell.Text, columns.Item(1).Width));
                column.OptimizeWidth();
                Assert.NotEqual(300, column.Width);
                column.DefaultType = BusCellType.PushButton;
                Assert.Equal(BusCellType.PushButton, column.DefaultType);
                var first = columns.AddAt(0);
                first.DefaultType = BusCellType.AlphaNumericDisplay;
                columns.Add();
                // After AddAt(0) and Add the grid has 5 columns, each existing row widens to 5
                // cells, and the CRC label moves from cell 1 to cell 2 while cell 1 now reads CRC.
                Assert.Equal((5, 5, "CRC"), (columns.Count, labels.Cells.Count, ((IBnTextCell)labels.Cells.Item(1)).Text));
                // A row added after the insert gets, in column 0, the cell type that was set as
                // that column's DefaultType.
                Assert.Equal(BusCellType.AlphaNumericDisplay, ((IBnAlphaNumericDisplayCell)rows.Add().Cells.Item(0)).Type);
                first.Remove();
                // Removing the inserted column shifts the labels back by one, so CRC returns to
                // cell 0 and 4 columns remain.
                Assert.Equal((4, "CRC"), (columns.Count, ((IBnTextCell)labels.Cells.Item(0)).Text));
            }
        }

        [Fact]
        public void CellsOfEveryKindAreChangedReadAndWritten()
        {
            var bus = Open(out _, out var window);
            using (window)
            {
                // The new grid gives a cell at (0,0) that is switched through every BusCellType
                // value.
                var grid = bus.Grids.Add();
                grid.Columns.Add();
                var row = grid.Rows.Add();
                foreach (BusCellType type in Enum.GetValues(typeof(BusCellType)))
                {
                    // Both the returned cell and the cell read through the row report the
                    // requested type. dynamic is used because each cell type comes back as a
                    // different interface, and all of them have Type.
                    Assert.Equal(type, (BusCellType)((dynamic)grid.ChangeCellType(0, 0, type)).Type);
                    Assert.Equal(type, (BusCellType)((dynamic)row.Cells.Item(0)).Type);
                }

                var label = (IBnTextCell)row.ChangeCellType(0, BusCellType.Text);
                label.Text = "Hello";
                label.ForeColor = Opaque(0x0000FF);
                label.BackColor = Opaque(0x00FF00);
                // The cell is fetched again from the grid, so text and both colours are read from
                // storage.
                label = (IBnTextCell)grid.GetCell(0, 0);
                Assert.Equal(("Hello", Opaque(0x0000FF), Opaque(0x00FF00)), (label.Text, label.ForeColor, label.BackColor));

                var check = Cell<IBnCheckBoxCell>(bus, CrcGrid, 0, 1);
                // Values are assigned as integers and compared as doubles.
                check.OnValueSource = 5; check.OffValueSource = 2; check.OnValueConverted = 7; check.OffValueConverted = 3;
                check.Text = "on";
                check = Cell<IBnCheckBoxCell>(bus, CrcGrid, 0, 1);
                Assert.Equal((5.0, 2.0, 7.0, 3.0, "on"), (check.OnValueSource, check.OffValueSource, check.OnValueConverted, check.OffValueConverted, check.Text));

                // The generated input of the dynamic CRC counter: its variable, value and settings.
                var input = Cell<IBnAlphaNumericInputCell>(bus, CrcGrid, 2, 1);
                // The path is kept so a display can be connected to the same variable further
                // down.
                string path = (string)input.MainVariable;
                Assert.EndsWith("CRCDyCnt", path);
                Assert.All(new object[] { input.RangeCheck, input.CustomValueConversion, input.DisplaySettings, input.ValueAdjustment }, Assert.NotNull);
                input.WriteMode = (WriteMode)1;
                input.Value = 42.0;
                input = Cell<IBnAlphaNumericInputCell>(bus, CrcGrid, 2, 1);
                Assert.Equal(((WriteMode)1, 42.0), (input.WriteMode, Convert.ToDouble(input.Value)));

                // A display connected to the counter's variable shows the value written above.
                var display = (IBnAlphaNumericDisplayCell)row.ChangeCellType(0, BusCellType.AlphaNumericDisplay);
                display.MainVariable = path;
                // The display reads 42 from the variable the input wrote.
                Assert.Equal((path, 42.0), ((string)display.MainVariable, Convert.ToDouble(display.Value)));
                display.Units.Mode = BusUnitMode.Percent;
                display.Units.Unit = "rpm";
                Assert.Equal((BusUnitMode.Percent, "rpm"), (display.Units.Mode, display.Units.Unit));
                Assert.NotNull(display.CustomValueConversion);

                // The same cell (0,0) of the new grid is switched again, replacing the display.
                var button = (IBnPushButtonCell)row.ChangeCellType(0, BusCellType.PushButton);
                button.SendValueSource = 9; button.SendValueConverted = 4; button.Text = "Send";
                button = (IBnPushButtonCell)grid.GetCell(0, 0);
                Assert.Equal((9.0, 4.0, "Send"), (button.SendValueSource, button.SendValueConverted, button.Text));
            }
        }

        [Fact]
        public void LedStatesAndSelectionItemsAreEdited()
        {
            var bus = Open(out _, out var window);
            using (window)
            {
                // Cell (8,1) of the signal grid is a multi-state LED, and count is its initial
                // number of states.
                var states = Cell<IBnMultiStateLEDCell>(bus, SignalGrid, 8, 1).LEDStates;
                int count = states.Count;
                var added = states.Add();
                added.Color = Opaque(0x00FF00);
                added.RangeMinSource = 1; added.RangeMaxSource = 2; added.RangeMinConverted = 3; added.RangeMaxConverted = 4;
                added.IncludeMin = false; added.IncludeMax = true;
                // AddAt(0) pushes the state added just before to index count + 1, where it is read
                // after a fresh lookup.
                states.AddAt(0).Color = Opaque(0x0000FF);
                var led = Cell<IBnMultiStateLEDCell>(bus, SignalGrid, 8, 1);
                var last = led.LEDStates.Item(count + 1);
                Assert.Equal((count + 2, Opaque(0x0000FF)), (led.LEDStates.Count, led.LEDStates.Item(0).Color));
                Assert.Equal((Opaque(0x00FF00), 1.0, 2.0, 3.0, 4.0, false, true), (last.Color, last.RangeMinSource, last.RangeMaxSource, last.RangeMinConverted, last.RangeMaxConverted, last.IncludeMin, last.IncludeMax));
                // Removing state 0 moves the added state back to index count. The default state is
                // edited apart from the list.
                led.LEDStates.Item(0).Remove();
                led.DefaultLedState.Color = Opaque(0xFF0000);
                led = Cell<IBnMultiStateLEDCell>(bus, SignalGrid, 8, 1);
                Assert.Equal((Opaque(0x00FF00), Opaque(0xFF0000)), (led.LEDStates.Item(count).Color, led.DefaultLedState.Color));

                var background = Cell<IBnMultiStateBackgroundLEDCell>(bus, SignalGrid, 0, 1);
                background.Text = "Mode";
                background.ForeColor = Opaque(0x112233);
                background = Cell<IBnMultiStateBackgroundLEDCell>(bus, SignalGrid, 0, 1);
                Assert.Equal(("Mode", Opaque(0x112233)), (background.Text, background.ForeColor));

                // The data source selection of the signal Speed.
                var items = Cell<IBnSelectionBoxCell>(bus, SignalGrid, 1, 1).Items;
                // n is taken before the add. One add and one remove leave n items, with the new
                // item last at n - 1.
                int n = items.Count;
                var item = items.Add();
                item.Text = "Extra"; item.SendValueSource = 7; item.SendValueConverted = 8;
                item.RangeMinSource = 6; item.RangeMaxSource = 7; item.RangeMinConverted = 8; item.RangeMaxConverted = 9;
                item.IncludeMin = false; item.IncludeMax = false;
                items.Item(0).Remove();
                item = Cell<IBnSelectionBoxCell>(bus, SignalGrid, 1, 1).Items.Item(n - 1);
                Assert.Equal((n, "Extra", 7.0, 8.0, 6.0, 7.0, 8.0, 9.0, false, false), (items.Count, item.Text, item.SendValueSource, item.SendValueConverted, item.RangeMinSource, item.RangeMaxSource, item.RangeMinConverted, item.RangeMaxConverted, item.IncludeMin, item.IncludeMax));

                // The first grid has a multi-state LED caption with states of its own.
                var caption = (IBnMultiStateLEDCaption)bus.Grids.Item(0).Caption;
                caption.LEDStates.Add().Color = Opaque(0x0A0B0C);
                caption.DefaultLedState.Color = Opaque(0x0D0E0F);
                caption = (IBnMultiStateLEDCaption)bus.Grids.Item(0).Caption;
                // After a fresh read the caption keeps its type, the last LED state is the added
                // one, and the default state holds its new colour.
                Assert.Equal((BusCaptionType.MultiStateLEDFromScript, Opaque(0x0A0B0C), Opaque(0x0D0E0F)), (caption.Type, caption.LEDStates.Item(caption.LEDStates.Count - 1).Color, caption.DefaultLedState.Color));
                Assert.NotNull(caption.CustomValueConversion);
            }
        }

        [Fact]
        public void InstrumentAndArrayMembersWork()
        {
            var bus = Open(out var array, out var window);
            using (window)
            {
                // Dropping BrakeData onto the same array adds a second tab at index 1.
                InstrumentHost.Drop(array, InstrumentHost.Item("BrakeData"));
                var other = (IBnBusInstrument)InstrumentHost.Tab(array, 1);
                int grids = bus.Grids.Count;

                // The global caption starts disabled. Enabling it yields a SimpleText caption and
                // leaves the grid count unchanged.
                Assert.Null(bus.GlobalCaption);
                bus.GlobalCaptionEnabled = true;
                Assert.Equal((BusCaptionType.SimpleText, grids), (bus.GlobalCaption.Type, bus.Grids.Count));
                Assert.Equal(BusCaptionType.MultiStateLEDFromScript, bus.ChangeGlobalCaptionType(BusCaptionType.MultiStateLEDFromScript).Type);
                Assert.IsAssignableFrom<IBnMultiStateLEDCaption>(bus.GlobalCaption);
                Assert.Equal(BusCaptionType.SimpleText, bus.ChangeGlobalCaptionType(BusCaptionType.SimpleText).Type);
                bus.GlobalCaptionEnabled = false;
                Assert.Null(bus.GlobalCaption);
                // While the global caption is disabled, ChangeGlobalCaptionType returns null
                // instead of creating a caption.
                Assert.Null(bus.ChangeGlobalCaptionType(BusCaptionType.MultiStateLEDFromScript));
                Assert.Equal("CRC Alg.", Cell<IBnTextCell>(bus, CrcGrid, 1, 0).Text);
                // The effect of SetCaptionsVisibility is checked through the concrete instrument's
                // CaptionsEnabled.
                bus.SetCaptionsVisibility(false);
                Assert.False(((Instrument)bus).CaptionsEnabled);

                bus.Name = "Engine";
                bus.IsMainItem = true;
                bus.SelectionBorderStyle = (SelectionBorderStyle)1;
                // Setting Name also changes SubInstrumentDisplayName.
                Assert.Equal(("Engine", "Engine", true, (SelectionBorderStyle)1), (bus.Name, ((Instrument)bus).SubInstrumentDisplayName, bus.IsMainItem, bus.SelectionBorderStyle));
                Assert.All(new object[] { bus.TypeName, bus.Position, bus.Border }, Assert.NotNull);
                Assert.NotEqual(bus.UniqueID, other.UniqueID);
                Assert.Same(array, bus.Parent);
                bus.Select();
                // Selection states are captured between calls and asserted together further down.
                bool selected = bus.Selected;
                bus.Deselect();
                bool deselected = !bus.Selected;
                bus.SelectMulti();
                other.Active = true;
                Assert.Equal((true, true, true, true), (selected, deselected, bus.Selected, other.Active));
                // With two tabs, top is index 1 and bottom is index 0. MoveToTop puts bus at 1,
                // MoveDown at 0, MoveUp at 1 again and MoveToBottom at 0.
                bus.MoveToTop();
                var top = InstrumentHost.Tab(array, 1);
                bus.MoveDown();
                var down = InstrumentHost.Tab(array, 0);
                bus.MoveUp();
                var up = InstrumentHost.Tab(array, 1);
                bus.MoveToBottom();
                Assert.All(new[] { top, down, up, InstrumentHost.Tab(array, 0) }, tab => Assert.Same(bus, tab));

                var arrayApi = (IBnBusArrayInstrument)array;
                arrayApi.Name = "Buses";
                arrayApi.UseCustomColors = true;
                arrayApi.IsMainItem = true;
                arrayApi.Active = true;
                // The header text follows the array's Name.
                Assert.Equal(("Buses", "Buses", true, true, true), (arrayApi.Name, (string)((dynamic)arrayApi.Header).Text, arrayApi.UseCustomColors, arrayApi.IsMainItem, arrayApi.Active));
                Assert.All(new object[] { arrayApi.TypeName, arrayApi.Position, arrayApi.Border }, Assert.NotNull);
                Assert.Same(array.SubInstruments, arrayApi.SubInstruments);
                Assert.Same(array.ActiveSubInstrument, arrayApi.ActiveSubInstrument);
                arrayApi.SelectMulti();
                selected = arrayApi.Selected;
                arrayApi.Deselect();
                Assert.Equal((true, false), (selected, arrayApi.Selected));

                // Deleting one tab leaves one. Afterwards the deleted bus throws
                // InvalidOperationException on further access.
                bus.Delete();
                Assert.Equal(1, array.SubInstruments.Count);
                Assert.Throws<InvalidOperationException>(() => bus.Grids);
                arrayApi.Delete();
                Assert.True(array.IsDeleted);
            }
        }

        [Fact]
        public void WrongIndexesTypesAndStaleObjectsAreRejected()
        {
            var bus = Open(out _, out var window);
            using (window)
            {
                var grids = bus.Grids;
                var grid = grids.Item(CrcGrid);
                // An index equal to Count is rejected by Item and also by AddAt, so AddAt cannot
                // append.
                Assert.Throws<ArgumentOutOfRangeException>(() => grids.Item(grids.Count));
                Assert.Throws<ArgumentOutOfRangeException>(() => grids.AddAt(grids.Count));
                // CrcGrid is 3 columns by 2 rows, so column 3 and row 2 are the first indexes out
                // of range.
                Assert.Throws<ArgumentOutOfRangeException>(() => grid.GetCell(3, 0));
                Assert.Throws<ArgumentOutOfRangeException>(() => grid.Rows.Item(2));
                Assert.Throws<ArgumentOutOfRangeException>(() => grid.Columns.Item(3));
                // Values outside their enumerations throw ArgumentOutOfRangeException, the same as
                // bad indexes.
                Assert.Throws<ArgumentOutOfRangeException>(() => grid.ChangeCellType(0, 0, (BusCellType)42));
                Assert.Throws<ArgumentOutOfRangeException>(() => grid.Rows.Item(0).ChangeCellType(0, (BusCellType)42));
                Assert.Throws<ArgumentOutOfRangeException>(() => grid.Columns.Item(0).DefaultType = (BusCellType)42);
                Assert.Throws<ArgumentOutOfRangeException>(() => grid.ChangeCaptionType((BusCaptionType)7));
                Assert.Throws<ArgumentOutOfRangeException>(() => Cell<IBnAlphaNumericDisplayCell>(bus, 3, 0, 1).Units.Mode = (BusUnitMode)9);

                // A cell whose type was changed and a removed grid are no longer valid.
                var label = (IBnTextCell)grid.GetCell(0, 0);
                Assert.Equal("CRC", label.Text);
                // Once cell (0,0) becomes Empty, the object held in label throws
                // InvalidOperationException. A removed grid throws the same way.
                grid.ChangeCellType(0, 0, BusCellType.Empty);
                Assert.Throws<InvalidOperationException>(() => label.Text);
                grid.Remove();
                Assert.Throws<InvalidOperationException>(() => grid.Height);
            }
        }

        [Fact]
        public async Task CallsFromAnotherThreadRunOnTheUiThread()
        {
            var bus = Open(out _, out var window);
            using (window)
            {
                // A script on another thread: each call is sent to this thread, whose message loop runs it.
                var script = Task.Run(() =>
                {
                    var grid = bus.Grids.Item(CrcGrid);
                    var label = (IBnTextCell)grid.GetCell(1, 0);
                    string before = label.Text;
                    label.Text = "Algorithm";
                    var led = (IBnMultiStateLEDCell)grid.ChangeCellType(2, 0, BusCellType.MultiStateLED);
                    led.LEDStates.Add().Color = Opaque(0x00FF00);
                    // Record.Exception captures the error inside the task so its type can be
                    // checked on the test thread.
                    var error = Record.Exception(() => grid.ChangeCaptionType((BusCaptionType)7));
                    return (before, rows: grid.Rows.Count, led.Type, error);
                });
                // The test thread pumps its messages with DoEvents for up to 30 seconds. Without
                // the pump, calls sent to this thread could not run and the task would not
                // complete.
                var waited = System.Diagnostics.Stopwatch.StartNew();
                while (!script.IsCompleted && waited.Elapsed.TotalSeconds < 30)
                    Application.DoEvents();
                Assert.True(script.IsCompleted, "the calls were not run on the UI thread");

                var result = await script;
                var here = bus.Grids.Item(CrcGrid);
                var states = ((IBnMultiStateLEDCell)here.GetCell(2, 0)).LEDStates;
                // What the script saw, including the row count, must match what this thread reads
                // now. Its writes are visible here too.
                Assert.Equal(("CRC Alg.", here.Rows.Count, BusCellType.MultiStateLED), (result.before, result.rows, result.Type));
                Assert.IsType<ArgumentOutOfRangeException>(result.error);
                Assert.Equal(("Algorithm", Opaque(0x00FF00)), (((IBnTextCell)here.GetCell(1, 0)).Text, states.Item(states.Count - 1).Color));
            }
        }
    }
}
