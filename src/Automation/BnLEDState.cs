/*
 * Exposes one LED state of a variable grid through two layers. The public members implement the
 * internal interfaces and read and write straight through to the wrapped ILEDState. The explicit
 * IBnLEDState members first ask m_STAInvoker whether the call must be handed over. When
 * InvokeRequired is true, such a member wraps itself in a delegate and passes it to the invoker;
 * otherwise it calls the matching internal member by casting this. Nothing is cached here, so
 * every read reflects the current ILEDState, and Remove takes that state out of the list that owns
 * it.
 */
using System;
using torneTec.Common.Automation;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    /// <summary>
    /// Automation server object for BnLEDState
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IBnLEDState))]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class BnLEDState : IBnLEDStateInternal, IRangeIncludeMinMaxInternal, IRangeBaseInternal, IBnLEDState
    {
        /// <summary>
        /// The list that holds state. It is only used by Remove, which looks up the state's index
        /// at call time.
        /// </summary>
        private readonly ILEDStateList states;

        /// <summary>
        /// The grid's state object, which every property reads and writes directly. Changes made to
        /// it elsewhere show up here at once.
        /// </summary>
        private readonly ILEDState state;

        /// <summary>
        /// Starts true and is set to false by Remove once the state has been taken out of states.
        /// </summary>
        private bool valid = true;

        /// <summary>
        /// One invoker per instance, created with the object. Every explicit IBnLEDState member
        /// consults it before touching state.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Creates a BnLEDState for a given VariableGridLEDState
        /// </summary>
        /// <param name="state">
        /// Native object state in VaraibleGrid
        /// </param>
        public BnLEDState(ILEDState state, ILEDStateList states)
        {
            // Neither argument is checked, so a null reference is only noticed when a member first
            // dereferences it; for states, that is the first Remove.
            this.state = state;
            this.states = states;
        }

        /// <summary>
        /// LEDState color
        /// </summary>
        public int Color
        {
            get
            {
                // The int returned to callers comes from the state's color through Convert, and
                // the setter passes the int back through Parse. This object never holds its own
                // copy of the color.
                return this.state.Color.Convert();
            }

            set
            {
                this.state.Color.Parse(value);
            }
        }

        /// <summary>
        /// Remove the LEDState
        /// </summary>
        public void Remove()
        {
            // The index is looked up just before removal rather than stored at construction, so
            // earlier insertions or removals in the list cannot make it stale. Only after the
            // removal succeeds is valid cleared.
            this.states.Remove(states.GetIndexOf(state));
            this.valid = false;
        }

        /// <summary>
        /// Specifies whether the maximum value has to be included in the range
        /// </summary>
        public bool IncludeMax
        {
            get
            {
                return this.state.IncludeMax;
            }

            set
            {
                this.state.IncludeMax = value;
            }
        }

        /// <summary>
        /// Specifies whether the minimum value has to be included in the range
        /// </summary>
        public bool IncludeMin
        {
            get
            {
                return this.state.IncludeMin;
            }

            set
            {
                this.state.IncludeMin = value;
            }
        }

        /// <summary>
        /// Gets/sets the converted maximum of the bus display range (state range)
        /// </summary>
        public double RangeMaxConverted
        {
            // All four range properties pass straight through to state; no check is made here that
            // a minimum stays below its maximum.
            get
            {
                return this.state.RangeMaxConverted;
            }

            set
            {
                this.state.RangeMaxConverted = value;
            }
        }

        /// <summary>
        /// Gets/sets the maximum of the bus source range (state range)
        /// </summary>
        public double RangeMaxSource
        {
            get
            {
                return this.state.RangeMaxSource;
            }

            set
            {
                this.state.RangeMaxSource = value;
            }
        }

        /// <summary>
        /// Gets/sets the converted minimum of the bus display range (state range)
        /// </summary>
        public double RangeMinConverted
        {
            get
            {
                return this.state.RangeMinConverted;
            }

            set
            {
                this.state.RangeMinConverted = value;
            }
        }

        /// <summary>
        /// Gets/sets the minimum of the bus source range (state range)
        /// </summary>
        public double RangeMinSource
        {
            get
            {
                return this.state.RangeMinSource;
            }

            set
            {
                this.state.RangeMinSource = value;
            }
        }

        /// <summary>
        /// Each explicit IBnLEDState member follows the same pattern: when a handoff is required, a
        /// delegate that re-enters this same member is given to m_STAInvoker, so when it runs the
        /// InvokeRequired check is made again; otherwise the internal implementation is called
        /// directly.
        /// </summary>
        int IBnLEDState.Color
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The lambda casts to IBnLEDState, not IBnLEDStateInternal, so it goes back
                    // through this dispatching getter rather than straight to the public property.
                    STAInvoker.STACallWrapper<int> _call = () => ((IBnLEDState)this).Color;
                    return m_STAInvoker.Call<int>(_call);
                }
                else
                    return ((IBnLEDStateInternal)this).Color;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The setter's value is passed to Call as a separate argument, and the
                    // delegate receives it as v rather than capturing it.
                    STAInvoker.STACallWrapperVoid<int> _call = v => ((IBnLEDState)this).Color = v;
                    m_STAInvoker.Call<int>(_call, value);
                }
                else
                    ((IBnLEDStateInternal)this).Color = value;
            }
        }
        bool IBnLEDState.IncludeMax
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> _call = () => ((IBnLEDState)this).IncludeMax;
                    return m_STAInvoker.Call<bool>(_call);
                }
                else
                    return ((IRangeIncludeMinMaxInternal)this).IncludeMax;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> _call = v => ((IBnLEDState)this).IncludeMax = v;
                    m_STAInvoker.Call<bool>(_call, value);
                }
                else
                    ((IRangeIncludeMinMaxInternal)this).IncludeMax = value;
            }
        }
        bool IBnLEDState.IncludeMin
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> _call = () => ((IBnLEDState)this).IncludeMin;
                    return m_STAInvoker.Call<bool>(_call);
                }
                else
                    return ((IRangeIncludeMinMaxInternal)this).IncludeMin;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> _call = v => ((IBnLEDState)this).IncludeMin = v;
                    m_STAInvoker.Call<bool>(_call, value);
                }
                else
                    ((IRangeIncludeMinMaxInternal)this).IncludeMin = value;
            }
        }
        double IBnLEDState.RangeMinSource
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<double> _call = () => ((IBnLEDState)this).RangeMinSource;
                    return m_STAInvoker.Call<double>(_call);
                }
                else
                    return ((IRangeBaseInternal)this).RangeMinSource;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<double> _call = v => ((IBnLEDState)this).RangeMinSource = v;
                    m_STAInvoker.Call<double>(_call, value);
                }
                else
                    ((IRangeBaseInternal)this).RangeMinSource = value;
            }
        }
        double IBnLEDState.RangeMaxSource
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<double> _call = () => ((IBnLEDState)this).RangeMaxSource;
                    return m_STAInvoker.Call<double>(_call);
                }
                else
                    return ((IRangeBaseInternal)this).RangeMaxSource;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<double> _call = v => ((IBnLEDState)this).RangeMaxSource = v;
                    m_STAInvoker.Call<double>(_call, value);
                }
                else
                    ((IRangeBaseInternal)this).RangeMaxSource = value;
            }
        }
        double IBnLEDState.RangeMinConverted
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<double> _call = () => ((IBnLEDState)this).RangeMinConverted;
                    return m_STAInvoker.Call<double>(_call);
                }
                else
                    return ((IRangeBaseInternal)this).RangeMinConverted;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<double> _call = v => ((IBnLEDState)this).RangeMinConverted = v;
                    m_STAInvoker.Call<double>(_call, value);
                }
                else
                    ((IRangeBaseInternal)this).RangeMinConverted = value;
            }
        }
        double IBnLEDState.RangeMaxConverted
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<double> _call = () => ((IBnLEDState)this).RangeMaxConverted;
                    return m_STAInvoker.Call<double>(_call);
                }
                else
                    return ((IRangeBaseInternal)this).RangeMaxConverted;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<double> _call = v => ((IBnLEDState)this).RangeMaxConverted = v;
                    m_STAInvoker.Call<double>(_call, value);
                }
                else
                    ((IRangeBaseInternal)this).RangeMaxConverted = value;
            }
        }



        /// <summary>
        /// Remove uses the delegate form with no argument and no result, but otherwise follows the
        /// same dispatch as the properties.
        /// </summary>
        void IBnLEDState.Remove()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid _call = () => ((IBnLEDState)this).Remove();
                m_STAInvoker.Call(_call);
            }
            else
                ((IBnLEDStateInternal)this).Remove();
        }
    }
}
