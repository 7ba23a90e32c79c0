/*
 * Single entry point that builds a complete layout.
 */
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface
{
    public interface IGenerator
    {
        void GenerateLayout();
    }
}
