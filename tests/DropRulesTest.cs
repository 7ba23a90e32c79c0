/*
 * Checks what a drop onto the array instrument produces: which tabs are filled or added and in
 * what order, the names and bus instrument types of the tabs, the view each item gets, and the
 * Insert and Replace entries of the right-button drag menu. Each test builds a shown array through
 * InstrumentHost and drops items looked up by their ToString text. The items come from the sample
 * configuration or from a small extra configuration. Views are read from the first caption of a
 * tab, and DragMenu asks for the context menu the way the host does, through DropRouter.
 */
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

namespace BusNavigatorInstrument.Tests
{
    /// <summary>
    /// What a drop onto the array makes: tabs (free ones first), their names and types, the view chosen
    /// for each item (also by the RX and TX instrument kinds), and the drag menu's Insert and Replace.
    /// </summary>
    public class DropRulesTest
    {
        // One TX message in each system type that the sample lacks and the selection looks at.
        private const string SystemTypes = @"<BusConfigurations>
  <BusConfiguration Name='SlaveBus' SystemType='mtLINSlave'><Controller Name='L1'><CommunicationMatrix Name='S'>
    <LINMessage Name='SlaveCmd' ID='1' Length='1' Direction='dirTX' ProtocolType='ptLIN'><TX><En Type='Input' /></TX><RX><Time Type='Display' /></RX></LINMessage>
  </CommunicationMatrix></Controller></BusConfiguration>
  <BusConfiguration Name='LinGatewayBus' SystemType='LIN_INTERMEDIATEGATEWAY'><Controller Name='L2'><CommunicationMatrix Name='G'>
    <LINMessage Name='GatewayLinCmd' ID='2' Length='1' Direction='dirTX' ProtocolType='ptLIN'><TX><En Type='Input' /></TX><RX><Time Type='Display' /></RX></LINMessage>
  </CommunicationMatrix></Controller></BusConfiguration>
  <BusConfiguration Name='SiuBus' SystemType='mtFlexRaySIU'><Controller Name='F1'><CommunicationMatrix Name='S'>
    <NetworkNode Name='N' NetworkNodeIndex='1'><Channel Name='A'>
      <FlexRayMessage Name='SiuCmd' ID='1' Length='2' Direction='dirTX' ProtocolType='ptFlexRay'><AbsolutelyScheduledTiming SlotId='1' BaseCycle='0' CycleRepetition='1' /></FlexRayMessage>
    </Channel></NetworkNode>
  </CommunicationMatrix></Controller></BusConfiguration>
  <BusConfiguration Name='FrGatewayBus' SystemType='FR_INTERMEDIATEGATEWAY'><Controller Name='F2'><CommunicationMatrix Name='G'>
    <NetworkNode Name='N' NetworkNodeIndex='1'><Channel Name='A'>
      <FlexRayMessage Name='GatewayFrCmd' ID='2' Length='2' Direction='dirTX' ProtocolType='ptFlexRay'><AbsolutelyScheduledTiming SlotId='2' BaseCycle='0' CycleRepetition='1' /></FlexRayMessage>
    </Channel></NetworkNode>
  </CommunicationMatrix></Controller></BusConfiguration>
</BusConfigurations>";

        /// <summary>
        /// Lazy, so that the XML is written to a fixed name in the temp directory and loaded once,
        /// on the first Item call of the run, and not once per test.
        /// </summary>
        private static readonly Lazy<BusConfigurationFile> systemTypes = new Lazy<BusConfigurationFile>(() =>
        {
            string path = Path.Combine(Path.GetTempPath(), "DropRulesTest.SystemTypes.xml");
            File.WriteAllText(path, SystemTypes);
            return BusConfigurationFile.Load(path);
        });

        /// <summary>An item of the sample or of the system type configuration, by name.</summary>
        private static object Item(string name)
        {
            // The extra configuration is searched first. SingleOrDefault gives null when the name
            // is not there, and the sample is then searched. InstrumentHost.Item uses Single, so a
            // name found in neither configuration throws, and so does a name that appears twice in
            // the same list.
            return systemTypes.Value.ViewItems.SingleOrDefault(i => i.ToString() == name) ?? InstrumentHost.Item(name);
        }

