/*
 * Checks the rules the generated views depend on, by running the project's configuration classes
 * and ObjectModelHelper on named items of a sample bus configuration loaded once from the output
 * directory. Item finds an item by its ToString text and casts it. Can wraps a CAN message item in
 * a new CANMessage, which the helpers and configuration classes take. Signal picks a physical
 * signal of such a message by name. The tests cover message flags, data sources, signal modes,
 * value-name pairs, network nodes, CRC and ECU lists, layout names and paths, raw byte counts and
 * view selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.Visualization.Instruments.BusNavigatorInstrument;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.CANImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using Xunit;

namespace BusNavigatorInstrument.Tests
{
    /// <summary>
    /// The rules the views rest on, through the project's own classes, on items of the sample bus configuration.
    /// </summary>
    public class BusConfigurationRulesTest
    {
        /// <summary>
        /// Loaded on first access and then shared by all tests in the class. Lazy's default mode
        /// loads it at most once, even across threads.
        /// </summary>
        private static readonly Lazy<BusConfigurationFile> Sample = new Lazy<BusConfigurationFile>(
            () => BusConfigurationFile.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleBusConfiguration.xml")));

        private static T Item<T>(string name) where T : class
        {
            // Single throws if no item, or more than one item, has that text, so the names used
            // must be unique in the sample. The cast throws if the item is not a T.
            return (T)Sample.Value.ViewItems.Single(i => i.ToString() == name);
        }

        private static CANMessage Can(string name) => new CANMessage(Item<IBnCANMessage>(name));

        private static IBnCANPhysicalSignal Signal(string message, string name)
        {
            // Single also requires exactly one signal with that name in the message.
            return Can(message).PhysicalSignals.Cast<IBnCANPhysicalSignal>().Single(s => s.Name == name);
        }

        [Fact]
        public void SignalsConfigurationTakesTheFlagsOfTheMessage()
        {
            var engine = new SignalsConfiguration(Can("EngineData"));
            // EngineData carries every flag except free raw and capture, while BrakeData carries
            // none of the flags checked.
            Assert.True(engine.IsSource && engine.IsConstant && engine.IsErrPresent && engine.IsDynValPresent);
            Assert.True(engine.IsGatewayPresent && engine.IsGatewaySourcePresent && engine.IsVNPPresent);
            Assert.False(engine.IsFreeRaw || engine.IsCapture);

            var brake = new SignalsConfiguration(Can("BrakeData"));
            Assert.False(brake.IsSource || brake.IsConstant || brake.IsErrPresent || brake.IsDynValPresent);
            Assert.False(brake.IsGatewayPresent || brake.IsGatewaySourcePresent || brake.IsVNPPresent);

            Assert.True(new SignalsConfiguration(Can("RawFrame")).IsFreeRaw);
            Assert.True(new SignalsConfiguration(Can("CaptureAll")).IsCapture);
        }

        [Fact]
        public void DataSourcesAreFoundByNameIgnoringCase()
        {
            var speed = Signal("EngineData", "Speed");
            var temperature = Signal("EngineData", "Temperature");
            // Lookup ignores case, so error finds Error. A data source that is missing gives null.
            Assert.Equal("Error", speed.DataSources.GetDataSource("error").Name);
            Assert.Null(temperature.DataSources.GetDataSource("Error"));

            Assert.True(ObjectModelHelper.IsDynValPresent(speed.DataSources));
            Assert.False(ObjectModelHelper.IsDynValPresent(temperature.DataSources));
            // All().Single() requires LightCmd to have exactly one physical signal.
            var headlight = new LINMessage(Item<IBnLINMessage>("LightCmd")).PhysicalSignals.All().Single();
            Assert.True(ObjectModelHelper.IsDynValPresent(headlight.DataSources));

            Assert.True(ObjectModelHelper.IsGatewayPresent((IBnPhysicalSignal)speed));
            Assert.False(ObjectModelHelper.IsGatewayPresent((IBnPhysicalSignal)temperature));
        }

        [Fact]
        public void ModeOfASignalComesFromTheModeSignalAndItsIndex()
        {
            var message = Can("EngineData");
            // The boolean argument changes the result for Speed: false makes it ModeDependent,
            // true ModeIndependet. Mode itself with true is the ModeManager.
            Assert.Equal(SignalMode.ModeManager, ObjectModelHelper.GetMode(message, Signal("EngineData", "Mode"), true));
            Assert.Equal(SignalMode.ModeDependent, ObjectModelHelper.GetMode(message, Signal("EngineData", "Speed"), false));
            Assert.Equal(SignalMode.ModeIndependet, ObjectModelHelper.GetMode(message, Signal("EngineData", "Speed"), true));
            Assert.Equal(SignalMode.ModeIndependet, ObjectModelHelper.GetMode(message, Signal("EngineData", "Temperature"), false));
        }

        [Fact]
        public void ValueNamePairsAreSeenPerSignalAndPerMessage()
        {
            Assert.True(ObjectModelHelper.GetVNPDetails(Signal("EngineData", "Mode")));
            Assert.False(ObjectModelHelper.GetVNPDetails(Signal("EngineData", "Speed")));
            Assert.True(ObjectModelHelper.IsVNPPresent(Can("DashStatus")));
            Assert.False(ObjectModelHelper.IsVNPPresent(Can("BrakeData")));
        }

        [Fact]
        public void NetworkNodeOfAMessageComesFromItsChannelOrItsSendingEcu()
        {
            // A CAN message yields the Engine node, while CaptureAll yields none. LIN messages
            // yield the node that sends them.
            Assert.Equal("Engine", ObjectModelHelper.GetNetworkNode(Can("EngineData")).Name);
            Assert.Null(ObjectModelHelper.GetNetworkNode(Can("CaptureAll")));
            Assert.Equal("Master", ObjectModelHelper.GetNetworkNode(new LINMessage(Item<IBnLINMessage>("LightCmd"))).Name);
            Assert.Equal("Slave1", ObjectModelHelper.GetNetworkNode(new LINMessage(Item<IBnLINMessage>("LightStatus"))).Name);
        }

        [Fact]
        public void CrcAndEcuListsComeFromTheMessageAndItsMatrix()
        {
            // EngineData's CRC list keeps the order XOR then CRC8. BrakeData's list is empty, not
            // null.
            Assert.Equal(new List<string> { "XOR", "CRC8" }, ObjectModelHelper.GetCommMatrixCRCs(Can("EngineData")));
            Assert.Empty(ObjectModelHelper.GetCommMatrixCRCs(Can("BrakeData")));

            var names = new List<string>();
            var values = new List<double>();
            ObjectModelHelper.GetECUInfo(Can("DashStatus"), names, values);
            Assert.Equal(new List<string> { "Engine", "Dashboard" }, names);
            Assert.Equal(new List<double> { 1, 2 }, values);

            // GetCRCSourceValues gives null for 0 and the list 1, 2 for 2. GetVarSwitchValue(0)
            // returns an empty list instead of null.
            Assert.Null(ObjectModelHelper.GetCRCSourceValues(0));
            Assert.Equal(new List<double> { 1, 2 }, ObjectModelHelper.GetCRCSourceValues(2));
            Assert.Empty(ObjectModelHelper.GetVarSwitchValue(0));
        }

        [Fact]
        public void MatrixControllerAndLayoutNameAreFoundUpTheTree()
        {
            var body = Item<IBnCommunicationMatrix>("Body");
            // CaptureAll and EngineData both resolve to the same Body matrix, and the matrix and
            // the message's network node lead to the same controller.
            Assert.Same(body, ObjectModelHelper.GetMessageCommMatrix(Can("EngineData")));
            Assert.Same(body, ObjectModelHelper.GetMessageCommMatrix(Can("CaptureAll")));
            Assert.NotNull(ObjectModelHelper.GetController(body));
            Assert.Same(ObjectModelHelper.GetController(body), ObjectModelHelper.GetController(ObjectModelHelper.GetNetworkNode(Can("EngineData"))));

            // The name joins a tx or rx prefix, the message identifier, the message name and the
            // matrix name with underscores. dirNone gives an empty string.
            Assert.Equal("tx_0x123_EngineData_Body", ObjectModelHelper.GetLayoutName(Can("EngineData"), Direction.Transmit));
            Assert.Equal("rx_0x123_EngineData_Body", ObjectModelHelper.GetLayoutName(Can("EngineData"), Direction.dirRX));
            Assert.Equal(string.Empty, ObjectModelHelper.GetLayoutName(Can("EngineData"), Direction.dirNone));

            // A known variable name gives that variable's TRC path. An unknown name gives an empty
            // string, not null.
            Assert.Equal(body.VariableInfo.GlobalEnable.TrcPath, ObjectModelHelper.GetCommMatrixTRCPathInfo(body, "globalEnable"));
            Assert.Equal(string.Empty, ObjectModelHelper.GetCommMatrixTRCPathInfo(body, "unknown"));
            Assert.Same(body.VariableInfo.VariationRead, ObjectModelHelper.GetControllerInfo(Can("EngineData")));
            Assert.Null(ObjectModelHelper.GetControllerInfo(Can("BrakeData")));
        }

        [Fact]
        public void RawByteCountIsTheMessageLengthCappedByTheRawBytes()
        {
            // EngineData has 8 TX raw bytes, DashStatus 4 RX raw bytes, and BrakeData 0.
            Assert.Equal(8, Item<IBnCANMessage>("EngineData").GetTxRawBytesCount());
            Assert.Equal(4, Item<IBnCANMessage>("DashStatus").GetRxRawBytesCount());
            Assert.Equal(0, Item<IBnCANMessage>("BrakeData").GetRxRawBytesCount());
        }

        [Fact]
        public void TXLayoutConfigurationTakesThePathsThatExist()
        {
            // The paths come from the message's TX variable info. For BrakeData the paths tested
            // as null stay null, while the global enable path is still set.
            var engine = new TXLayoutConfiguration(Can("EngineData"));
            var info = Can("EngineData").TXVariableInfo;
            Assert.Equal(info.CycleTime.TrcPath, engine.CycleTimeTrcPath);
            Assert.Equal(info.En.TrcPath, engine.MessageEnableTrcPath);
            Assert.NotNull(engine.GlobalEnableTxTrcPath);
            Assert.True(engine.RawBytesFlag);

            var brake = new TXLayoutConfiguration(Can("BrakeData"));
            Assert.NotNull(brake.GlobalEnableTrcPath);
            Assert.Null(brake.GlobalEnableTxTrcPath);
            Assert.Null(brake.CyclicTrcPath);
            Assert.False(brake.RawBytesFlag);
        }

        [Fact]
        public void SelectorPicksTheViewByProtocolDirectionAndKind()
        {
            // ViewNames turns each selection into its method's kind, so the chosen branch can be
            // compared as text.
            var selectee = new ViewNames();
            Func<string, string> select = name => MessageViewCreationSelector<string>.Select(Item<object>(name), selectee);
            Assert.Equal("CanTX", select("EngineData"));
            Assert.Equal("CanTX", select("BrakeData"));
            Assert.Equal("CanRX", select("DashStatus"));
            Assert.Equal("LinTX", select("LightCmd"));
            Assert.Equal("LinRX", select("LightStatus"));
            Assert.Equal("FlexrayTX", select("TorqueRequest"));
            Assert.Equal("FlexrayRX", select("TorqueStatus"));
            Assert.Equal("CanGateway", select("BodyChassisGateway"));
            Assert.Equal("CanStatus", select("Body"));
            // SelectRx and SelectTx force the direction whatever the message's own direction, so
            // the TX message EngineData still gives CanRX.
            Assert.Equal("CanRX", MessageViewCreationSelector<string>.SelectRx(Item<IBnCANMessage>("EngineData"), selectee));
            Assert.Equal("LinTX", MessageViewCreationSelector<string>.SelectTx(Item<IBnLINMessage>("LightStatus"), selectee));
        }

        /// <summary>
        /// Stub selection whose methods each return their own kind as a string.
        /// </summary>
        private class ViewNames : ILayoutTypeSelection<string>
        {
            public string SelectCanTX(IBnMessage message) => "CanTX";
            public string SelectCanRX(IBnMessage message) => "CanRX";
            public string SelectCanStatus(IBnCommunicationMatrix message) => "CanStatus";
            public string SelectCanGateway(IBnGateway message) => "CanGateway";
            public string SelectLinTX(IBnMessage message) => "LinTX";
            public string SelectLinRX(IBnMessage message) => "LinRX";
            public string SelectFlexrayTX(IBnMessage message) => "FlexrayTX";
            public string SelectFlexrayRX(IBnMessage message) => "FlexrayRX";
        }
    }
}
