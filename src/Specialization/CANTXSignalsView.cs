/*
 * Serializable TX variant of the CAN signals view that fills both overridable configuration hooks
 * with TX column layouts from CANMessageTXLayoutGenerator.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.CANImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.VariableGrid.API;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization
{
    [System.Serializable]
    class CANTXSignalsView : CANSignalsView
    {
        public CANTXSignalsView(ISplitElement changee, IBnMessage m)
            : base(changee, m)
        {

        }

        /// <summary>
        /// Deserialization constructor; it only forwards to the base constructor and adds no state
        /// of its own.
        /// </summary>
        public CANTXSignalsView(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override List<SignalColumnType> GetSignalConfiguration(IBnCANPhysicalSignal signal)
        {
            return CANMessageTXLayoutGenerator.GetSignalConfiguration(signal);
        }

        /// <summary>
        /// The column layout for the whole message depends on the supplied SignalsConfiguration as
        /// well as on the message.
        /// </summary>
        protected override List<SignalColumnType> GetSignalsConfiguration(ICANMessage message, SignalsConfiguration signalsConfiguration)
        {
            return CANMessageTXLayoutGenerator.GetSignalColumnConfiguration(message, signalsConfiguration);
        }
    }
}
