/*
 * Wraps one grid row for automation clients. The explicit IBnRow members check the row's invoker:
 * if InvokeRequired is set they hand a call to themselves to that invoker, and otherwise they
 * forward to the public IBnRowInternal members. Those public members do the work on the wrapped
 * IRow. Cell access and retyping go through the row's own cell collection. Removal and position
 * lookup are handed to the two parent-collection accessors passed into the constructor.
 */
using System;

using torneTec.Common.Automation;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IBnRow))]
    public class BnRow : IBnRow, IBnRowInternal
    {
        /// <summary>
        /// The wrapped grid row. Every member reads or changes this instance, and Remove and Index
        /// pass it to the parent collection accessors.
        /// </summary>
        private readonly IRow row;
        private IParentCollectionDeleteAccess<IRow> access;
        private IParentCollectionIndexOfAccess<IRow> indexAccess;

        IBnCells IBnRow.Cells
        {
            get
            {
                // When InvokeRequired is true, the wrapper's delegate calls this same explicit
                // member again through Call. On the pass where InvokeRequired is false, the else
                // branch reaches the public implementation, so the real work is written only once.
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapper<IBnCells>(delegate { return ((IBnRow)this).Cells; });
                    return this.m_STAInvoker.Call(callWrapper);
                }
                else
                {
                    return (IBnCells)((IBnRowInternal)this).Cells;
                }
            }
        }

        int IBnRow.Index
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var callWrapper = new STAInvoker.STACallWrapper<int>(delegate { return ((IBnRow)this).Index; });
                    return this.m_STAInvoker.Call(callWrapper);
                }
                return ((IBnRowInternal)this).Index;
            }
        }

        void IBnRow.Remove()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                var callWrapper = new STAInvoker.STACallWrapperVoid(delegate { ((IBnRow)this).Remove(); });
                this.m_STAInvoker.Call(callWrapper);
            }
            else
            {
                ((IBnRowInternal)this).Remove();
            }
        }

        object IBnRow.ChangeCellType(int Index, BusCellType Type)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                var callWrapper = new STAInvoker.STACallWrapper<object, int, BusCellType>(delegate { return ((IBnRow)this).ChangeCellType(Index, Type); });
                return this.m_STAInvoker.Call(callWrapper, Index, Type);
            }
            return ((IBnRowInternal)this).ChangeCellType(Index, Type);
        }

        /// <summary>
        /// Each row wrapper owns its own invoker instance, and only the explicit IBnRow members use
        /// it.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        public BnRow(IRow row, IParentCollectionDeleteAccess<IRow> access, IParentCollectionIndexOfAccess<IRow> indexAccess)
        {
            this.row = row;
            this.access = access;
            this.indexAccess = indexAccess;
        }

        public IBnCellsInternal Cells
        {
            // A new BnCells wrapper is built over row.Cells on every read, so two reads give two
            // different wrapper objects over the same cells.
            get { return new BnCells(row.Cells); }
        }

        /// <summary>
        /// Changes the content of a specified cell of this row.
        /// </summary>
        /// <param name="Index">Index within <see cref="Cells"/></param>
        /// <param name="type">Type of the cell content</param>
        /// <returns>An instance of <see cref="IBnCell"/> containing the new cell content. The concrete object type depends on the given <c>type</c>.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The given type is not a valid <see cref="BusCellType"/></exception>
        /// <category>Visualization Automation</category>
        /// <docexclude/>
        public object ChangeCellType(int Index, BusCellType type)
        {
            // Enum.IsDefined rejects integers cast to BusCellType that match no named member,
            // before Convert maps the public type to the grid's own type.
            if (Enum.IsDefined(typeof(BusCellType), type))
            {
                // The cell at Index is retyped on the row itself. The result is wrapped together
                // with a fresh BnCells view of the same row.
                return BnCell.CreateCell(row.Cells.Get(Index).ChangeType(type.Convert()), new BnCells(row.Cells));
            }
            else
            {
                throw new ArgumentOutOfRangeException("no valid type given");
            }
        }

        /// <summary>
        /// - This method is not intended for client usage -
        /// </summary>
        /// <category>Visualization</category>
        /// <docexclude/>
        public void Remove()
        {
            access.Remove(row);
        }

        public int Index
        {
            // Looked up from the parent collection on each read, so the value follows the row's
            // current position rather than the one it had at construction.
            get { return indexAccess.IndexOf(row); }
        }
    }
}
