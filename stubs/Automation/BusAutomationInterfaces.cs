// Stand-in for the host's automation API of the bus instrument: the interfaces scripts see.
using System.Collections;
using torneTec.Common.Automation.Enums;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Automation;

namespace torneTec.ToolAutomation.ControlDeskNG
{
    public interface IBnBusInstrument
    {
        IBnCaptionInternal GlobalCaption { get; }
        bool GlobalCaptionEnabled { get; set; }
        IBnGrids Grids { get; }
        IViBorder Border { get; }
        string Name { get; set; }
        string TypeName { get; }
        IRectangle Position { get; }
        int UniqueID { get; }
        object Parent { get; }
        SelectionBorderStyle SelectionBorderStyle { get; set; }
        bool Selected { get; }
        bool IsMainItem { get; set; }
        bool Active { get; set; }
        IBnCaptionInternal ChangeGlobalCaptionType(BusCaptionType Type);
        void SetCaptionsVisibility(bool Visible);
        void Delete();
        void Deselect();
        void Select();
        void SelectMulti();
        void MoveDown();
        void MoveUp();
        void MoveToTop();
        void MoveToBottom();
    }

    public delegate void IBnBusInstrumentEvents_BeginValueChange_EventHandler(object sender, IBnGrid grid, IBnRow row, object cell);
    public delegate void IBnBusInstrumentEvents_ValueChanged_EventHandler(object sender, IBnGrid grid, IBnRow row, object cell);
    public delegate void IBnBusInstrumentEvents_EndValueChange_EventHandler(object sender, IBnGrid grid, IBnRow row, object cell);

    /// <summary>
    /// Raised around a value change made in a cell of the instrument.
    /// </summary>
    public interface IBnBusInstrumentEvents
    {
        event IBnBusInstrumentEvents_BeginValueChange_EventHandler BeginValueChange;
        event IBnBusInstrumentEvents_ValueChanged_EventHandler ValueChanged;
        event IBnBusInstrumentEvents_EndValueChange_EventHandler EndValueChange;
    }

    public interface IBnBusArrayInstrument
    {
        bool UseCustomColors { get; set; }
        IViBorder Border { get; }
        object Header { get; }
        object ActiveSubInstrument { get; }
        IViSortedSubInstruments SubInstruments { get; }
        string Name { get; set; }
        string TypeName { get; }
        IRectangle Position { get; }
        int UniqueID { get; }
        object Parent { get; }
        SelectionBorderStyle SelectionBorderStyle { get; set; }
        bool Selected { get; }
        bool IsMainItem { get; set; }
        bool Active { get; set; }
        void Delete();
        void Deselect();
        void Select();
        void SelectMulti();
        void MoveDown();
        void MoveUp();
        void MoveToTop();
        void MoveToBottom();
    }

    public interface IBnGrids
    {
        int Count { get; }
        IBnGrid Add();
        IBnGrid AddAt(int Index);
        IBnGrid Item(int Index);
        IEnumerator GetEnumerator();
    }

    public interface IBnGrid
    {
        IBnRows Rows { get; }
        IBnColumns Columns { get; }
        object Caption { get; }
        bool CaptionEnabled { get; set; }
        bool ColumnHeadersVisible { get; set; }
        bool Visible { get; set; }
        int Height { get; set; }
        int Index { get; }
        void Remove();
        object GetCell(int Column, int Row);
        object ChangeCellType(int Column, int Row, BusCellType Type);
        object ChangeCaptionType(BusCaptionType Type);
        void OptimizeHeight();
    }

