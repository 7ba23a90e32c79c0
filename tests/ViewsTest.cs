/*
 * Each test drops one item of the sample configuration onto a new array and checks the kind of tab
 * it makes. It then passes the tab's grids to a check that compares chosen rows, columns, headers
 * and captions as text. Cell turns a label into its text and a bound cell into its kind and
 * variable path. The path is shortened with the item name that WithView keeps in the static
 * shownItem, so shownItem must be set before Cell runs. Grids are picked by index in the order the
 * view builds them, and the LIN TX test also builds a modified configuration file of its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument;
using torneTec.Visualization.Instruments.VariableGrid.Caption;
using Xunit;
using Instrument = torneTec.Visualization.Instruments.BusNavigatorInstrument.BusNavigatorInstrument;

namespace BusNavigatorInstrument.Tests
{
    /// <summary>
    /// Each view, made by dropping its item of the sample configuration onto a real array instrument:
    /// a few characteristic cells of the generated grids (labels, bound variables, signal rows).
    /// </summary>
    public class ViewsTest
    {
        /// <summary>
        /// Set by WithView before the check runs. The second half of the LIN TX test calls Row
        /// without WithView and relies on this still holding LightCmd.
        /// </summary>
        private static string shownItem;

        /// <summary>Drops the item onto a new array and hands its tab's grids to the check.</summary>
        private static void WithView(string item, BusInstrumentType type, Action<Instrument, IBnGrids> check)
        {
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                InstrumentHost.Drop(array, InstrumentHost.Item(item));
                shownItem = item;
                var tab = InstrumentHost.Tab(array, 0);
                // The kind of tab is checked before the grids, so a wrong item fails here rather
                // than inside the check.
                Assert.Equal(type, tab.BusInstrumentType);
                check(tab, ((IBnBusInstrument)tab).Grids);
            }
        }

        /// <summary>A cell as the view shows it: a label's text, or its kind and the path of its variable.</summary>
        private static string Cell(IBnGrid grid, int column, int row)
        {
            // Cells are addressed column first, then row.
            object cell = grid.GetCell(column, row);
            if (cell is IBnTextCell label)
                return label.Text;
            if (cell is ISupportsMainVariableInternal bound)
            {
                // Paths below the item are given from the item on.
                string path = (string)bound.MainVariable;
                // Example: for the status view shownItem is Body, and
                // CANBus/CAN1/Body/Engine/EngineTx/EngineData/TX/En is cut after /Body/ to
                // Engine/EngineTx/EngineData/TX/En. A path without /item/ in it, such as the LIN
                // master's ECUEnable, stays whole.
                int below = path.IndexOf("/" + shownItem + "/");
                // The kind is the type name with Bn, Cell and AlphaNumeric removed, so a type
                // named BnAlphaNumericInputCell would read Input. The +2 skips both slashes around
                // the item name.
                return cell.GetType().Name.Replace("Bn", "").Replace("Cell", "").Replace("AlphaNumeric", "") + "@" + (below < 0 ? path : path.Substring(below + shownItem.Length + 2));
            }
            // Any other cell, neither label nor bound, reads as an empty string.
            return "";
        }

        private static string[] Row(IBnGrid grid, int row)
        {
            return Enumerable.Range(0, grid.Columns.Count).Select(c => Cell(grid, c, row)).ToArray();
        }

        /// <summary>A column; the first one of a signal grid names the signal rows.</summary>
        private static string[] Column(IBnGrid grid, int column = 0)
        {
            return Enumerable.Range(0, grid.Rows.Count).Select(r => Cell(grid, column, r)).ToArray();
        }

        private static string[] Headers(IBnGrid grid)
        {
            return Enumerable.Range(0, grid.Columns.Count).Select(c => grid.Columns.Item(c).ColumnHeaderCell.Text).ToArray();
        }

        private static string Caption(IBnGrid grid)
        {
            // The cast throws if the grid's caption is not a text caption.
            return ((IBnTextCaption)grid.Caption).Text;
        }

        /// <summary>The captions of a tab's split tree, top down (the first one is the view's title).</summary>
        internal static IEnumerable<string> Captions(Instrument tab)
        {
            // Hidden captions, such as those of disabled regions, are left out; the order follows
            // the depth-first walk of the panel tree.
            return Controls(tab.GetRootPanel()).OfType<MultiStateLEDCaption>().Where(c => c.Visible).Select(c => c.Text);
        }

        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control c in Controls(child))
                    yield return c;
            }
        }

        [Fact]
        public void CanTxViewShowsEnablesCrcTimingAndSignals()
        {
            WithView("EngineData", BusInstrumentType.Message, (tab, grids) =>
            {
                // The first visible caption is the view title, with the message ID in hex.
                Assert.Equal("CAN TX: EngineData (0x123)", Captions(tab).First());
                // Grid 1 has labels in row 0 and the cells they name in row 1.
                Assert.Equal(new[] { "CRC", "CRC Alg.", "CRC Dyn Cnt." }, Row(grids.Item(1), 0));
                Assert.Equal(new[] { "CheckBox@TX/CRCSw", "SelectionBox@TX/CRCAlg", "Input@TX/CRCDyCnt" }, Row(grids.Item(1), 1));
                Assert.Equal(new[] { "Cycle Time (s)", "Input@TX/CycleTime", "Delay Time (ms)", "Input@TX/Delay", "PushButton@TX/Kout", "Time Out", "Input@TX/Tout" },
                    Row(grids.Item(2), 0));
                // The signal grid is the last one, however many grids come before it.
                var signals = grids.Item(grids.Count - 1);
                Assert.Equal("Signals", Caption(signals));
                // Speed depends on the mode: its name cell lights from the mode signal.
                Assert.Equal(new[] { "Mode", "MultiStateBackGroundLED@Mode/RX/Constant", "Temperature" }, Column(signals));
                // Row 1 is Speed, whose name cell is the LED lit from Mode; column 2 is its TX
                // constant input.
                Assert.Equal("Input@Speed/TX/Constant", Cell(signals, 2, 1));
            });
        }

        [Fact]
        public void CanRxViewShowsTimesJ1939FieldsRawBytesAndSignals()
        {
            WithView("DashStatus", BusInstrumentType.Message, (tab, grids) =>
            {
                Assert.Equal("CAN RX: DashStatus (0x18EBFF00)", Captions(tab).First());
                // Row 0 holds labels, and row 1 holds the displays of the receive time, delta time
                // and counter.
                Assert.Equal(new[] { "RX Time", "RX Delta Time", "RX Counter" }, Row(grids.Item(0), 0));
                Assert.Equal(new[] { "Display@RX/Time", "Display@RX/DeltaTime", "Display@RX/Cnt" }, Row(grids.Item(0), 1));
                Assert.Equal(new[] { "J1939 PGN", "J1939 SN", "J1939 DN", "Message PS", "Message SA", "Length" }, Row(grids.Item(1), 0));
                // Column 4 of row 1 sits under the Message SA label.
                Assert.Equal("Display@RX/SA", Cell(grids.Item(1), 4, 1));
                Assert.Equal(new[] { "Lamp", "Display@Lamp/RX/Constant", "SelectionDisplay@Lamp/RX/Constant" }, Row(grids.Item(3), 0));
            });
        }

        [Fact]
        public void LinTxViewShowsEnablesRawBytesAndSignals()
        {
            WithView("LightCmd", BusInstrumentType.Message, (tab, grids) =>
            {
                // Here the title is the caption of grid 0, not the first caption of the split
                // tree.
                Assert.Equal("LIN TX: LightCmd (0x10)", Caption(grids.Item(0)));
                // The ECU enable path does not contain /LightCmd/, so it stays whole.
                Assert.Equal(new[] { "CheckBox@TX/En", "CheckBox@LINBus/LIN1/Lights/Master/VariableInfo/ECUEnable" }, Row(grids.Item(0), 0));
                Assert.Equal(new[] { "CheckBox@TX/Switch", "Input@TX/RawBytes/Byte[0]", "Input@TX/RawBytes/Byte[1]" }, Row(grids.Item(2), 1));
                var signals = grids.Item(3);
                Assert.Equal(new[] { "Headlight" }, Column(signals));
                Assert.Equal("SelectionBox@Headlight/TX/Switch", Cell(signals, 1, 0));
            });

            // Read-only raw bytes of a message without an RX raw byte list: the view is made, with
            // no display row.
            XElement configuration = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleBusConfiguration.xml")).Root;
            // Only the LINBus element is kept and saved under a bus name of its own, and the first
            // LIN message loses its RX raw bytes.
            configuration.Elements().Where(b => (string)b.Attribute("Name") != "LINBus").Remove();
            configuration.Element("BusConfiguration").SetAttributeValue("Name", "NoRxRawBytesBus");
            configuration.Descendants("LINMessage").First().Element("RX").Element("RawBytes").Remove();
            string file = Path.GetTempFileName();
            configuration.Save(file);
            // The item is taken from the loaded file, which is deleted before the item is dropped.
            object lightCmd = BusConfigurationFile.Load(file).ViewItems.Single(i => i.ToString() == "LightCmd");
            File.Delete(file);
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                InstrumentHost.Drop(array, lightCmd);
                IBnGrid raw = ((IBnBusInstrument)InstrumentHost.Tab(array, 0)).Grids.Item(2);
                // The TX raw byte row is still built, and the grid has just its label row and that
                // row.
                Assert.Equal(new[] { "CheckBox@TX/Switch", "Input@TX/RawBytes/Byte[0]", "Input@TX/RawBytes/Byte[1]" }, Row(raw, 1));
                Assert.Equal(2, raw.Rows.Count);
            }
        }

        [Fact]
        public void LinRxViewShowsTimeRawByteAndSignals()
        {
            WithView("LightStatus", BusInstrumentType.Message, (tab, grids) =>
            {
                // This view's title, on grid 0, uses another format than the CAN and FlexRay
                // views.
                Assert.Equal("MESSAGE : LightStatus  ID : 0x11", Caption(grids.Item(0)));
                Assert.Equal("Display@RX/Time", Cell(grids.Item(0), 0, 1));
                // A single RX raw byte path, without an index.
                Assert.Equal("Display@RX/RawBytes/Byte", Cell(grids.Item(1), 0, 1));
                Assert.Equal(new[] { "LampFault", "Display@LampFault/RX/Constant", "SelectionDisplay@LampFault/RX/Constant" }, Row(grids.Item(2), 0));
            });
        }

        [Fact]
        public void FlexrayTxViewShowsGroupsAndSignalsOfSubPdusAndSubSignals()
        {
            WithView("TorqueRequest", BusInstrumentType.Message, (tab, grids) =>
            {
                // The title also lists slot, base cycle and repetition.
                Assert.Equal("FlexRay TX: TorqueRequest (Slot 12, Base Cycle 0, Repetition 1, A)", Captions(tab).First());
                Assert.Equal(new[] { "Sw Enable", "Tx Enable", "Multiplexer Switch Code" }, Row(grids.Item(0), 0));
                Assert.Equal("CheckBox@TX/EnableGroup/TxEnable", Cell(grids.Item(0), 1, 1));
                Assert.Equal("Alive Counter", Caption(grids.Item(3)));
                // Cell paths of this group start at AliveCounter, not at the message.
                Assert.Equal("Input@AliveCounter/TX/AliveCounterGroup/Offset", Cell(grids.Item(3), 2, 1));
                var signals = grids.Item(5);
                Assert.Equal(new[] { "Torque", "AliveCounter", "Gear", "GearValid" }, Column(signals));
                // GearValid's value path runs through TorqueDetails and Gear.
                Assert.Equal("Input@TorqueDetails/Gear/GearValid/TX/Value", Cell(signals, 1, 3));
            });
        }

        [Fact]
        public void FlexrayRxViewShowsStatusGroupsAndSignals()
        {
            WithView("TorqueStatus", BusInstrumentType.Message, (tab, grids) =>
            {
                Assert.Equal("FlexRay RX: TorqueStatus (Slot 20, Base Cycle 1, Repetition 2, A)", Captions(tab).First());
                // Row 1 of grid 1 binds the CRC enable and the CRC status.
                Assert.Equal(new[] { "CheckBox@RX/CrcGroup/CrcEnable", "Display@RX/CrcGroup/Status" }, Row(grids.Item(1), 1));
                Assert.Equal(new[] { "Error", "Data Receive Counter", "Nullframe" }, Row(grids.Item(2), 0));
                var signals = grids.Item(4);
                Assert.Equal(new[] { "ActualTorque", "Limiter" }, Column(signals));
                Assert.Equal("Display@StatusDetails/Limiter/RX/Value", Cell(signals, 1, 1));
            });
        }

        [Fact]
        public void CanGatewayViewShowsOneFilterRowPerFilterAndDirection()
        {
            WithView("BodyChassisGateway", BusInstrumentType.Gateway, (tab, grids) =>
            {
                // One grid for each direction of the gateway.
                Assert.Equal(2, grids.Count);
                Assert.Equal("CAN Bus 1 ==> CAN Bus 2", Caption(grids.Item(0)));
                Assert.Equal(new[] { "ECU", "Name", "Count", "Enable", "ID", "Mask" }, Headers(grids.Item(0)));
                var back = grids.Item(1);
                Assert.Equal("CAN Bus 1 <== CAN Bus 2", Caption(back));
                // Only the first three cells are compared. The hit counter path lies on CAN2 and
                // does not contain /BodyChassisGateway/, so it is shown whole.
                Assert.Equal(new[] { "Brake", "BrakeData", "Display@CAN2/Chassis/Brake/BrakeJ1939Filter/HitCounterVariable" }, Row(back, 0).Take(3));
                Assert.Equal("SelectionBox@CAN2/Chassis/Brake/BrakeJ1939Filter/PDU_SVariable", Cell(back, 8, 0));
                // The backward direction has two filter rows.
                Assert.Equal(2, back.Rows.Count);
            });
        }

        [Fact]
        public void CanStatusViewShowsEnablesAndOneRowPerMessage()
        {
            // With shownItem set to Body, status view paths keep the part from Engine on, which
            // begins with this prefix.
            const string m = "Engine/EngineTx/EngineData/";
            WithView("Body", BusInstrumentType.CommMatrix, (tab, grids) =>
            {
                Assert.Equal("CAN Status Layout", Captions(tab).First());
                // Row 0 of the first grid holds the labels of the enables.
                Assert.Equal(new[] { "GlobalEnable", "Engine", "Dashboard" }, Row(grids.Item(0), 0));
                var messages = grids.Item(1);
                Assert.Equal(new[] { "ECU", "Name", "Enable", "Cycle time", "Cyclic", "Kickout" }, Headers(messages));
                Assert.Equal(new[] { "Engine", "EngineData", "CheckBox@" + m + "TX/En", "Input@" + m + "TX/CycleTime", "CheckBox@" + m + "TX/Cyclic", "PushButton@" + m + "TX/Kout" }, Row(messages, 0));
                // Column 1 lists one row per message, including the RX message DashStatus next to
                // the TX message EngineData.
                Assert.Equal(new[] { "EngineData", "RawFrame", "DashStatus", "CaptureAll" }, Column(messages, 1));
            });
        }
    }
}
