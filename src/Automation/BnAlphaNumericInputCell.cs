/*
 * Exposes an alphanumeric input cell of a bus navigator grid to COM automation clients. Each
 * explicit IBnAlphaNumericInputCell accessor first asks the instance's STAInvoker whether a switch
 * is required. If it is, the accessor builds a delegate to itself by method name and hands it to
 * the invoker. Otherwise it forwards to one of the internal interfaces the class implements: range
 * check, main variable, display settings, value adjustment, value, write mode, cell type or index.
 * The wrapped grid cell is kept by the base class and read back here through a typed cast.
 */
using torneTec.Common.Automation;
using torneTec.Common.Automation.Enums;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;
using System.Runtime.InteropServices;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM clients see
    /// IBnAlphaNumericInputCell as the default interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBnAlphaNumericInputCell))]
    public class BnAlphaNumericInputCell : BnVariableAccessCell, IBnAlphaNumericInputCellInternal, IBnAlphaNumericInputCell
    {
        /// <summary>
        /// There is one invoker per cell instance. Every explicit accessor consults it before
        /// touching the cell, and the delegates passed to it are bound to this instance.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// The cell is stored by the base constructor without a type check here. A cell that is not
        /// an IAlphaNumericInputCell only fails later, when the Cell property casts it.
        /// </summary>
        public BnAlphaNumericInputCell(ICell cell, IParentCollectionIndexOfAccess<ICell> access)
            : base(cell, access)
        {
        }

        /// <summary>
        /// Narrows the base class cell to the alphanumeric input type; every access throws
        /// InvalidCastException if the wrapped cell is of another type.
        /// </summary>
        private IAlphaNumericInputCell Cell => (IAlphaNumericInputCell)base.Cell;

        /// <summary>
        /// Casts the underlying cell's range check object to the automation interface. Unlike the
        /// explicit getter below, this public getter does no thread check of its own.
        /// </summary>
        public Visualization.Automation.IViRangeCheck RangeCheck => (Visualization.Automation.IViRangeCheck)Cell.RangeCheck;

        Visualization.Automation.IViRangeCheck IBnAlphaNumericInputCell.RangeCheck
        {
            get
            {
                // If the invoker reports that a switch is needed, this same accessor is run
                // through it; otherwise the internal interface is read directly on the current
                // thread.
                if (m_STAInvoker.InvokeRequired)
                {
                    // The string is the CLR name of this explicit implementation, built from the
                    // interface's full name plus the accessor name. CreateDelegate throws
                    // ArgumentException if the interface is renamed or moved, so the string must
                    // follow it. Every accessor below relies on the same pattern.
                    STAInvoker.STACallWrapper<Visualization.Automation.IViRangeCheck> aPIMethWrap = (STAInvoker.STACallWrapper<Visualization.Automation.IViRangeCheck>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Visualization.Automation.IViRangeCheck>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnAlphaNumericInputCell.get_RangeCheck");
                    return m_STAInvoker.Call(aPIMethWrap);
                }
                else
                    return ((IBnAlphaNumericInputCellInternal)this).RangeCheck;
            }
        }

        /// <summary>
        /// Main variable is read and written through ISupportsMainVariableInternal, the same
        /// internal interface that supplies CustomValueConversion below.
        /// </summary>
        object IBnAlphaNumericInputCell.MainVariable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<object> aPIMethWrap = (STAInvoker.STACallWrapper<object>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnAlphaNumericInputCell.get_MainVariable");
                    return m_STAInvoker.Call(aPIMethWrap);
                }
                else
                    return ((ISupportsMainVariableInternal)this).MainVariable;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // Setters use the void wrapper, which takes the new value as an argument and
                    // passes it into the re-invoked set accessor.
                    STAInvoker.STACallWrapperVoid<object> aPIMethWrap = (STAInvoker.STACallWrapperVoid<object>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnAlphaNumericInputCell.set_MainVariable");
                    m_STAInvoker.Call(aPIMethWrap, value);
                    // Once the invoker has performed the assignment, returning here keeps the
                    // setter from assigning a second time on the calling thread.
                    return;
                }
                else
                    ((ISupportsMainVariableInternal)this).MainVariable = value;
            }
        }

        Visualization.Automation.IViCustomValueConversion IBnAlphaNumericInputCell.CustomValueConversion
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<Visualization.Automation.IViCustomValueConversion> aPIMethWrap = (STAInvoker.STACallWrapper<Visualization.Automation.IViCustomValueConversion>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Visualization.Automation.IViCustomValueConversion>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnAlphaNumericInputCell.get_CustomValueConversion");
                    return m_STAInvoker.Call(aPIMethWrap);
                }
                else
                    return (Visualization.Automation.IViCustomValueConversion)((ISupportsMainVariableInternal)this).CustomValueConversion;
            }
        }

        Visualization.Automation.IViDisplaySettingsAndFormats IBnAlphaNumericInputCell.DisplaySettings
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<Visualization.Automation.IViDisplaySettingsAndFormats> aPIMethWrap = (STAInvoker.STACallWrapper<Visualization.Automation.IViDisplaySettingsAndFormats>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Visualization.Automation.IViDisplaySettingsAndFormats>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnAlphaNumericInputCell.get_DisplaySettings");
                    return m_STAInvoker.Call(aPIMethWrap);
                }
                else
                    return ((ISupportsDisplaySettingsAndFormatsInternal)this).DisplaySettings;
            }
        }

        Visualization.Automation.IViValueAdjustmentAndIncrements IBnAlphaNumericInputCell.ValueAdjustment
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<Visualization.Automation.IViValueAdjustmentAndIncrements> aPIMethWrap = (STAInvoker.STACallWrapper<Visualization.Automation.IViValueAdjustmentAndIncrements>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Visualization.Automation.IViValueAdjustmentAndIncrements>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnAlphaNumericInputCell.get_ValueAdjustment");
                    return m_STAInvoker.Call(aPIMethWrap);
                }
                else
                    return ((ISupportsValueAdjustmentAndIncrementsInternal)this).ValueAdjustment;
            }
        }

        /// <summary>
        /// Value is exchanged as a plain object, which COM interop maps to a variant. Which types
        /// are accepted is decided by the internal setter.
        /// </summary>
        object IBnAlphaNumericInputCell.Value
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<object> aPIMethWrap = (STAInvoker.STACallWrapper<object>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnAlphaNumericInputCell.get_Value");
                    return m_STAInvoker.Call(aPIMethWrap);
                }
                else
                    return ((ISupportsValueAsObjectInternal)this).Value;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<object> aPIMethWrap = (STAInvoker.STACallWrapperVoid<object>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnAlphaNumericInputCell.set_Value");
                    m_STAInvoker.Call(aPIMethWrap, value);
                    return;
                }
                else
                    ((ISupportsValueAsObjectInternal)this).Value = value;
            }
        }

        /// <summary>
        /// Follows the same get and set routing as Value, typed on the WriteMode enum.
        /// </summary>
        WriteMode IBnAlphaNumericInputCell.WriteMode
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<WriteMode> aPIMethWrap = (STAInvoker.STACallWrapper<WriteMode>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<WriteMode>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnAlphaNumericInputCell.get_WriteMode");
                    return m_STAInvoker.Call(aPIMethWrap);
                }
                else
                    return ((ISupportsWriteModeInternal)this).WriteMode;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<WriteMode> aPIMethWrap = (STAInvoker.STACallWrapperVoid<WriteMode>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<WriteMode>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnAlphaNumericInputCell.set_WriteMode");
                    m_STAInvoker.Call(aPIMethWrap, value);
                    return;
                }
                else
                    ((ISupportsWriteModeInternal)this).WriteMode = value;
            }
        }

        /// <summary>
        /// Type and Index are read-only through this interface, and both come from IBnCellInternal.
        /// </summary>
        BusCellType IBnAlphaNumericInputCell.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<BusCellType> aPIMethWrap = (STAInvoker.STACallWrapper<BusCellType>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<BusCellType>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnAlphaNumericInputCell.get_Type");
                    return m_STAInvoker.Call(aPIMethWrap);
                }
                else
                    return ((IBnCellInternal)this).Type;
            }
        }

        int IBnAlphaNumericInputCell.Index
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> aPIMethWrap = (STAInvoker.STACallWrapper<int>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnAlphaNumericInputCell.get_Index");
                    return m_STAInvoker.Call(aPIMethWrap);
                }
                else
                    return ((IBnCellInternal)this).Index;
            }
        }
    }
}
