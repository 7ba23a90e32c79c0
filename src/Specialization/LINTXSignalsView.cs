/*
 * Transmit-side LIN signals view. Its overrides supply column configurations from
 * LINMessageTXLayoutGenerator to the LINSignalsView base, either for one physical signal or for a
 * whole message.
 */
using System;
using System.Collections.Generic;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.LINImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using System.Runtime.Serialization;

namespace  torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization
{
    [Serializable]
    internal class LINTXSignalsView : LINSignalsView
    {
        /// <summary>
        /// Both constructors only forward to LINSignalsView; this class adds no fields, so
        /// serialization needs nothing extra.
        /// </summary>
        public LINTXSignalsView(ISplitElement changee, IBnMessage m)
            : base(changee, m)
        {
        }

        // Serialization support: (declaration and) implementation of non-default ISerializable constructor
        public LINTXSignalsView(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region LINSignalsView overrides

        protected override List<SignalColumnType> GetSignalConfiguration(IBnLINPhysicalSignal signal)
        {
            return LINMessageTXLayoutGenerator.GetSignalConfiguration(signal);
        }

        protected override List<SignalColumnType> GetSignalsConfiguration(ILINMessage message, LINSignalsConfiguration signalsConfiguration)
        {
            // The message argument is not read here; the column list is derived only from
            // signalsConfiguration, through the generator's column-configuration method.
            return LINMessageTXLayoutGenerator.GetSignalColumnConfiguration(signalsConfiguration);
        }

        #endregion
    }
}
