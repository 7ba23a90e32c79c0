/*
 * Two-state color pairings, or None, passed to binary LED label rendering.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration
{
    public enum BinaryColorSchema
    {
        None,
        Red_Green,
        LightRed_LightGreen
    }
}
