// Stand-in for the host's VariableGrid: the API of the split tree, the grid, its rows, columns and cells.
using System;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.VariableAccessLib;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.Visualization.Instruments.VariableGrid.AdapterInterface;
using torneTec.Visualization.Instruments.VariableGrid.Cell;
using torneTec.Visualization.Instruments.VariableGrid.Common;
using torneTec.Visualization.Instruments.VariableGrid.GridInterfaces;
using torneTec.Visualization.Automation;

namespace torneTec.Visualization.Instruments.VariableGrid.API
{
    public enum ElementType
    {
        /// <summary>An empty leaf that becomes a grid or a container; both names mean it.</summary>
        Empty = 0,
        SplitCaptionElement = 0,
        Grid = 1,
        /// <summary>A captioned group with the next group below it (First and Second).</summary>
        Container = 2,
        /// <summary>A captioned element holding one child (First) only; both names mean it.</summary>
        SplitContainer = 3,
        SingleContainer = 3,
    }

    /// <summary>The kinds of cells; each kind has its three spellings with one value.</summary>
    public enum CellType
    {
        ctEmpty = 0, Empty = 0, EmptyCell = 0,
        ctText = 1, Text = 1, TextCell = 1,
        ctMultiStateLED = 2, MultiStateLED = 2, MultiStateLEDCell = 2,
        ctMultiStateBackgroundLED = 3, MultiStateBackgroundLED = 3, MultiStateBackgroundLEDCell = 3,
        ctAlphaNumericInput = 4, AlphaNumericInput = 4, AlphaNumericInputCell = 4,
        ctAlphaNumericDisplay = 5, AlphaNumericDisplay = 5, AlphaNumericDisplayCell = 5,
        ctSelectionBox = 6, SelectionBox = 6, SelectionBoxCell = 6,
        ctCheckBox = 7, CheckBox = 7, CheckBoxCell = 7,
        ctPushButton = 8, PushButton = 8, PushButtonCell = 8,
        ctSelectionDisplay = 9, SelectionDisplay = 9, SelectionDisplayCell = 9,
    }

    public enum UnitMode
    {
        None,
        Physical,
        Raw,
        Percent,
        UserDefinedUnit,
        TCRResolution,
    }

    public interface ISplitElement
    {
        ElementType Type { get; }
        ISplitContainer ParentContainer { get; }
        IInstrumentAccess InstrumentAccess { get; }
        ISplitElement ChangeType(ElementType type);
        ISplitElement ChangeType(ElementType type, out Control control);
        ISplitElement ChangeTo(ISplitElement newElement);
        ISplitElement ChangeTo(ISplitElement newElement, Control newControl);
    }

    public interface ISplitCaptionElement : ISplitElement
    {
        IMultiStateLEDCaption Caption { get; }
    }

    public interface ISplitContainer : ISplitCaptionElement
    {
        ISplitElement First { get; }
        ISplitElement Second { get; }
        bool CollapseButtonEnabled { get; set; }
        bool Expanded { get; set; }
        bool CaptionVisible { get; set; }
        int UpperRegionHeight { get; set; }
        bool UpperRegionVisible { get; set; }
        void ReFit();
    }

    public interface IGrid : ISplitElement
    {
        IRows Rows { get; }
        IColumns Columns { get; }
        bool RowHeadersVisible { get; set; }
        bool ColumnHeadersVisible { get; set; }
        void SuspendLayout();
        void ResumeLayout();
        Control GetControl();
    }

    public interface IRows
    {
        int Count { get; }
        IRow Get(int index);
        IRow Add();
        IRow Insert(int index);
        void Remove(int index);
    }

    public interface IRow
    {
        ICells Cells { get; }
        ICell Header { get; }
    }

    public interface IColumns
    {
        int Count { get; }
        IColumn Get(int index);
        IColumn Add();
        IColumn Insert(int index);
        void Remove(int index);
        void Fit();
    }

    public interface IColumn
    {
        ICell ColumnHeaderCell { get; }
        CellType DefaultType { get; }
        int Width { get; set; }
        void ChangeDefaultCellType(CellType type);
        void Fit();
    }

