// Stand-in for the host's VariableGrid: the interfaces between the grid and the instrument that hosts it.
using System;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Visualization.Instruments.VariableGrid.API;

namespace torneTec.Visualization.Instruments.VariableGrid.GridInterfaces
{
    public interface ILabelableCell
    {
        string Text { get; set; }
    }

    public interface IColorAccess
    {
        Color BackColor { get; set; }
        Color ForeColor { get; set; }
    }
}

namespace torneTec.Visualization.Instruments.VariableGrid.Common
{
    /// <summary>A part of the layout that can be switched on and off by the user (a caption).</summary>
    public interface IEnableAccess
    {
        bool Enabled { get; set; }
    }

    public interface IPanelAccess
    {
        Control GetRootPanel();
    }

    public interface IRootElementAccess
    {
        ISplitElement RootElement { get; set; }
    }

    /// <summary>Holds the control of the root element of a split tree.</summary>
    public interface IControlContainer
    {
        Control Control { get; set; }
    }

    public interface ISelectionContext
    {
        bool IsDeletionAllowed();
        void Delete();
    }

    public interface IExtendedDropTarget : IDropTarget
    {
        bool Accept(IDataObject obj, Point p);
    }

    public enum InstrRegionType
    {
        irRegNone = 0,
        irRegOutside = 1,
        irRegLeft = 2,
        Left = 2,
        irRegBottom = 3,
        Bottom = 3,
    }

    public interface IQueryHitPointEx
    {
        InstrRegionType QueryHitPointEx(Point point);
    }

    public static class GraphicsHelper2
    {
        /// <summary>Draws a reversible (XOR) rectangle of the given client rectangle of a control.</summary>
        public static void DrawDraggedSplitter(IntPtr handle, IntPtr parentHandle, Rectangle r)
        {
            Control c = Control.FromHandle(handle);
            if (c != null)
                ControlPaint.FillReversibleRectangle(c.RectangleToScreen(r), Color.Black);
        }
    }
}

namespace torneTec.Visualization.Instruments.VariableGrid.AdapterInterface
{
    using torneTec.Common.MessageHandler.DotNetAdapter;
    using torneTec.Visualization.Instruments.VariableGrid.Common;

    /// <summary>What the grid asks of the instrument that hosts it.</summary>
    public interface IInstrumentAccess
    {
        IPanelAccess PanelAccess { get; }
        IRootElementAccess RootElementAccess { get; }
        Font GlobalNumericFont { get; }
        Font GlobalTextFont { get; }
        Font GlobalHeaderCaptionFont { get; }
        ISelectionContext SelectionContext { get; set; }
        object SelectedCell { get; set; }
        Control EditingControl { get; set; }
        IMessageHandler MessageHandler { get; }
        torneTec.Visualization.Common.IControlColorProvider ColorProvider { get; }
        event torneTec.Visualization.Layouter.OnPropertyChanged GlobalNumericFontChangedEvent;
        event torneTec.Visualization.Layouter.OnPropertyChanged GlobalTextFontChangedEvent;
        event torneTec.Visualization.Layouter.OnPropertyChanged GlobalHeaderCaptionFontChangedEvent;
        event torneTec.Visualization.Layouter.OnPropertyChanged GlobalColorsChangedEvent;
        bool CaptionsEnabled { get; }
        event EventHandler CaptionsEnabledStateChanged;
        void SetModified();
        void RegisterRegion(IEnableAccess region);
        void UnregisterRegion(IEnableAccess region);
        void SetIgnoreRegisterRegions();
        void ReleaseIgnoreRegisterRegions();
        VariableManager CreateVariableManager();
        void ReleaseVariableManager(IVariableManager m);
        void EnqeueConnection(IVariableManager m, string connectionString);
        void InvokeBeginValueChangeByUserInput(ICell cell);
        void InvokeValueChangedByUserInput(ICell cell);
        void InvokeEndValueChangeByUserInput(ICell cell);
    }
}
