/*
 * Exposes a collection of grid cells to automation clients. Each IBnCells member first asks the
 * STAInvoker whether the call must be marshaled; if so, it builds a delegate to that same explicit
 * member by its full name and runs it through the invoker, otherwise it forwards to the public
 * IBnCellsInternal member. Those public members read the wrapped ICells directly. Every item read
 * builds a new BnCell wrapper and passes this collection as its parent, so the wrapper can later
 * look up its position through IndexOf.
 */
using torneTec.Common.Automation;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.Instrument.Automation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBnCells))]
    public class BnCells : IBnCells, IBnCellsInternal, IParentCollectionIndexOfAccess<ICell>
    {
        #region Constructor

        /// <summary>
        /// The wrapped cell source; every count, item and index lookup reads it live, so no state
        /// is cached here.
        /// </summary>
        readonly ICells cells;
        /// <summary>
        /// Decides per call whether the caller's thread needs marshaling, and performs that
        /// marshaled call.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        public BnCells(ICells cells)
        {
            this.cells = cells;
        }

        #endregion


        /// <summary>
        /// Lazy sequence that fetches each cell by position from the wrapped source; the loop bound
        /// reads Count again on every step.
        /// </summary>
        private IEnumerable<ICell> Cells
        {
            get
            {
                for (var i = 0; i < Count; i++)
                {
                    yield return cells.Get(i);
                }
            }
        }

        int IBnCells.Count
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The delegate is bound by method name, so this string must match the explicit
                    // interface getter's full name exactly; renaming the interface or its
                    // namespace only fails at runtime.
                    var call = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCells.get_Count");
                    return m_STAInvoker.Call<int>(call);
                }
                // Unmarshaled path: go through the internal interface, which lands on the public
                // Count below.
                return ((IBnCellsInternal)this).Count;
            }
        }
        public int Count => cells.Count;

        IEnumerator IBnCells.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Same by-name binding as in Count, here pointing at the explicit GetEnumerator.
                var call = (STAInvoker.STACallWrapper<IEnumerator>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IEnumerator>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCells.GetEnumerator");
                return m_STAInvoker.Call<IEnumerator>(call);
            }
            return ((IBnCellsInternal)this).GetEnumerator();
        }

        /// <summary>
        /// Each enumeration creates fresh BnCell wrappers, so two passes yield distinct wrapper
        /// objects for the same cell.
        /// </summary>
        public IEnumerator GetEnumerator()
            => Cells.Select(x => BnCell.CreateCell(x, this)).Wrapp();

        object IBnCells.Item(int Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                var call = (STAInvoker.STACallWrapper<object, int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object, int>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnCells.Item");
                return m_STAInvoker.Call<object, int>(call, Index);
            }
            return ((IBnCellsInternal)this).Item(Index);
        }
        /// <summary>
        /// The index goes straight to the wrapped source's Get with no range check here; a new
        /// wrapper is built on every call.
        /// </summary>
        public object Item(int Index)
            => BnCell.CreateCell(cells.Get(Index), this);

        /// <summary>
        /// Comparison uses == on an interface type, which is reference equality; for three cells
        /// where t is the third, the loop returns 2, and any cell not in the source returns -1.
        /// </summary>
        public int IndexOf(ICell t)
        {
            for (var i = 0; i < cells.Count; i++)
            {
                if (t == cells.Get(i))
                    return i;
            }
            return -1;
        }
    }

}
