using System;
using System.Runtime.InteropServices;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    /// <summary>
    /// Base Type of cells in <see cref="BnGrid"/> grid instrument.
    /// </summary>
    [
    ComVisible(false)
    ]
    public abstract class BnCell : IBnCellInternal
    {
        /// <summary>
        /// Equality and hash code go by this wrapped cell, so two wrappers over the same cell
        /// compare equal.
        /// </summary>
        private readonly ICell cell;
        private readonly IParentCollectionIndexOfAccess<ICell> parentIndexAccess;

        /// <summary>
        /// Compares the wrapped cells of two BnCell objects to see if they are the same.
        /// <see cref="Object.Equals(object)"/>
        /// </summary>
        public override bool Equals(object obj)
        {
            BnCell bnCell = obj as BnCell;
            if (bnCell != null)
            {
                // Compares the wrapped cells directly, bypassing the validity check in Cell, so
                // invalid cells can still be compared.
                return cell.Equals(bnCell.cell);
            }
            else
            {
                // Any non-BnCell object falls back to reference equality, so comparing with a raw
                // ICell gives false.
                return base.Equals(obj);
            }
        }

        /// <summary>
        /// <see cref="Object.GetHashCode"/>
        /// </summary>
        public override int GetHashCode()
        {
            // Must stay consistent with Equals: both depend only on the wrapped cell.
            return cell.GetHashCode();
        }

        /// <summary>
        /// Ensures valid access to the encapsulated native cell
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        protected ICell Cell
        {
            get
            {
                // Every typed access goes through this check, so using a wrapper after its cell
                // became invalid throws instead of touching a stale cell.
                if (cell.IsValid)
                {
                    return cell;
                }
                else
                {
                    throw new InvalidOperationException("object is not valid anymore");
                }
            }
        }

        /// <summary>
        /// Constructor of the <see cref="BnCell"/> class.
        /// </summary>
        /// <param name="cell">the wrapped interface</param>
        /// <param name="parentIndexAccess">the access to the parent to get the index</param>
        public BnCell(ICell cell, IParentCollectionIndexOfAccess<ICell> parentIndexAccess)
        {
            this.cell = cell;
            this.parentIndexAccess = parentIndexAccess;
        }

        /// <summary>
        /// Creates a typed cell according to the type of the passed cell.
        /// </summary>
        /// <param name="cell">cell interface</param>
        /// <param name="access">the accesor interface</param>
        /// <exception cref="ArgumentOutOfRangeException">if the cell type is not known</exception>
        public static BnCell CreateCell(ICell cell, IParentCollectionIndexOfAccess<ICell> access)
        {
            // Each cell type maps to exactly one wrapper class; adding a new CellType without a
            // case here makes this throw for such cells.
            switch (cell.Type)
            {
                case CellType.ctEmpty:
                    return new BnEmptyCell(cell, access);
                case CellType.ctText:
                    return new BnTextCell(cell, access);
                case CellType.ctMultiStateLED:
                    return new BnMultiStateLEDCell(cell, access);
                case CellType.ctMultiStateBackgroundLED:
                    return new BnMultiStateBackGroundLEDCell(cell, access);
                case CellType.ctAlphaNumericInput:
                    return new BnAlphaNumericInputCell(cell, access);
                case CellType.ctAlphaNumericDisplay:
                    return new BnAlphaNumericDisplayCell(cell, access);
                case CellType.ctSelectionBox:
                    return new BnSelectionBoxCell(cell, access);
                case CellType.ctCheckBox:
                    return new BnCheckBoxCell(cell, access);
                case CellType.ctPushButton:
                    return new BnPushButtonCell(cell, access);
                case CellType.ctSelectionDisplay:
                    return new BnSelectionDisplayCell(cell, access);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// <see cref="IBnCellInternal.Type"/>
        /// </summary>
        public BusCellType Type
        {
            get
            {
                return Cell.Type.Convert();
            }
        }

        /// <summary>
        /// <see cref="IBnCellInternal.Index"/>
        /// </summary>
        public int Index
        {
            get
            {
                // The index is looked up on each read, not cached, so it follows reordering in the
                // parent; the result depends on how the parent treats cells it does not contain.
                return parentIndexAccess.IndexOf(Cell);
            }
        }
    }

    /// <summary>
    /// Base Type for cells with a variable in <see cref="BnGrid"/> grid instrument.
    /// </summary>
    public abstract class BnVariableAccessCell : BnCell, IBnVariableAccessCellInternal
    {
        private readonly BnVariableAccess varAccess;

        /// <summary>
        /// Constructor of the <see cref="BnVariableAccessCell"/> class.
        /// </summary>
        /// <param name="cell">the wrapped interface</param>
        /// <param name="access">the access to the parent to get the index and some parent properties</param>
        protected BnVariableAccessCell(ICell cell, IParentCollectionIndexOfAccess<ICell> access)
            : base(cell, access)
        {
            // Runs in the constructor, so the cell must already be valid and be an
            // IVariableAccessCell; otherwise construction throws.
            this.varAccess = new BnVariableAccess(this.VariableManager);
        }

        /// <summary>
        /// <see cref="Automation.BnCell.Cell"/>
        /// </summary>
        protected new IVariableAccessCell Cell
        {
            get
            {
                // The cast throws InvalidCastException if a subclass wraps a cell without variable
                // access; the base getter's validity check runs first.
                return (IVariableAccessCell)base.Cell;
            }
        }

        private VariableManager VariableManager
        {
            get
            {
                // The cast requires the concrete VariableManager type; another implementation of
                // the property's interface throws here.
                return (VariableManager)this.Cell.VariableManager;
            }
        }


        #region ISupportsMainVariableInternal

        /// <summary>
        /// <see cref="ISupportsMainVariableInternal.MainVariable"/>
        /// </summary>
        public object MainVariable
        {
            get
            {
                return this.varAccess.MainVariable;
            }
            set
            {
                this.varAccess.MainVariable = value;
            }
        }

        #endregion
        #region ISupportsValueAdjustmentAndIncrements

        /// <summary>
        /// <see cref="ISupportsValueAdjustmentAndIncrementsInternal.CustomValueConversion"/>
        /// </summary>
        public ICustomValueConversionInternal CustomValueConversion
        {
            get
            {
                return this.varAccess.CustomValueConversion;
            }
        }

        /// <summary>
        /// <see cref="ISupportsValueAdjustmentAndIncrementsInternal.ValueAdjustment"/>
        /// </summary>
        public IViValueAdjustmentAndIncrements ValueAdjustment
        {
            get
            {
                return this.varAccess.ValueAdjustment;
            }
        }

        #endregion
        #region ISupportsValueAsObjectInternal

        /// <summary>
        /// <see cref="ISupportsValueAsObjectInternal.Value"/>
        /// </summary>
        public object Value
        {
            get
            {
                return this.varAccess.Value;
            }
            set
            {
                this.varAccess.Value = value;
            }
        }

        #endregion
        #region ISupportsWriteModeInternal

        /// <summary>
        /// <see cref="ISupportsWriteModeInternal.WriteMode"/>
        /// </summary>
        public torneTec.Common.Automation.Enums.WriteMode WriteMode
        {
            get
            {
                return this.varAccess.WriteMode;
            }
            set
            {
                this.varAccess.WriteMode = value;
            }
        }

        #endregion
        #region ISupportsDisplaySettingsAndFormatsInternal

        /// <summary>
        /// <see cref="ISupportsDisplaySettingsAndFormatsInternal.DisplaySettings"/>
        /// </summary>
        public IViDisplaySettingsAndFormats DisplaySettings
        {
            get
            {
                return this.varAccess.DisplaySettings;
            }
        }

        #endregion
    }
}
