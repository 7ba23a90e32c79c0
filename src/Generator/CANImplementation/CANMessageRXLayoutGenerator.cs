/*
 * Builds the receive-side instrument layout for one CAN message as a vertical stack of groups: a
 * header, timing and counter displays, identification and length fields, raw bytes, and a signals
 * view. GenerateLayout runs the sequence, opening each group on the layout before calling private
 * helpers. Each helper reads one receive variable from the message's RXVariableInfo and, when that
 * variable has a non-empty TrcPath, asks the shared element generator or the renderer to add a
 * display. All helpers share the tracker, whose position they move after each element so the next
 * one is placed from there.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.CANImplementation
{
    using System.Collections.Generic;
    using torneTec.BusNavigator.Automation;
    using Common;
    using Specialization;
    using torneTec.BusNavigator.Automation.Internal;
    using System;
    using Generator.GenericImplementation;
    using MessageTXElementGenerator = Generator.GenericImplementation.MessageTXElementGenerator;

    /// <summary>
    /// Produces the RX view for a single message; the static column helpers can also be called
    /// without an instance.
    /// </summary>
    public class CANMessageRXLayoutGenerator : InternalInterface.IGenerator
    {
        protected ICANMessage message;
        /// <summary>
        /// Cached from message.RXVariableInfo in the constructor; some helpers read
        /// message.RXVariableInfo again instead of this field.
        /// </summary>
        protected ICANMessageVariableInfo rxVarInfo;
        protected InternalInterface.IRenderer renderer;
        protected InternalInterface.ILayouter2 tracker;
        /// <summary>
        /// Shared element factory; the row and header generators receive this same instance.
        /// </summary>
        readonly MessageTXElementGenerator detail;
        readonly CANSignalRowGenerator rowGenerator;
        readonly CANSignalHeaderRowGenerator headerRowGenerator;
        /// <summary>
        /// Built from the message in the constructor.
        /// </summary>
        protected Configuration.SignalsConfiguration signalsConfiguration;

        public CANMessageRXLayoutGenerator(ICANMessage message, InternalInterface.ILayouter2 tracker,
                                           InternalInterface.IRenderer creator)
        {
            this.tracker = tracker;
            // The detail generator must exist before the two row generators below, because both
            // take it as an argument.
            this.detail = new MessageTXElementGenerator(creator, tracker);
            this.signalsConfiguration = new Configuration.SignalsConfiguration(message);
            this.message = message;
            this.renderer = creator;
            this.rxVarInfo = message.RXVariableInfo;

            this.rowGenerator = new CANSignalRowGenerator(renderer, detail);
            this.headerRowGenerator = new CANSignalHeaderRowGenerator(detail, creator);
        }

        /// <summary>
        /// Returns a new vertical layout over the given layouter and renderer; the message argument
        /// is not read here.
        /// </summary>
        public static LinearVerticalLayout CreateLayout(InternalInterface.ILayouter2 layouter, InternalInterface.IRenderer renderer, ICANMessage message)
        {
            return new LinearVerticalLayout(layouter, renderer);
        }

        public virtual void GenerateLayout()
        {
            LinearVerticalLayout layout = CreateLayout(tracker, renderer, message);
            IBnVariable controllerInfo = Helper.GetControllerInfo(message);
            // A controller variable with a trace path gets a header with a red/green multi-state
            // LED. Otherwise the header is plain text. Either way the message ID is shown in
            // uppercase hex without a prefix, so ID 419 appears as "1A3".
            if ((controllerInfo != null) && !string.IsNullOrEmpty(controllerInfo.TrcPath))
            {
                layout.NewGroup(new Common.MultiStateLEDCaptionParams(controllerInfo, string.Format(Properties.Resources.DISPLAYNAME_CAN_RX_LAYOUT, this.message.Name, ((IBnMessage)this.message).ID.ToString("X")), Configuration.BinaryColorSchema.Red_Green, Helper.GetCommMatrixVarValue(message)));
            }
            else
            {
                layout.NewGroup(string.Format(Properties.Resources.DISPLAYNAME_CAN_RX_LAYOUT, this.message.Name, ((IBnMessage)this.message).ID.ToString("X")));
            }

            // Time and DeltaTime
            CreateRXTimeInsts();

            // Generate Display Count Variable
            CreateRXCounterInstrument();

            // Opening this group is unconditional, so its caption appears even when none of the
            // identification or length variables produce a display.
            layout.NewGroup(Properties.Resources.DISPLAYNAME_CANMessageRXLayoutGenerator_GenerateLayout_Identification_Length);

            //Create J1939 Instruments
            if (message.ProtocolType == ProtocolType.ProtocolType_J1939)
                CreateJ1939RXInstruments();
            else
                CreateStdIDInstrument();

            CreateIDFormat();

            CreateAdjustableMsgLengthInstr();

            layout.NewGroup(Properties.Resources.DISPLAYNAME_CANMessageRXLayoutGenerator_GenerateLayout_Raw_Data);

            //Create Message Raw Bytes
            CreateRawBytesAndDisplay();
            
            layout.NewGroup(Properties.Resources.DISPLAYNAME_CANMessageRXLayoutGenerator_GenerateLayout_Signals);

            // The signals view is built on the tracker's current peek element and then installed
            // as the new peek element. The later Finish call therefore runs after the signals are
            // in place.
            CANSignalsView rxSignalsView = new CANRXSignalsView(tracker.PeekElement, (IBnMessage)message);
            rxSignalsView.Generate();
            tracker.SetPeek(rxSignalsView);

            layout.Finish();
        }

        /// <summary>
        /// Yields no columns when the message has no physical signals, whether the list is null or
        /// empty. Otherwise it yields Name and Value, and adds VNP only if value-name pairs exist
        /// and the free-raw mode is off. Example: three signals, VNP present, not free raw gives
        /// Name, Value, VNP.
        /// </summary>
        public static List<Configuration.SignalColumnType> GetSignalColumnConfiguration(ICANMessage message, Configuration.SignalsConfiguration signalsConfiguration)
        {
            List<Configuration.SignalColumnType> config = new List<Configuration.SignalColumnType>();

            if (((IBnMessage)message).PhysicalSignals != null && ((IBnMessage)message).PhysicalSignals.Count >= 1)
            {
                config.Add(Configuration.SignalColumnType.Name);
                config.Add(Configuration.SignalColumnType.Value);

                if (signalsConfiguration.IsVNPPresent && (!signalsConfiguration.IsFreeRaw))
                {
                    config.Add(Configuration.SignalColumnType.VNP);
                }
            }

            return config;
        }

        /// <summary>
        /// Per-signal variant that checks only this signal's own value-name pairs; a signal with
        /// two pairs yields Name, Value, VNP.
        /// </summary>
        public static List<Configuration.SignalColumnType> GetSignalConfiguration(IBnCANPhysicalSignal phySignal)
        {
            List<Configuration.SignalColumnType> config = new List<Configuration.SignalColumnType>();

            config.Add(Configuration.SignalColumnType.Name);
            config.Add(Configuration.SignalColumnType.Value);
            if (phySignal.ValueNamePairs.Count > 0)
            {
                config.Add(Configuration.SignalColumnType.VNP);
            }
            return config;
        }

        void CreateRawBytesAndDisplay()
        {
            // Needs both the read-only raw-bytes option and a raw-bytes variable. The byte names
            // are written first, then the position returns to the horizontal start one row lower,
            // so the values line up beneath their names.
            if (this.message.IsEnableRXReadOnlyRawBytes && null != rxVarInfo.RawBytes)
            {
                this.detail.CreateRawByteNames(Helper.GetRxRawBytesCount(message));
                this.tracker.InitHorizontalPosition();
                this.tracker.IncrementVerticalPosition();
                this.detail.CreateRawBytesDisplay(rxVarInfo.RawBytes, Helper.GetRxRawBytesCount(message));
            }
        }

        void CreateAdjustableMsgLengthInstr()
        {
            // The length display is added without a position shift afterwards.
            if (this.rxVarInfo.MsgLen != null)
            {
                string varPath = this.rxVarInfo.MsgLen.TrcPath;
                if (!string.IsNullOrEmpty(varPath))
                {
                    this.detail.CreateMsgLenDisplay(this.rxVarInfo.MsgLen);
                }
            }
        }

        void CreateStdIDInstrument()
        {
            if (this.rxVarInfo.StdID != null) 
            {
                string varPath = this.rxVarInfo.StdID.TrcPath;
                if (!string.IsNullOrEmpty(varPath))
                {
                    this.detail.CreateStdId(this.rxVarInfo.StdID);
                }
                // This shift happens whenever StdID exists, even if its empty path meant no
                // display was created.
                this.tracker.Position.Offset(1, -1);
            }
        }

        void CreateIDFormat()
        {
           if (this.rxVarInfo.IDFormat != null) {
               string idFormatVarPath = this.rxVarInfo.IDFormat.TrcPath;
               if (!string.IsNullOrEmpty(idFormatVarPath)) {
                    this.detail.CreateIDFormatDisplay(this.rxVarInfo.IDFormat);
               }
               // Like the standard ID, the position shifts whenever the variable exists,
               // regardless of whether a display was added.
               this.tracker.Position.Offset(1, -1);
           }
        }

        void CreateJ1939RXInstruments()
        {
            if (rxVarInfo.AdjustPrio != null)
            {
                string varPath = this.message.RXVariableInfo.AdjustPrio.TrcPath;
                if (!string.IsNullOrEmpty(varPath))
                {
                    this.detail.CreateAdjustPrio(this.message.RXVariableInfo.AdjustPrio);
                    // In this method the shift follows only an element that was actually created.
                    this.tracker.Position.Offset(1, -1);
                }
            }
            if (rxVarInfo.PGN != null && !string.IsNullOrEmpty(rxVarInfo.PGN.TrcPath))
            {
                // Label, one vertical step, then the value display; the following Offset(1, -1)
                // moves one step along the first axis and back one on the second, taking back the
                // vertical step.
                this.renderer.AddLabel(Properties.Resources.DISPLAYNAME_CANMessageRXLayoutGenerator_CreateJ1939RXInstruments_J1939_PGN);
                this.tracker.IncrementVerticalPosition();
                this.renderer.AddAlphaNumericDisplayNoneUnit(rxVarInfo.PGN);
                tracker.Position.Offset(1, -1);
            }

           if (rxVarInfo.SNIDX != null && !string.IsNullOrEmpty(rxVarInfo.SNIDX.TrcPath))
           {
               List<string> ecuShortNames = new List<string>();
               List<double> ecuValues = new List<double>();
               // GetECUInfo fills both lists with ECU short names and matching values. If either
               // list comes back empty, the source-address selector and its label are skipped
               // entirely.
               ObjectModelHelper.GetECUInfo(message, ecuShortNames, ecuValues);
             if (ecuShortNames.Count > 0 && ecuValues.Count > 0)
             {
                 this.renderer.AddLabel(Properties.Resources.DISPLAYNAME_CANMessageRXLayoutGenerator_CreateJ1939RXInstruments_J1939_SN);
                 this.tracker.IncrementVerticalPosition();
                 this.renderer.AddSelectionDisplay(rxVarInfo.SNIDX, ecuShortNames, ecuValues);
                 tracker.Position.Offset(1, -1);
             }
           }

            if (rxVarInfo.DNIDX != null && !string.IsNullOrEmpty(rxVarInfo.DNIDX.TrcPath))
           {
               List<string> ecuShortNames = new List<string>();
               List<double> ecuValues = new List<double>();
               // The ECU lists are fetched again for the destination. Here the renderer adds an
               // editable selection box, whereas the source address above used a selection
               // display.
               ObjectModelHelper.GetECUInfo(message, ecuShortNames, ecuValues);
             if (ecuShortNames.Count > 0 && ecuValues.Count > 0)
             {
                 renderer.AddLabel(Properties.Resources.DISPLAYNAME_CANMessageRXLayoutGenerator_CreateJ1939RXInstruments_J1939_DN);
                 tracker.IncrementVerticalPosition();
                 renderer.AddSelectionBox(rxVarInfo.DNIDX, ecuShortNames, ecuValues);
                 tracker.Position.Offset(1, -1);
             }
         }

            if (rxVarInfo.DPPF != null) {
                string adjustIDVarPath = rxVarInfo.DPPF.TrcPath;
                if (!string.IsNullOrEmpty(adjustIDVarPath)) {
                    // DPPF, PS and SA each follow the same pattern: a non-null variable with a
                    // non-empty trace path gets an element and then a position shift.
                    this.detail.CreateAdjustID(rxVarInfo.DPPF);
                    this.tracker.Position.Offset(1, -1);
                }
            }

            if (rxVarInfo.PS != null) {
                string psVarPath = rxVarInfo.PS.TrcPath;
                if (!string.IsNullOrEmpty(psVarPath)) {
                    this.detail.CreatePS(rxVarInfo.PS);
                    this.tracker.Position.Offset(1, -1);
                }
            }

            if (rxVarInfo.SA != null) {
                string saVarPath = rxVarInfo.SA.TrcPath;
                if (!string.IsNullOrEmpty(saVarPath)) {
                    this.detail.CreateSA(rxVarInfo.SA);
                    this.tracker.Position.Offset(1, -1);
                }
            }
        }

        /// <summary>
        /// Adds the receive counter display, with no position shift afterwards.
        /// </summary>
        public void CreateRXCounterInstrument()
        {
            if (this.rxVarInfo.Cnt != null)
            {
                string varPath = this.rxVarInfo.Cnt.TrcPath;
                if (!string.IsNullOrEmpty(varPath))
                {
                    this.detail.CreateCnt(this.rxVarInfo.Cnt);
                }
            }
        }

        /// <summary>
        /// Time comes before DeltaTime, and each gets a position shift only if its display was
        /// created.
        /// </summary>
        public void CreateRXTimeInsts()
        {
            if (this.message.RXVariableInfo.Time != null && !String.IsNullOrEmpty(this.message.RXVariableInfo.Time.TrcPath))
            {
                this.detail.CreateTime(this.message.RXVariableInfo.Time);
                this.tracker.Position.Offset(1, -1);
            }
            if (this.message.RXVariableInfo.DeltaTime != null && !String.IsNullOrEmpty(this.message.RXVariableInfo.DeltaTime.TrcPath))
            {
                this.detail.CreateDeltaTime(this.message.RXVariableInfo.DeltaTime);
                this.tracker.Position.Offset(1, -1);
            }
        }
    }
}
