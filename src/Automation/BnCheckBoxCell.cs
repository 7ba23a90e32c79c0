/*
 * Exposes a checkbox cell of the bus navigator grid to automation clients, chiefly through COM
 * with IBnCheckBoxCell as the default interface. The public properties read and write the on/off
 * source values, the converted values and the label text directly on the wrapped grid cell. Each
 * explicit IBnCheckBoxCell accessor first asks its STAInvoker whether the call must be marshalled.
 * If so, it binds a delegate to itself by name and hands that delegate to the invoker. Otherwise
 * it reads or writes through one of the internal interfaces that this class or its base
 * implements, so an automation call ends in the same member an internal caller would use.
 */
using torneTec.Common.Automation;
using torneTec.Common.Automation.Enums;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.GridInterfaces;
using System;
using System.Runtime.InteropServices;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    /// <summary>
    /// ClassInterfaceType.None means COM clients see only the listed interfaces, with
    /// IBnCheckBoxCell as the default, so the explicit implementations below are the entry points
    /// reached from COM.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IBnCheckBoxCell))]
    public class BnCheckBoxCell : BnVariableAccessCell, IBnCheckBoxCell, IBnCheckBoxCellInternal, IBnLabelableInternal
    {
        /// <summary>
        /// Each cell gets its own invoker, created with the instance; every explicit accessor below
        /// consults it before touching the cell.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// All cell state is held by the base wrapper; this constructor adds nothing beyond the
        /// invoker field initializer.
        /// </summary>
        public BnCheckBoxCell(ICell cell, IParentCollectionIndexOfAccess<ICell> access) : base(cell, access)
        {
        }

        /// <summary>
        /// Narrows the base cell to the checkbox interface; if the wrapped cell does not implement
        /// ICheckBoxCell, every property that goes through here throws InvalidCastException instead
        /// of returning a default.
        /// </summary>
        private ICheckBoxCell Cell
        {
            get
            {
                return (ICheckBoxCell)(base.Cell);
            }
        }

        /// <summary>
        /// These four on/off properties are plain pass-throughs with no thread check, so they run
        /// on whatever thread calls them; the automation-facing versions further down add the
        /// STAInvoker check.
        /// </summary>
        public double OffValueConverted
        {
            get
            {
                return this.Cell.OffValueConverted;
            }

            set
            {
                this.Cell.OffValueConverted = value;
            }
        }

        public double OffValueSource
        {
            get
            {
                return this.Cell.OffValueSource;
            }

            set
            {
                this.Cell.OffValueSource = value;
            }
        }

        /// <summary>
        /// Same pass-through as the off values; the setter stores the value on the wrapped cell
        /// without any range or consistency check against the off value.
        /// </summary>
        public double OnValueConverted
        {
            get
            {
                return this.Cell.OnValueConverted;
            }

            set
            {
                this.Cell.OnValueConverted = value;
            }
        }

        public double OnValueSource
        {
            get
            {
                return this.Cell.OnValueSource;
            }

            set
            {
                this.Cell.OnValueSource = value;
            }
        }

        /// <summary>
        /// The label belongs to a separate grid interface, so the same wrapped cell is cast to
        /// ILabelableCell; a checkbox cell that is not labelable throws on both get and set.
        /// </summary>
        public string Text
        {
            get
            {
                return ((ILabelableCell)this.Cell).Text;
            }

            set
            {
                ((ILabelableCell)this.Cell).Text = value;
            }
        }

        /// <summary>
        /// Every explicit accessor in this class follows the two-branch shape shown here for
        /// OnValueSource; only the delegate type, the method name string and the internal interface
        /// differ.
        /// </summary>
        double IBnCheckBoxCell.OnValueSource
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The string must equal the metadata name of this explicit accessor, which is
                    // the full interface name followed by get_OnValueSource, so the delegate
                    // targets this same getter; if the interface or its namespace is renamed and
                    // the string is not, CreateDelegate throws ArgumentException when the call is
                    // made, not at build time.
                    var getMethod = (STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<double>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.get_OnValueSource");
                    // The invoker runs the delegate, which re-enters this getter; the else branch
                    // then does the actual read, and its result is returned unchanged.
                    return m_STAInvoker.Call(getMethod);
                }
                else
                {
                    // Casting to the internal interface picks the member that implements
                    // IBnCheckBoxCellInternal, not this explicit IBnCheckBoxCell member, so the
                    // read does not come back here.
                    return ((IBnCheckBoxCellInternal)this).OnValueSource;
                }
            }

            set
            {
                // The setter mirrors the getter: the value goes to the invoker together with a
                // void delegate that names set_OnValueSource, and that call re-enters this setter
                // to reach the else branch.
                if (m_STAInvoker.InvokeRequired)
                {
                    var setMethod = (STAInvoker.STACallWrapperVoid<double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<double>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.set_OnValueSource");
                    m_STAInvoker.Call(setMethod, value);
                }
                else
                {
                    ((IBnCheckBoxCellInternal)this).OnValueSource = value;
                }
            }
        }

        /// <summary>
        /// The name string in each accessor must name its own property; CreateDelegate binds any
        /// accessor with a matching signature, so a copied string naming another double property
        /// would silently send an automation read or write to the wrong value.
        /// </summary>
        double IBnCheckBoxCell.OffValueSource
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var getMethod = (STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<double>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.get_OffValueSource");
                    return m_STAInvoker.Call(getMethod);
                }
                else
                {
                    return ((IBnCheckBoxCellInternal)this).OffValueSource;
                }
            }

            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var setMethod = (STAInvoker.STACallWrapperVoid<double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<double>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.set_OffValueSource");
                    m_STAInvoker.Call(setMethod, value);
                }
                else
                {
                    ((IBnCheckBoxCellInternal)this).OffValueSource = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as OnValueSource, forwarding to the converted on value exposed by
        /// IBnCheckBoxCellInternal.
        /// </summary>
        double IBnCheckBoxCell.OnValueConverted
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var getMethod = (STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<double>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.get_OnValueConverted");
                    return m_STAInvoker.Call(getMethod);
                }
                else
                {
                    return ((IBnCheckBoxCellInternal)this).OnValueConverted;
                }
            }

            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var setMethod = (STAInvoker.STACallWrapperVoid<double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<double>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.set_OnValueConverted");
                    m_STAInvoker.Call(setMethod, value);
                }
                else
                {
                    ((IBnCheckBoxCellInternal)this).OnValueConverted = value;
                }
            }
        }

        /// <summary>
        /// Same pattern again, for the converted off value.
        /// </summary>
        double IBnCheckBoxCell.OffValueConverted
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var getMethod = (STAInvoker.STACallWrapper<double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<double>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.get_OffValueConverted");
                    return m_STAInvoker.Call(getMethod);
                }
                else
                {
                    return ((IBnCheckBoxCellInternal)this).OffValueConverted;
                }
            }

            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var setMethod = (STAInvoker.STACallWrapperVoid<double>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<double>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.set_OffValueConverted");
                    m_STAInvoker.Call(setMethod, value);
                }
                else
                {
                    ((IBnCheckBoxCellInternal)this).OffValueConverted = value;
                }
            }
        }

        /// <summary>
        /// Text uses string-typed wrappers and goes through IBnLabelableInternal rather than
        /// IBnCheckBoxCellInternal, because the label comes from the labelable contract; a null
        /// string is passed along without a check here.
        /// </summary>
        string IBnCheckBoxCell.Text
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var getMethod = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.get_Text");
                    return m_STAInvoker.Call(getMethod);
                }
                else
                {
                    return ((IBnLabelableInternal)this).Text;
                }
            }

            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var setMethod = (STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.set_Text");
                    m_STAInvoker.Call(setMethod, value);
                }
                else
                {
                    ((IBnLabelableInternal)this).Text = value;
                }
            }
        }

        /// <summary>
        /// MainVariable is typed as object, so any value, null included, reaches
        /// ISupportsMainVariableInternal; this accessor does no type check of its own.
        /// </summary>
        object IBnCheckBoxCell.MainVariable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var getMethod = (STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.get_MainVariable");
                    return m_STAInvoker.Call(getMethod);
                }
                else
                {
                    return ((ISupportsMainVariableInternal)this).MainVariable;
                }
            }

            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var setMethod = (STAInvoker.STACallWrapperVoid<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.set_MainVariable");
                    m_STAInvoker.Call(setMethod, value);
                }
                else
                {
                    ((ISupportsMainVariableInternal)this).MainVariable = value;
                }
            }
        }

        /// <summary>
        /// Only a getter is declared, so automation clients can read the conversion object but
        /// cannot replace it through this interface.
        /// </summary>
        IViCustomValueConversion IBnCheckBoxCell.CustomValueConversion
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var getMethod = (STAInvoker.STACallWrapper<IViCustomValueConversion>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IViCustomValueConversion>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.get_CustomValueConversion");
                    return m_STAInvoker.Call(getMethod);
                }
                else
                {
                    // The internal member's result is cast; null passes through, but a non-null
                    // object that does not implement IViCustomValueConversion throws
                    // InvalidCastException here.
                    return (IViCustomValueConversion)((ISupportsMainVariableInternal)this).CustomValueConversion;
                }
            }
        }

        /// <summary>
        /// Getter only; the settings object comes straight from the internal interface without a
        /// cast.
        /// </summary>
        IViDisplaySettingsAndFormats IBnCheckBoxCell.DisplaySettings
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var getMethod = (STAInvoker.STACallWrapper<IViDisplaySettingsAndFormats>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IViDisplaySettingsAndFormats>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.get_DisplaySettings");
                    return m_STAInvoker.Call(getMethod);
                }
                else
                {
                    return ((ISupportsDisplaySettingsAndFormatsInternal)this).DisplaySettings;
                }
            }
        }

        /// <summary>
        /// Getter only as well; the adjustment object is returned as the internal interface
        /// provides it.
        /// </summary>
        IViValueAdjustmentAndIncrements IBnCheckBoxCell.ValueAdjustment
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var getMethod = (STAInvoker.STACallWrapper<IViValueAdjustmentAndIncrements>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IViValueAdjustmentAndIncrements>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.get_ValueAdjustment");
                    return m_STAInvoker.Call(getMethod);
                }
                else
                {
                    return ((ISupportsValueAdjustmentAndIncrementsInternal)this).ValueAdjustment;
                }
            }
        }

        /// <summary>
        /// Value is untyped in both directions: the getter returns whatever
        /// ISupportsValueAsObjectInternal holds, and the setter passes on whatever object the
        /// client supplies.
        /// </summary>
        object IBnCheckBoxCell.Value
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var getMethod = (STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.get_Value");
                    return m_STAInvoker.Call(getMethod);
                }
                else
                {
                    return ((ISupportsValueAsObjectInternal)this).Value;
                }
            }

            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var setMethod = (STAInvoker.STACallWrapperVoid<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.set_Value");
                    m_STAInvoker.Call(setMethod, value);
                }
                else
                {
                    ((ISupportsValueAsObjectInternal)this).Value = value;
                }
            }
        }

        /// <summary>
        /// WriteMode crosses the invoker as the enum itself, using the generic wrappers with
        /// WriteMode as the type argument.
        /// </summary>
        WriteMode IBnCheckBoxCell.WriteMode
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var getMethod = (STAInvoker.STACallWrapper<WriteMode>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<WriteMode>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.get_WriteMode");
                    return m_STAInvoker.Call(getMethod);
                }
                else
                {
                    return ((ISupportsWriteModeInternal)this).WriteMode;
                }
            }

            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var setMethod = (STAInvoker.STACallWrapperVoid<WriteMode>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<WriteMode>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.set_WriteMode");
                    m_STAInvoker.Call(setMethod, value);
                }
                else
                {
                    ((ISupportsWriteModeInternal)this).WriteMode = value;
                }
            }
        }

        /// <summary>
        /// Type and Index are read-only and come from IBnCellInternal; Type reports the kind of
        /// cell as a BusCellType value.
        /// </summary>
        BusCellType IBnCheckBoxCell.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var getMethod = (STAInvoker.STACallWrapper<BusCellType>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<BusCellType>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.get_Type");
                    return m_STAInvoker.Call(getMethod);
                }
                else
                {
                    return ((IBnCellInternal)this).Type;
                }
            }
        }

        /// <summary>
        /// This accessor neither computes nor caches the index; each read goes through the invoker
        /// check and asks IBnCellInternal again.
        /// </summary>
        int IBnCheckBoxCell.Index
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var getMethod = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCheckBoxCell.get_Index");
                    return m_STAInvoker.Call(getMethod);
                }
                else
                {
                    return ((IBnCellInternal)this).Index;
                }
            }
        }
    }
}
