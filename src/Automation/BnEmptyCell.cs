/*
 * Exposes an empty grid cell to COM automation clients. Each explicit IBnEmptyCell property first
 * checks the STAInvoker, re-runs itself through it when the call arrives on another thread, and
 * otherwise reads the value from the base BnCell through IBnCellInternal.
 */
using System.Runtime.InteropServices;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Common.Automation;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IBnEmptyCell))]
    [ComVisible(true)]
    public class BnEmptyCell : BnCell, IBnEmptyCell, IBnEmptyCellInternal
    {
        BusCellType IBnEmptyCell.Type
        {
            get
            {
                // Off the invoker's thread, the same property is called again through Call, so the
                // read happens on that thread and does not recurse there.
                if (m_STAInvoker.InvokeRequired)
                    return m_STAInvoker.Call<BusCellType>(() => ((IBnEmptyCell)this).Type);
                return ((IBnCellInternal)this).Type;
            }
        }

        int IBnEmptyCell.Index
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                    return m_STAInvoker.Call<int>(() => ((IBnEmptyCell)this).Index);
                return ((IBnCellInternal)this).Index;
            }
        }

        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// The cell and index access are passed unchanged to BnCell.
        /// </summary>
        public BnEmptyCell(ICell cell, IParentCollectionIndexOfAccess<ICell> access)
            : base(cell, access) { }

    }
}
