/*
 * Exposes a multi-state LED cell with a background as a COM-visible automation object, adding a
 * label text and a foreground color on top of BnMultiStateLEDCell. Each explicit
 * IBnMultiStateBackgroundLEDCell member here follows one pattern. If the instance's STAInvoker
 * reports InvokeRequired, the accessor builds a delegate to itself by its metadata name and hands
 * it to m_STAInvoker.Call. Otherwise it forwards to the matching internal interface on this same
 * object. The wrapped grid cell is reached through the Cell property, which casts the base class's
 * cell to IMultiStateBackgroundLEDCell and is cast further to ILabelableCell or IColorAccess where
 * needed.
 */
using System;
using System.Text;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.AdapterInterface;
using torneTec.Visualization.Instruments.VariableGrid.GridInterfaces;
using torneTec.Visualization.Automation.Internal;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    /// <summary>
    /// ClassInterfaceType.None stops COM from generating a class interface, so COM clients reach
    /// this object only through its interfaces, with IBnMultiStateBackgroundLEDCell as the default
    /// one.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IBnMultiStateBackgroundLEDCell))]
    public class BnMultiStateBackGroundLEDCell : BnMultiStateLEDCell, IBnMultiStateBackgroundLEDCellInternal, IBnLabelableInternal, IBnMultiStateBackgroundLEDCell
    {
        /// <summary>
        /// Per-instance invoker that every explicit interface accessor below consults to decide
        /// whether the call must go through Call instead of running directly.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();
        /// <summary>
        /// Keeps no state of its own: the cell and the parent index access go to the base class,
        /// and the Cell property below reads the cell back from there.
        /// </summary>
        public BnMultiStateBackGroundLEDCell(ICell cell, IParentCollectionIndexOfAccess<ICell> access)
            : base(cell, access)
        {}

        /// <summary>
        /// Narrows the base class's cell to IMultiStateBackgroundLEDCell; a cell of any other type
        /// makes this cast throw InvalidCastException, and so does every member that relies on it.
        /// </summary>
        private IMultiStateBackgroundLEDCell Cell
        {
            get { return (IMultiStateBackgroundLEDCell)base.Cell; }
        }
        /// <summary>
        /// Reads and writes the label through ILabelableCell, so the wrapped cell must also
        /// implement that interface or the cast throws.
        /// </summary>
        public string Text
        {
            get { return ((ILabelableCell)Cell).Text; }
            set { ((ILabelableCell)Cell).Text = value; }
        }
        /// <summary>
        /// Colors cross the automation boundary as int. AutomationExtensions.Convert translates the
        /// value to the IColorAccess form on set and back on get, so a value that is written and
        /// read again passes through both conversions.
        /// </summary>
        public int ForeColor
        {
            get { return AutomationExtensions.Convert(((IColorAccess)Cell).ForeColor); }
            set { ((IColorAccess)Cell).ForeColor = AutomationExtensions.Convert(value); }
        }

        #region IBnMultiStateBackgroundLEDCell Members

        /// <summary>
        /// The string passed to Delegate.CreateDelegate must be the full metadata name of this
        /// explicit accessor, with namespace and interface included. Renaming the interface or
        /// moving its namespace makes binding fail with ArgumentException at run time rather than
        /// at compile time. When no marshalling is required, the call goes through the internal
        /// interface instead.
        /// </summary>
        int IBnMultiStateBackgroundLEDCell.ForeColor
        {
            get
            {
                return m_STAInvoker.InvokeRequired ?
                    m_STAInvoker.Call((STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.get_ForeColor")) :
                    ((IBnMultiStateBackgroundLEDCellInternal)this).ForeColor;
            }
            // The value is handed to Call together with the delegate. The early return keeps the
            // direct assignment below from running a second time on the calling thread.
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    m_STAInvoker.Call((STAInvoker.STACallWrapperVoid<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<int>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.set_ForeColor"), value);
                    return;
                }
                ((IBnMultiStateBackgroundLEDCellInternal)this).ForeColor= value;
            }    
        }

        /// <summary>
        /// Same routing as ForeColor; the direct path goes through IBnLabelableInternal rather than
        /// through the public Text property.
        /// </summary>
        string IBnMultiStateBackgroundLEDCell.Text
        {
            get
            {
                return m_STAInvoker.InvokeRequired ?
                     m_STAInvoker.Call((STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.get_Text")) :
                    ((IBnLabelableInternal)this).Text;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    m_STAInvoker.Call((STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.set_Text"), value);
                    return;
                }
                ((IBnLabelableInternal)this).Text = value;
            }    
        }
        /// <summary>
        /// The main variable is typed object so COM clients can pass any variant; the direct path
        /// forwards it unchanged to ISupportsMainVariableInternal.
        /// </summary>
        object IBnMultiStateBackgroundLEDCell.MainVariable
        {
            get
            {
                return m_STAInvoker.InvokeRequired ?
                   m_STAInvoker.Call((STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.get_MainVariable")) :
                    ((ISupportsMainVariableInternal)this).MainVariable;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    m_STAInvoker.Call((STAInvoker.STACallWrapperVoid<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.set_MainVariable"), value);
                    return;
                }
                ((ISupportsMainVariableInternal)this).MainVariable = value;
            }    
        }
        /// <summary>
        /// Read-only; the internal interface's result is cast to the public
        /// IViCustomValueConversion type, so an object that does not implement it raises
        /// InvalidCastException.
        /// </summary>
        Visualization.Automation.IViCustomValueConversion IBnMultiStateBackgroundLEDCell.CustomValueConversion
        {
            get
            {
                return m_STAInvoker.InvokeRequired ?
                   m_STAInvoker.Call((STAInvoker.STACallWrapper<Visualization.Automation.IViCustomValueConversion>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Visualization.Automation.IViCustomValueConversion>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.get_CustomValueConversion")) :
                    (Visualization.Automation.IViCustomValueConversion)((ISupportsMainVariableInternal)this).CustomValueConversion;
            }
        }
        /// <summary>
        /// Read-only pass-through; no cast is needed because the internal property already yields a
        /// type assignable to IViDisplaySettingsAndFormats.
        /// </summary>
        Visualization.Automation.IViDisplaySettingsAndFormats IBnMultiStateBackgroundLEDCell.DisplaySettings
        {
            get
            {
                return m_STAInvoker.InvokeRequired ?
                   m_STAInvoker.Call((STAInvoker.STACallWrapper<Visualization.Automation.IViDisplaySettingsAndFormats>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Visualization.Automation.IViDisplaySettingsAndFormats>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.get_DisplaySettings")) :
                    ((ISupportsDisplaySettingsAndFormatsInternal)this).DisplaySettings;
            }
        }
        /// <summary>
        /// Read-only, same shape as DisplaySettings, forwarded to
        /// ISupportsValueAdjustmentAndIncrementsInternal.
        /// </summary>
        Visualization.Automation.IViValueAdjustmentAndIncrements IBnMultiStateBackgroundLEDCell.ValueAdjustment
        {
            get 
            {
                return m_STAInvoker.InvokeRequired ?
                   m_STAInvoker.Call((STAInvoker.STACallWrapper<Visualization.Automation.IViValueAdjustmentAndIncrements>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Visualization.Automation.IViValueAdjustmentAndIncrements>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.get_ValueAdjustment")) :
                    ((ISupportsValueAdjustmentAndIncrementsInternal)this).ValueAdjustment;               
            }
        }
        /// <summary>
        /// The LED state collection from IBnMultiStateLEDCellInternal is cast to IBnLEDStates for
        /// COM clients; an implementation of another type throws InvalidCastException.
        /// </summary>
        torneTec.ToolAutomation.ControlDeskNG.IBnLEDStates IBnMultiStateBackgroundLEDCell.LEDStates
        {
            get
            {
                return m_STAInvoker.InvokeRequired ?
                   m_STAInvoker.Call((STAInvoker.STACallWrapper<torneTec.ToolAutomation.ControlDeskNG.IBnLEDStates>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<torneTec.ToolAutomation.ControlDeskNG.IBnLEDStates>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.get_LEDStates")) :
                    (IBnLEDStates)((IBnMultiStateLEDCellInternal)this).LEDStates;
            }
        }
        
        /// <summary>
        /// Same as LEDStates, but for the default state, which is cast to IBnDefaultLEDState.
        /// </summary>
        torneTec.ToolAutomation.ControlDeskNG.IBnDefaultLEDState IBnMultiStateBackgroundLEDCell.DefaultLedState
        {
            get
            {
                return m_STAInvoker.InvokeRequired ?
                   m_STAInvoker.Call((STAInvoker.STACallWrapper<torneTec.ToolAutomation.ControlDeskNG.IBnDefaultLEDState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<torneTec.ToolAutomation.ControlDeskNG.IBnDefaultLEDState>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.get_DefaultLedState")) :
                    (IBnDefaultLEDState)((IBnMultiStateLEDCellInternal)this).DefaultLedState;
            }
        }

        /// <summary>
        /// Current cell value as object; the setter uses the same pattern as the ForeColor setter,
        /// passing the value to Call and returning early.
        /// </summary>
        object IBnMultiStateBackgroundLEDCell.Value
        {
            get
            {
                return m_STAInvoker.InvokeRequired ?
                   m_STAInvoker.Call((STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.get_Value")) :
                    ((ISupportsValueAsObjectInternal)this).Value;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    m_STAInvoker.Call((STAInvoker.STACallWrapperVoid<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.set_Value"), value);
                    return;
                }
                ((ISupportsValueAsObjectInternal)this).Value = value;
            }    
        }
        /// <summary>
        /// The WriteMode enum passes through unchanged in both directions.
        /// </summary>
        torneTec.Common.Automation.Enums.WriteMode IBnMultiStateBackgroundLEDCell.WriteMode
        {
            get
            {
                return m_STAInvoker.InvokeRequired ?
                     m_STAInvoker.Call((STAInvoker.STACallWrapper<torneTec.Common.Automation.Enums.WriteMode>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<torneTec.Common.Automation.Enums.WriteMode>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.get_WriteMode")) :
                    ((ISupportsWriteModeInternal)this).WriteMode;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    m_STAInvoker.Call((STAInvoker.STACallWrapperVoid<torneTec.Common.Automation.Enums.WriteMode>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<torneTec.Common.Automation.Enums.WriteMode>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.set_WriteMode"), value);
                    return;
                }
                ((ISupportsWriteModeInternal)this).WriteMode= value;
            }    
        }

        /// <summary>
        /// Type and Index are read-only and come from IBnCellInternal on this object, with the same
        /// routing as the members above.
        /// </summary>
        torneTec.ToolAutomation.ControlDeskNG.BusCellType IBnMultiStateBackgroundLEDCell.Type
        {
            get
            {
                return m_STAInvoker.InvokeRequired ?
                    m_STAInvoker.Call((STAInvoker.STACallWrapper<torneTec.ToolAutomation.ControlDeskNG.BusCellType>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<torneTec.ToolAutomation.ControlDeskNG.BusCellType>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.get_Type")) :
                    ((IBnCellInternal)this).Type;
            }
        }
        
        int IBnMultiStateBackgroundLEDCell.Index
        {
            get
            {
                return m_STAInvoker.InvokeRequired ?
                    m_STAInvoker.Call((STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateBackgroundLEDCell.get_Index")) :
                    ((IBnCellInternal)this).Index;
            }
        }
        #endregion
    }
}
