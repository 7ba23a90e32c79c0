/*
 * Wraps a native LED state list so that it can be reached through two interfaces. The internal
 * interface reads and changes the wrapped list directly. The COM-visible IBnLEDStates has explicit
 * members that first ask an STAInvoker whether the call must be handed off; if so, they re-enter
 * themselves through it. Every lookup, insert and enumerated entry gets a fresh BnLEDState wrapper
 * around the native entry, and each wrapper is also given the whole list. No wrapper is cached.
 */
using System;
using System.Linq;
using System.Collections;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    /// <summary>
    /// Represents the collection of LED states of a <see cref="IBnMultiStateLEDCell"/> cell.
    /// </summary>
    [
    ComDefaultInterface(typeof(IBnLEDStates)),
    ClassInterface(ClassInterfaceType.None),
    ComVisible(true)
    ]
    public class BnLEDStates : IBnLEDStatesInternal, IBnLEDStates
    {
        private readonly ILEDStateList states;
        /// <summary>
        /// Shared by every explicit IBnLEDStates member below, which uses it to decide whether a
        /// call has to be handed off before the wrapped list is touched.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Constructor of the <see cref="BnLEDStates"/> class.
        /// </summary>
        /// <param name="states">the wrapped interface</param>
        public BnLEDStates(ILEDStateList states)
        {
            this.states = states;
        }

        /// <summary>
        /// <see cref="IBnLEDStatesInternal.Add"/>
        /// </summary>
        public IBnLEDStateInternal Add()
        {
            // New states start with both bounds inclusive, as AddAt gives inserted states.
            return new BnLEDState(states.Add(), states) { IncludeMin = true, IncludeMax = true };
        }

        /// <summary>
        /// <see cref="IBnLEDStatesInternal.Count"/>
        /// </summary>
        public int Count
        {
            get
            {
                return states.Count;
            }
        }

        private System.Collections.Generic.IEnumerable<BnLEDState> GetStates()
        {
            // Count is read again on every pass, so the loop follows the native list's current
            // size. If states are added or removed while iterating, the number of entries yielded
            // changes.
            for (int i = 0; i < Count; ++i)
            {
                yield return new BnLEDState(states.Get(i), states);
            }
        }

        /// <summary>
        ///<see cref="IBnLEDStatesInternal.GetEnumerator"/>
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return GetStates().Wrapp();
        }

        /// <summary>
        /// <see cref="IBnLEDStatesInternal.AddAt"/>
        /// </summary>
        public IBnLEDStateInternal AddAt(int index)
        {
            return new BnLEDState(states.Insert(index), states) { IncludeMin = true, IncludeMax = true };
        }

        /// <summary>
        /// <see cref="IBnLEDStatesInternal.Item(Int32)"/>
        /// </summary>
        public IBnLEDStateInternal Item(int index)
        {
            // A new wrapper is made on every call, so two calls with the same index return
            // different objects. The index goes to the native list with no check here.
            return new BnLEDState(states.Get(index), states);
        }

        int IBnLEDStates.Count
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The lambda calls this same member again. When InvokeRequired is false on
                    // that side, the internal Count below answers. The other explicit members
                    // follow the same pattern.
                    return m_STAInvoker.Call<int>(() => ((IBnLEDStates)this).Count);
                }
                return ((IBnLEDStatesInternal)this).Count;
            }
        }

        IEnumerator IBnLEDStates.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                return m_STAInvoker.Call<IEnumerator>(() => ((IBnLEDStates)this).GetEnumerator());
            }
            return ((IBnLEDStatesInternal)this).GetEnumerator();
        }

        IBnLEDState IBnLEDStates.Add()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                return m_STAInvoker.Call<IBnLEDState>(() => ((IBnLEDStates)this).Add());
            }
            // The cast to the COM interface depends on the object built by the internal Add, a
            // BnLEDState, also implementing IBnLEDState; otherwise InvalidCastException is thrown.
            return (IBnLEDState)((IBnLEDStatesInternal)this).Add();
        }

        IBnLEDState IBnLEDStates.AddAt(int Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Index is passed to the invoker as its argument rather than captured by the
                // lambda, and arrives as index in the re-entered call.
                return m_STAInvoker.Call<IBnLEDState, int>(index => ((IBnLEDStates)this).AddAt(index), Index);
            }
            return (IBnLEDState)((IBnLEDStatesInternal)this).AddAt(Index);
        }

        IBnLEDState IBnLEDStates.Item(int Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                return m_STAInvoker.Call<IBnLEDState, int>(index => ((IBnLEDStates)this).Item(index), Index);
            }
            return (IBnLEDState)((IBnLEDStatesInternal)this).Item(Index);
        }
    }
}
