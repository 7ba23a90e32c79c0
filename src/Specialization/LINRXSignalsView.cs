/*
 * Specializes the LIN signals view for received messages: the base view does the generation and
 * the drag-and-drop insertion, and this class only supplies the column layouts, taken from the RX
 * layout generator, for one dropped signal and for a whole message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.LINImplementation;
using torneTec.Visualization.Instruments.VariableGrid.API;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization
{
    /// <summary>
    /// The SerializationInfo constructor hands the restored state straight to the base class; this
    /// class adds no fields of its own.
    /// </summary>
    [Serializable]
    internal class LINRXSignalsView : LINSignalsView
    {
        #region Constructor

        public LINRXSignalsView(ISplitElement changee, IBnMessage m)
            : base(changee, m)
        {
        }

        /// <summary>
        /// Constructs a new LIN RX signals view instance containing information from
        /// the serialization info.
        /// </summary>
        /// <param name="info">The serialization information stored in the instrument.</param>
        /// <param name="context">The streaming context.</param>
        public LINRXSignalsView(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        protected override List<SignalColumnType> GetSignalConfiguration(IBnLINPhysicalSignal signal)
        {
            // The base view may insert a MessageName column into the returned list, so each call
            // must return a list that nothing else holds.
            return LINMessageRXLayoutGenerator.GetSignalConfiguration(signal);
        }

        protected override List<SignalColumnType> GetSignalsConfiguration(ILINMessage message, LINSignalsConfiguration signalsConfiguration)
        {
            // Only the signals configuration decides the columns; Generate builds it from the
            // message's physical signals.
            return LINMessageRXLayoutGenerator.GetSignalColumnConfiguration(signalsConfiguration);
        }
    }
}
