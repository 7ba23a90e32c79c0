/*
 * Two instrument variants of BusNavigatorInstrument that sort bus messages into RX or TX handling
 * by the message's Direction instead of by which selection hook was called. The RX instrument
 * overrides only the TX hooks (SelectFlexrayTX, SelectLinTX, SelectCanTX) and sends RX and RXTX
 * messages to the base RX selection. The TX instrument overrides only the RX hooks and sends TX
 * and RXTX messages to the base TX selection. For FlexRay and LIN, both first read the SystemType
 * of the message's parent bus configuration, and an intermediate-gateway system always goes to the
 * base RX selection. CAN has no system-type check.
 */
using System;
using torneTec.Visualization.Instruments.ArrayInstruments;
using System.Runtime.Serialization;
using torneTec.Visualization.Layouter;
using System.Runtime.InteropServices;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Messages;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
  // define RXInstrument

    [ComVisible(true)]
    [Serializable]
    [InstrumentSupportsConverted(SupportsConverted = true, SupportsConvertedForVerbalConversion = false)]
    [ComDefaultInterface(typeof(ToolAutomation.ControlDeskNG.IBnBusInstrument))]
    [PropertyGridBaseListSupport(typeof(PropertyGridItem))]
    [InstrumentAttributes(typeof(BusNavigatorRXInstrument),
                        Name = "BusNavigatorRXInstrument",
                        UniqName = "Bus Navigator Rx Instrument",
                        Hidden = false,
                        DefaultWidth = 500,
                        DefaultHeight = 500,
                        DefaultPositionX = 0,
                        DefaultPositionY = 0,
                        MaxConnections = -1,
                        CanRead = true,
                        CanWrite = true,
                        RequiredArrayInstrument = "BusNavigatorArrayInstrument",
                        NeedsOwnLayout = false,
                        SupportsBitVariables = false,
                        SupportsIncrements = true,
                        DisplayNameResourceKey = "INSTRUMENT_DISPLAYNAME_BusNavigatorRxInstrument",
                        DescriptionResourceKey = "INSTRUMENT_DESCRIPTION_BusNavigatorInstrument",
                        Icon = typeof(BusNavigatorInstrumentIcon)
                        )]
    [ClassInterface(ClassInterfaceType.None),HelpID(503361550),RequiredUDOs("7BD7928E-A040-4DDC-8F61-35503A8EF8D5"),SupportedDataType(DSTEnumSupportedDataType.Enum,DSTEnumSupportedDataType.Numeric),SupportedDisplayFormats(SupportsBin=true,SupportsDec=true,SupportsHex=true),VariableCharacteristic( torneTec.Common.VariableAccessLib.VaVariableCharacteristicsConstants.Read,torneTec.Common.VariableAccessLib.VaVariableCharacteristicsConstants.Write,torneTec.Common.VariableAccessLib.VaVariableCharacteristicsConstants.Scalar )]  
    public class BusNavigatorRXInstrument : BusNavigatorInstrument
    {
        // Deserialisation constructor; it adds no state of its own, so everything is restored by
        // the base class.
        protected BusNavigatorRXInstrument(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        // Default constructor used when the instrument is created new; all setup is left to
        // BusNavigatorInstrument.
        public BusNavigatorRXInstrument()
            : base()
        {
        }
        // own implementation
        // select messages Tx, which have to displayed as Rx
        public override bool SelectFlexrayTX(IBnMessage message)
        {
            // The system type comes from the bus configuration that owns the message, so two
            // messages with equal Direction can still be routed differently.
            torneTec.BusNavigator.Internal.SystemType currentSystemType =  torneTec.BusNavigator.BusConfigurationDocument.ConfigurationHelper.GetParent<IBnBusConfiguration>(message).SystemType;
            //send designer can't be displayed in RX
            if (currentSystemType == torneTec.BusNavigator.Internal.SystemType.FR_INTERMEDIATEGATEWAY)
              // process specific core with backbone onbaord
                  return base.SelectFlexrayRX(message);
            else
            {
                // Example: on a normal FlexRay system, a message with Direction RXTX gets
                // base.SelectFlexrayRX, while a plain TX message keeps the base TX selection.
                if (//RX BN
                    (message.Direction == torneTec.BusNavigator.Automation.Direction.RX)
                    //RX BN 1TX/Core
                                || (message.Direction == torneTec.BusNavigator.Automation.Direction.RXTX))
                     // process message as direction RX at input channels of this instrument
                     return base.SelectFlexrayRX(message);
                else
                    return base.SelectFlexrayTX(message);
            }
        }

        // Same routing as the FlexRay override, but the gateway case is keyed on
        // LIN_INTERMEDIATEGATEWAY and the LIN selection methods are used.
        public override bool SelectLinTX(IBnMessage message)
        {
            torneTec.BusNavigator.Internal.SystemType currentSystemType =  torneTec.BusNavigator.BusConfigurationDocument.ConfigurationHelper.GetParent<IBnBusConfiguration>(message).SystemType;
            //send designer can't be displayed in RX
            if (currentSystemType == torneTec.BusNavigator.Internal.SystemType.LIN_INTERMEDIATEGATEWAY)
              // process specific core with backbone onbaord
                return base.SelectLinRX(message);
            else
            {
                // RX and RXTX messages are shown with the RX selection; any other direction falls
                // back to base.SelectLinTX, which gives the same result as not overriding.
                if (//RX BN
                               (message.Direction == torneTec.BusNavigator.Automation.Direction.RX)
                    //RX BN 1TX/Core
                               || (message.Direction == torneTec.BusNavigator.Automation.Direction.RXTX))
                    // process message as direction RX at input channels of this instrument
                    return base.SelectLinRX(message);
                else
                    return base.SelectLinTX(message);
            }
        }

        // CAN routing depends only on Direction, since no system type is read for CAN messages.
        public override bool SelectCanTX(IBnMessage message)
        {
            // Example: a CAN message with Direction TX gets base.SelectCanTX, but one with RX or
            // RXTX is treated as received by base.SelectCanRX.
            if (//RX BN
                    (message.Direction == torneTec.BusNavigator.Automation.Direction.RX)
                    //RX BN 1TX/Core
                    || (message.Direction == torneTec.BusNavigator.Automation.Direction.RXTX))
                // process message as direction RX at input channels of this instrument
                return base.SelectCanRX(message);
            else
                return base.SelectCanTX(message);
        }
        
    }
    // define TXInstrument
    [ComVisible(true)]
    [Serializable]
    [InstrumentSupportsConverted(SupportsConverted = true, SupportsConvertedForVerbalConversion = false)]
    [ComDefaultInterface(typeof(ToolAutomation.ControlDeskNG.IBnBusInstrument))]
    [PropertyGridBaseListSupport(typeof(PropertyGridItem))]
    [InstrumentAttributes(typeof(BusNavigatorTXInstrument),
                        Name = "BusNavigatorTXInstrument",
                        UniqName = "Bus Navigator Tx Instrument",
                        Hidden = false,
                        DefaultWidth = 500,
                        DefaultHeight = 500,
                        DefaultPositionX = 0,
                        DefaultPositionY = 0,
                        MaxConnections = -1,
                        CanRead = true,
                        CanWrite = true,
                        RequiredArrayInstrument = "BusNavigatorArrayInstrument",
                        NeedsOwnLayout = false,
                        SupportsBitVariables = false,
                        SupportsIncrements = true,
                        DisplayNameResourceKey = "INSTRUMENT_DISPLAYNAME_BusNavigatorTxInstrument",
                        DescriptionResourceKey = "INSTRUMENT_DESCRIPTION_BusNavigatorInstrument",
                        Icon = typeof(BusNavigatorInstrumentIcon)
                        )]
    [ClassInterface(ClassInterfaceType.None),HelpID(503361550),RequiredUDOs("7BD7928E-A040-4DDC-8F61-35503A8EF8D5"),SupportedDataType(DSTEnumSupportedDataType.Enum,DSTEnumSupportedDataType.Numeric),SupportedDisplayFormats(SupportsBin=true,SupportsDec=true,SupportsHex=true),VariableCharacteristic( torneTec.Common.VariableAccessLib.VaVariableCharacteristicsConstants.Read,torneTec.Common.VariableAccessLib.VaVariableCharacteristicsConstants.Write,torneTec.Common.VariableAccessLib.VaVariableCharacteristicsConstants.Scalar )]  
    public class BusNavigatorTXInstrument : BusNavigatorInstrument
    {
        // Deserialisation constructor; like the RX variant, it passes everything to the base
        // class.
        protected BusNavigatorTXInstrument(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        // Default constructor for a new TX instrument; no extra initialisation.
        public BusNavigatorTXInstrument()
            : base()
        {
        }

        // Mirror of the RX instrument's FlexRay override: this replaces the RX hook and can
        // redirect a message to the TX selection.
        public override bool SelectFlexrayRX(IBnMessage message)
        {
            //get systemtype
          torneTec.BusNavigator.Internal.SystemType currentSystemType =  torneTec.BusNavigator.BusConfigurationDocument.ConfigurationHelper.GetParent<IBnBusConfiguration>(message).SystemType;
            //send designer can't be displayed in TX
            if (currentSystemType == torneTec.BusNavigator.Internal.SystemType.FR_INTERMEDIATEGATEWAY)
              // process specific core with backbone onbaord
                return base.SelectFlexrayRX(message);
            else
            {
                // TX and RXTX messages are handled as TX signals. Example: Direction RXTX on a
                // normal FlexRay system gives base.SelectFlexrayTX, while Direction RX keeps
                // base.SelectFlexrayRX.
                if (//TX BN
                    (message.Direction == torneTec.BusNavigator.Automation.Direction.TX)
                    //TX BN 1RX/Core
                    || (message.Direction == torneTec.BusNavigator.Automation.Direction.RXTX))
                    //process as TX signals
                    return base.SelectFlexrayTX(message);
                else
                    return base.SelectFlexrayRX(message);
            }
        }

        // For a LIN intermediate gateway the result is always base.SelectLinRX, the same as the
        // unoverridden hook.
        public override bool SelectLinRX(IBnMessage message)
        {
            torneTec.BusNavigator.Internal.SystemType currentSystemType = torneTec.BusNavigator.BusConfigurationDocument.ConfigurationHelper.GetParent<IBnBusConfiguration>(message).SystemType;
            //send designer can't be displayed in TX
            if (currentSystemType == torneTec.BusNavigator.Internal.SystemType.LIN_INTERMEDIATEGATEWAY)
              // process specific core with backbone onbaord
                return base.SelectLinRX(message);
            else
            {
                // RXTX is taken as TX here as well, so in both instruments an RXTX message is
                // handled in that instrument's own direction.
                if (//TX LIN designer
                      (message.Direction == torneTec.BusNavigator.Automation.Direction.TX)
                    //DoubleChannel configurations
                    || (message.Direction == torneTec.BusNavigator.Automation.Direction.RXTX))
                    //process as TX signals
                    return base.SelectLinTX(message);
                else
                    return base.SelectLinRX(message);
            }
        }

        // CAN variant with no system-type check: TX and RXTX go to base.SelectCanTX, and every
        // other direction keeps base.SelectCanRX.
        public override bool SelectCanRX(IBnMessage message)
        {
            //TX BN
            if ((message.Direction == torneTec.BusNavigator.Automation.Direction.TX)
                //TX BN 1RX/Core
                || (message.Direction == torneTec.BusNavigator.Automation.Direction.RXTX))
                //process as TX signals
                return base.SelectCanTX(message);
            else
                return base.SelectCanRX(message);
        }
    }
}
