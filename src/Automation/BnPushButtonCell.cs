/*
 * Wraps a grid push-button cell for automation clients, adding button text and two send values to
 * what the variable-access base cell provides. The internal members read and write the grid cell
 * directly. Each public COM member checks this instance's STAInvoker; if InvokeRequired is true,
 * it wraps a call to itself in a delegate for the invoker, otherwise it forwards to an internal
 * interface. Text goes through the labelable interface. Variable, value, formatting and write-mode
 * members go through the ISupports interfaces, and Type and Index go through IBnCellInternal.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using torneTec.Visualization.Automation;
using torneTec.Common.Automation.Enums;
using COCDNGASLX = torneTec.ToolAutomation.ControlDeskNG;
using VI = torneTec.Visualization.Instruments;
using VIAPI = torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Automation.Internal;
using torneTec.Common.Automation;
using torneTec.Visualization.Instruments.VariableGrid;
using torneTec.ToolAutomation.ControlDeskNG.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(COCDNGASLX.IBnPushButtonCell))]
    public class BnPushButtonCell : BnVariableAccessCell, COCDNGASLX.IBnPushButtonCell, IBnPushButtonCellInternal, IBnLabelableInternal
    {
        /// <summary>
        /// Invoker consulted by every public member below; each instance creates its own.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();
        
        public BnPushButtonCell(VIAPI.ICell cell, IParentCollectionIndexOfAccess<VIAPI.ICell> access)
            : base(cell, access)
        {
        }
        /// <summary>
        /// Narrows the base cell to the push-button API. The cast throws InvalidCastException if
        /// the constructor was given another kind of cell, so that cell must be a push-button cell
        /// for any member here to work.
        /// </summary>
        private VIAPI.IPushButtonCell Cell
        {
            get { return (VIAPI.IPushButtonCell)base.Cell; }
        }

        #region IBnPushButtonCellInternal Members

        /// <summary>
        /// Plain pass-through to the grid cell; no conversion or check is applied in either
        /// direction.
        /// </summary>
        public string Text
        {
            get
            {
                return Cell.Text;
            }
            set
            {
                Cell.Text = value;
            }
        }

        /// <summary>
        /// Each send value is passed straight to the grid cell property of the same name; this
        /// wrapper keeps no copy of it.
        /// </summary>
        public double SendValueConverted
        {
            get
            {
                return Cell.SendValueConverted;
            }
            set
            {
                Cell.SendValueConverted = value;
            }
        }

        public double SendValueSource
        {
            get
            {
                return Cell.SendValueSource;
            }
            set
            {
                Cell.SendValueSource = value;
            }
        }

        #endregion

        #region IBnPushButtonCell Members

        double COCDNGASLX.IBnPushButtonCell.SendValueSource
        {
            get
            {
				// The delegate goes back through this same public member, so the read through the
				// internal interface happens only in the else branch, where InvokeRequired is
				// false.
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<Double> STACall = new STAInvoker.STACallWrapper<Double>(() => ((COCDNGASLX.IBnPushButtonCell)this).SendValueSource);
					return m_STAInvoker.Call(STACall);
				}
				else
				{
					return ((COCDNGASLX.Internal.IBnPushButtonCellInternal)this).SendValueSource;
				}
            }
            set
            {
				if (m_STAInvoker.InvokeRequired)
				{
					// Setters pass the value to Call as the delegate argument v instead of
					// capturing it in the lambda.
					STAInvoker.STACallWrapperVoid<double> STACall = new STAInvoker.STACallWrapperVoid<double>(v => ((COCDNGASLX.IBnPushButtonCell)this).SendValueSource = v);
					m_STAInvoker.Call(STACall, value);
				}
				else
				{
					((COCDNGASLX.Internal.IBnPushButtonCellInternal)this).SendValueSource = value;
				}
            }
        }

        double COCDNGASLX.IBnPushButtonCell.SendValueConverted
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<Double> STACall = new STAInvoker.STACallWrapper<Double>(() => ((COCDNGASLX.IBnPushButtonCell)this).SendValueConverted);
					return m_STAInvoker.Call(STACall);
				}
				else
				{
					return ((COCDNGASLX.Internal.IBnPushButtonCellInternal)this).SendValueConverted;
				}
            }
            set
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<double> STACall = new STAInvoker.STACallWrapperVoid<double>(v => ((COCDNGASLX.IBnPushButtonCell)this).SendValueConverted = v);
					m_STAInvoker.Call(STACall, value);
				}
				else
				{
					((COCDNGASLX.Internal.IBnPushButtonCellInternal)this).SendValueConverted = value;
				}
            }
        }
        string COCDNGASLX.IBnPushButtonCell.Text
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<String> STACall = new STAInvoker.STACallWrapper<String>(() => ((COCDNGASLX.IBnPushButtonCell)this).Text);
					return m_STAInvoker.Call(STACall);
				}
				else
				{
					// Text is routed through IBnLabelableInternal rather than the push-button
					// internal interface. Any change to how that interface's Text is implemented
					// therefore changes this member too.
					return ((COCDNGASLX.Internal.IBnLabelableInternal)this).Text;
				}
            }
            set
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<string> STACall = new STAInvoker.STACallWrapperVoid<string>(v => ((COCDNGASLX.IBnPushButtonCell)this).Text = v);
					m_STAInvoker.Call(STACall, value);
				}
				else
				{
					((COCDNGASLX.Internal.IBnLabelableInternal)this).Text = value;
				}
            }
        }

        object COCDNGASLX.IBnPushButtonCell.MainVariable
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<object> STACall = new STAInvoker.STACallWrapper<object>(() => ((COCDNGASLX.IBnPushButtonCell)this).MainVariable);
					return m_STAInvoker.Call(STACall);
				}
				else
				{
					// MainVariable is not declared in this class. The call resolves to this
					// object's ISupportsMainVariableInternal implementation, and the value passes
					// through unchanged as object.
					return ((torneTec.Visualization.Automation.Internal.ISupportsMainVariableInternal)this).MainVariable;
				}
            }
            set
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<object> STACall = new STAInvoker.STACallWrapperVoid<object>(v => ((COCDNGASLX.IBnPushButtonCell)this).MainVariable = v);
					m_STAInvoker.Call(STACall, value);
				}
				else
				{
					((torneTec.Visualization.Automation.Internal.ISupportsMainVariableInternal)this).MainVariable = value;
				}
            }
        }

        IViCustomValueConversion COCDNGASLX.IBnPushButtonCell.CustomValueConversion
        {
            get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IViCustomValueConversion> STACall = new STAInvoker.STACallWrapper<IViCustomValueConversion>(() => ((COCDNGASLX.IBnPushButtonCell)this).CustomValueConversion);
				return m_STAInvoker.Call(STACall);
				}
				else
				{
					// The internal getter's result is cast to the public conversion interface; an
					// object that does not implement it throws InvalidCastException.
					return (IViCustomValueConversion)((torneTec.Visualization.Automation.Internal.ISupportsMainVariableInternal)this).CustomValueConversion;
				}
			}
		}

        /// <summary>
        /// Only a getter exists, and the object from the internal interface is returned as it is.
        /// </summary>
        torneTec.Visualization.Automation.IViDisplaySettingsAndFormats COCDNGASLX.IBnPushButtonCell.DisplaySettings
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IViDisplaySettingsAndFormats> STACall = new STAInvoker.STACallWrapper<IViDisplaySettingsAndFormats>(() => ((COCDNGASLX.IBnPushButtonCell)this).DisplaySettings);
					return m_STAInvoker.Call(STACall);
				}
				else
				{
					return ((torneTec.Visualization.Automation.Internal.ISupportsDisplaySettingsAndFormatsInternal)this).DisplaySettings;
				}
            }
        }

        /// <summary>
        /// Read-only like DisplaySettings, resolved through
        /// ISupportsValueAdjustmentAndIncrementsInternal.
        /// </summary>
        torneTec.Visualization.Automation.IViValueAdjustmentAndIncrements COCDNGASLX.IBnPushButtonCell.ValueAdjustment
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IViValueAdjustmentAndIncrements> STACall = new STAInvoker.STACallWrapper<IViValueAdjustmentAndIncrements>(() => ((COCDNGASLX.IBnPushButtonCell)this).ValueAdjustment);
					return m_STAInvoker.Call(STACall);
				}
				else
				{
					return ((torneTec.Visualization.Automation.Internal.ISupportsValueAdjustmentAndIncrementsInternal)this).ValueAdjustment;
				}
            }
        }

        object COCDNGASLX.IBnPushButtonCell.Value
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<Object> STACall = new STAInvoker.STACallWrapper<Object>(() => ((COCDNGASLX.IBnPushButtonCell)this).Value);
					return m_STAInvoker.Call(STACall);
				}
				else
				{
					// The value is handed over as object in both directions; this member does no
					// conversion of its own.
					return ((torneTec.Visualization.Automation.Internal.ISupportsValueAsObjectInternal)this).Value;
				}
            }
            set
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<object> STACall = new STAInvoker.STACallWrapperVoid<object>(v => ((COCDNGASLX.IBnPushButtonCell)this).Value = v);
					m_STAInvoker.Call(STACall, value);
				}
				else
				{
					((torneTec.Visualization.Automation.Internal.ISupportsValueAsObjectInternal)this).Value = value;
				}
            }
        }

        WriteMode COCDNGASLX.IBnPushButtonCell.WriteMode
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<WriteMode> STACall = new STAInvoker.STACallWrapper<WriteMode>(() => ((COCDNGASLX.IBnPushButtonCell)this).WriteMode);
					return m_STAInvoker.Call(STACall);
				}
				else
				{
					// The write mode is forwarded unchanged to ISupportsWriteModeInternal.
					return ((torneTec.Visualization.Automation.Internal.ISupportsWriteModeInternal)this).WriteMode;
				}

            }
            set
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<WriteMode> STACall = new STAInvoker.STACallWrapperVoid<WriteMode>(v => ((COCDNGASLX.IBnPushButtonCell)this).WriteMode = v);
					m_STAInvoker.Call(STACall, value);
				}
				else
				{
					((torneTec.Visualization.Automation.Internal.ISupportsWriteModeInternal)this).WriteMode = value;
				}
            }
        }

		COCDNGASLX.BusCellType COCDNGASLX.IBnPushButtonCell.Type
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<COCDNGASLX.BusCellType> STACall = new STAInvoker.STACallWrapper<COCDNGASLX.BusCellType>(() => ((COCDNGASLX.IBnPushButtonCell)this).Type);
					return m_STAInvoker.Call(STACall);
				}
				else
				{
					// Type has no setter here and is read through the generic cell interface
					// rather than a push-button-specific one.
					return ((COCDNGASLX.Internal.IBnCellInternal)this).Type;
				}
            }
        }

        int COCDNGASLX.IBnPushButtonCell.Index
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<Int32> STACall = new STAInvoker.STACallWrapper<Int32>(() => ((COCDNGASLX.IBnPushButtonCell)this).Index);
					return m_STAInvoker.Call(STACall);
				}
				else
				{
					// Read-only, resolved through IBnCellInternal like Type.
					return ((COCDNGASLX.Internal.IBnCellInternal)this).Index;
				}
            }
        }

        #endregion
    }
}
