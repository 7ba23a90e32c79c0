/*
 * Simpler layout builder over the grid cursor that creates and enters groups, can mark a caption
 * position, and reports whether the current group is empty.
 */
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.BusNavigator.Automation.Internal;


namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface
{
    public interface ILayouter2 : IGridAccessor
    {
        ISplitElement PeekElement { get; }
        void SetPeek(ISplitElement e);
        void CreateAndEnterGroup();
        void CreateAndEnterSingleGroup();
        void SetCaptionPosition();
        void ReFitGroup();
        void LeaveSubGroup();
        void Finish();

        bool IsGroupEmpty { get; }

    }
}
