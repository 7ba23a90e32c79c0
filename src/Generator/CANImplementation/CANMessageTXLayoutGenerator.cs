/*
 * Builds the transmit-side instrument layout for one CAN message, extending the receive-side
 * generator it derives from. GenerateLayout opens a fixed series of groups: enables, CRC, TX
 * timing, RX times, identification and length, raw data, variations and signals. It fills each
 * group with Create methods, which place elements through the shared element generator (detail) or
 * the renderer and then move the shared tracker. Most elements appear only when their trace path
 * in the layout configuration, or in the TX or RX variable info, is non-empty. Because every step
 * moves the same tracker, the order of the calls decides where each element lands. The static
 * helpers pick the signal columns for one signal or a whole message and send each column type to a
 * row generator.
 */
using System.Collections.Generic;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.CANImplementation
{

	/// <summary>
	/// Layout generator to generate layout for TX message.
	/// </summary> 
	public class CANMessageTXLayoutGenerator : CANMessageRXLayoutGenerator, IGenerator
	{
		#region Data Fields
		/// <summary>
		/// TX variable info which contains variable lists.
		/// </summary>
		private readonly ICANMessageVariableInfo txVariableInfo;
		/// <summary>
		/// Store the information of different sections.
		/// </summary>
		protected TXLayoutConfiguration config;
		/// <summary>
		/// Transmit element generator.
		/// </summary>
		private readonly MessageTXElementGenerator detail;
		/// <summary>
		/// CAN signal row generator instance
		/// </summary>
		private readonly CANSignalRowGenerator rowGenerator;
		/// <summary>
		/// CAN signal header row generator instance
		/// </summary>
		private readonly CANSignalHeaderRowGenerator headerRowGenerator;
		#endregion

        #region Constructor
        /// <summary>
        /// Core constructor
        /// </summary>
        /// <param name="message">The message object.</param>
        /// <param name="tracker">The positon tracker.</param>
        /// <param name="accessor">The renderer accessor.</param>
		public CANMessageTXLayoutGenerator(ICANMessage message, ILayouter2 tracker, IRenderer accessor)
			: base(message, tracker, accessor)
		{
			// The element generator is built first because the signal row and header row
			// generators below both take it. All of them share the same accessor and tracker, so
			// their elements land on one grid.
			detail = new MessageTXElementGenerator(accessor, tracker);
			// The configuration is built from the message, and its trace-path strings are the
			// presence tests used by most Create methods.
			config = new TXLayoutConfiguration(message);
			// The TX variable info is cached once here. The Create methods read it alongside
			// rxVarInfo, which is not declared in this class.
			txVariableInfo = message.TXVariableInfo;
			rowGenerator = new CANSignalRowGenerator(accessor, detail);
			headerRowGenerator = new CANSignalHeaderRowGenerator(detail,accessor);
		}

		#endregion

		#region IGenerator Members

        /// <summary>
        /// Create the vertical layout used for the transmit message.
        /// </summary>
        /// <param name="layouter">The position tracker.</param>
        /// <param name="renderer">The renderer.</param>
        /// <param name="message">The message object.</param>
        /// <returns>The created layout.</returns>
        public new static LinearVerticalLayout CreateLayout(ILayouter2 layouter, IRenderer renderer, ICANMessage message)
        {
            // Declared with new because it hides the static CreateLayout of the base class. A
            // static call is bound to the type named at the call, so GenerateLayout gets this
            // vertical layout.
            return new LinearVerticalLayout(layouter, renderer);
        }

		/// <summary>
		/// Generate the transmit layout.
		/// </summary>
        public override void GenerateLayout()
		{
			// The assignment needs no cast because ICANMessage converts implicitly to
			// IBnCANMessage. Name and ID are read through that interface.
			IBnCANMessage bnMessage = message;
			LinearVerticalLayout layout = CreateLayout(tracker, renderer, message);
            // The first group is captioned by a red/green multi-state LED bound to CEn, with the
            // message name and ID in hexadecimal in its text. For example, ID 291 is shown as 123.
            layout.NewGroup(new MultiStateLEDCaptionParams(message.TXVariableInfo.CEn,
                string.Format(Resources.DISPLAYNAME_CAN_TX_LAYOUT, bnMessage.Name, bnMessage.ID.ToString("X")),
				BinaryColorSchema.Red_Green, 1.0));
			// Each NewGroup opens a section, and the Create calls after it fill that section until
			// the next NewGroup. Moving a call across a NewGroup moves its elements into another
			// section.
			CreateGlobalInstruments();
            layout.NewGroup(Resources.CANMessageTXLayoutGenerator_GenerateLayout_CRC);
			CreateSecondLineTransInst();
            layout.NewGroup(Resources.CANMessageTXLayoutGenerator_GenerateLayout_TX_Timing);
			CreateThirdLineTransInst();
			CreateBaseUpdateTimeInst();
            layout.NewGroup(Resources.CANMessageTXLayoutGenerator_GenerateLayout_RX_Times);
			CreateRXTimeInsts();
            layout.NewGroup(Resources.CANMessageTXLayoutGenerator_GenerateLayout_Identification_Length);
			// J1939 messages get priority, PGN, source/destination and ID-part instruments, while
			// other protocols get the single ID instrument.
			if (bnMessage.ProtocolType == ProtocolType.CanJ1939)
			{
				// CreateJ1939Instruments
				CreateJ1939Instruments();
			}
			else
			{
				CreateIDInstruments();
			}
			// ID format, message length and dynamic length follow in the same group whichever ID
			// branch was taken.
			CreateIDFormat();
			CreateMessageLength();
			CreateMsgLenDynVal();
            layout.NewGroup(Resources.CANMessageTXLayoutGenerator_GenerateLayout_Raw_Data);
			CreateRawDataInsts();
            layout.NewGroup(Resources.CANMessageTXLayoutGenerator_GenerateLayout_Variations);
			CreateVaritionInsts();
            layout.NewGroup(Resources.DISPLAYNAME_CANMessageTXLayoutGenerator_GenerateLayout_Signals);
			// The signal view is anchored at the tracker's current peek element and generated at
			// once. SetPeek then makes it the reference element before Finish closes the layout.
			CANSignalsView cv = new CANTXSignalsView(tracker.PeekElement, message);
			cv.Generate();
			tracker.SetPeek(cv);
			layout.Finish();
		}

		/// <summary>
		/// Method to create signal cell. 
		/// </summary>
		/// <param name="phySignal">Physical signal</param>
		/// <param name="freeRaw">boolean for freeraw</param>
		/// <param name="columnType">column type of signal</param>
		/// <param name="generator">Signal Row generator.</param> 
		public static void CreateSignalCell(IBnCANPhysicalSignal phySignal, bool freeRaw,SignalColumnType columnType,ICANSignalRowGenerator generator)
		{
			// Each column type maps to exactly one generator call. A type not listed here produces
			// no cell, and the freeRaw flag reaches only the Name, Constant, Value and DynError
			// cells.
			if (columnType == SignalColumnType.Name)
			{
				generator.GenerateName(phySignal, freeRaw);
			}
			else if (columnType == SignalColumnType.MessageName)
			{
				generator.GenerateMessageName(phySignal);
			}
			else if (columnType == SignalColumnType.SourceSelection)
			{
				generator.GenerateSrcSelection(phySignal); 
			}
			else if (columnType == SignalColumnType.Constant)
			{
				generator.GenerateConst(phySignal, freeRaw); 
			}
			else if (columnType == SignalColumnType.VNPSelection)
			{
				generator.GenerateVNPSelection(phySignal); 
			}
			else if (columnType == SignalColumnType.Value)
			{
				generator.GenerateValue(phySignal, freeRaw); 
			}
			else if (columnType == SignalColumnType.VNP)
			{
				generator.GenerateVNP(phySignal); 
			}
			else if (columnType == SignalColumnType.Gateway)
			{
				generator.GenerateGw(phySignal); 
			}
			else if (columnType == SignalColumnType.GatewaySource)
			{
				generator.GenerateGwSrc(phySignal); 
			}
			else if (columnType == SignalColumnType.Error)
			{
				generator.GenerateErr(phySignal); 
			}
            else if (columnType == SignalColumnType.DynCnt)
            {
                generator.GenerateDynCnt(phySignal);
            }
            else if (columnType == SignalColumnType.DynError)
            {
                generator.GenerateDynError(phySignal, freeRaw);
            }

		}

		/// <summary>
		/// Method to get signal configuration list. 
		/// </summary>
		/// <param name="phySignal">Physical signal.</param>
		/// <returns>Returns signal column configuration list.</returns>
		public static List<SignalColumnType> 
			GetSignalConfiguration(IBnCANPhysicalSignal phySignal)
		{
			// Columns are added in a fixed order, and Name and Value are always present. For
			// example, a signal with only constant input enabled and two value-name pairs yields
			// Name, Constant, VNPSelection, Value, VNP.
			List<SignalColumnType> signalConfigType = new List<SignalColumnType>();

			signalConfigType.Add(SignalColumnType.Name);
			if (phySignal.IsDataSourceSelectionEnabled)
			{
				signalConfigType.Add(SignalColumnType.SourceSelection);
			}
			if (phySignal.IsConstantInputEnabled)
			{
				signalConfigType.Add(SignalColumnType.Constant);
			}
			// The VNP selection column needs both constant input and at least one value-name pair.
			if (phySignal.IsConstantInputEnabled && phySignal.ValueNamePairs.Count > 0)
			{
				signalConfigType.Add(SignalColumnType.VNPSelection);
			}
			signalConfigType.Add(SignalColumnType.Value);
			if (phySignal.ValueNamePairs.Count > 0)
			{
				signalConfigType.Add(SignalColumnType.VNP);
			}
			if (phySignal.IsGatewayEnabled)
			{
				signalConfigType.Add(SignalColumnType.Gateway);
			}
			// A null gateway switch counts the same as an empty trace path. Here the gateway
			// source column depends only on the switch path, not on IsGatewayEnabled.
			string sw = phySignal.TXVariableInfo.GWSw == null ? null : phySignal.TXVariableInfo.GWSw.TrcPath;
			if (!string.IsNullOrEmpty(sw))
			{
				signalConfigType.Add(SignalColumnType.GatewaySource);
			}
			if (phySignal.IsErrorEnabled)
			{
				signalConfigType.Add(SignalColumnType.Error);
			}

            // The dynamic count and dynamic error columns are always added together.
            if (phySignal.IsDynamicValueEnabled)
            {
                signalConfigType.Add(SignalColumnType.DynCnt);
                signalConfigType.Add(SignalColumnType.DynError);
            }

			return signalConfigType;
		}

		/// <summary>
		/// Method to get signal column configuration list. 
		/// </summary>
		/// <param name="message">Message object</param>
		/// <param name="signalsConfiguration">Signals Configuration object</param>
		/// <returns>Returns list of signal column configuration.</returns>
		public static List<SignalColumnType> GetSignalColumnConfiguration(ICANMessage message,SignalsConfiguration signalsConfiguration)
		{
            // Builds the column set for a whole message's signal table from the aggregated
            // SignalsConfiguration. The list stays empty when the message has no physical signals,
            // either null or zero of them.
            List<SignalColumnType> signalConfigType = new List<SignalColumnType>();

            if (message.PhysicalSignals != null && ((IBnMessage)message).PhysicalSignals.Count >= 1)
            {
                signalConfigType.Add(SignalColumnType.Name);

                if (signalsConfiguration.IsSource)
                {
                    signalConfigType.Add(SignalColumnType.SourceSelection);
                }

                if (signalsConfiguration.IsConstant)
                {
                    signalConfigType.Add(SignalColumnType.Constant);
                }

                if (signalsConfiguration.IsVNPPresent && signalsConfiguration.IsConstant)
                {
                    signalConfigType.Add(SignalColumnType.VNPSelection);
                }

                signalConfigType.Add(SignalColumnType.Value);

                // In free-raw mode the VNP column is dropped while VNPSelection still follows
                // IsConstant. For example, IsConstant, IsVNPPresent and IsFreeRaw all true give
                // Name, Constant, VNPSelection, Value.
                if (signalsConfiguration.IsVNPPresent && !signalsConfiguration.IsFreeRaw)
                {
                    signalConfigType.Add(SignalColumnType.VNP);
                }

                if (signalsConfiguration.IsGatewayPresent)
                {
                    signalConfigType.Add(SignalColumnType.Gateway);
                    // At message level the gateway source column is nested under the gateway
                    // column, so it never appears without it.
                    if (signalsConfiguration.IsGatewaySourcePresent)
                    {
                        signalConfigType.Add(SignalColumnType.GatewaySource);
                    }
                }

                if (signalsConfiguration.IsErrPresent)
                {
                    signalConfigType.Add(SignalColumnType.Error);
                }

                if (signalsConfiguration.IsDynValPresent)
                {
                    signalConfigType.Add(SignalColumnType.DynCnt);
                    signalConfigType.Add(SignalColumnType.DynError);
                }
            }

            return signalConfigType;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Create variation intruments.
		/// </summary>
        private void CreateVaritionInsts()
		{
			IBnCANMessageVariableInfo bnTxVariableInfo = txVariableInfo;

            // Nothing is created unless the variation variable has a trace path and the message
            // has a variation switch.
            if (bnTxVariableInfo.Var != null && !string.IsNullOrEmpty(bnTxVariableInfo.Var.TrcPath))
			{
				IBnStrings varSwitch = ((IBnCANMessage)message).VariationSwitch;
				if (varSwitch != null)
				{
                    string varType = bnTxVariableInfo.Var.Type;
					List<string> variationNames = ObjectModelHelper.GetList(varSwitch);
					// The names come from the switch entries and the values from the switch count
					// alone. Both lists are handed together to the selection control.
					List<double> variationValues = ObjectModelHelper.GetVarSwitchValue(varSwitch.Count);

                    // The type test is case-insensitive and looks for "input" anywhere in the
                    // string. A match gives an editable selection box, and any other type gives a
                    // read-only selection display. The label is placed first and the row advanced,
                    // so the control sits one row below its label.
                    if (varType.ToLower().Contains("input"))
                    {
                        renderer.AddLabel(Resources.DISPLAYNAME_CANMessageTXLayoutGenerator_CreateVaritionInsts_Message_Variations);
                        tracker.IncrementVerticalPosition();
                        renderer.AddSelectionBox(bnTxVariableInfo.Var, variationNames, variationValues);
                    }
                    else
                    {
                        renderer.AddLabel(Resources.DISPLAYNAME_CANMessageTXLayoutGenerator_CreateVaritionInsts_Message_Variations);
                        tracker.IncrementVerticalPosition();
                        renderer.AddSelectionDisplay(bnTxVariableInfo.Var, variationNames, variationValues);
                    }
				}
			}
		}

		/// <summary>
		/// Create raw data elements.
		/// </summary>
        private void CreateRawDataInsts()
		{
            // The header row of byte names is drawn when either the read-only or the read-write
            // raw mode is enabled.
            bool isTxRawEnabled = ((IBnMessage)message).IsEnableTXReadOnlyRawBytes || ((IBnMessage)message).IsEnableTXReadWriteRawBytes;
            bool isRawSwitchPresent = !string.IsNullOrEmpty(config.RawSwitchTrcPath);
            if (isTxRawEnabled)
            {
                // TX raw bytes are preferred, with the RX ones as fallback. Here they only decide
                // whether there are any bytes to head.
                var varPaths = ((IBnMessageVariableInfo)txVariableInfo).RawBytes ?? ((IBnMessageVariableInfo)rxVarInfo).RawBytes;
                if (varPaths != null && varPaths.Count > 0)
                {
                    //Create RAW switch
                    if (isRawSwitchPresent)
                    {
                        detail.CreateRawSwitchName();
                        tracker.IncrementHorizontalPosition();
                    }

                    //Create Raw byte header
                    detail.CreateRawByteNames(System.Math.Max(Helper.GetTxRawBytesCount(message), Helper.GetRxRawBytesCount(message)));

                    //Reset column positon & Increment row positon
                    tracker.InitHorizontalPosition();
                    // Returning to the first column before advancing the row lines up the next
                    // row's byte cells under the header names.
                    tracker.IncrementVerticalPosition();
                }
            }

            // The editable row is drawn only in read-write mode and only when the TX variable info
            // has at least one raw byte.
            if (((IBnMessage)message).IsEnableTXReadWriteRawBytes && ((IBnMessageVariableInfo)txVariableInfo).RawBytes != null && ((IBnMessageVariableInfo)txVariableInfo).RawBytes.Count > 0)
            {
                //Create Raw Switch input
                if (isRawSwitchPresent)
                {
                    // The switch input takes the same column as the switch name in the header, so
                    // the byte inputs start one column later, under the byte names.
                    detail.CreateRawSwitchInput(((IBnMessageVariableInfo)txVariableInfo).Switch);
                    tracker.IncrementHorizontalPosition();
                }

                //Create Raw Bytes input
                detail.CreateRawBytesInput(((IBnMessageVariableInfo)txVariableInfo).RawBytes, Helper.GetTxRawBytesCount(message));

                //Reset column positon & Increment row positon
                tracker.InitHorizontalPosition();
                tracker.IncrementVerticalPosition();
            }

            // The read-only row displays the RX raw bytes. With a raw switch present, one column
            // is skipped, because this row has no switch cell but its bytes must stay under the
            // header names.
            if (((IBnMessage)message).IsEnableTXReadOnlyRawBytes && ((IBnMessageVariableInfo)rxVarInfo).RawBytes != null && ((IBnMessageVariableInfo)rxVarInfo).RawBytes.Count > 0)
            {
                //Increment column position to co-locate with RAW bytes name
                if (isRawSwitchPresent)
                {
                    tracker.IncrementHorizontalPosition();
                }

                //Create RAW bytes display
                detail.CreateRawBytesDisplay(((IBnMessageVariableInfo)rxVarInfo).RawBytes, Helper.GetRxRawBytesCount(message));
            }
		}

        /// <summary>
        /// Create dynamic message length elements.
        /// </summary>
        private void CreateMsgLenDynVal()
        {
            // The dynamic-length instruments appear only when the value trace path is set. The
            // code input is optional and, when present, is placed before the value input.
            if (!string.IsNullOrEmpty(config.MsgLenDynValTrcPath))
            {
				if (!string.IsNullOrEmpty(config.MsgLenDynCdTrcPath))
				{
					detail.CreateMsgLenDynCdInput(((IBnMessageVariableInfo)txVariableInfo).MsgLenDynCd);
					// Each element here is followed by the same Offset(+1, -1) step, so the value
					// input lands one step past the code input.
					tracker.Position.Offset(+1, -1);
				}

                detail.CreateMsgLenDynValInput(((IBnMessageVariableInfo)txVariableInfo).MsgLenDynVal);
                tracker.Position.Offset(+1, -1);
            }
        }
		/// <summary>
		/// Create ID format elements.
		/// </summary>
        private void CreateIDFormat()
		{
            // The ID format is shown if either the TX or the RX variable info has an ID format
            // with a non-empty trace path.
            if ((((IBnCANMessageVariableInfo)txVariableInfo).IDFormat != null && !string.IsNullOrEmpty(((IBnCANMessageVariableInfo)txVariableInfo).IDFormat.TrcPath)) ||
                (((IBnCANMessageVariableInfo)rxVarInfo).IDFormat != null && !string.IsNullOrEmpty(((IBnCANMessageVariableInfo)rxVarInfo).IDFormat.TrcPath)))
            {
                // TX info is chosen whenever its IDFormat object exists, even if its trace path is
                // empty. Otherwise RX info is used. The type is compared case-insensitively: INPUT
                // gives an input, DISPLAY gives a display of the RX ID format, and any other type
                // gives nothing.
                ICANMessageVariableInfo info = ((IBnCANMessageVariableInfo)txVariableInfo).IDFormat != null ? txVariableInfo : rxVarInfo;
                if (info.IDFormat.Type.ToUpper() == "INPUT")
                {
                    //Create ID Format input
                    detail.CreateIDFormatInput(info.IDFormat);
                    tracker.Position.Offset(+1, -1);
                }
                else if (info.IDFormat.Type.ToUpper() == "DISPLAY")
                {
                    //Create ID Format display
                    detail.CreateIDFormatDisplay(((IBnCANMessageVariableInfo)rxVarInfo).IDFormat);
                    tracker.Position.Offset(+1, -1);
                }
            }
		}

		/// <summary>
		/// Create message length elements
		/// </summary>
		private void CreateMessageLength()
		{
            if ((((IBnMessageVariableInfo)txVariableInfo).MsgLen != null && !string.IsNullOrEmpty(((IBnMessageVariableInfo)txVariableInfo).MsgLen.TrcPath)) ||
                (((IBnMessageVariableInfo)rxVarInfo).MsgLen != null && !string.IsNullOrEmpty(((IBnMessageVariableInfo)rxVarInfo).MsgLen.TrcPath)))
            {
                // This follows the same rule as the ID format. TX info wins whenever its MsgLen
                // object exists, INPUT creates an input, DISPLAY shows the RX length, and other
                // types create nothing.
                ICANMessageVariableInfo info = ((IBnMessageVariableInfo)txVariableInfo).MsgLen != null ? txVariableInfo : rxVarInfo;
                if (info.MsgLen.Type.ToUpper() == "INPUT")
                {
                    //Create Msg len input
                    detail.CreateMsgLenInput(info.MsgLen);
                    tracker.Position.Offset(+1, -1);
                }
                else if (info.MsgLen.Type.ToUpper() == "DISPLAY")
                {
                    //Create Msg len display
                    detail.CreateMsgLenDisplay(((IBnMessageVariableInfo)rxVarInfo).MsgLen);
                    tracker.Position.Offset(+1, -1);
                }
            }
		}

		/// <summary>
		/// Create ID instruments.
		/// </summary>
        private void CreateIDInstruments()
		{
            // Used for non-J1939 messages and gated on the configured ID trace path. The TX and RX
            // IDs, the TX ID type and the ID switch all go to one element call.
            if (!string.IsNullOrEmpty(config.IDTrcPath))
            {
                detail.CreateID(((IBnCANMessageVariableInfo)txVariableInfo).ID, ((IBnCANMessageVariableInfo)rxVarInfo).ID, ((IBnCANMessageVariableInfo)txVariableInfo).ID.Type, ((IBnCANMessageVariableInfo)txVariableInfo).IDSwitch);
				tracker.Position.Offset(+1, -1);
			}
		}

		/// <summary>
		/// Create J1939 message ID instruments.
		/// </summary>
        private void CreateJ1939Instruments()
		{
			// The tracker position is reset before the J1939 instruments are stacked.
			tracker.InitPosition();
            if ((((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrio != null) && !string.IsNullOrEmpty(((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrio.TrcPath))
			{
                // BOTH and INPORT are compared case-sensitively, while TRC and INPUT are compared
                // after upper-casing. BOTH places the priority switch, steps once, then places the
                // priority input.
                if(((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrio.Type == "BOTH")
                { 
				    detail.CreateAdjustPrioSW(((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrioSwitch);
                    tracker.Position.Offset(+1, -1);
				    detail.CreateAdjustPrioInput(((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrio);
                }
                else if (((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrio.Type == "INPORT")
                {
                    detail.CreateAdjustPrio(((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrio);
                }
                else if ((((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrio.Type.ToUpper() == "TRC") || (((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrio.Type.ToUpper() == "INPUT"))
                {
                    detail.CreateAdjustPrioInput(((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrio);
                }
				// This step runs after whichever priority element was placed, and also when the
				// type matched no branch.
				tracker.Position.Offset(+1, -1);
			}

            if ((((IBnCANMessageVariableInfo)txVariableInfo).PGN != null) && !string.IsNullOrEmpty(((IBnCANMessageVariableInfo)txVariableInfo).PGN.TrcPath))
			{
				renderer.AddLabel(Resources.DISPLAYNAME_CANMessageTXLayoutGenerator_CreateJ1939Instruments_J1939_PGN);
				tracker.IncrementVerticalPosition();
                renderer.AddAlphaNumericDisplayNoneUnit(((IBnCANMessageVariableInfo)txVariableInfo).PGN);
				tracker.Position.Offset(+1, -1);
			}

            if ((((IBnCANMessageVariableInfo)txVariableInfo).SNIDX != null) && !string.IsNullOrEmpty(((IBnCANMessageVariableInfo)txVariableInfo).SNIDX.TrcPath))
			{
                var srcECUNames = new List<string>();
                var srcECUValues = new List<double>();
                // Source and destination selections use the same ECU list from the message. Each
                // is drawn only when the helper filled both the names and the values.
                ObjectModelHelper.GetECUInfo(message, srcECUNames, srcECUValues);
                if (srcECUNames.Count > 0 && srcECUValues.Count > 0)
                {
            		renderer.AddLabel(Resources.DISPLAYNAME_CANMessageTXLayoutGenerator_CreateJ1939Instruments_J1939_SN);
    				tracker.IncrementVerticalPosition();
                    renderer.AddSelectionBox(((IBnCANMessageVariableInfo)txVariableInfo).SNIDX, srcECUNames, srcECUValues);
				    tracker.Position.Offset(+1, -1);
                }
            }

            if ((((IBnCANMessageVariableInfo)txVariableInfo).DNIDX != null) && !string.IsNullOrEmpty(((IBnCANMessageVariableInfo)txVariableInfo).DNIDX.TrcPath))
			{
                var dstECUNames = new List<string>();
                var dstECUValues = new List<double>();
                ObjectModelHelper.GetECUInfo(message, dstECUNames, dstECUValues);
                if (dstECUNames.Count > 0 && dstECUValues.Count > 0)
                {
					renderer.AddLabel(Resources.DISPLAYNAME_CANMessageTXLayoutGenerator_CreateJ1939Instruments_J1939_DN);
				    tracker.IncrementVerticalPosition();
                    renderer.AddSelectionBox(((IBnCANMessageVariableInfo)txVariableInfo).DNIDX, dstECUNames, dstECUValues);
				    tracker.Position.Offset(+1, -1);
                }
			}

            // The ID-part block needs the TX ID trace path and an AdjustPrio object. The
            // AdjustPrio type then picks which DPPF, PS and SA elements to create. Each part is
            // created only when its object and trace path are non-null, unlike the non-empty tests
            // used elsewhere.
            if ((((IBnCANMessageVariableInfo)txVariableInfo).ID != null) && !string.IsNullOrEmpty(((IBnCANMessageVariableInfo)txVariableInfo).ID.TrcPath) &&
                (((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrio != null))
			{
                if (((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrio.Type == "BOTH")
                {
                    // In BOTH mode the ID switch comes first and moves one column right. The DPPF,
                    // PS and SA elements then follow with Offset steps.
                    if (((IBnCANMessageVariableInfo)txVariableInfo).IDSwitch != null && ((IBnCANMessageVariableInfo)txVariableInfo).IDSwitch.TrcPath != null)
					    {
                            detail.CreateIDSwitch(((IBnCANMessageVariableInfo)txVariableInfo).IDSwitch);
						    tracker.IncrementHorizontalPosition();
					    }
                    		
                    if (((IBnCANMessageVariableInfo)txVariableInfo).DPPF != null && ((IBnCANMessageVariableInfo)txVariableInfo).DPPF.TrcPath != null)
				    {
                        detail.CreateDPPFBoth(((IBnCANMessageVariableInfo)txVariableInfo).DPPF);
					    tracker.Position.Offset(+1, -1);
				    }
                    if (((IBnCANMessageVariableInfo)txVariableInfo).PS != null && ((IBnCANMessageVariableInfo)txVariableInfo).PS.TrcPath != null)
				    {
                        detail.CreatePSBOTH(((IBnCANMessageVariableInfo)txVariableInfo).PS, ((IBnCANMessage)message).J1939PDU);
					    tracker.Position.Offset(+1, -1);
				    }

                    if (((IBnCANMessageVariableInfo)txVariableInfo).SA != null && ((IBnCANMessageVariableInfo)txVariableInfo).SA.TrcPath != null)
                    {
                        detail.CreateSABOTH(((IBnCANMessageVariableInfo)txVariableInfo).SA);
                        tracker.Position.Offset(+1, -1);
                    }
                }
                else if (((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrio.Type == "INPORT")
                {
				    // INPORT mode reads DPPF, PS and SA from the message's RX variable info and
				    // uses the INPORT element variants.
				    if (((IBnCANMessageVariableInfo)message.RXVariableInfo).DPPF != null && ((IBnCANMessageVariableInfo)message.RXVariableInfo).DPPF.TrcPath != null)
				    {
                        detail.CreateDPPFINPORT(((IBnCANMessageVariableInfo)message.RXVariableInfo).DPPF);
					    tracker.Position.Offset(+1, -1);
				    }
                    if (((IBnCANMessageVariableInfo)message.RXVariableInfo).PS != null && ((IBnCANMessageVariableInfo)message.RXVariableInfo).PS.TrcPath != null)
				    {
                        detail.CreatePSINPORT(((IBnCANMessageVariableInfo)message.RXVariableInfo).PS);
					    tracker.Position.Offset(+1, -1);
				    }
                    if (((IBnCANMessageVariableInfo)message.RXVariableInfo).SA != null && ((IBnCANMessageVariableInfo)message.RXVariableInfo).SA.TrcPath != null)
                    {
                        detail.CreateSAINPORT(((IBnCANMessageVariableInfo)message.RXVariableInfo).SA);
                        tracker.Position.Offset(+1, -1);
                    }
                }
                else if (((IBnCANMessageVariableInfo)txVariableInfo).AdjustPrio.Type == "TRC")
                {
                    // TRC mode creates the same TX-side elements as BOTH but without the ID
                    // switch. An AdjustPrio of type INPUT gets no ID parts in this block.
                    if (((IBnCANMessageVariableInfo)txVariableInfo).DPPF != null && ((IBnCANMessageVariableInfo)txVariableInfo).DPPF.TrcPath != null)
				    {
                        detail.CreateDPPFBoth(((IBnCANMessageVariableInfo)txVariableInfo).DPPF);
					    tracker.Position.Offset(+1, -1);
				    }
                    if (((IBnCANMessageVariableInfo)txVariableInfo).PS != null && ((IBnCANMessageVariableInfo)txVariableInfo).PS.TrcPath != null)
				    {
                        detail.CreatePSBOTH(((IBnCANMessageVariableInfo)txVariableInfo).PS, ((IBnCANMessage)message).J1939PDU);
					    tracker.Position.Offset(+1, -1);
				    }

                    if (((IBnCANMessageVariableInfo)txVariableInfo).SA != null && ((IBnCANMessageVariableInfo)txVariableInfo).SA.TrcPath != null)
                    {
                        detail.CreateSABOTH(((IBnCANMessageVariableInfo)txVariableInfo).SA);
                        tracker.Position.Offset(+1, -1);
                    }
                }
			}
		}

		/// <summary>
		/// Create timing instruments.
		/// </summary>
        private void CreateBaseUpdateTimeInst()
		{
            // The update-time and update-count elements appear only when the base update time is
            // configured. Each is stacked after it with the same Offset step.
            if (!string.IsNullOrEmpty(config.BaseUpdateTimeTrcPath))
            {
				detail.CreateBaseUpdateTime(((IBnCANMessageVariableInfo)txVariableInfo).BaseTime);
				tracker.Position.Offset(+1, -1);
				if(!string.IsNullOrEmpty(config.UTimeTrcPath))
				{
					detail.CreateUTime(((IBnCANMessageVariableInfo)txVariableInfo).UTime);
					tracker.Position.Offset(+1, -1);
				}
				if (!string.IsNullOrEmpty(config.UTimeNTrcPath))
				{
					detail.CreateUTimeN(((IBnCANMessageVariableInfo)txVariableInfo).UTimeNum);
					tracker.Position.Offset(+1, -1);
				}
            }            
		}

		/// <summary>
		/// Create more transmit related elements in the third line
		/// </summary>
        private void CreateThirdLineTransInst()
		{
            // Cycle time needs both the configured path and a TX CycleTime object, and its type
            // must be INPUT or DISPLAY in any case. These elements advance horizontally, so they
            // share one row.
            if (!string.IsNullOrEmpty(config.CycleTimeTrcPath) && ((IBnCANMessageVariableInfo)txVariableInfo).CycleTime != null)
			{
                if(((IBnCANMessageVariableInfo)txVariableInfo).CycleTime.Type.ToUpper()=="INPUT" || ((IBnCANMessageVariableInfo)txVariableInfo).CycleTime.Type.ToUpper()=="DISPLAY")
                {
				//Create Cycle Time
                detail.CreateCycleTimeWithLabel(((IBnCANMessageVariableInfo)txVariableInfo).CycleTime, ((IBnCANMessageVariableInfo)txVariableInfo).CycleTime.Type);
				tracker.IncrementHorizontalPosition();
                }
			}

            if (!string.IsNullOrEmpty(config.DelayTrcPath))
			{
				//Create Delay
                detail.CreateDelay(((IBnCANMessageVariableInfo)txVariableInfo).Delay, ((IBnCANMessageVariableInfo)rxVarInfo).Delay, ((IBnCANMessageVariableInfo)txVariableInfo).Delay.Type);
				tracker.IncrementHorizontalPosition();
			}
            if (!string.IsNullOrEmpty(config.KickOutTrcPath))
			{
				//Create Kick Out
                detail.CreateKickOut(((IBnCANMessageVariableInfo)txVariableInfo).Kout);
				tracker.IncrementHorizontalPosition();
			}
            if (!string.IsNullOrEmpty(config.TimeOutTrcPath))
			{
				//Create Time Out
                detail.CreateTimeOut(((IBnMessageVariableInfo)txVariableInfo).Tout);
				tracker.IncrementHorizontalPosition();
			}
		}

		/// <summary>
		/// Create more transmit related elements in the second line
		/// </summary>
        private void CreateSecondLineTransInst()
		{
            // The CRC elements are stacked one after another with the same Offset step, each gated
            // on its own configured path.
            if (!string.IsNullOrEmpty(config.CRCSwTrcPath))
            {
				//Create CRC switch
                detail.CreateCRCSw(((IBnMessageVariableInfo)txVariableInfo).CRCSw);
				tracker.Position.Offset(+1, -1);
			}
            
            if (!string.IsNullOrEmpty(config.CRCAlgPath))
            {
                // The algorithm choices are the communication matrix's CRC names, with values
                // derived from their count.
                var names = ObjectModelHelper.GetCommMatrixCRCs(message);
                var values = ObjectModelHelper.GetCRCSourceValues(names.Count);
                detail.CreateCRCAlg(((IBnMessageVariableInfo)txVariableInfo).CRCAlg, names, values);
                tracker.Position.Offset(+1, -1);
			}

            // The dynamic CRC algorithm is gated directly on the message's TX variable info rather
            // than on the configuration. It reuses the same name and value lists as the static
            // algorithm.
            if ((((IBnMessageVariableInfo)message.TXVariableInfo).CRCDyAlg != null) && !string.IsNullOrEmpty(((IBnMessageVariableInfo)message.TXVariableInfo).CRCDyAlg.TrcPath))
			{
                var names = ObjectModelHelper.GetCommMatrixCRCs(message);
                var values = ObjectModelHelper.GetCRCSourceValues(names.Count);
                detail.CreateCRCDynAlg(((IBnMessageVariableInfo)message.TXVariableInfo).CRCDyAlg, names, values);
                tracker.Position.Offset(+1, -1);
			}

            if (!string.IsNullOrEmpty(config.CRCDynCountTrcPath))
            {
				//Create CRC Dyn Count
                detail.CreateCRCDynCount(((IBnMessageVariableInfo)txVariableInfo).CRCDyCnt);
				tracker.Position.Offset(+1, -1);
			}
		}
		#endregion

		#region CAN Message Global Instruments

		/// <summary>
		/// Create CAN Message Global Instruments
		/// Consist of the non communication logic related instruments on row 1 of the CM Layout
		/// </summary>
        private void CreateGlobalInstruments()
		{	
			// Global enable and global TX enable are bound to the parent communication matrix's
			// variable info. The rest are bound to the message's TX info. All are placed left to
			// right in one row.
			IBnCommunicationMatrix cm = ObjectModelHelper.GetParent<IBnCommunicationMatrix>(message);
			//Create Global Enable
            if (!string.IsNullOrEmpty(config.GlobalEnableTrcPath))
            {
				detail.CreateGlobalEnable(cm.VariableInfo.GlobalEnable); 
				tracker.IncrementHorizontalPosition();
            }
            if (!string.IsNullOrEmpty(config.GlobalEnableTxTrcPath))
            {
				//Create Global Enable TX
                detail.CreateGlobalEnableTX(cm.VariableInfo.GlobalEnableTx);
				tracker.IncrementHorizontalPosition();
			}
            if (!string.IsNullOrEmpty(config.ECUEnableTrcPath))
            {
				//Create ECU Enable
				string nodeName = null;
				// When no network node is found, the ECU enable gets a null node name.
				IBnNetworkNode node = ObjectModelHelper.GetNetworkNode(message);
				if (node != null)
				{
					nodeName = node.Name;
				}
                detail.CreateECUEnable(((IBnCANMessageVariableInfo)txVariableInfo).MessageECUEnable, nodeName);
				tracker.IncrementHorizontalPosition();
			}
            if (!string.IsNullOrEmpty(config.MessageEnableTrcPath))
            {
				//Create Message Enable
                detail.CreateMessageEnable(((IBnMessageVariableInfo)txVariableInfo).En);
				tracker.IncrementHorizontalPosition();
			}
            if (!string.IsNullOrEmpty(config.CyclicTrcPath))
			{
				//Create Cyclic Mode
                detail.CreateCyclic(((IBnCANMessageVariableInfo)txVariableInfo).Cyclic);
				tracker.IncrementHorizontalPosition();
			}
            if (!string.IsNullOrEmpty(config.CCPTrcPath))
            {
				//Create C/C' CRC
                detail.CreateCCp(((IBnCANMessageVariableInfo)txVariableInfo).CCPreCRC);
				tracker.IncrementHorizontalPosition();
			}
            if (!string.IsNullOrEmpty(config.CCaTrcPath))
            {
				//Create CRC/C' CRC
                detail.CreateCCa(((IBnCANMessageVariableInfo)txVariableInfo).CCPostCRC);
				tracker.IncrementHorizontalPosition();
			}
		}
		#endregion
	}
}
