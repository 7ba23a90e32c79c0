/*
 * Cell accessor with a movable cursor: the position can be set directly, reset, or stepped
 * horizontally or vertically.
 */
using System.Drawing;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface
{
    public interface IGridAccessor : ICellAccessor
    {
        Point Position { get; set; }
        void InitPosition();
        void SetPosition(int row, int column);
        void IncrementHorizontalPosition();
        void IncrementVerticalPosition();
        void InitVerticalPosition();
        void InitHorizontalPosition();

    }
}
