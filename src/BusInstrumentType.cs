namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
    /// <summary>
    ///     Bus Navigator instrument types.
    /// </summary>
    public enum BusInstrumentType
    {
        /// <summary>Unknown type. Occurs if the instrument is not configured</summary>
        None,
        /// <summary>Instrument for CAN / LIN / FlexRay message visualization</summary>
        Message,
        /// <summary>Instrument for CAN gateway visualization</summary>
        Gateway,
        /// <summary>Instrument for the CAN communication matrix status</summary>
        CommMatrix
    }
}
