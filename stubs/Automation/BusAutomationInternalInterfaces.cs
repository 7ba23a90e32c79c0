// Stand-in for the host's internal automation interfaces of the bus instrument (the UI-thread side the script interfaces forward to).
using System.Collections;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    public interface IBnBusInstrumentInternal
    {
        IBnGridsInternal Grids { get; }
        IBnCaptionInternal GlobalCaption { get; }
        bool GlobalCaptionEnabled { get; set; }
        IBnCaptionInternal ChangeGlobalCaptionType(BusCaptionType Type);
        void SetCaptionsVisibility(bool value);
    }

    public interface IBnBusArrayInstrumentInternal : ISupportsHeaderInternal
    {
    }

    public interface IBnGridsInternal
    {
        int Count { get; }
        IBnGridInternal Add();
        IBnGridInternal AddAt(int Index);
        IBnGridInternal Item(int Index);
        IEnumerator GetEnumerator();
    }

    public interface IBnGridInternal
    {
        IBnRowsInternal Rows { get; }
        IBnColumnsInternal Columns { get; }
        object Caption { get; }
        bool CaptionEnabled { get; set; }
        bool ColumnHeadersVisible { get; set; }
        bool Visible { get; set; }
        int Height { get; set; }
        int Index { get; }
        void Remove();
        object GetCell(int Column, int Row);
        object ChangeCellType(int Column, int Row, BusCellType type);
        object ChangeCaptionType(BusCaptionType type);
        void OptimizeHeight();
    }

    public interface IBnRowsInternal
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        IBnRowInternal Add();
        IBnRowInternal AddAt(int Index);
        IBnRowInternal Item(int Index);
    }

    public interface IBnRowInternal
    {
        IBnCellsInternal Cells { get; }
        int Index { get; }
        void Remove();
        object ChangeCellType(int Index, BusCellType type);
    }

    public interface IBnColumnsInternal
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        IBnColumnInternal Add();
        IBnColumnInternal AddAt(int Index);
        IBnColumnInternal Item(int Index);
    }

    public interface IBnColumnInternal
    {
        IBnTextColumnHeaderCellInternal ColumnHeaderCell { get; }
        BusCellType DefaultType { get; set; }
        int Width { get; set; }
        void Remove();
        void OptimizeWidth();
    }

    public interface IBnCellsInternal
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        object Item(int Index);
    }

    /// <summary>
    /// Something with a label text (text cells, check boxes, push buttons, captions, selection items).
    /// </summary>
    public interface IBnLabelableInternal
    {
        string Text { get; set; }
    }

    public interface IBnTextColumnHeaderCellInternal : IBnLabelableInternal
    {
    }

    public interface IBnCellInternal
    {
        BusCellType Type { get; }
        int Index { get; }
    }

    /// <summary>
    /// A cell bound to a variable: it offers everything of the variable access.
    /// </summary>
    public interface IBnVariableAccessCellInternal : IBnCellInternal, IBnVariableAccessInternal
    {
    }

    public interface IBnVariableAccessInternal :
        ISupportsMainVariableInternal,
        ISupportsValueAdjustmentAndIncrementsInternal,
        ISupportsValueAsObjectInternal,
        ISupportsWriteModeInternal,
        ISupportsDisplaySettingsAndFormatsInternal
    {
    }

    public interface IBnEmptyCellInternal : IBnCellInternal
    {
    }

    public interface IBnTextCellInternal : IBnCellInternal
    {
        int BackColor { get; set; }
        int ForeColor { get; set; }
    }

    public interface IBnAlphaNumericDisplayCellInternal : IBnVariableAccessCellInternal
    {
        IBnUnitAccessInternal Units { get; }
    }

    public interface IBnAlphaNumericInputCellInternal : IBnVariableAccessCellInternal
    {
        IViRangeCheck RangeCheck { get; }
    }

    public interface IBnCheckBoxCellInternal : IBnVariableAccessCellInternal
    {
        double OnValueSource { get; set; }
        double OffValueSource { get; set; }
        double OnValueConverted { get; set; }
        double OffValueConverted { get; set; }
    }

    public interface IBnPushButtonCellInternal : IBnVariableAccessCellInternal
    {
        double SendValueSource { get; set; }
        double SendValueConverted { get; set; }
    }

    public interface IBnMultiStateLEDCellInternal : IBnVariableAccessCellInternal
    {
        IBnLEDStatesInternal LEDStates { get; }
        IBnDefaultLEDStateInternal DefaultLedState { get; }
    }

    public interface IBnMultiStateBackgroundLEDCellInternal : IBnMultiStateLEDCellInternal
    {
        int ForeColor { get; set; }
    }

    public interface IBnSelectionBoxCellInternal : IBnVariableAccessCellInternal
    {
        IBnSelectionItemsInternal Items { get; }
    }

    public interface IBnSelectionDisplayCellInternal : IBnVariableAccessCellInternal
    {
        IBnSelectionItemsInternal Items { get; }
    }

    public interface IBnUnitAccessInternal
    {
        string Unit { get; set; }
        BusUnitMode Mode { get; set; }
    }

    public interface IBnLEDStatesInternal
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        IBnLEDStateInternal Add();
        IBnLEDStateInternal AddAt(int index);
        IBnLEDStateInternal Item(int index);
    }

    public interface IBnLEDStateInternal
    {
        int Color { get; set; }
        void Remove();
    }

    public interface IBnDefaultLEDStateInternal
    {
        int Color { get; set; }
    }

    public interface IBnSelectionItemsInternal
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        IBnSelectionItemInternal Add();
        IBnSelectionItemInternal Item(int Index);
    }

    public interface IBnSelectionItemInternal
    {
        double SendValueSource { get; set; }
        double SendValueConverted { get; set; }
        void Remove();
    }

    public interface IBnCaptionInternal
    {
        BusCaptionType Type { get; }
        bool Visible { get; set; }
        bool Expanded { get; set; }
    }

    public interface IBnTextCaptionInternal : IBnCaptionInternal
    {
        int BackColor { get; set; }
        int ForeColor { get; set; }
    }

    public interface IBnMultiStateLEDCaptionInternal : IBnCaptionInternal
    {
        IBnLEDStatesInternal LEDStates { get; }
        IBnDefaultLEDStateInternal DefaultLedState { get; }
    }
}
