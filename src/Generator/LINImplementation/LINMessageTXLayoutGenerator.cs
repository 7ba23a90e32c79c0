/*
 * Builds the transmit-side instrument layout for one LIN message as a vertical layout. The layout
 * has a heading group, then groups for global enables, timing, CRC, length, raw data and signals.
 * The layouter passed in is shared by the layout, the element generator and the signals view, so
 * each placement moves one common position. The call order in GenerateLayout therefore decides
 * where every instrument lands. Each helper places an instrument only when its variable exists and
 * has a non-empty trace path, then advances the shared position. Static helpers build ordered
 * signal-column lists and dispatch one cell to a row generator.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.LINImplementation {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using torneTec.BusNavigator.Automation.Internal;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization;

    /// <summary>
    /// Generates the layout for a single message, fixed at construction; GenerateLayout does the
    /// work and reads the stored message, layouter and renderer.
    /// </summary>
    public class LINMessageTXLayoutGenerator : IGenerator {
        private IRenderer creator;
        private readonly ILayouter2 tracker;
        /// <summary>
        /// Places the individual instruments at the shared layouter's current position, so every
        /// Create call here depends on where earlier steps left that position.
        /// </summary>
        private MessageTXElementGenerator detail;
        private ILINMessage message;

        public LINMessageTXLayoutGenerator(ILINMessage message, ILayouter2 tracker, IRenderer accessor) {
            this.message = message;
            this.creator = accessor;
            this.tracker = tracker;
            // The element generator gets the same renderer and layouter, which is why this class
            // moves the tracker itself between placements.
            this.detail = new MessageTXElementGenerator(accessor, tracker);
        }

        /// <summary>
        /// Timing instruments come from the RX variable info, not TX. After each placed instrument
        /// the position shifts by (1, -1), the same step the length and CRC rows use.
        /// </summary>
        private void CreateTimeInstruments() {
            if (message.RXVariableInfo.Time != null && !string.IsNullOrEmpty(message.RXVariableInfo.Time.TrcPath)) {
                this.detail.CreateTime(message.RXVariableInfo.Time);
                this.tracker.Position.Offset(1, -1);
            }

            if (message.RXVariableInfo.DeltaTime != null && !string.IsNullOrEmpty(message.RXVariableInfo.DeltaTime.TrcPath)) {
                this.detail.CreateDeltaTime(message.RXVariableInfo.DeltaTime);
                this.tracker.Position.Offset(1, -1);
            }
        }

        /// <summary>
        /// The message argument is ignored; the result depends only on the layouter and renderer
        /// passed in.
        /// </summary>
        public LinearVerticalLayout CreateLayout(ILayouter2 layouter, IRenderer renderer, IBnMessage message) {
            return new LinearVerticalLayout(layouter, renderer); ;
        }

        public void GenerateLayout() {
            // Uses the fields, so the layout and the element generator work on the same tracker
            // and renderer.
            LinearVerticalLayout layout=CreateLayout(tracker,creator,message);
            IBnVariable controllerInfo = ObjectModelHelper.GetControllerInfo(message);
            // The controller LED caption is shown only when a controller variable with a trace
            // path exists. Otherwise the group heading is plain text.
            if (controllerInfo != null && !string.IsNullOrEmpty(controllerInfo.TrcPath)) {
                // Puts the formatted name and the ID in uppercase hex in the caption: an ID of 60
                // gives "3C". The red/green schema and the comm-matrix value feed the LED.
                layout.NewGroup(new MultiStateLEDCaptionParams(ObjectModelHelper.GetControllerInfo(message), string.Format(Resources.DISPLAYNAME_LIN_TX_LAYOUT, message.Name, message.ID.ToString("X")), BinaryColorSchema.Red_Green, ObjectModelHelper.GetCommMatrixVarValue(message)));
            }
            else {
                layout.NewGroup(string.Format(Resources.DISPLAYNAME_LIN_TX_LAYOUT, message.Name, message.ID.ToString("X")));
            }
            // Global enables are placed before the Timing group opens, so they fall under the
            // heading group.
            this.CreateGlobalInstruments();
            layout.NewGroup(Resources.DISPLAYNAME_LINMessageTXLayoutGenerator_GenerateLayout_Timing);
            this.CreateTimeInstruments();
            layout.NewGroup(Resources.DISPLAYNAME_LINMessageTXLayoutGenerator_GenerateLayout_CRC);
            this.CreateCRCInstruments();
            layout.NewGroup(Resources.DISPLAYNAME_LINMessageTXLayoutGenerator_GenerateLayout_Length);
            this.CreateLength();
            layout.NewGroup(Resources.DISPLAYNAME_LINMessageTXLayoutGenerator_GenerateLayout_Raw_Data);
            this.CreateRawData();
            layout.NewGroup(Resources.DISPLAYNAME_LINMessageTXLayoutGenerator_GenerateLayout_Signals);
            // The signals view starts from the layouter's current peek element. After generating,
            // it is set as the new peek so Finish sees the view as the last element.
            LINSignalsView signalsView = new LINTXSignalsView(tracker.PeekElement, message);
            signalsView.Generate();
            this.tracker.SetPeek(signalsView);
            layout.Finish();
        }

        /// <summary>
        /// Maps one column type to the matching generator call. The Name case returns and the
        /// others break, with the same effect. A type not listed here produces nothing.
        /// </summary>
        public static void CreateSignalCell(IBnLINPhysicalSignal phySignal, SignalColumnType columnType, ILINSignalRowGenerator generator) {
            switch (columnType) {
                case SignalColumnType.Name:
                    generator.GenerateName(phySignal);
                    return;
                case SignalColumnType.SourceSelection:
                    generator.GenerateSrcSelection(phySignal);
                    break;
                case SignalColumnType.MessageName:
                    generator.GenerateMessageName(phySignal);
                    break;
                case SignalColumnType.Constant:
                    generator.GenerateConst(phySignal);
                    break;
                case SignalColumnType.Value:
                    generator.GenerateValue(phySignal);
                    break;
                case SignalColumnType.Error:
                    generator.GenerateErr(phySignal);
                    break;
                case SignalColumnType.DynCnt:
                    generator.GenerateDynCnt(phySignal);
                    break;
                case SignalColumnType.DynError:
                    generator.GenerateDynError(phySignal);
                    break;
                case SignalColumnType.VNPSelection:
                    generator.GenerateVNPSelection(phySignal);
                    break;
                case SignalColumnType.VNP:
                    generator.GenerateVNP(phySignal);
                    break;
            }
        }

        /// <summary>
        /// Per-signal column order is Name, optional SourceSelection, optional Constant, Value,
        /// optional Error, then DynCnt and DynError as a pair. For example, constant and dynamic
        /// flags set gives Name, Constant, Value, DynCnt, DynError. VNP columns never appear here.
        /// </summary>
        public static List<SignalColumnType> GetSignalConfiguration(IBnLINPhysicalSignal phySignal) {
            List<SignalColumnType> config = new List<SignalColumnType>();
            config.Add(SignalColumnType.Name);
            if (phySignal.IsDataSourceSelectionEnabled) {
                config.Add(SignalColumnType.SourceSelection);
            }
            if (phySignal.IsConstantInputEnabled) {
                config.Add(SignalColumnType.Constant);
            }
            config.Add(SignalColumnType.Value);
            if (phySignal.IsErrorEnabled) {
                config.Add(SignalColumnType.Error);
            }
            if (phySignal.IsDynamicValueEnabled) {
                config.Add(SignalColumnType.DynCnt);
                config.Add(SignalColumnType.DynError);
            }
            return config;
        }

        /// <summary>
        /// The column layout for a whole signal table follows the same order as the per-signal
        /// list, plus VNP. The single VNP flag adds VNPSelection before Value and VNP after it.
        /// With every flag false the result is just Name and Value.
        /// </summary>
        public static List<SignalColumnType> GetSignalColumnConfiguration(LINSignalsConfiguration signalsConfiguration) {
            List<SignalColumnType> config = new List<SignalColumnType>();
            config.Add(SignalColumnType.Name);
            if (signalsConfiguration.IsSourcePresent) {
                config.Add(SignalColumnType.SourceSelection);
            }
            if (signalsConfiguration.IsConstPresent) {
                config.Add(SignalColumnType.Constant);
            }
            if (signalsConfiguration.IsVnpPresent) {
                config.Add(SignalColumnType.VNPSelection);
            }
            config.Add(SignalColumnType.Value);
            if (signalsConfiguration.IsVnpPresent) {
                config.Add(SignalColumnType.VNP);
            }
            if (signalsConfiguration.IsErrorPresent) {
                config.Add(SignalColumnType.Error);
            }
            if (signalsConfiguration.IsDynCntDownPresent) {
                config.Add(SignalColumnType.DynCnt);
                config.Add(SignalColumnType.DynError);
            }
            return config;
        }

        /// <summary>
        /// Builds up to three rows: byte names, writable byte inputs and read-only byte displays.
        /// After each of the first two rows, the horizontal position is reset and the vertical
        /// position moves down one row. The cell count is the smaller of the message length and the
        /// variable count, so Length 8 with 4 raw byte variables gives 4 cells.
        /// </summary>
        private void CreateRawData() {
            bool rawBytesEnabled = message.IsEnableTXReadOnlyRawBytes || message.IsEnableTXReadWriteRawBytes;
            bool hasVariableSwitch = message.TXVariableInfo.Switch != null && !string.IsNullOrEmpty(message.TXVariableInfo.Switch.TrcPath);
            // The name row appears when either raw-byte mode is enabled, but its count comes from
            // the TX list.
            if (rawBytesEnabled && message.TXVariableInfo.RawBytes != null && message.TXVariableInfo.RawBytes.Count > 0) {
                // The switch occupies one column, so the byte columns line up across the name and
                // input rows.
                if (hasVariableSwitch) {
                    this.detail.CreateRawSwitchName();
                    this.tracker.IncrementHorizontalPosition();
                }
                this.detail.CreateRawByteNames(Math.Min(message.Length, message.TXVariableInfo.RawBytes.Count));
                tracker.InitHorizontalPosition();
                tracker.IncrementVerticalPosition();
            }
            if (message.IsEnableTXReadWriteRawBytes && message.TXVariableInfo.RawBytes != null && message.TXVariableInfo.RawBytes.Count > 0) {
                if (hasVariableSwitch) {
                    this.detail.CreateRawSwitchInput(message.TXVariableInfo.Switch);
                    this.tracker.IncrementHorizontalPosition();
                }
                // Input cells are bound to the TX raw byte variables.
                this.detail.CreateRawBytesInput(message.TXVariableInfo.RawBytes, Math.Min(message.Length, message.TXVariableInfo.RawBytes.Count));
                tracker.InitHorizontalPosition();
                tracker.IncrementVerticalPosition();
            }
            // The display is built from the RX list and its count, so that list is checked.
            if (message.IsEnableTXReadOnlyRawBytes && message.RXVariableInfo.RawBytes != null && message.RXVariableInfo.RawBytes.Count > 0) {
                // The display skips the switch column, as the name row does.
                if (hasVariableSwitch) {
                    this.tracker.IncrementHorizontalPosition();
                }
                // As the last row, the display leaves the position where it ends, with no reset.
                this.detail.CreateRawBytesDisplay(message.RXVariableInfo.RawBytes, Math.Min(message.Length, message.RXVariableInfo.RawBytes.Count));
            }
        }

        /// <summary>
        /// A writable TX length input takes priority. The RX length display is used only when no TX
        /// length variable has a trace path. The dynamic code and value inputs are added
        /// independently of that choice.
        /// </summary>
        private void CreateLength() {
            if (message.TXVariableInfo.MsgLen != null && !string.IsNullOrEmpty(message.TXVariableInfo.MsgLen.TrcPath)) {
                this.detail.CreateMsgLenInput(message.TXVariableInfo.MsgLen);
                this.tracker.Position.Offset(1, -1);
            }
            else if (message.RXVariableInfo.MsgLen != null && !string.IsNullOrEmpty(message.RXVariableInfo.MsgLen.TrcPath)) {
                this.detail.CreateMsgLenDisplay(message.RXVariableInfo.MsgLen);
                this.tracker.Position.Offset(1, -1);
            }

            if (message.TXVariableInfo.MsgLenDynCd != null && !string.IsNullOrEmpty(message.TXVariableInfo.MsgLenDynCd.TrcPath)) {
                this.detail.CreateMsgLenDynCdInput(message.TXVariableInfo.MsgLenDynCd);
                this.tracker.Position.Offset(1, -1);
            }
            if (message.TXVariableInfo.MsgLenDynVal != null && !string.IsNullOrEmpty(message.TXVariableInfo.MsgLenDynVal.TrcPath)) {
                this.detail.CreateMsgLenDynValInput(message.TXVariableInfo.MsgLenDynVal);
                this.tracker.Position.Offset(1, -1);
            }
        }

        private void CreateChecksumInstruments() {
        }

        /// <summary>
        /// Places up to five CRC instruments in a fixed order: switch, algorithm, dynamic count,
        /// dynamic algorithm and CRC value. Each one is followed by the (1, -1) position step.
        /// </summary>
        private void CreateCRCInstruments() {
            if (message.TXVariableInfo.CRCSw != null && !string.IsNullOrEmpty(message.TXVariableInfo.CRCSw.TrcPath)) {
                this.detail.CreateCRCSw(message.TXVariableInfo.CRCSw);
                this.tracker.Position.Offset(1, -1);
            }
            if (message.TXVariableInfo.CRCAlg != null && !string.IsNullOrEmpty(message.TXVariableInfo.CRCAlg.TrcPath)) {
                // Algorithm choices are the CRC names from the communication matrix. The label
                // count is passed so that the source values are built for the same number of
                // entries.
                List<string> lstLabels = ObjectModelHelper.GetCommMatrixCRCs(message);
                List<double> lstValues = ObjectModelHelper.GetCRCSourceValues(lstLabels.Count);
                this.detail.CreateCRCAlg(message.TXVariableInfo.CRCAlg, lstLabels, lstValues);
                this.tracker.Position.Offset(1, -1);
            }
            if (message.TXVariableInfo.CRCDyCnt != null && !string.IsNullOrEmpty(message.TXVariableInfo.CRCDyCnt.TrcPath)) {
                this.detail.CreateCRCDynCount(message.TXVariableInfo.CRCDyCnt);
                this.tracker.Position.Offset(1, -1);
            }

            if (message.TXVariableInfo.CRCDyAlg != null && !string.IsNullOrEmpty(message.TXVariableInfo.CRCDyAlg.TrcPath)) {
                List<string> lstLabels = new List<string>();
                List<double> lstValues = new List<double>();
                // Label and value are taken from the same item, so index i in both lists refers to
                // one dynamic algorithm. Each value is cast to double as the element generator
                // expects.
                foreach (IBnDataSource item in message.DynamicAlgorithm) {
                    lstLabels.Add(item.Name);
                    lstValues.Add((double)item.Value);
                }
                this.detail.CreateCRCDynAlg(message.TXVariableInfo.CRCDyAlg,
                    lstLabels,
                    lstValues);
                this.tracker.Position.Offset(1, -1);
            }
            if (message.TXVariableInfo.CRC != null && !string.IsNullOrEmpty(message.TXVariableInfo.CRC.TrcPath)) {
                this.detail.CreateCRC(message.TXVariableInfo.CRC);
                this.tracker.Position.Offset(1, -1);
            }
        }

        /// <summary>
        /// Message enable and ECU enable sit side by side on one row, using horizontal increments
        /// instead of the (1, -1) step. The ECU enable comes from the message's network node and is
        /// labelled with that node's name. It is skipped when the node, its variable info or the
        /// trace path is missing.
        /// </summary>
        private void CreateGlobalInstruments() {
            if (message.TXVariableInfo.En != null && !string.IsNullOrEmpty(message.TXVariableInfo.En.TrcPath)) {
                this.detail.CreateMessageEnable(message.TXVariableInfo.En);
                this.tracker.IncrementHorizontalPosition();
            }
            IBnNetworkNode node = ObjectModelHelper.GetNetworkNode(message);
            if ((node != null) && (node.VariableInfo != null) && (node.VariableInfo.ECUEnable != null) && !String.IsNullOrEmpty(node.VariableInfo.ECUEnable.TrcPath)) {
                this.detail.CreateECUEnable(node.VariableInfo.ECUEnable, node.Name);
                tracker.IncrementHorizontalPosition();
            }
        }
    }
}
