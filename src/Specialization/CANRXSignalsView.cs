/*
 * RX form of the CAN signals view: it takes the column layouts for a single signal and for a whole
 * message from CANMessageRXLayoutGenerator, and leaves grid building, drag-and-drop and
 * serialisation to CANSignalsView.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.BusNavigator.Automation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.CANImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using System.Windows.Forms;
using torneTec.BusNavigator.Accessor;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization
{
  [Serializable]
  internal class CANRXSignalsView : CANSignalsView
  {
    #region instrument framework stuff

    public CANRXSignalsView(ISplitElement changee, IBnMessage m)
      : base(changee, m) {
    }

    public CANRXSignalsView(SerializationInfo info, StreamingContext context)
      : base(info, context) {

    }
    #endregion
   
    /// <summary>
    /// Columns used when one dropped signal is inserted into an existing view.
    /// </summary>
    protected override List<SignalColumnType> GetSignalConfiguration(IBnCANPhysicalSignal signal) {
      return CANMessageRXLayoutGenerator.GetSignalConfiguration(signal);
    }

    /// <summary>
    /// Columns used by Generate when the whole message is laid out, shaped by the message's
    /// SignalsConfiguration.
    /// </summary>
    protected override List<SignalColumnType> GetSignalsConfiguration(ICANMessage message, SignalsConfiguration signalsConfiguration) {
      return CANMessageRXLayoutGenerator.GetSignalColumnConfiguration(message, signalsConfiguration);
    }
  }
}
