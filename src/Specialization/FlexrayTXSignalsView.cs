/*
 * Transmit-side FlexRay signals view. The FlexraySignalsView base supplies the behaviour, and the
 * two overrides supply column configurations from the TX layout generator, one for a single signal
 * and one for all signals of a message.
 */
using System;
using System.Collections.Generic;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.FlexrayImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using System.Runtime.Serialization;

namespace  torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization
{
    [Serializable]
    internal class FlexrayTXSignalsView : FlexraySignalsView
    {
        /// <summary>
        /// Both constructors only forward to the base view; this class adds no fields, so
        /// serialization needs nothing extra.
        /// </summary>
        public FlexrayTXSignalsView(ISplitElement changee, IBnMessage m)
            : base(changee, m)
        {
        }

        // Serialization support: (declaration and) implementation of non-default ISerializable constructor
        public FlexrayTXSignalsView(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region FlexraySignalsView overrides

        protected override List<SignalColumnType> GetSignalConfiguration(IBnFlexRayPhysicalSignal signal)
        {
            return FlexrayMessageTXLayoutGenerator.GetSignalConfiguration(signal);
        }

        protected override List<SignalColumnType> GetSignalsConfiguration(IBnFlexRayMessage message)
        {
            // The message's signals are collected by FlexraySignalRowGenerator first, and the
            // combined column list is built from that collection.
            return FlexrayMessageTXLayoutGenerator.GetSignalsConfiguration(FlexraySignalRowGenerator.GetSignals(message));
        }

        #endregion
    }
}
