/*
 * Identifies every column kind a signal row can contain, each tagged with the heading text it
 * displays.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration
{
    public enum SignalColumnType
    {
        /// <summary>
        /// Members 0 to 11 follow the same order as the column methods of the CAN signal row
        /// generator. Values are set explicitly, so adding members leaves existing numbers
        /// unchanged.
        /// </summary>
        [DisplayString("Message Name")]
        MessageName = 0,
        [DisplayString("Name")]
        Name = 1,
        [DisplayString("Source Selection")]
        SourceSelection = 2,
        [DisplayString("Constant")]
        Constant = 3,
        [DisplayString("Value Name Pairs")]
        VNPSelection = 4,
        [DisplayString("Value")]
        Value = 5,
        /// <summary>
        /// Shares the heading text of VNPSelection, so both columns show the same caption.
        /// </summary>
        [DisplayString("Value Name Pairs")]
        VNP = 6,
        [DisplayString("Gateway")]
        Gateway = 7,
        [DisplayString("Gateway Source")]
        GatewaySource = 8,
        [DisplayString("Error")]
        Error = 9,
        [DisplayString("Dynamic Countdown")]
        DynCnt = 10,
        [DisplayString("Dynamic Error")]
        DynError = 11,
        [DisplayString("Dynamic Value")]
        DynamicValue = 12,
        [DisplayString("Physical Value")]
        PhysicalValue = 13,
        [DisplayString("Dynamic Physical Value")]
        DynamicPhysicalValue = 14,
        [DisplayString("Validity")]
        Validity = 15,
        [DisplayString("Dynamic Validity")]
        DynamicValidity = 16,
        [DisplayString("Countdown Value")]
        CountdownValue = 17,
        [DisplayString("Source Switch")]
        SourceSwitch = 18,
        [DisplayString("Value Display")]
        ValueDisplay = 19,
        /// <summary>
        /// Shares its heading text with PhysicalValue.
        /// </summary>
        [DisplayString("Physical Value")]
        PhysicalValueDisplay = 20,
        [DisplayString("Status")]
        Status = 21,
        /// <summary>
        /// The AC entries cover alive-counter value, offset and runtime behaviour.
        /// </summary>
        [DisplayString("AC Value")]
        AliveCounterValue = 22,
        [DisplayString("AC Offset")]
        AliveCounterOffset = 23,
        [DisplayString("AC Runtime Behaviour")]
        AliveCounterRuntimeBehaviour = 24,
        [DisplayString("TX Physical Value")]
        TXPhysicalValue = 25,
        [DisplayString("TX Value")]
        TXValue = 26
    }
}
