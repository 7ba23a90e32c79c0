/*
 * Exposes one variable grid of a bus navigator instrument to automation clients through two
 * interfaces. The public members of IBnGridInternal work on the grid directly through
 * InternalGrid, which checks that the grid's control still exists. Height, visibility, expansion
 * and caption state live on the grid's ParentContainer rather than on the grid itself. The
 * explicit IBnGrid members check m_STAInvoker.InvokeRequired and either marshal the same member
 * through m_STAInvoker.Call or forward straight to the IBnGridInternal implementation. Removal and
 * position are delegated to the parent collection accessors passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.ToolAutomation.ControlDeskNG;
using IXVariableGrid = torneTec.Visualization.Instruments.VariableGrid.API.IGrid;
using IXISplitCaptionElement = torneTec.Visualization.Instruments.VariableGrid.API.ISplitCaptionElement;
using IXISplitElement = torneTec.Visualization.Instruments.VariableGrid.API.ISplitElement;
using torneTec.Common.Automation;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    /// <summary>
    /// Wrapper around a single IXVariableGrid; with ClassInterfaceType.None, COM clients see only
    /// the interfaces, with IBnGrid as the default one.
    /// </summary>
    [ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IBnGrid))]
    public class BnGrid : torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal, torneTec.ToolAutomation.ControlDeskNG.IBnGrid
	{
        /// <summary>
        /// The wrapped grid; it defines this wrapper's identity in Equals and GetHashCode, and all
        /// other access goes through InternalGrid.
        /// </summary>
        private readonly IXVariableGrid _grid;

        /// <summary>
        /// Two wrappers are equal when their grids are equal by the grid's own Equals, so
        /// separately created wrappers for one grid compare equal; any other object falls back to
        /// reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            BnGrid other = obj as BnGrid;
            if (other != null)
                return _grid.Equals(other._grid);
            return base.Equals(obj);
        }

        /// <summary>
        /// Hashes the grid so the result agrees with Equals; like Equals it reads _grid directly
        /// and keeps working after the control is disposed.
        /// </summary>
        public override int GetHashCode()
        {
            return _grid.GetHashCode();
        }

        /// <summary>
        /// Used only by Remove to take this grid out of its owning collection.
        /// </summary>
        readonly IParentCollectionDeleteAccess<IXVariableGrid> parentAccess;
        /// <summary>
        /// Used only by Index to find this grid's position in its owning collection.
        /// </summary>
        readonly IParentCollectionIndexOfAccess<IXVariableGrid> parentIndexAccess;

        /// <summary>
        /// Guarded accessor used by every member except Equals and GetHashCode; it fails instead of
        /// touching a grid whose control has gone away.
        /// </summary>
        internal IXVariableGrid InternalGrid
        {
            get
            {
                // GetControl is called twice; a null control or a disposed one both lead to an
                // InvalidOperationException.
                if (_grid.GetControl() != null && !_grid.GetControl().IsDisposed)
                    return _grid;
                else
                    throw new InvalidOperationException("object is not valid anymore");
            }
        }

        /// <summary>
        /// Decides per call whether the explicit IBnGrid members must be marshalled, and performs
        /// the marshalled call.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// The arguments are stored without null checks; a null grid only fails later, at the first
        /// member that reads it.
        /// </summary>
        public BnGrid(IXVariableGrid grid,
            IParentCollectionDeleteAccess<IXVariableGrid> parentAccess,
            IParentCollectionIndexOfAccess<IXVariableGrid> parentIndexAccess)
        {
            this.parentAccess = parentAccess;
            this.parentIndexAccess = parentIndexAccess;

            _grid = grid;
        }

        #region IBnGrid Members

        public bool ColumnHeadersVisible
        {
            get
            {
                return InternalGrid.ColumnHeadersVisible;
            }
            set
            {
                InternalGrid.ColumnHeadersVisible = value;
            }
        }

        public torneTec.ToolAutomation.ControlDeskNG.Internal.IBnColumnsInternal Columns
        {
            get
            {
                // A new BnColumns wrapper is built on every read, so two reads return different
                // objects over the same column collection.
                return new BnColumns(InternalGrid.Columns);
            }
        }

        public torneTec.ToolAutomation.ControlDeskNG.Internal.IBnRowsInternal Rows
        {
            get
            {
                // As with Columns, a fresh BnRows wrapper is created on each read.
                return new BnRows(InternalGrid.Rows);
            }
        }

        public object ChangeCellType(int Column, int Row, BusCellType type)
        {
            // Enum.IsDefined rejects values that are not named members of BusCellType, for example
            // an integer cast to the enum, before any row is looked up.
            if (Enum.IsDefined(typeof(BusCellType), type))
            {
                // The row is resolved first and the column-specific change is left to that row's
                // wrapper, so out-of-range indices fail inside Rows.Item or the row's
                // ChangeCellType.
                return this.Rows.Item(Row).ChangeCellType(Column, type);
            }
            else
            {
                throw new ArgumentOutOfRangeException("no valid type given");
            }
        }

        public void Remove()
        {
            // The parent collection does the removal; afterwards further use of this wrapper
            // depends on whether the grid's control is disposed.
            parentAccess.Remove(InternalGrid);
        }

        public object GetCell(int Column, int Row)
        {
            // Resolves the row first and then the column within that row's cells.
            return this.Rows.Item(Row).Cells.Item(Column);
        }

        public int Height
        {
            get
            {
                // Reports the upper region height of the container whether or not it is expanded.
                return InternalGrid.ParentContainer.UpperRegionHeight;
            }
            set
            {
                // Writes are silently ignored while the container is collapsed, so setting Height
                // on a collapsed grid leaves UpperRegionHeight unchanged and raises no error.
                if (this.Expanded)
                {
                    InternalGrid.ParentContainer.UpperRegionHeight = value;
                }
            }
        }

        public void OptimizeHeight()
        {
            // Like the Height setter, refitting is skipped while the container is collapsed.
            if (this.Expanded)
            {
                InternalGrid.ParentContainer.ReFit();
            }
        }

        public bool Visible
        {
            get
            {
                // Visibility is the container's upper region visibility, not a flag on the grid
                // control.
                return InternalGrid.ParentContainer.UpperRegionVisible;
            }
            set
            {
                InternalGrid.ParentContainer.UpperRegionVisible = value;
            }
        }

        public object Caption
        {
            get
            {
                // The first else belongs to the inner if and the second to the outer one. A
                // disabled caption yields null; otherwise EnabledMultiStateLED picks the LED
                // wrapper or the text wrapper, newly built on each read.
                if (this.CaptionEnabled)
                    if (InternalGrid.ParentContainer.Caption.EnabledMultiStateLED)
                        return new BnMultiStateLEDCaption(InternalGrid.ParentContainer.Caption, InternalGrid.ParentContainer);
                    else
                        return new BnTextCaption(InternalGrid.ParentContainer.Caption, InternalGrid.ParentContainer);
                else
                    return null;
            }
        }

        /// <summary>
        /// Internal only; it gates the Height setter and OptimizeHeight.
        /// </summary>
        internal bool Expanded
        {
            get
            {
                return InternalGrid.ParentContainer.Expanded;
            }
            set
            {
                InternalGrid.ParentContainer.Expanded = value;
            }
        }

        /// <summary>
        /// Controls whether Caption and ChangeCaptionType return a caption object or null.
        /// </summary>
        public bool CaptionEnabled
        {
            get
            {
                return InternalGrid.ParentContainer.Caption.Enabled;
            }
            set
            {
                InternalGrid.ParentContainer.Caption.Enabled = value;
            }
        }

        /// <summary>
        /// Internal caption visibility of the container, separate from Caption.Enabled, which
        /// CaptionEnabled reads.
        /// </summary>
        internal bool CaptionVisible
        {
            get
            {
                return InternalGrid.ParentContainer.CaptionVisible;
            }
            set
            {
                InternalGrid.ParentContainer.CaptionVisible = value;
            }
        }

        /// <summary>
        /// change the type of the grids visible caption [and return it]
        /// </summary>
        /// <param name="type">type of the caption: simple text caption or multiState LED</param>
        /// <returns>variable grid new caption</returns>
        public object ChangeCaptionType(BusCaptionType type)
        {
            // With the caption disabled, null is returned before the type is checked, so an
            // undefined type raises an error only when the caption is enabled.
            if (this.CaptionEnabled)
            {
                // For example, SimpleText clears EnabledMultiStateLED, and the Caption read below
                // then builds a BnTextCaption.
                if (type == BusCaptionType.SimpleText)
                {
                    InternalGrid.ParentContainer.Caption.EnabledMultiStateLED = false;
                }
                else if (type == BusCaptionType.MultiStateLEDFromScript)
                {
                    InternalGrid.ParentContainer.Caption.EnabledMultiStateLED = true;
                }
                else
                    throw new ArgumentOutOfRangeException("no valid type given");

                // Reading Caption afterwards returns a wrapper that matches the flag just set.
                return this.Caption;
            }
            else
            {
                return null;
            }
        }

        public int Index
        {
            get
            {
                // Position is computed by the parent collection on each read, so it changes as
                // sibling grids are added or removed.
                return parentIndexAccess.IndexOf(InternalGrid);
            }
        }

        #endregion

        #region IBnGrid Members

        /// <summary>
        /// Each explicit IBnGrid member below follows the same pattern: when marshalling is
        /// required, the lambda or method group re-enters this same IBnGrid member through
        /// m_STAInvoker; otherwise it forwards to the IBnGridInternal member.
        /// </summary>
        torneTec.ToolAutomation.ControlDeskNG.IBnRows torneTec.ToolAutomation.ControlDeskNG.IBnGrid.Rows
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call(new STAInvoker.STACallWrapper<IBnRows>(() => ((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).Rows));
                }
                else
                {
                    // The cast from IBnRowsInternal to IBnRows succeeds only if the runtime object
                    // also implements IBnRows; otherwise it throws InvalidCastException.
                    return (torneTec.ToolAutomation.ControlDeskNG.IBnRows)((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).Rows;
                }
            }
        }

        torneTec.ToolAutomation.ControlDeskNG.IBnColumns torneTec.ToolAutomation.ControlDeskNG.IBnGrid.Columns
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call(new STAInvoker.STACallWrapper<IBnColumns>(() => ((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).Columns));
                }
                else
                {
                    // The same cast requirement applies to the columns object and IBnColumns.
                    return (torneTec.ToolAutomation.ControlDeskNG.IBnColumns)((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).Columns;
                }
            }
        }

        object torneTec.ToolAutomation.ControlDeskNG.IBnGrid.Caption
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call(new STAInvoker.STACallWrapper<object>(() => ((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).Caption));
                }
                else
                {
                    // Returns null when the caption is disabled, as in the internal Caption
                    // getter.
                    return ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).Caption;
                }
            }
        }

        bool torneTec.ToolAutomation.ControlDeskNG.IBnGrid.CaptionEnabled
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call(new STAInvoker.STACallWrapper<bool>(() => ((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).CaptionEnabled));
                }
                else
                {
                    return ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).CaptionEnabled;
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The new value is passed to Call as an argument rather than captured, and the
                    // wrapped setter assigns it to the same IBnGrid property.
                    m_STAInvoker.Call(new STAInvoker.STACallWrapperVoid<bool>(v => ((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).CaptionEnabled = v), value);
                }
                else
                {
                    ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).CaptionEnabled = value;
                }
            }
        }

        bool torneTec.ToolAutomation.ControlDeskNG.IBnGrid.ColumnHeadersVisible
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call(new STAInvoker.STACallWrapper<bool>(() => ((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).ColumnHeadersVisible));
                }
                else
                {
                    return ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).ColumnHeadersVisible;
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    m_STAInvoker.Call(new STAInvoker.STACallWrapperVoid<bool>(v => ((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).ColumnHeadersVisible = v), value);
                }
                else
                {
                    ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).ColumnHeadersVisible = value;
                }
            }
        }

        bool torneTec.ToolAutomation.ControlDeskNG.IBnGrid.Visible
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call(new STAInvoker.STACallWrapper<bool>(() => ((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).Visible));
                }
                else
                {
                    return ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).Visible;
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    m_STAInvoker.Call(new STAInvoker.STACallWrapperVoid<bool>(v => ((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).Visible = v), value);
                }
                else
                {
                    ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).Visible = value;
                }
            }
        }

        int torneTec.ToolAutomation.ControlDeskNG.IBnGrid.Height
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call(new STAInvoker.STACallWrapper<int>(() => ((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).Height));
                }
                else
                {
                    // Reaches the internal getter, which reads UpperRegionHeight even when the
                    // container is collapsed.
                    return ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).Height;
                }
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The marshalled set still ends in the internal setter, so a collapsed
                    // container ignores it there as well.
                    m_STAInvoker.Call(new STAInvoker.STACallWrapperVoid<int>(v => ((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).Height = v), value);
                }
                else
                {
                    ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).Height = value;
                }
            }
        }

        int torneTec.ToolAutomation.ControlDeskNG.IBnGrid.Index
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    return m_STAInvoker.Call(new STAInvoker.STACallWrapper<int>(() => ((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).Index));
                }
                else
                {
                    return ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).Index;
                }
            }
        }

        void torneTec.ToolAutomation.ControlDeskNG.IBnGrid.Remove()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The interface method is passed as a method group; the call re-enters this method
                // and ends in the internal Remove.
                m_STAInvoker.Call(new STAInvoker.STACallWrapperVoid(((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).Remove));
            }
            else
            {
                ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).Remove();
            }
        }

        object torneTec.ToolAutomation.ControlDeskNG.IBnGrid.GetCell(int Column, int Row)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Column and row are passed to Call as separate arguments in that order, matching
                // the GetCell signature.
                return m_STAInvoker.Call(new STAInvoker.STACallWrapper<object, int, int>(((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).GetCell), Column, Row);
            }
            else
            {
                return ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).GetCell(Column, Row);
            }
        }

        object torneTec.ToolAutomation.ControlDeskNG.IBnGrid.ChangeCellType(int Column, int Row, torneTec.ToolAutomation.ControlDeskNG.BusCellType Type)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The type check happens in the internal ChangeCellType, so an undefined
                // BusCellType throws only after any marshalling.
                return m_STAInvoker.Call(new STAInvoker.STACallWrapper<object, int, int, torneTec.ToolAutomation.ControlDeskNG.BusCellType>(((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).ChangeCellType), Column, Row, Type);
            }
            else
            {
                return ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).ChangeCellType(Column, Row, Type);
            }
        }

        object torneTec.ToolAutomation.ControlDeskNG.IBnGrid.ChangeCaptionType(torneTec.ToolAutomation.ControlDeskNG.BusCaptionType Type)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Returns null when the caption is disabled, whatever type is requested.
                return m_STAInvoker.Call(new STAInvoker.STACallWrapper<object , torneTec.ToolAutomation.ControlDeskNG.BusCaptionType>(((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).ChangeCaptionType), Type);
            }
            else
            {
                return ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).ChangeCaptionType(Type);
            }
        }

        void torneTec.ToolAutomation.ControlDeskNG.IBnGrid.OptimizeHeight()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Refitting takes effect only while the container is expanded; otherwise the call
                // does nothing.
                m_STAInvoker.Call(new STAInvoker.STACallWrapperVoid(((torneTec.ToolAutomation.ControlDeskNG.IBnGrid)this).OptimizeHeight));
            }
            else
            {
                ((torneTec.ToolAutomation.ControlDeskNG.Internal.IBnGridInternal)this).OptimizeHeight();
            }
        }

        #endregion
    }
}
