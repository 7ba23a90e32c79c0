/*
 * LIN counterpart of the CAN message contract: TX and RX variable information plus the wrapped
 * internal LIN message, with no parent property.
 */
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument.InternalInterfaces;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common
{
    public interface ILINMessage :IBnLINMessage, IBnMessage, IChildInternal
    {
        ILINMessageVariableInfo TXVariableInfo { get; }
        ILINMessageVariableInfo RXVariableInfo { get; }

        IBnLINMessage LINMessageInternal { get; }



    }
}
