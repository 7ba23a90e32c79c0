/*
 * Generic selector returning a T for each bus case: CAN transmit, receive, status and gateway, LIN
 * transmit and receive, and FlexRay transmit and receive.
 */
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
    public interface ILayoutTypeSelection<T>
    {

        T SelectCanTX(IBnMessage message);
        T SelectCanRX(IBnMessage message);
        T SelectCanStatus(IBnCommunicationMatrix message);
        T SelectCanGateway(IBnGateway message);

        T SelectLinTX(IBnMessage message);
        T SelectLinRX(IBnMessage message);

        T SelectFlexrayTX(IBnMessage message);
        T SelectFlexrayRX(IBnMessage message);
    }
}
