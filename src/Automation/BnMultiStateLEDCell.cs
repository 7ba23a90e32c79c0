/*
 * Automation wrapper for a multi-state LED cell in the grid. The COM-facing IBnMultiStateLEDCell
 * members each check the STAInvoker, and when marshaling is needed they bind a delegate to
 * themselves by full member name and run it through the invoker; otherwise they cast this object
 * to an internal interface and read or write through it. LED states and the default state are new
 * wrappers over the cell's LEDStateList on every read. Variable-related members forward to the
 * internal support interfaces reached through this object, while Type and Index come from
 * IBnCellInternal.
 */
using torneTec.Common.Automation;
using torneTec.Common.Automation.Enums;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.Instrument.Automation;
using System;
using System.Runtime.InteropServices;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBnMultiStateLEDCell))]
    public class BnMultiStateLEDCell : BnVariableAccessCell, IBnMultiStateLEDCellInternal, IBnMultiStateLEDCell
    {
        /// <summary>
        /// Each cell wrapper holds its own invoker instance rather than sharing the parent
        /// collection's.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// BnCells passes itself as the access object, giving the base class a way to find this
        /// cell's position in the parent collection.
        /// </summary>
        public BnMultiStateLEDCell(ICell cell, IParentCollectionIndexOfAccess<ICell> access) : base(cell, access)
        {
        }

        /// <summary>
        /// Narrows the base cell to the LED-specific type; if the wrapped cell is not an
        /// IMultiStateLEDCell, this cast throws InvalidCastException on first use.
        /// </summary>
        private IMultiStateLEDCell Cell => (IMultiStateLEDCell)base.Cell;

        /// <summary>
        /// Every read returns a new wrapper over the same underlying LEDStateList, so callers
        /// should not compare results by identity.
        /// </summary>
        public IBnLEDStatesInternal LEDStates
            => new BnLEDStates(Cell.LEDStateList);

        /// <summary>
        /// Built from the same LEDStateList as LEDStates, so both views reflect the same underlying
        /// state list.
        /// </summary>
        public IBnDefaultLEDStateInternal DefaultLedState
            => new BnDefaultLEDState(Cell.LEDStateList);

        IBnLEDStates IBnMultiStateLEDCell.LEDStates
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The name string must equal this explicit getter's full name; a mismatch
                    // fails only when a marshaled call actually happens.
                    var call = (STAInvoker.STACallWrapper<IBnLEDStates>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IBnLEDStates>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCell.get_LEDStates");
                    return m_STAInvoker.Call<IBnLEDStates>(call);
                }
                // The internal result is cast to the public interface, which throws if the
                // returned wrapper does not also implement IBnLEDStates.
                return (IBnLEDStates)((IBnMultiStateLEDCellInternal)this).LEDStates;
            }
        }

        IBnDefaultLEDState IBnMultiStateLEDCell.DefaultLedState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<IBnDefaultLEDState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IBnDefaultLEDState>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCell.get_DefaultLedState");
                    return m_STAInvoker.Call<IBnDefaultLEDState>(call);
                }
                // Same cast pattern as LEDStates: the internal default-state wrapper must also
                // implement IBnDefaultLEDState.
                return (IBnDefaultLEDState)((IBnMultiStateLEDCellInternal)this).DefaultLedState;
            }
        }

        object IBnMultiStateLEDCell.MainVariable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCell.get_MainVariable");
                    return m_STAInvoker.Call<object>(call);
                }
                // The cast resolves through the support interfaces this object gains via its base
                // class, which holds the variable access.
                return ((torneTec.Visualization.Automation.Internal.ISupportsMainVariableInternal)this).MainVariable;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // Setters bind to a void wrapper type that takes the assigned value as its
                    // argument.
                    var call = (STAInvoker.STACallWrapperVoid<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCell.set_MainVariable");
                    m_STAInvoker.Call<object>(call, value);
                    // Returning here keeps the assignment from running a second time on the
                    // calling thread after the marshaled call.
                    return;
                }
                ((torneTec.Visualization.Automation.Internal.ISupportsMainVariableInternal)this).MainVariable = value;
            }
        }

        IViCustomValueConversion IBnMultiStateLEDCell.CustomValueConversion
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<IViCustomValueConversion>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IViCustomValueConversion>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCell.get_CustomValueConversion");
                    return m_STAInvoker.Call<IViCustomValueConversion>(call);
                }
                // The internal conversion object is cast to its public form; it must implement
                // IViCustomValueConversion or the cast throws.
                return (IViCustomValueConversion)((torneTec.Visualization.Automation.Internal.ISupportsMainVariableInternal)this).CustomValueConversion;
            }
        }

        IViDisplaySettingsAndFormats IBnMultiStateLEDCell.DisplaySettings
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<IViDisplaySettingsAndFormats>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IViDisplaySettingsAndFormats>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCell.get_DisplaySettings");
                    return m_STAInvoker.Call<IViDisplaySettingsAndFormats>(call);
                }
                return ((torneTec.Visualization.Automation.Internal.ISupportsDisplaySettingsAndFormatsInternal)this).DisplaySettings;
            }
        }

        IViValueAdjustmentAndIncrements IBnMultiStateLEDCell.ValueAdjustment
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<IViValueAdjustmentAndIncrements>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IViValueAdjustmentAndIncrements>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCell.get_ValueAdjustment");
                    return m_STAInvoker.Call<IViValueAdjustmentAndIncrements>(call);
                }
                return ((torneTec.Visualization.Automation.Internal.ISupportsValueAdjustmentAndIncrementsInternal)this).ValueAdjustment;
            }
        }

        object IBnMultiStateLEDCell.Value
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCell.get_Value");
                    return m_STAInvoker.Call<object>(call);
                }
                // Value is read through the object-typed access interface, so callers receive a
                // boxed value whatever the variable's type.
                return ((torneTec.Visualization.Automation.Internal.ISupportsValueAsObjectInternal)this).Value;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapperVoid<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCell.set_Value");
                    // The marshaled setter passes the new value through the invoker, which hands
                    // it to the set_Value delegate.
                    m_STAInvoker.Call<object>(call, value);
                    return;
                }
                ((torneTec.Visualization.Automation.Internal.ISupportsValueAsObjectInternal)this).Value = value;
            }
        }

        WriteMode IBnMultiStateLEDCell.WriteMode
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<WriteMode>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<WriteMode>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCell.get_WriteMode");
                    return m_STAInvoker.Call<WriteMode>(call);
                }
                // WriteMode is read and written through the same support interface in both
                // directions.
                return ((torneTec.Visualization.Automation.Internal.ISupportsWriteModeInternal)this).WriteMode;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapperVoid<WriteMode>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<WriteMode>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCell.set_WriteMode");
                    m_STAInvoker.Call<WriteMode>(call, value);
                    return;
                }
                ((torneTec.Visualization.Automation.Internal.ISupportsWriteModeInternal)this).WriteMode = value;
            }
        }

        BusCellType IBnMultiStateLEDCell.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<BusCellType>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<BusCellType>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCell.get_Type");
                    return m_STAInvoker.Call<BusCellType>(call);
                }
                // Type comes from the base cell's internal interface rather than anything
                // LED-specific.
                return ((IBnCellInternal)this).Type;
            }
        }

        int IBnMultiStateLEDCell.Index
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCell.get_Index");
                    return m_STAInvoker.Call<int>(call);
                }
                // Index is computed by the internal cell interface, which has the parent access
                // object supplied at construction available for the lookup.
                return ((IBnCellInternal)this).Index;
            }
        }
    }

}