    public interface ICells
    {
        int Count { get; }
        ICell Get(int index);
    }

    public interface ICell
    {
        CellType Type { get; }
        bool IsValid { get; }
        ICell ChangeType(CellType type);
    }

    public interface ITextCell : ICell, ILabelableCell, IColorAccess
    {
    }

    public interface ITextColumnHeaderCell : ITextCell
    {
    }

    public interface IVariableAccessCell
    {
        IVariableAccessor VariableAccessor { get; }
        IVariableManager VariableManager { get; }
    }

    public interface IConvertingCell : ICell, IVariableAccessCell
    {
        ValueConversionMode ConversionMode { get; set; }
        DisplayFormatMode DisplayFormatMode { get; set; }
    }

    public interface IMultiStateLEDCell : ICell, IVariableAccessCell
    {
        ILEDStateList LEDStateList { get; }
    }

    public interface IMultiStateBackgroundLEDCell : IMultiStateLEDCell, ITextCell
    {
    }

    public interface IAlphaNumericInputCell : IConvertingCell
    {
        IIncrements Increments { get; }
        IDecDisplayFormat DecDisplayFormat { get; }
        IViRangeCheck RangeCheck { get; }
    }

    public interface IAlphaNumericDisplayCell : IConvertingCell
    {
        IUnitAccessor UnitAccessor { get; }
        IDecDisplayFormat DecDisplayFormat { get; }
    }

    public interface ISelectionCell : IConvertingCell
    {
        ISelectionList Mapping { get; }
    }

    public interface ISelectionBoxCell : ISelectionCell
    {
        void AddMapping(string text, double value);
    }

    public interface ISelectionDisplayCell : ISelectionCell
    {
        void AddMapping(string text, double value);
        void AddMapping(string text, double min, double max, bool minIncluded, bool maxIncluded);
    }

    public interface ICheckBoxCell : ICell, IVariableAccessCell, ILabelableCell
    {
        double OnValueConverted { get; set; }
        double OffValueConverted { get; set; }
        double OnValueSource { get; set; }
        double OffValueSource { get; set; }
    }

    public interface IPushButtonCell : ICell, IVariableAccessCell, ILabelableCell
    {
        double SendValueConverted { get; set; }
        double SendValueSource { get; set; }
    }

    public interface ILEDState
    {
        IColor Color { get; }
        bool IncludeMin { get; set; }
        bool IncludeMax { get; set; }
        double RangeMinConverted { get; set; }
        double RangeMaxConverted { get; set; }
        double RangeMinSource { get; set; }
        double RangeMaxSource { get; set; }
    }

    public interface ILEDStateList
    {
        IColor DefaultColor { get; }
        int Count { get; }
        ILEDState Add();
        ILEDState Insert(int index);
        ILEDState Get(int index);
        int GetIndexOf(ILEDState state);
        void Remove(int index);
    }

    public interface IMultiStateLEDCaption
    {
        IVariableAccessor VariableAccessor { get; }
        bool Enabled { get; set; }
        bool EnabledMultiStateLED { get; set; }
        string Text { get; set; }
        Color BackColor { get; set; }
        Color ForeColor { get; set; }
        ILEDStateList LEDStates { get; }
        ILEDStateList LEDStateList { get; }
    }

    public interface IUnitAccessor
    {
        UnitMode Mode { get; set; }
        string Unit { get; set; }
    }

    public interface IIncrements
    {
        bool UseCustomIncrements { get; set; }
        double ConvertedSmall { get; set; }
        double ConvertedBig { get; set; }
    }

    public interface IDecDisplayFormat
    {
        bool UsePrecision { get; set; }
        int Precision { get; set; }
    }

    public interface IVariableAccessor
    {
        IVaVariableInfo VariableInfo { get; }
        void ChangePath(string path);
        void ChangeVariable(IVaVariableInfo info);
    }

    public interface IVariableManager
    {
        IVaVariableAccessor MainVariable { get; }
        bool IsConnected { get; }
        void SetMainConnection(IVaVariableAccessor accessor);
    }
}
