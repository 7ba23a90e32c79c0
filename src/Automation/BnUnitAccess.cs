/*
 * Exposes the unit text and unit mode of a grid unit accessor to automation clients. The explicit
 * IBnUnitAccess members hand the call to the invoker when InvokeRequired is set, and otherwise
 * forward to the public members. Those public members read and write the accessor, converting
 * modes between BusUnitMode and the accessor's own mode type.
 */
using System;

using torneTec.Common.Automation;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IBnUnitAccess))]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class BnUnitAccess : IBnUnitAccess, IBnUnitAccessInternal
    {
        /// <summary>
        /// The wrapped unit accessor, which holds both the unit text and the mode.
        /// </summary>
        private readonly IUnitAccessor access;


        string IBnUnitAccess.Unit
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapper<string>(delegate { return ((IBnUnitAccess)this).Unit; });
                    return this.m_STAInvoker.Call(callWrapper);
                }
                return ((IBnUnitAccessInternal)this).Unit;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapperVoid<string>(delegate { ((IBnUnitAccess)this).Unit = value; });
                    this.m_STAInvoker.Call(callWrapper, value);
                }
                else
                {
                    ((IBnUnitAccessInternal)this).Unit = value;
                }
            }
        }

        BusUnitMode IBnUnitAccess.Mode
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapper<BusUnitMode>(delegate { return ((IBnUnitAccess)this).Mode; });
                    return this.m_STAInvoker.Call(callWrapper);
                }
                return ((IBnUnitAccessInternal)this).Mode;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapperVoid<BusUnitMode>(delegate { ((IBnUnitAccess)this).Mode = value; });
                    this.m_STAInvoker.Call(callWrapper, value);
                }
                else
                {
                    ((IBnUnitAccessInternal)this).Mode = value;
                }
            }
        }

        /// <summary>
        /// Per-instance invoker, used only by the explicit IBnUnitAccess members.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        public BnUnitAccess(IUnitAccessor access)
        {
            this.access = access;
        }

        #region IBnUnitAccess Members


        public BusUnitMode Mode
        {
            // The stored mode is converted on every read and is not checked.
            get { return access.Mode.Convert(); }
            set
            {
                // Only named BusUnitMode members pass. An integer cast to BusUnitMode that matches
                // no member throws before the accessor is touched, so its mode stays unchanged.
                if (Enum.IsDefined(typeof(BusUnitMode), value))
                {
                    access.Mode = value.Convert();
                }
                else
                {
                    throw new ArgumentOutOfRangeException("no valid mode given");
                }
            }
        }

        public string Unit
        {
            get { return access.Unit; }
            // The unit text is passed through unchanged in both directions.
            set { access.Unit = value; }
        }

        #endregion
    }
}