        /// <summary>The view tab i shows, from its title: "CAN TX", "CAN RX", "LIN TX", "MESSAGE" (LIN RX), "FlexRay TX", "FlexRay RX".</summary>
        private static string View(BusNavigatorArrayInstrument array, int i)
        {
            // The tab is made the active one before its captions are read, so each call also
            // changes ActiveTab on the array.
            array.ActiveTab = InstrumentHost.Tab(array, i);
            string title = ViewsTest.Captions(InstrumentHost.Tab(array, i)).First();
            // Keeps the text before the first colon, trimmed, so a title such as "CAN TX:
            // EngineData" gives "CAN TX". A title with no colon makes IndexOf return -1, and
            // Substring then throws.
            return title.Substring(0, title.IndexOf(':')).Trim();
        }

        private static string[] Names(BusNavigatorArrayInstrument array)
        {
            // One display name per sub-instrument, in tab index order, which is the order that the
            // assertions list.
            return Enumerable.Range(0, array.SubInstruments.Count).Select(i => InstrumentHost.Tab(array, i).SubInstrumentDisplayName).ToArray();
        }

        /// <summary>The menu of a drop with the right mouse button in the middle of the array, as the host asks the instrument under the cursor.</summary>
        private static ContextMenuStrip DragMenu(BusNavigatorArrayInstrument array, out DragEventArgs e, params string[] items)
        {
            // The middle of Extent is converted to screen coordinates, because DragEventArgs
            // carries the cursor position in screen coordinates.
            var center = array.PointToScreen(array.Extent.Location + new System.Drawing.Size(array.Extent.Width / 2, array.Extent.Height / 2));
            // A key state of 2 is the right mouse button in DragEventArgs, which is what makes the
            // instrument offer its drag menu. All the named items go in one data object.
            e = new DragEventArgs(BusAccessManager.CreateDataObject(items.Select(Item)), 2, center.X, center.Y, DragDropEffects.All, DragDropEffects.None);
            // DropRouter picks the instrument under the screen point, and the menu is then asked
            // of that instrument using its own client coordinates.
            InstrumentCore instrument = new DropRouter(array).GetInstrument(e);
            return instrument.GetContextMenuDragDrop(instrument.PointToClient(center), e);
        }

        private static ToolStripItem MenuItem(ContextMenuStrip menu, string text)
        {
            // Single fails the test if the menu has no entry with this text or has more than one.
            return menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        [Fact]
        public void OneDropGivesOneNamedTabPerItemMessagesFirst()
        {
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                // The drop order is comm matrix, gateway, message, message. The expected names
                // show messages first, in drop order, then the gateway, then the comm matrix.
                InstrumentHost.Drop(array, Item("Body"), Item("BodyChassisGateway"), Item("EngineData"), Item("LightStatus"));
                Assert.Equal(new[] { "EngineData", "LightStatus", "BodyChassisGateway", "Body" }, Names(array));
                Assert.Equal(new[] { BusInstrumentType.Message, BusInstrumentType.Message, BusInstrumentType.Gateway, BusInstrumentType.CommMatrix },
                    Enumerable.Range(0, 4).Select(i => InstrumentHost.Tab(array, i).BusInstrumentType).ToArray());
                // Lets pending window messages run, so that the tab pages carry their texts before
                // the page texts are compared with the sub-instrument names.
                Application.DoEvents();
                Assert.Equal(Names(array), array.TabControl.TabPages.Cast<TabPage>().Select(p => p.Text));
            }
        }

        [Fact]
        public void FreeTabsAreFilledActiveFirstThenInOrderBeforeNewOnes()
        {
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                // Two empty tabs are added first, so the drop has free tabs to fill before it adds
                // any new ones.
                array.SubInstruments.AddNew();
                array.SubInstruments.AddNew();
                Assert.Equal(BusInstrumentType.None, InstrumentHost.Tab(array, 1).BusInstrumentType);
                InstrumentHost.Drop(array, Item("EngineData"), Item("DashStatus"), Item("LightCmd"));
                // EngineData was dropped first and lands in tab 1, which is the active tab here.
                // DashStatus fills the other free tab, tab 0. LightCmd finds no free tab and gets
                // a new tab 2.
                Assert.Equal(new[] { "DashStatus", "EngineData", "LightCmd" }, Names(array));
            }
        }

