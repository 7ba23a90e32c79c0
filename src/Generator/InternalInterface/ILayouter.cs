/*
 * Grid cursor that also walks a nested split layout: it can create sub-groups vertically,
 * horizontally or with given splits, enter one by index, leave it or leave and delete it, and
 * switch to another element.
 */
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface
{
    public interface ILayouter : IGridAccessor
    {
        ISplitElement PeekElement { get; }
        void EnterSubGroup(int index);
        bool IsSubGroupEmpty();
        void ReFitGroup();
        void LeaveSubGroup();
        void LeaveAndDeleteSubGroup();

        void CreateSubGroups(bool vertical, int split);
        void CreateHorizontalSubGroups(int count);

        void CreateSubGroups(bool vertical, int count, int[] splits);

        void Finish();
        void SetEmpty();
        void ChangeTo(ISplitElement e);

    }
}
