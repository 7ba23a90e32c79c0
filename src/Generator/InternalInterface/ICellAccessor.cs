/*
 * Reads the item at the current grid position, either a cell or an LED caption, with a flag for
 * caption positions.
 */
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface
{
    public interface ICellAccessor
    {
        ICell GetCurrentCell();
        bool IsCaptionPosition { get; }
        IMultiStateLEDCaption GetCurrentCaption();

    }
}