        [Fact]
        public void ViewIsSelectedByProtocolDirectionAndSystemType()
        {
            // Each pair is an item and the view title it must get. SlaveCmd and SiuCmd are TX
            // messages in the extra configuration, yet they get the LIN RX ("MESSAGE") view and
            // the FlexRay RX view, because of their system types.
            var expected = new[]
            {
                ("EngineData", "CAN TX"), ("DashStatus", "CAN RX"), ("BrakeData", "CAN TX"),
                ("LightCmd", "LIN TX"), ("LightStatus", "MESSAGE"), ("SlaveCmd", "MESSAGE"),
                ("TorqueRequest", "FlexRay TX"), ("TorqueStatus", "FlexRay RX"), ("SiuCmd", "FlexRay RX"),
            };
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                // Every item here is a message, so messages-first ordering keeps drop order, and
                // tab i holds expected[i].
                InstrumentHost.Drop(array, expected.Select(x => Item(x.Item1)).ToArray());
                Assert.Equal(expected, Enumerable.Range(0, array.SubInstruments.Count)
                    .Select(i => (InstrumentHost.Tab(array, i).SubInstrumentDisplayName, View(array, i))));
            }
        }

        /// <summary>
        /// A tab of the given kind is added first and filled by a single drop. The kind changes the
        /// view against a plain drop: BrakeData goes from CAN TX to CAN RX under RX, SlaveCmd goes
        /// from MESSAGE to LIN TX under TX, and SiuCmd goes from FlexRay RX to FlexRay TX under TX.
        /// EngineData and TorqueStatus keep their views.
        /// </summary>
        [Theory]
        [InlineData(typeof(BusNavigatorRXInstrument), "BrakeData", "CAN RX")]
        [InlineData(typeof(BusNavigatorRXInstrument), "EngineData", "CAN TX")]
        [InlineData(typeof(BusNavigatorRXInstrument), "GatewayLinCmd", "MESSAGE")]
        [InlineData(typeof(BusNavigatorRXInstrument), "GatewayFrCmd", "FlexRay RX")]
        [InlineData(typeof(BusNavigatorTXInstrument), "SlaveCmd", "LIN TX")]
        [InlineData(typeof(BusNavigatorTXInstrument), "SiuCmd", "FlexRay TX")]
        [InlineData(typeof(BusNavigatorTXInstrument), "TorqueStatus", "FlexRay RX")]
        public void RxAndTxInstrumentKindsRerouteByDirectionAndSystemType(Type kind, string item, string view)
        {
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                array.SubInstruments.AddNew(kind);
                InstrumentHost.Drop(array, Item(item));
                // The drop fills the pre-added tab and adds no second one.
                Assert.Equal(1, array.SubInstruments.Count);
                Assert.Equal(view, View(array, 0));
            }
        }

        [Fact]
        public void DragMenuInsertsANewTabAndReplaceRefillsTheTabUnderTheDrop()
        {
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                InstrumentHost.Drop(array, Item("EngineData"));

                var menu = DragMenu(array, out _, "DashStatus");
                // Insert adds a new tab for DashStatus after the existing one and leaves tab 0 as
                // it is.
                MenuItem(menu, "Insert").PerformClick();
                Assert.Equal(new[] { "EngineData", "DashStatus" }, Names(array));

                // Tab 0 is made active, so the drop in the middle of the array lands on it and
                // Replace acts on it.
                array.ActiveTab = InstrumentHost.Tab(array, 0);
                // Replace stays disabled when the payload holds two items, since it refills only
                // the one tab under the drop.
                Assert.False(MenuItem(DragMenu(array, out _, "LightCmd", "Body"), "Replace").Enabled);
                menu = DragMenu(array, out _, "LightCmd");
                MenuItem(menu, "Replace").PerformClick();
                Assert.Equal(new[] { "LightCmd", "DashStatus" }, Names(array));
                Assert.Equal("LIN TX", View(array, 0));
                // The refilled tab has the grids of the LIN TX view, four here.
                Assert.Equal(4, ((torneTec.ToolAutomation.ControlDeskNG.IBnBusInstrument)InstrumentHost.Tab(array, 0)).Grids.Count);
                // the old view's variables go with it: the tab is bound as a fresh tab of the new item
                InstrumentHost.Drop(array, Item("LightCmd"));
                // A fresh drop of the same item adds tab 2. Equal connections show that tab 0
                // holds only the new item's variables, with nothing left from the CAN view.
                Assert.Equal(InstrumentHost.Tab(array, 2).Connections, InstrumentHost.Tab(array, 0).Connections);
            }
        }
    }
}
