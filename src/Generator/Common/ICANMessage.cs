/*
 * Extends the automation CAN message with TX and RX variable information, an untyped parent
 * reference and access to the wrapped internal message.
 */
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument.InternalInterfaces;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common
{
    public interface ICANMessage : IBnCANMessage, IBnMessage, IChildInternal
    {
        ICANMessageVariableInfo TXVariableInfo { get; }
        ICANMessageVariableInfo RXVariableInfo { get; }

        object Parent { get; }
        IBnCANMessage CANMessageInternal { get; }


    }
}
