/*
 * Routes a bus object to one method of an ILayoutTypeSelection<T> implementation and returns that
 * method's result, so the caller decides what T means, such as the bool results of
 * IBusNavigatorInstrument. Select chooses by object kind, then, for messages, by protocol, bus
 * system type and direction. SelectTx and SelectRx force one side and look only at the protocol.
 * The class holds no state, and each method throws ArgumentOutOfRangeException for input it cannot
 * route.
 */
using System;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
    /// <summary>
    ///     After complex overheads this method selects appropriate method of ILayoutTypeSelection interface.
    ///     The caller is obliged to implement this interface.
    /// </summary>
    public static class MessageViewCreationSelector<T>
    {
        /// <summary>
        ///     Generic method to select proper method of ILayoutTypeSelection.
        /// </summary>
        /// <param name="item">Message, gateway or communication matrix to select the view for</param>
        /// <param name="selectee">The implementation whose method is selected</param>
        /// <returns>The result of the selected method</returns>
        /// <exception cref="ArgumentOutOfRangeException">If nothing appropriate has been found</exception>
        public static T Select(object item, ILayoutTypeSelection<T> selectee)
        {
            // Messages are tested first, so an object that is both an IBnMessage and a gateway or
            // matrix is handled as a message.
            if (item is IBnMessage)
            {
                var msg = (IBnMessage) item;
                Direction dir = msg.Direction;
                ProtocolType protocol = msg.ProtocolType;
                // A message whose protocol matches no case leaves the switch and reaches the
                // exception at the end; it never falls back to the gateway or matrix branches.
                switch (protocol)
                {
                    case ProtocolType.ptCAN:
                    case ProtocolType.ptJ1939:
                        // dirTX or dirTXRX gives the TX view, so a message that is both sent and
                        // received is shown for sending; every other direction, including dirNone,
                        // gives the RX view.
                        if (dir == Direction.dirTX || dir == Direction.dirTXRX)
                        {
                            return selectee.SelectCanTX(msg);
                        }
                        return selectee.SelectCanRX(msg);
                    case ProtocolType.ptLIN:
                        // On a bus configuration of system type mtLINSlave every LIN message takes
                        // the RX view whatever its direction; on other configurations the same
                        // direction rule as for CAN applies.
                        if (ConfigurationHelper.GetParent<IBnBusConfiguration>(msg).SystemType
                            == SystemType.mtLINSlave)
                        {
                            return selectee.SelectLinRX(msg);
                        }
                        if (dir == Direction.dirTX || dir == Direction.dirTXRX)
                        {
                            return selectee.SelectLinTX(msg);
                        }
                        return selectee.SelectLinRX(msg);
                    case ProtocolType.ptFlexRay:
                        // The FlexRay case follows the same pattern: under mtFlexRaySIU every
                        // message goes to the RX view before the direction is checked.
                        if (ConfigurationHelper.GetParent<IBnBusConfiguration>(msg).SystemType
                            == SystemType.mtFlexRaySIU)
                        {
                            return selectee.SelectFlexrayRX(msg);
                        }
                        if (dir == Direction.dirTX || dir == Direction.dirTXRX)
                        {
                            return selectee.SelectFlexrayTX(msg);
                        }
                        return selectee.SelectFlexrayRX(msg);
                }
            }
            else if (item is IBnGateway)
            {
                return selectee.SelectCanGateway((IBnGateway) item);
            }
            else if (item is torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix)
            {
                return selectee.SelectCanStatus((IBnCommunicationMatrix) item);
            }
            // Reached for null, for objects of any other kind and for messages whose protocol has
            // no case above.
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Picks the TX view for a CAN, J1939, LIN or FlexRay message without checking direction or
        /// bus system type, so a message configured only for receiving still gets its TX view.
        /// </summary>
        public static T SelectTx(object item, ILayoutTypeSelection<T> selectee)
        {
            if (item is IBnMessage)
            {
                var msg = (IBnMessage)item;
                ProtocolType protocol = msg.ProtocolType;
                switch (protocol)
                {
                    case ProtocolType.ptCAN:
                    case ProtocolType.ptJ1939:
                        return selectee.SelectCanTX(msg);
                    case ProtocolType.ptLIN:
                        return selectee.SelectLinTX(msg);
                    case ProtocolType.ptFlexRay:
                        return selectee.SelectFlexrayTX(msg);
                }
            }
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Counterpart of SelectTx that picks the RX view by protocol alone; gateways and
        /// communication matrices are not accepted here and throw.
        /// </summary>
        public static T SelectRx(object item, ILayoutTypeSelection<T> selectee)
        {
            if (item is IBnMessage)
            {
                var msg = (IBnMessage)item;
                ProtocolType protocol = msg.ProtocolType;
                switch (protocol)
                {
                    case ProtocolType.ptCAN:
                    case ProtocolType.ptJ1939:
                        return selectee.SelectCanRX(msg);
                    case ProtocolType.ptLIN:
                        return selectee.SelectLinRX(msg);
                    case ProtocolType.ptFlexRay:
                        return selectee.SelectFlexrayRX(msg);
                }
            }
            throw new ArgumentOutOfRangeException();
        }
    }
}
