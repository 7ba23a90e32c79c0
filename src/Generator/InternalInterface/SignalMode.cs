
/*
 * Lists three signal modes: ModeManager, ModeIndependet and ModeDependent.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface
{
    public enum SignalMode
    {
        ModeManager,
        ModeIndependet,
        ModeDependent
    }
}
