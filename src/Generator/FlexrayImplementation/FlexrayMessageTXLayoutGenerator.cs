/*
 * Builds the transmit-side editing view for one FlexRay message. It creates a vertical layout
 * titled with the message's schedule and channel. When the message has TX variable info, it fills
 * groups for enable bits, triggering, update bits, CRC, alive counter and raw bytes; a signals
 * table always comes last. Each group helper adds a label and then its control through the shared
 * renderer, stepping the shared layouter position between them. GenerateLayout opens every group
 * with NewGroup before its helper writes into it, and calls Finish once at the end. The static
 * helpers choose the signal table's columns by merging each signal's set of present TX variables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization;

using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties;
using torneTec.BusNavigator.Internal.FlexRay;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.FlexrayImplementation
{
    /// <summary>
    /// class with TX Generating functionalty for Flexray Messages
    /// </summary>
    public class FlexrayMessageTXLayoutGenerator : IGenerator
    {
        /// <summary>
        /// Every private helper reads this message; the layouter and renderer are the same objects
        /// passed to CreateLayout, so all controls land in that one layout.
        /// </summary>
        private readonly IBnFlexRayMessage message;
        private readonly ILayouter2 layouter;
        private readonly IRenderer renderer;

        /// <summary>
        /// Stores the arguments as given, with no checks; GenerateLayout dereferences all three, so
        /// none may be null.
        /// </summary>
        public FlexrayMessageTXLayoutGenerator(IBnFlexRayMessage message, ILayouter2 layouter, IRenderer renderer)
        {
            this.message = message;
            this.layouter = layouter;
            this.renderer = renderer;
        }
        /// <summary>
        /// The title comes from a resource format filled with the message name, slot id, base
        /// cycle, cycle repetition and channel name. The message is cast to IBnFlexRayMessage for
        /// the timing fields, so any other message type throws InvalidCastException. The result of
        /// GetParent is used without a null check, so the message must sit under a channel.
        /// </summary>
        public static LinearVerticalLayout CreateLayout(ILayouter2 layouter, IRenderer renderer, IBnMessage message)
        {
            IBnChannel channel = ObjectModelHelper.GetParent<IBnChannel>(message);
            return new LinearVerticalLayout(
                layouter,
                string.Format(
                Properties.Resources.DISPLAYNAME_FLEXRAY_TX_LAYOUT,
                        message.Name, ((IBnFlexRayMessage)message).AbsolutelyScheduledTiming.SlotId, ((IBnFlexRayMessage)message).AbsolutelyScheduledTiming.BaseCycle, ((IBnFlexRayMessage)message).AbsolutelyScheduledTiming.CycleRepetition, channel.Name), renderer);
        }
        public void GenerateLayout()
        {
            // The layout must exist before any NewGroup call, because every helper writes through
            // the layouter and renderer that it wraps.
            LinearVerticalLayout layout = CreateLayout(layouter, renderer, message);

            // All six groups depend on this check, because their helpers read
            // FlexRayTxMessageVariableInfo's subgroups directly. Without TX variable info, only
            // the signals group is built.
            if (message.FlexRayTxMessageVariableInfo != null)
            {

                layout.NewGroup("Enable Bits");
                GenerateEnableVariables();

                layout.NewGroup(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateLayout_Triggering);
                GenerateTriggerVariables();

                layout.NewGroup(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateLayout_Update_Bits);
                GenerateUpdateBitVariables();

                layout.NewGroup(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateLayout_CRC);
                GenerateCRCVariables();

                layout.NewGroup("Alive Counter");
                GenerateAliveCounter();

                layout.NewGroup(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateLayout_Raw_Data);
                GenerateTXBytes();
            }

            // The signals group is outside the TX-info check, so even a message without TX
            // variable info gets a layout with a signals table.
            layout.NewGroup(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateLayout_Signals);
            GenerateSignals();
            // Finish is called only after every group has been filled, so any new group must be
            // added above this line.
            layout.Finish();
        }

        private void GenerateSignals()
        {
            // The table is built on the layouter's current peek element. SetPeek then makes the
            // table the layouter's peek, so Finish and any later placement see the table.
            FlexraySignalsView table = new FlexrayTXSignalsView(layouter.PeekElement, this.message);
            table.Generate();
            this.layouter.SetPeek(table);
        }
        /// <summary>
        /// Get a configuration for all FlexrayInput Signal
        /// </summary>
        public static List<SignalColumnType> GetSignalConfiguration(IBnFlexRayPhysicalSignal signal)
        {
            // Name is always the first entry, and the other columns follow in a fixed order, each
            // only when its variable is non-null. For example, TxVariableInfo with only Value and
            // Validity set gives [Name, Value, Validity]. A null TxVariableInfo gives just [Name].
            List<SignalColumnType> supportedElements = new List<SignalColumnType>();
            supportedElements.Add(SignalColumnType.Name);
            if (signal.TxVariableInfo != null)
            {
                if (signal.TxVariableInfo.Value != null)
                    supportedElements.Add(SignalColumnType.Value);
                // TXValue and TXPhysicalValue need both the inspect group and the specific
                // variable to exist; a missing group skips both columns.
                if (signal.TxVariableInfo.TxInspectGroup != null && signal.TxVariableInfo.TxInspectGroup.TxValue != null)
                    supportedElements.Add(SignalColumnType.TXValue);
                if (signal.TxVariableInfo.DynamicValue != null)
                    supportedElements.Add(SignalColumnType.DynamicValue);
                if (signal.TxVariableInfo.PhysicalValue != null)
                    supportedElements.Add(SignalColumnType.PhysicalValue);
                if (signal.TxVariableInfo.TxInspectGroup != null && signal.TxVariableInfo.TxInspectGroup.TxPhysicalValue != null)
                    supportedElements.Add(SignalColumnType.TXPhysicalValue);

                if (signal.TxVariableInfo.DynamicPhysicalValue != null)
                    supportedElements.Add(SignalColumnType.DynamicPhysicalValue);
                if (signal.TxVariableInfo.CountDownValue != null)
                    supportedElements.Add(SignalColumnType.CountdownValue);
                if (signal.TxVariableInfo.SourceSwitch != null)
                    supportedElements.Add(SignalColumnType.SourceSwitch);
                if (signal.TxVariableInfo.Validity != null)
                    supportedElements.Add(SignalColumnType.Validity);
                if (signal.TxVariableInfo.DynamicValidty != null)
                    supportedElements.Add(SignalColumnType.DynamicValidity);
            }
            return supportedElements;
        }
        /// <summary>
        /// get a configuration for FlexrayInput signals
        /// the configurations may differ, so build a superset of all configurations
        /// </summary>
        /// <param name="signals">all signals</param>
        /// <returns>collection of signal elements</returns>
        public static List<SignalColumnType> GetSignalsConfiguration(IEnumerable<IBnPhysicalSignal> signals)
        {
            // Starts from an empty list and merges in each signal's columns with GetSuperset,
            // using SignalColumnComparer for equality. With no signals, the result stays empty and
            // does not even contain Name.
            List<SignalColumnType> result = new List<SignalColumnType>();
            // The foreach loop casts every element to IBnFlexRayPhysicalSignal, so a non-FlexRay
            // signal in the sequence throws InvalidCastException.
            foreach (IBnFlexRayPhysicalSignal signal in signals)
            {
                result = DragNDropHelper.GetSuperset(result, GetSignalConfiguration(signal), new SignalColumnComparer());
            }
            return result;
        }

        private void GenerateTXBytes()
        {
            // Up to three kinds of rows are added: the enable checkbox, the source switch, then
            // one hex input per raw byte. Each is skipped when its variable is null.
            if (message.FlexRayTxMessageVariableInfo.RawDataGroup != null)
            {
                if (message.FlexRayTxMessageVariableInfo.RawDataGroup.RawDataEnable != null)
                {
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateTXBytes_Raw_Data_Enable);
                    // The label and its control are placed one step apart on the second axis. The
                    // step back by (1, -1) leaves a net move of (1, 0), so the next label starts
                    // one step along the first axis, level with the previous label. Every row in
                    // this class uses this same pair of offsets.
                    layouter.Position.Offset(0, 1);
                    renderer.AddCheckBox(message.FlexRayTxMessageVariableInfo.RawDataGroup.RawDataEnable);
                    layouter.Position.Offset(1, -1);
                }
                if (message.FlexRayTxMessageVariableInfo.RawDataGroup.SourceSwitch != null)
                {
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateTXBytes_Source_Switch);
                    layouter.Position.Offset(0, 1);
                    renderer.AddVariableInputVisualization(message.FlexRayTxMessageVariableInfo.RawDataGroup.SourceSwitch);
                    layouter.Position.Offset(1, -1);
                }
                if (message.FlexRayTxMessageVariableInfo.RawDataGroup.TxBytes != null)
                {
                    // The counter labels the bytes by their position in TxBytes, starting at 0;
                    // the first byte is labelled with index 0.
                    int i = 0;
                    foreach (IBnVariable variable in message.FlexRayTxMessageVariableInfo.RawDataGroup.TxBytes)
                    {
                        renderer.AddLabel(string.Format(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateTXBytes_RawByte, i));
                        layouter.Position.Offset(0, 1);
                        renderer.AddAlphaNumericHexInput(variable);
                        layouter.Position.Offset(1, -1);
                        i++;
                    }
                }
            }
        }

        private void GenerateAliveCounter()
        {
            // Flattens PhysicalSignals with Helper.All and casts each one to
            // IBnFlexRayPhysicalSignal. It then keeps the signals whose TX info has an alive
            // counter group. SingleOrDefault returns null when there is none, which skips the
            // whole group. It throws InvalidOperationException when more than one signal
            // qualifies.
            IBnFlexRayPhysicalSignal aliveCounterSignal = (from signal in (from IBnFlexRayPhysicalSignal signal in Helper.All(message.PhysicalSignals) select signal)
                                                           where signal.TxVariableInfo != null && signal.TxVariableInfo.AliveCounterGroup != null
                                                           select signal).SingleOrDefault();
            if (aliveCounterSignal != null)
            {
                if (aliveCounterSignal.TxVariableInfo.SourceSwitch != null)
                {

                    // The enable checkbox needs the source switch to be a computed variable with
                    // named scales; a plain variable leaves the checkbox out, while the value,
                    // offset and behaviour rows are still added.
                    IVariableComputation VariableComputation = aliveCounterSignal.TxVariableInfo.SourceSwitch as IVariableComputation;
                    if (VariableComputation != null)
                    {
                        // Scale names are matched case-insensitively through ToLower, so "Alive
                        // Counter" and "TRC" also match. SingleOrDefault throws if two scales
                        // share one of these names.
                        ICompuMethodCompuInternalToPhysCompuScale aliveCounterCompuScale = VariableComputation.CompuScales.SingleOrDefault(x => x.Item.ToLower().Equals("alive counter"));
                        ICompuMethodCompuInternalToPhysCompuScale TRCCompuScale = VariableComputation.CompuScales.SingleOrDefault(x => x.Item.ToLower().Equals("trc"));
                        // The checkbox appears only when both scales exist; if either is missing,
                        // no enable control is shown.
                        if (aliveCounterCompuScale != null && TRCCompuScale != null)
                        {
                            renderer.AddLabel("AC Enabled");
                            layouter.Position.Offset(0, 1);
                            // The lower limits of the two scales are passed as the checkbox's two
                            // values, so toggling it writes one of these two numbers into the
                            // source switch.
                            renderer.AddCheckBox(aliveCounterSignal.TxVariableInfo.SourceSwitch, aliveCounterCompuScale.LowerLimit, TRCCompuScale.LowerLimit);
                            layouter.Position.Offset(1, -1);
                        }
                    }
                }
                if (aliveCounterSignal.TxVariableInfo.AliveCounterGroup.Value != null)
                {
                    renderer.AddLabel("AC Value");
                    layouter.Position.Offset(0, 1);
                    // The current counter value is shown as a display only, while the offset and
                    // runtime behaviour below are given inputs that can be edited.
                    renderer.AddAlphaNumericDisplayNoneUnit(aliveCounterSignal.TxVariableInfo.AliveCounterGroup.Value);
                    layouter.Position.Offset(1, -1);
                }
                if (aliveCounterSignal.TxVariableInfo.AliveCounterGroup.Offset != null)
                {
                    renderer.AddLabel("AC Offset");
                    layouter.Position.Offset(0, 1);
                    renderer.AddAlphaNumericInput(aliveCounterSignal.TxVariableInfo.AliveCounterGroup.Offset);
                    layouter.Position.Offset(1, -1);
                }
                if (aliveCounterSignal.TxVariableInfo.AliveCounterGroup.RuntimeBehavior != null)
                {
                    renderer.AddLabel("AC Runtime Behaviour");
                    layouter.Position.Offset(0, 1);
                    renderer.AddAlphaNumericInput(aliveCounterSignal.TxVariableInfo.AliveCounterGroup.RuntimeBehavior);
                    layouter.Position.Offset(1, -1);
                }
            }
        }

        private void GenerateCRCVariables()
        {
            // Each of the three rows is optional and skipped when its variable is null; a missing
            // CRC group leaves its group empty.
            if (message.FlexRayTxMessageVariableInfo.CrcGroup != null)
            {
                if (message.FlexRayTxMessageVariableInfo.CrcGroup.Type != null)
                {
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateCRCVariables_Type);
                    layouter.Position.Offset(0, 1);
                    renderer.AddVariableInputVisualization(message.FlexRayTxMessageVariableInfo.CrcGroup.Type);
                    layouter.Position.Offset(1, -1);
                }
                if (message.FlexRayTxMessageVariableInfo.CrcGroup.CrcEnable != null)
                {
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateCRCVariables_CRC_Enable);
                    layouter.Position.Offset(0, 1);
                    renderer.AddCheckBox(message.FlexRayTxMessageVariableInfo.CrcGroup.CrcEnable);
                    layouter.Position.Offset(1, -1);
                }
                if (message.FlexRayTxMessageVariableInfo.CrcGroup.SourceSwitch != null)
                {
                    // The source switch label reuses the resource string from the raw data group,
                    // so it matches the text used there.
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateTXBytes_Source_Switch);
                    layouter.Position.Offset(0, 1);
                    renderer.AddVariableInputVisualization(message.FlexRayTxMessageVariableInfo.CrcGroup.SourceSwitch);
                    layouter.Position.Offset(1, -1);
                }
            }
        }

        private void GenerateUpdateBitVariables()
        {
            // The update bit value gets a free alphanumeric input, while the enable gets a
            // checkbox. The source switch uses the generic input chosen by
            // AddVariableInputVisualization.
            if (message.FlexRayTxMessageVariableInfo.UpdateBitGroup != null)
            {
                if (message.FlexRayTxMessageVariableInfo.UpdateBitGroup.Value != null)
                {
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateUpdateBitVariables_Update_Bit_Value);
                    layouter.Position.Offset(0, 1);
                    renderer.AddAlphaNumericInput(message.FlexRayTxMessageVariableInfo.UpdateBitGroup.Value);
                    layouter.Position.Offset(1, -1);
                }
                if (message.FlexRayTxMessageVariableInfo.UpdateBitGroup.UpdateBitEnable != null)
                {
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateUpdateBitVariables_Update_Bit_Enable);
                    layouter.Position.Offset(0, 1);
                    renderer.AddCheckBox(message.FlexRayTxMessageVariableInfo.UpdateBitGroup.UpdateBitEnable);
                    layouter.Position.Offset(1, -1);
                }
                if (message.FlexRayTxMessageVariableInfo.UpdateBitGroup.SourceSwitch != null)
                {
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateTXBytes_Source_Switch);
                    layouter.Position.Offset(0, 1);
                    renderer.AddVariableInputVisualization(message.FlexRayTxMessageVariableInfo.UpdateBitGroup.SourceSwitch);
                    layouter.Position.Offset(1, -1);
                }
            }
        }

        private void GenerateTriggerVariables()
        {
            // The rows are added in the order trigger, source switch, multiplexer switch code,
            // each only if its variable exists.
            if (message.FlexRayTxMessageVariableInfo.TriggerGroup != null)
            {
                if (message.FlexRayTxMessageVariableInfo.TriggerGroup.TxTrigger != null)
                {
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateTriggerVariables_Trigger);
                    layouter.Position.Offset(0, 1);
                    renderer.AddCheckBox(message.FlexRayTxMessageVariableInfo.TriggerGroup.TxTrigger);
                    layouter.Position.Offset(1, -1);
                }
                if (message.FlexRayTxMessageVariableInfo.TriggerGroup.SourceSwitch != null)
                {
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateTXBytes_Source_Switch);
                    layouter.Position.Offset(0, 1);
                    renderer.AddVariableInputVisualization(message.FlexRayTxMessageVariableInfo.TriggerGroup.SourceSwitch);
                    layouter.Position.Offset(1, -1);
                }
                if (message.FlexRayTxMessageVariableInfo.TriggerGroup.MultiplexerSwitchCode != null)
                {
                    // This row reuses the multiplexer label resource from the enable group.
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateEnableVariables_Multiplexer_Switch_Code);
                    layouter.Position.Offset(0, 1);
                    renderer.AddVariableInputVisualization(message.FlexRayTxMessageVariableInfo.TriggerGroup.MultiplexerSwitchCode);
                    layouter.Position.Offset(1, -1);
                }
            }
        }

        private void GenerateEnableVariables()
        {
            // The enable group can hold up to four rows: software enable, TX enable, source switch
            // and multiplexer switch code. Each row is skipped when its variable is null.
            if (message.FlexRayTxMessageVariableInfo.EnableGroup != null)
            {
                if (message.FlexRayTxMessageVariableInfo.EnableGroup.SwEnable != null)
                {
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateEnableVariables_Sw_Enable);
                    layouter.Position.Offset(0, 1);
                    renderer.AddCheckBox(message.FlexRayTxMessageVariableInfo.EnableGroup.SwEnable);
                    layouter.Position.Offset(1, -1);
                }
                if (message.FlexRayTxMessageVariableInfo.EnableGroup.TxEnable != null)
                {
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateEnableVariables_Tx_Enable);
                    layouter.Position.Offset(0, 1);
                    renderer.AddCheckBox(message.FlexRayTxMessageVariableInfo.EnableGroup.TxEnable);
                    layouter.Position.Offset(1, -1);
                }
                if (message.FlexRayTxMessageVariableInfo.EnableGroup.SourceSwitch != null)
                {
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateTXBytes_Source_Switch);
                    layouter.Position.Offset(0, 1);
                    renderer.AddVariableInputVisualization(message.FlexRayTxMessageVariableInfo.EnableGroup.SourceSwitch);
                    layouter.Position.Offset(1, -1);
                }
                if (message.FlexRayTxMessageVariableInfo.EnableGroup.MultiplexerSwitchCode != null)
                {
                    renderer.AddLabel(Properties.Resources.DISPLAYNAME_FlexrayMessageTXLayoutGenerator_GenerateEnableVariables_Multiplexer_Switch_Code);
                    layouter.Position.Offset(0, 1);
                    renderer.AddVariableInputVisualization(message.FlexRayTxMessageVariableInfo.EnableGroup.MultiplexerSwitchCode);
                    layouter.Position.Offset(1, -1);
                }
            }
        }
    }
}
