/*
 * Adapts a legacy IColumns collection to the COM-visible IBnColumns interface and to
 * IBnColumnsInternal. Every access wraps the legacy column in a new BnColumn whose parent is this
 * collection, so repeated calls hand out distinct wrapper objects. The explicit IBnColumns members
 * first check m_STAInvoker.InvokeRequired: if it is set, they pass a lambda that calls the same
 * member again through the invoker; otherwise they take the public IBnColumnsInternal path.
 */
using System.Linq;
using torneTec.Common.Automation;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    /// <summary>
    /// Represents a collection of column objects
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IBnColumns))]
    public class BnColumns : IBnColumnsInternal, IParentCollectionDeleteAccess<IColumn>, IBnColumns
    {
        /// <summary>
        /// Legacy collection that holds the actual columns; every member here reads or changes it
        /// by index.
        /// </summary>
        private readonly IColumns columns;
        /// <summary>
        /// Decides for each COM entry point whether the call must be routed through Call instead of
        /// running directly.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Create an BnColumns object by a legacy IColumns object
        /// </summary>
        /// <param name="columns"></param>
        public BnColumns(IColumns columns)
        {
            this.columns = columns;
        }

        /// <summary>
        /// Adds a new column as the last column to the collection
        /// </summary>
        /// <returns></returns>
        public IBnColumnInternal Add()
        {
            // The legacy Add appends the column, and this is passed as parent, which also
            // implements IParentCollectionDeleteAccess<IColumn>.
            return new BnColumn(columns.Add(), this);
        }

        /// <summary>
        /// number of Columns
        /// </summary>
        public int Count
        {
            get { return columns.Count; }
        }

        /// <summary>
        /// Fit
        /// </summary>
        public void Fit()
        {
            foreach (IColumn c in Columns)
                c.Fit();
        }

        /// <summary>
        /// Yields lazily and re-reads Count on each step, so with three columns it yields Get(0),
        /// Get(1) and Get(2).
        /// </summary>
        private System.Collections.Generic.IEnumerable<IColumn> Columns
        {
            get
            {
                for (int i = 0; i < Count; ++i)
                    yield return columns.Get(i);
            }
        }

        /// <summary>
        /// Returns a enumerator to iterated through all elements
        /// </summary>
        /// <returns>enumerator object</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Wraps each legacy column in a new BnColumn only as the enumeration advances, and
            // hands back the result of Wrapp as the enumerator.
            return Columns.Select(x => new BnColumn(x, this)).Wrapp();
        }

        /// <summary>
        /// Adds a new column at the given index position
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public IBnColumnInternal AddAt(int Index)
        {
            return new BnColumn(columns.Insert(Index), this);
        }

        /// <summary>
        /// Returns the column at the given index
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public IBnColumnInternal Item(int Index)
        {
            return new BnColumn(columns.Get(Index), this);
        }

        private void Remove(int index)
        {
            columns.Remove(index);
        }

        /// <summary>
        /// Linear search comparing with Equals against each fetched column; returns the first
        /// matching index, or -1 when none matches.
        /// </summary>
        private int IndexOf(IColumn c)
        {
            for (int i = 0; i < columns.Count; ++i)
            {
                if(c.Equals(columns.Get(i)))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Removal entry for the parent-collection interface: it finds the column by equality and
        /// removes it at that index.
        /// </summary>
        public void Remove(IColumn t)
        {
            Remove(IndexOf(t));
        }

        int IBnColumns.Count
        {
            get
            {
                // The lambda re-enters this same explicit accessor through the invoker, where the
                // check runs again.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> call = () => ((IBnColumns)this).Count;
                    return m_STAInvoker.Call<int>(call);
                }
                // Casting to IBnColumnsInternal reaches the public Count; reading through
                // IBnColumns here would recurse into this accessor.
                return ((IBnColumnsInternal)this).Count;
            }
        }

        System.Collections.IEnumerator IBnColumns.GetEnumerator()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<System.Collections.IEnumerator> call = () => ((IBnColumns)this).GetEnumerator();
                return m_STAInvoker.Call<System.Collections.IEnumerator>(call);
            }
            return ((IBnColumnsInternal)this).GetEnumerator();
        }

        IBnColumn IBnColumns.Add()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IBnColumn> call = () => ((IBnColumns)this).Add();
                return m_STAInvoker.Call<IBnColumn>(call);
            }
            return (IBnColumn)((IBnColumnsInternal)this).Add();
        }

        IBnColumn IBnColumns.Item(int Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IBnColumn, int> call = index => ((IBnColumns)this).Item(index);
                // The index is passed to Call as the argument instead of being captured, using the
                // two-type-parameter wrapper.
                return m_STAInvoker.Call<IBnColumn, int>(call, Index);
            }
            return (IBnColumn)((IBnColumnsInternal)this).Item(Index);
        }

        IBnColumn IBnColumns.AddAt(int Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IBnColumn, int> call = index => ((IBnColumns)this).AddAt(index);
                return m_STAInvoker.Call<IBnColumn, int>(call, Index);
            }
            return (IBnColumn)((IBnColumnsInternal)this).AddAt(Index);
        }
    }
}
