/*
 * Named colors, plus None, that the renderer accepts for labels.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration
{
    public enum Color
    {
        None,
        Gray,
        White,
        LightBlue,
        LightGray,
        Blue
    }
}
