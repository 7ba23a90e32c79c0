/*
 * Builds the grid layout for one received FlexRay message. GenerateLayout opens a vertical layout
 * titled from the message's timing and channel. When the message has RX variable info, it adds
 * groups for update bits, CRC, status and raw data. It always adds a signals group, and Finish is
 * called last. Each group helper emits label/control pairs: it adds a label, shifts the layouter
 * position by (0, 1), adds the control for the variable, then shifts by (1, -1). The net move is
 * (1, 0), so every pair starts at the label's second coordinate. The static methods work out which
 * signal columns a message's signals need.
 */
using System.Collections.Generic;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.FlexrayImplementation
{
    public class FlexrayMessageRXLayoutGenerator : IGenerator
    {
        private readonly IBnFlexRayMessage message;
        /// <summary>
        /// Its Position is shared and mutated by every helper, so helpers must each leave it
        /// net-shifted by (1, 0) per pair for the next pair to line up.
        /// </summary>
        private readonly ILayouter2 layouter;
        private readonly IRenderer renderer;

        public FlexrayMessageRXLayoutGenerator(IBnFlexRayMessage message, ILayouter2 layouter, IRenderer renderer)
        {
            this.message = message;
            this.layouter = layouter;
            this.renderer = renderer;
        }

        /// <summary>
        /// The resource format receives five arguments in this order: name, slot id, base cycle,
        /// cycle repetition, channel name. GetParent must yield a channel, since parent.Name is
        /// read unconditionally.
        /// </summary>
        public static LinearVerticalLayout CreateLayout(ILayouter2 layouter, IRenderer renderer, IBnFlexRayMessage message)
        {
            var parent = message.GetParent<IBnChannel>();
            return new LinearVerticalLayout(
            	layouter, 
            	string.Format(
            		Resources.DISPLAYNAME_FLEXRAY_RX_LAYOUT,
                    message.Name, 
                    message.AbsolutelyScheduledTiming.SlotId, 
                    message.AbsolutelyScheduledTiming.BaseCycle, 
                    message.AbsolutelyScheduledTiming.CycleRepetition,
                    parent.Name),
                renderer);
        }

        public void GenerateLayout()
        {
            var groups = CreateLayout(layouter, renderer, message);

            // Without RX variable info the layout holds only the signals group.
            if(message.FlexRayRxMessageVariableInfo != null)
            {
                groups.NewGroup("Update Bits");
                GenerateUpdateBitVariables();

                groups.NewGroup(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateLayout_CRC);
                GenerateCRCVariables();

                groups.NewGroup(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateLayout_Status);
                GenerateStatusVariables();

                groups.NewGroup(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateLayout_Raw_Data);
                GenerateRXBytes();
            }

            groups.NewGroup(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateLayout_Signals);
            this.GenerateSignals();

            // Finish comes after every group has been opened and filled.
            groups.Finish();


        }

        /// <summary>
        /// The signals view is anchored at the layouter's current peek element; SetPeek then makes
        /// the view the new peek so later layout continues after it.
        /// </summary>
        private void GenerateSignals()
        {
            FlexraySignalsView signalview = new FlexrayRXSignalsView(layouter.PeekElement, message);
            signalview.Generate();
            layouter.SetPeek(signalview);
        }

        /// <summary>
        /// Name is always the first column; the others follow in a fixed order and only when
        /// RxVariableInfo exists and that part is non-null. Example: Value and Status set,
        /// PhysicalValue null, gives [Name, ValueDisplay, Status]; no RxVariableInfo gives [Name].
        /// </summary>
        public static List<SignalColumnType> GetSignalConfiguration(IBnFlexRayPhysicalSignal signal)
        {
            var containedElements = new List<SignalColumnType>();
            containedElements.Add(SignalColumnType.Name);

            if(signal.RxVariableInfo != null)
            {
                if (signal.RxVariableInfo.Value != null)
                {
                    containedElements.Add(SignalColumnType.ValueDisplay);
                }
                if (signal.RxVariableInfo.PhysicalValue != null)
                {
                    containedElements.Add(SignalColumnType.PhysicalValueDisplay);
                }
                if (signal.RxVariableInfo.Status != null)
                {
                    containedElements.Add(SignalColumnType.Status);
                }
            }
            
            return containedElements;
        }

        /// <summary>
        /// An empty sequence returns an empty list, without even the Name column.
        /// </summary>
        public static List<SignalColumnType> GetSignalsConfiguration(IEnumerable<IBnPhysicalSignal> signals)
        {
            var superset = new List<SignalColumnType> ();

			// The foreach casts each element, so a signal that is not an IBnFlexRayPhysicalSignal
			// throws InvalidCastException.
			foreach(IBnFlexRayPhysicalSignal signal in signals)
			{
				// Each signal's columns are merged into the running list with SignalColumnComparer
				// deciding which entries match.
				superset = DragNDropHelper.GetSuperset(superset, FlexrayMessageRXLayoutGenerator.GetSignalConfiguration(signal), new SignalColumnComparer());
			}
		  
            return superset;
        }

        /// <summary>
        /// Each of the four status parts gets a row only when non-null, in this order: error,
        /// receive counter, null frame, multiplexer switch code.
        /// </summary>
        private void GenerateStatusVariables()
        {
            if(message.FlexRayRxMessageVariableInfo.StatusGroup != null)
            {
                if(message.FlexRayRxMessageVariableInfo.StatusGroup.Error != null)
                {
					renderer.AddLabel(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateStatusVariables_Error);
					// Shifts to place the value control after the label; the (1, -1) step below
					// returns to the label's column one step on.
					layouter.Position.Offset(0, 1);
                    renderer.AddAlphaNumericDisplayNoneUnit(message.FlexRayRxMessageVariableInfo.StatusGroup.Error);
					layouter.Position.Offset(1, -1);
				}
                if(message.FlexRayRxMessageVariableInfo.StatusGroup.DataReceiveCounter != null)
                {
					renderer.AddLabel(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateStatusVariables_Data_Receive_Counter);
					layouter.Position.Offset(0, 1);
                    renderer.AddAlphaNumericDisplayNoneUnit(message.FlexRayRxMessageVariableInfo.StatusGroup.DataReceiveCounter);
					layouter.Position.Offset(1, -1);
				}
                if(message.FlexRayRxMessageVariableInfo.StatusGroup.NullFrame != null)
                {
					renderer.AddLabel(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateStatusVariables_Nullframe);
					layouter.Position.Offset(0, 1);
                    renderer.AddAlphaNumericDisplayNoneUnit(message.FlexRayRxMessageVariableInfo.StatusGroup.NullFrame);
					layouter.Position.Offset(1, -1);
				}
                if(message.FlexRayRxMessageVariableInfo.StatusGroup.MultiplexerSwitchCode != null)
                {
					renderer.AddLabel(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateStatusVariables_Multiplexer_Switch_Code);
					layouter.Position.Offset(0, 1);
                    // The multiplexer switch code uses a variable display visualization rather
                    // than the plain alphanumeric display of the other status rows.
                    renderer.AddVariableDisplayVisualization(message.FlexRayRxMessageVariableInfo.StatusGroup.MultiplexerSwitchCode);
					layouter.Position.Offset(1, -1);
                }
            }
        }

        private void GenerateRXBytes()
        {
            if (message.FlexRayRxMessageVariableInfo.RawDataGroup != null)
            {
                if (message.FlexRayRxMessageVariableInfo.RawDataGroup.RxBytes != null
                    && message.FlexRayRxMessageVariableInfo.RawDataGroup.RxBytes != null)
                {
					// Raw byte labels are numbered from 0 in enumeration order, the post-increment
					// giving 0, 1, 2 for three bytes.
					int counter = 0;
					foreach(IBnVariable rawByte in message.FlexRayRxMessageVariableInfo.RawDataGroup.RxBytes)
					{
						renderer.AddLabel(string.Format(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateRXBytes_RawByte, counter++));
						layouter.Position.Offset(0, 1);
                        // Raw bytes are shown in hexadecimal, unlike the other displays in this
                        // generator.
                        renderer.AddAlphaNumericHexDisplay(rawByte);
						layouter.Position.Offset(1, -1);
					}
                }
                if (message.FlexRayRxMessageVariableInfo.RawDataGroup.PayloadLengthValue != null)
                {
					renderer.AddLabel(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateRXBytes_Payload_Length_Value);
					layouter.Position.Offset(0, 1);
                    // The payload length value is rendered as a check box.
                    renderer.AddCheckBox(message.FlexRayRxMessageVariableInfo.RawDataGroup.PayloadLengthValue);
					layouter.Position.Offset(1, -1);
                }
            }
        }

        /// <summary>
        /// The CRC rows mix inputs and displays: Type is an alphanumeric input, CrcEnable a check
        /// box, Status a read-only display and SourceSwitch an input visualization.
        /// </summary>
        private void GenerateCRCVariables()
        {
            if(message.FlexRayRxMessageVariableInfo.CrcGroup != null)
            {
                if(message.FlexRayRxMessageVariableInfo.CrcGroup.Type != null)
                {
					renderer.AddLabel(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateCRCVariables_Type);
					layouter.Position.Offset(0, 1);
                    renderer.AddAlphaNumericInput(message.FlexRayRxMessageVariableInfo.CrcGroup.Type);
					layouter.Position.Offset(1, -1);
                }
                if (message.FlexRayRxMessageVariableInfo.CrcGroup.CrcEnable != null)
                {
					renderer.AddLabel(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateCRCVariables_CRC_Enable);
					layouter.Position.Offset(0, 1);
                    renderer.AddCheckBox(message.FlexRayRxMessageVariableInfo.CrcGroup.CrcEnable);
					layouter.Position.Offset(1, -1);
                }
                if (message.FlexRayRxMessageVariableInfo.CrcGroup.Status != null)
                {
					renderer.AddLabel(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateCRCVariables_CRC_Status);
					layouter.Position.Offset(0, 1);
                    renderer.AddAlphaNumericDisplayNoneUnit(message.FlexRayRxMessageVariableInfo.CrcGroup.Status);
					layouter.Position.Offset(1, -1);
                }
                if(message.FlexRayRxMessageVariableInfo.CrcGroup.SourceSwitch != null)
                {
					renderer.AddLabel(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateCRCVariables_Source_Switch);
					layouter.Position.Offset(0, 1);
                    renderer.AddVariableInputVisualization(message.FlexRayRxMessageVariableInfo.CrcGroup.SourceSwitch);
					layouter.Position.Offset(1, -1);
                }
            }
        }

        /// <summary>
        /// Update bit rows: the bit's value as a display and the ignore flag as a check box, each
        /// only when present.
        /// </summary>
        private void GenerateUpdateBitVariables()
        {
            if(message.FlexRayRxMessageVariableInfo.UpdateBitGroup != null)
            {
                if(message.FlexRayRxMessageVariableInfo.UpdateBitGroup.Value != null)
                {
					renderer.AddLabel(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateUpdateBitVariables_Update_Bit_Value);
					layouter.Position.Offset(0, 1);
                    renderer.AddAlphaNumericDisplayNoneUnit(message.FlexRayRxMessageVariableInfo.UpdateBitGroup.Value);
					layouter.Position.Offset(1, -1);
                }
                if(message.FlexRayRxMessageVariableInfo.UpdateBitGroup.IgnoreUpdateBit != null)
                {
					renderer.AddLabel(Resources.DISPLAYNAME_FlexrayMessageRXLayoutGenerator_GenerateUpdateBitVariables_Ignore_Update_Bit);
					layouter.Position.Offset(0, 1);
                    renderer.AddCheckBox(message.FlexRayRxMessageVariableInfo.UpdateBitGroup.IgnoreUpdateBit);
					layouter.Position.Offset(1, -1);
                }
            }
        }
    }
}
