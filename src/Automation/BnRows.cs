/*
 * Wraps a grid's IRows collection as the COM-visible IBnRows automation collection. Explicit
 * IBnRows members route through m_STAInvoker.Call when InvokeRequired is true, using a delegate
 * bound to the member by name. Otherwise they forward to the public IBnRowsInternal methods. Those
 * methods work on the stored rows and build a fresh BnRow wrapper on every access, passing this
 * object, which also implements the parent-collection index and delete access interfaces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Common.Automation;


namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBnRows))]
    [ClassInterface(ClassInterfaceType.None)]
    public class BnRows : IBnRows, IBnRowsInternal, IParentCollectionDeleteAccess<IRow>, IParentCollectionIndexOfAccess<IRow>
    {
        /// <summary>
        /// Underlying grid rows; set once in the constructor and read by every member, with no
        /// cached copy kept here.
        /// </summary>
        private readonly IRows rows;
        
        #region IBnRows Members

        int IBnRows.Count
        {
            get
            {
                return m_STAInvoker.InvokeRequired ?
                     m_STAInvoker.Call((STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnRows.get_Count")) :
                    ((IBnRowsInternal)this).Count;
            }
        }

        System.Collections.IEnumerator IBnRows.GetEnumerator()
        {
            return m_STAInvoker.InvokeRequired ?
                 m_STAInvoker.Call((STAInvoker.STACallWrapper<System.Collections.IEnumerator>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<System.Collections.IEnumerator>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnRows.GetEnumerator")) :
                ((IBnRowsInternal)this).GetEnumerator();
        }

        IBnRow IBnRows.Add()
        {
            return m_STAInvoker.InvokeRequired ?
                m_STAInvoker.Call((STAInvoker.STACallWrapper<IBnRow>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IBnRow>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnRows.Add")) :
                (IBnRow)((IBnRowsInternal)this).Add();
            
        }

        /// <summary>
        /// Index travels to Call as a separate argument, which matches the two-parameter
        /// STACallWrapper&lt;IBnRow,int&gt; delegate type.
        /// </summary>
        IBnRow IBnRows.Item(int Index)
        {
            return m_STAInvoker.InvokeRequired ?
               m_STAInvoker.Call((STAInvoker.STACallWrapper<IBnRow,int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IBnRow,int>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnRows.Item"),Index) :
                (IBnRow)((IBnRowsInternal)this).Item(Index);
        }

        IBnRow IBnRows.AddAt(int Index)
        {
            return m_STAInvoker.InvokeRequired ?
                m_STAInvoker.Call((STAInvoker.STACallWrapper<IBnRow,int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IBnRow,int>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnRows.AddAt"),Index) :
                (IBnRow)((IBnRowsInternal)this).AddAt(Index);
        }

        #endregion


        private STAInvoker m_STAInvoker = new STAInvoker();

        public BnRows(IRows rows)
        {
            this.rows = rows;
        }

        public IBnRowInternal Add()
        {
            // Adds the row to the underlying grid first, then wraps it; the wrapper receives this
            // collection for both trailing constructor arguments.
            return new BnRow(rows.Add(), this, this);
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            // Wraps lazily, so each row is wrapped only as the enumerator advances. Each call
            // yields new BnRow objects, so wrappers from different calls are never
            // reference-equal.
            return Rows.Select(x => new BnRow(x, this, this)).Wrapp();
        }

        /// <summary>
        /// Reads Count again on every step, so rows added or removed during enumeration change how
        /// far it runs.
        /// </summary>
        private IEnumerable<IRow> Rows
        {
            get
            {
                for (int i = 0; i < Count; i++)
                {
                    yield return rows.Get(i);
                }
            }
        }
        
        public IBnRowInternal AddAt(int Index)
        {
            return new BnRow(rows.Insert(Index), this, this);
        }
        /// <summary>
        /// Each call builds a new wrapper: calling Item(0) twice gives two distinct BnRow objects
        /// around the same IRow.
        /// </summary>
        public IBnRowInternal Item(int Index)
        {
            return new BnRow(rows.Get(Index), this, this);
        }

        private void Remove(int index)
        {
            rows.Remove(index);
        }


        /// <summary>
        /// Linear scan using IRow.Equals that returns -1 when no row matches. For example, with
        /// three rows and r equal to the second, it returns 1 after two comparisons.
        /// </summary>
        public int IndexOf(IRow r)
        {
            for (int i = 0; i < rows.Count; i++)
            {
                if (rows.Get(i).Equals(r))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds the row's position with IndexOf and then removes it by that position, so removal
        /// costs a full scan in the worst case.
        /// </summary>
        public void Remove(IRow t)
        {
            Remove(this.IndexOf(t));
        }
    }
}
