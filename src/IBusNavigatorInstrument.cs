/*
 * Declares what every Bus Navigator instrument offers: it reports its BusInstrumentType, can be
 * reset, and builds a TX, RX, gateway or CAN status view from a bus object. Through
 * ILayoutTypeSelection<bool> it can also act as the selectee that MessageViewCreationSelector
 * dispatches to.
 */
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
    /// <summary>
    ///     Denotes interface for all Bus Navigator instruments.
    /// </summary>
    public interface IBusNavigatorInstrument : ILayoutTypeSelection<bool>
    {
        BusInstrumentType BusInstrumentType { get; }

        void Reset();
        bool CreateCANTXView(IBnCANMessage m);
        bool CreateCANRXView(IBnCANMessage m);
        bool CreateLINTXView(IBnLINMessage m);
        bool CreateLINRXView(IBnLINMessage m);
        bool CreateFlexrayTXView(IBnFlexRayMessage m);
        bool CreateFlexrayRXView(IBnFlexRayMessage m);
        bool CreateCANGatewayView(IBnGateway m);
        bool CreateCANTXStatusView(IBnCommunicationMatrix m);
        bool CreatedBy(ISerializationInfo acc);
        string[] Connections { get; }

    }
}