    public interface IBnRows
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        IBnRow Add();
        IBnRow Item(int Index);
        IBnRow AddAt(int Index);
    }

    public interface IBnRow
    {
        IBnCells Cells { get; }
        int Index { get; }
        void Remove();
        object ChangeCellType(int Index, BusCellType Type);
    }

    public interface IBnColumns
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        IBnColumn Add();
        IBnColumn Item(int Index);
        IBnColumn AddAt(int Index);
    }

    public interface IBnColumn
    {
        BusCellType DefaultType { get; set; }
        int Width { get; set; }
        IBnTextColumnHeaderCell ColumnHeaderCell { get; }
        void Remove();
        void OptimizeWidth();
    }

    public interface IBnCells
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        object Item(int Index);
    }

    public interface IBnTextColumnHeaderCell
    {
        string Text { get; set; }
    }

    public interface IBnEmptyCell
    {
        BusCellType Type { get; }
        int Index { get; }
    }

    public interface IBnTextCell
    {
        int BackColor { get; set; }
        int ForeColor { get; set; }
        BusCellType Type { get; }
        int Index { get; }
        string Text { get; set; }
    }

    public interface IBnAlphaNumericDisplayCell
    {
        IBnUnitAccess Units { get; }
        object MainVariable { get; set; }
        IViCustomValueConversion CustomValueConversion { get; }
        IViDisplaySettingsAndFormats DisplaySettings { get; }
        IViValueAdjustmentAndIncrements ValueAdjustment { get; }
        object Value { get; set; }
        WriteMode WriteMode { get; set; }
        BusCellType Type { get; }
        int Index { get; }
    }

    public interface IBnAlphaNumericInputCell
    {
        IViRangeCheck RangeCheck { get; }
        object MainVariable { get; set; }
        IViCustomValueConversion CustomValueConversion { get; }
        IViDisplaySettingsAndFormats DisplaySettings { get; }
        IViValueAdjustmentAndIncrements ValueAdjustment { get; }
        object Value { get; set; }
        WriteMode WriteMode { get; set; }
        BusCellType Type { get; }
        int Index { get; }
    }

    public interface IBnCheckBoxCell
    {
        double OnValueSource { get; set; }
        double OffValueSource { get; set; }
        double OnValueConverted { get; set; }
        double OffValueConverted { get; set; }
        string Text { get; set; }
        object MainVariable { get; set; }
        IViCustomValueConversion CustomValueConversion { get; }
        IViDisplaySettingsAndFormats DisplaySettings { get; }
        IViValueAdjustmentAndIncrements ValueAdjustment { get; }
        object Value { get; set; }
        WriteMode WriteMode { get; set; }
        BusCellType Type { get; }
        int Index { get; }
    }

    public interface IBnPushButtonCell
    {
        double SendValueSource { get; set; }
        double SendValueConverted { get; set; }
        string Text { get; set; }
        object MainVariable { get; set; }
        IViCustomValueConversion CustomValueConversion { get; }
        IViDisplaySettingsAndFormats DisplaySettings { get; }
        IViValueAdjustmentAndIncrements ValueAdjustment { get; }
        object Value { get; set; }
        WriteMode WriteMode { get; set; }
        BusCellType Type { get; }
        int Index { get; }
    }

    public interface IBnMultiStateLEDCell
    {
        IBnLEDStates LEDStates { get; }
        IBnDefaultLEDState DefaultLedState { get; }
        object MainVariable { get; set; }
        IViCustomValueConversion CustomValueConversion { get; }
        IViDisplaySettingsAndFormats DisplaySettings { get; }
        IViValueAdjustmentAndIncrements ValueAdjustment { get; }
        object Value { get; set; }
        WriteMode WriteMode { get; set; }
        BusCellType Type { get; }
        int Index { get; }
    }

    public interface IBnMultiStateBackgroundLEDCell
    {
        int ForeColor { get; set; }
        string Text { get; set; }
        IBnLEDStates LEDStates { get; }
        IBnDefaultLEDState DefaultLedState { get; }
        object MainVariable { get; set; }
        IViCustomValueConversion CustomValueConversion { get; }
        IViDisplaySettingsAndFormats DisplaySettings { get; }
        IViValueAdjustmentAndIncrements ValueAdjustment { get; }
        object Value { get; set; }
        WriteMode WriteMode { get; set; }
        BusCellType Type { get; }
        int Index { get; }
    }

    public interface IBnSelectionBoxCell
    {
        IBnSelectionItems Items { get; }
        object MainVariable { get; set; }
        IViCustomValueConversion CustomValueConversion { get; }
        IViDisplaySettingsAndFormats DisplaySettings { get; }
        IViValueAdjustmentAndIncrements ValueAdjustment { get; }
        object Value { get; set; }
        WriteMode WriteMode { get; set; }
        BusCellType Type { get; }
        int Index { get; }
    }

    public interface IBnSelectionDisplayCell
    {
        IBnSelectionItems Items { get; }
        object MainVariable { get; set; }
        IViCustomValueConversion CustomValueConversion { get; }
        IViDisplaySettingsAndFormats DisplaySettings { get; }
        IViValueAdjustmentAndIncrements ValueAdjustment { get; }
        object Value { get; set; }
        WriteMode WriteMode { get; set; }
        BusCellType Type { get; }
        int Index { get; }
    }

    public interface IBnUnitAccess
    {
        string Unit { get; set; }
        BusUnitMode Mode { get; set; }
    }

    public interface IBnLEDStates
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        IBnLEDState Add();
        IBnLEDState AddAt(int Index);
        IBnLEDState Item(int Index);
    }

    public interface IBnLEDState
    {
        int Color { get; set; }
        bool IncludeMax { get; set; }
        bool IncludeMin { get; set; }
        double RangeMinSource { get; set; }
        double RangeMaxSource { get; set; }
        double RangeMinConverted { get; set; }
        double RangeMaxConverted { get; set; }
        void Remove();
    }

    public interface IBnDefaultLEDState
    {
        int Color { get; set; }
    }

    public interface IBnSelectionItems
    {
        int Count { get; }
        IEnumerator GetEnumerator();
        IBnSelectionItem Item(int Index);
        IBnSelectionItem Add();
    }

    public interface IBnSelectionItem
    {
        double SendValueSource { get; set; }
        double SendValueConverted { get; set; }
        bool IncludeMax { get; set; }
        bool IncludeMin { get; set; }
        double RangeMinSource { get; set; }
        double RangeMaxSource { get; set; }
        double RangeMinConverted { get; set; }
        double RangeMaxConverted { get; set; }
        string Text { get; set; }
        void Remove();
    }

    public interface IBnTextCaption
    {
        int BackColor { get; set; }
        int ForeColor { get; set; }
        BusCaptionType Type { get; }
        bool Visible { get; set; }
        bool Expanded { get; set; }
        string Text { get; set; }
    }

    public interface IBnMultiStateLEDCaption
    {
        int ForeColor { get; set; }
        IBnLEDStates LEDStates { get; }
        IBnDefaultLEDState DefaultLedState { get; }
        object MainVariable { get; set; }
        IViCustomValueConversion CustomValueConversion { get; }
        IViDisplaySettings DisplaySettings { get; }
        object Value { get; set; }
        BusCaptionType Type { get; }
        bool Visible { get; set; }
        bool Expanded { get; set; }
        string Text { get; set; }
    }

    /// <summary>
    /// An RGB colour of the grid (LED state colours).
    /// </summary>
    public interface IColor
    {
        byte Red { get; }
        byte Green { get; }
        byte Blue { get; }
        void Set(byte red, byte green, byte blue);
    }
}

namespace torneTec.ToolAutomation.ControlDeskNG.COMEvents
{
    /// <summary>
    /// COM source interface of the instrument's events.
    /// </summary>
    public interface IBnBusInstrumentEvents
    {
    }
}
