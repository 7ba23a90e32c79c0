/*
 * Exposes one selection display cell of a bus navigator grid to COM automation, on top of the
 * variable access behaviour of BnVariableAccessCell. Each explicit IBnSelectionDisplayCell member
 * first asks m_STAInvoker whether InvokeRequired holds. If it does, the member wraps a lambda that
 * re-enters that same member and passes it to m_STAInvoker.Call. Otherwise it reads or writes the
 * matching internal interface implemented by this object or its base. Items is the one member
 * computed here; it wraps the cell's mapping in a new BnSelectionItems on every read.
 */
using System;
using System.Runtime.InteropServices;
using static torneTec.Common.Automation.STAInvoker;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    /// <summary>
    /// COM clients see only IBnSelectionDisplayCell because ClassInterfaceType.None suppresses the
    /// generated class interface; the internal interface stays reachable for in-process callers.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IBnSelectionDisplayCell))]
    public class BnSelectionDisplayCell : BnVariableAccessCell, IBnSelectionDisplayCell, IBnSelectionDisplayCellInternal
    {
        #region IBnSelectionDisplayCell
        /// <summary>
        /// The public getter casts the internal Items result to IBnSelectionItems, so the
        /// BnSelectionItems object built below must implement both interfaces or this cast throws
        /// InvalidCastException.
        /// </summary>
        IBnSelectionItems IBnSelectionDisplayCell.Items { get => m_STAInvoker.InvokeRequired ? m_STAInvoker.Call(new STACallWrapper<IBnSelectionItems>(() => ((IBnSelectionDisplayCell)this).Items)) : (IBnSelectionItems)((IBnSelectionDisplayCellInternal)this).Items; }
        /// <summary>
        /// Setters marshal through STACallWrapperVoid, which receives the incoming value as its
        /// argument instead of capturing it; the direct branch assigns to the
        /// ISupportsMainVariableInternal implementation.
        /// </summary>
        object IBnSelectionDisplayCell.MainVariable { get => m_STAInvoker.InvokeRequired ? m_STAInvoker.Call(new STACallWrapper<object>(() => ((IBnSelectionDisplayCell)this).MainVariable)) : ((ISupportsMainVariableInternal)this).MainVariable; set { if (m_STAInvoker.InvokeRequired) m_STAInvoker.Call(new STACallWrapperVoid<object>(v => ((IBnSelectionDisplayCell)this).MainVariable = v), value); else ((ISupportsMainVariableInternal)this).MainVariable = value; } }
        IViCustomValueConversion IBnSelectionDisplayCell.CustomValueConversion { get => m_STAInvoker.InvokeRequired ? m_STAInvoker.Call(new STACallWrapper<IViCustomValueConversion>(() => ((IBnSelectionDisplayCell)this).CustomValueConversion)) : (IViCustomValueConversion)((ISupportsMainVariableInternal)this).CustomValueConversion; }
        IViDisplaySettingsAndFormats IBnSelectionDisplayCell.DisplaySettings { get => m_STAInvoker.InvokeRequired ? m_STAInvoker.Call(new STACallWrapper<IViDisplaySettingsAndFormats>(() => ((IBnSelectionDisplayCell)this).DisplaySettings)) : ((ISupportsDisplaySettingsAndFormatsInternal)this).DisplaySettings; }
        IViValueAdjustmentAndIncrements IBnSelectionDisplayCell.ValueAdjustment { get => m_STAInvoker.InvokeRequired ? m_STAInvoker.Call(new STACallWrapper<IViValueAdjustmentAndIncrements>(() => ((IBnSelectionDisplayCell)this).ValueAdjustment)) : ((ISupportsValueAdjustmentAndIncrementsInternal)this).ValueAdjustment; }
        /// <summary>
        /// Value is read and written as a plain object, and any conversion is left to the
        /// ISupportsValueAsObjectInternal implementation.
        /// </summary>
        object IBnSelectionDisplayCell.Value { get => m_STAInvoker.InvokeRequired ? m_STAInvoker.Call(new STACallWrapper<object>(() => ((IBnSelectionDisplayCell)this).Value)) : ((ISupportsValueAsObjectInternal)this).Value; set { if (m_STAInvoker.InvokeRequired) m_STAInvoker.Call(new STACallWrapperVoid<object>(v => ((IBnSelectionDisplayCell)this).Value = v), value); else ((ISupportsValueAsObjectInternal)this).Value = value; } }
        torneTec.Common.Automation.Enums.WriteMode IBnSelectionDisplayCell.WriteMode { get => m_STAInvoker.InvokeRequired ? m_STAInvoker.Call(new STACallWrapper<torneTec.Common.Automation.Enums.WriteMode>(() => ((IBnSelectionDisplayCell)this).WriteMode)) : ((ISupportsWriteModeInternal)this).WriteMode; set { if (m_STAInvoker.InvokeRequired) m_STAInvoker.Call(new STACallWrapperVoid<torneTec.Common.Automation.Enums.WriteMode>(v => ((IBnSelectionDisplayCell)this).WriteMode = v), value); else ((ISupportsWriteModeInternal)this).WriteMode = value; } }
        BusCellType IBnSelectionDisplayCell.Type { get => m_STAInvoker.InvokeRequired ? m_STAInvoker.Call(new STACallWrapper<BusCellType>(() => ((IBnSelectionDisplayCell)this).Type)) : ((IBnCellInternal)this).Type; }
        int IBnSelectionDisplayCell.Index { get => m_STAInvoker.InvokeRequired ? m_STAInvoker.Call(new STACallWrapper<int>(() => ((IBnSelectionDisplayCell)this).Index)) : ((IBnCellInternal)this).Index; }
        #endregion

        /// <summary>
        /// Each cell wrapper creates its own invoker, and every explicit interface member above
        /// uses it to decide whether to marshal the call.
        /// </summary>
        private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();

        #region Constructor
        public BnSelectionDisplayCell(ICell cell, IParentCollectionIndexOfAccess<ICell> access)
            : base(cell, access)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Narrows the base cell to ISelectionDisplayCell with a direct cast, so a base cell of
        /// another type throws InvalidCastException on first access rather than at construction.
        /// </summary>
        private ISelectionDisplayCell Cell
        {
            get
            {
                return (ISelectionDisplayCell)base.Cell;
            }
        }
        #endregion

        #region IBnSelectionDisplayCellInternal
        public IBnSelectionItemsInternal Items
        {
            get
            {
                // Builds a new wrapper from the cell's current Mapping on every read, so two reads
                // return distinct objects rather than one cached instance.
                return new BnSelectionItems(((ISelectionCell)Cell).Mapping) ;
            }
        }
        #endregion
    }
}
