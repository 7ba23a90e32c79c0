/*
 * Exposes one variable-grid column to automation clients through two interfaces. Members of the
 * internal interface act directly on the wrapped column. Each member of the public COM-visible
 * interface first asks this instance's STAInvoker whether the call must be redirected. If so, it
 * wraps a call to itself in a delegate and hands it to the invoker; if not, it forwards to the
 * matching internal member. Removal goes through the parent collection access given at
 * construction, not through the column itself.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IVG = torneTec.Visualization.Instruments.VariableGrid;
using VIAPI = torneTec.Visualization.Instruments.VariableGrid.API;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using COCDNGASLX = torneTec.ToolAutomation.ControlDeskNG;
using COCDNGASLXInternal = torneTec.ToolAutomation.ControlDeskNG.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(COCDNGASLX.IBnColumn))]
    public class BnColumn : COCDNGASLXInternal.IBnColumnInternal, COCDNGASLX.IBnColumn
    {
        /// <summary>
        /// The grid column that every member reads or changes; it is set once in the constructor
        /// and never replaced.
        /// </summary>
        private readonly VIAPI.IColumn column;
        /// <summary>
        /// Parent collection handle, used only by Remove to delete this column from its owner.
        /// </summary>
        private readonly IParentCollectionDeleteAccess<VIAPI.IColumn> access;

        /// <summary>
        /// Each wrapper has its own invoker, and every public interface member checks its
        /// InvokeRequired before touching the column.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        public BnColumn(VIAPI.IColumn column, IParentCollectionDeleteAccess<VIAPI.IColumn> access)
        {
            this.access = access;
            this.column = column;
        }

        #region IBnColumnInternal Members

        public COCDNGASLXInternal.IBnTextColumnHeaderCellInternal ColumnHeaderCell
        {
            get
            {
                // Each read builds a new wrapper, so two reads return distinct objects. The header
                // cell is first asked to change to the text type and then cast. The cast throws
                // InvalidCastException if ChangeType returns a cell that is not an
                // ITextColumnHeaderCell.
                return new BnTextColumnHeaderCell((VIAPI.ITextColumnHeaderCell)column.ColumnHeaderCell.ChangeType(VIAPI.CellType.Text));
            }
        }

        public COCDNGASLX.BusCellType DefaultType
        {
            get
            {
                // The grid API and the automation interface use different cell type enums, so both
                // directions go through AutomationExtensions.Convert.
                return AutomationExtensions.Convert(column.DefaultType);
            }
            set
            {
                // The setter calls ChangeDefaultCellType instead of assigning a property on the
                // column.
                column.ChangeDefaultCellType(AutomationExtensions.Convert(value));
            }
        }

        public int Width
        {
            get
            {
                return column.Width;
            }
            set
            {
                column.Width = value;
            }
        }

        public void Remove()
        {
            // Removal is asked of the parent collection; this wrapper still holds the column
            // reference afterwards.
            access.Remove(column);
        }

        public void OptimizeWidth()
        {
            column.Fit();
        }

        #endregion


        #region IBnColumn Members

        COCDNGASLX.BusCellType COCDNGASLX.IBnColumn.DefaultType
        {
            get
            {
				// The delegate re-enters this same member, so the actual read through the internal
				// interface happens in the else branch, where InvokeRequired is false.
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<COCDNGASLX.BusCellType> STACall = new STAInvoker.STACallWrapper<COCDNGASLX.BusCellType>(() => ((COCDNGASLX.IBnColumn)this).DefaultType);
					return m_STAInvoker.Call(STACall);
				}
				else
				{
					return ((COCDNGASLXInternal.IBnColumnInternal)this).DefaultType;
				}
            }
            set
            {
				if (m_STAInvoker.InvokeRequired)
				{
					// The value is passed to Call as the delegate argument v rather than captured
					// by the lambda.
					STAInvoker.STACallWrapperVoid<COCDNGASLX.BusCellType> STACall = new STAInvoker.STACallWrapperVoid<COCDNGASLX.BusCellType>(v => ((COCDNGASLX.IBnColumn)this).DefaultType = v);
					m_STAInvoker.Call(STACall, value);
				}
				else
				{
					((COCDNGASLXInternal.IBnColumnInternal)this).DefaultType = value;
				}
            }
        }

        int COCDNGASLX.IBnColumn.Width
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<Int32> STACall = new STAInvoker.STACallWrapper<Int32>(() => ((COCDNGASLX.IBnColumn)this).Width);
					return m_STAInvoker.Call(STACall);
				}
				else
				{
					return ((COCDNGASLXInternal.IBnColumnInternal)this).Width;
				}
            }
            set
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<int> STACall = new STAInvoker.STACallWrapperVoid<int>(v => ((COCDNGASLX.IBnColumn)this).Width = v);
					m_STAInvoker.Call(STACall, value);
				}
				else
				{
					((COCDNGASLXInternal.IBnColumnInternal)this).Width = value;
				}
            }
        }

        COCDNGASLX.IBnTextColumnHeaderCell COCDNGASLX.IBnColumn.ColumnHeaderCell
        {
            get
            {
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<COCDNGASLX.IBnTextColumnHeaderCell> STACall = new STAInvoker.STACallWrapper<COCDNGASLX.IBnTextColumnHeaderCell>(() => ((COCDNGASLX.IBnColumn)this).ColumnHeaderCell);
					return m_STAInvoker.Call(STACall);
				}
				else
				{
					// The internal getter returns a BnTextColumnHeaderCell; this cast needs that
					// object to implement the public header cell interface as well, or it throws
					// InvalidCastException.
					return (COCDNGASLX.IBnTextColumnHeaderCell)((COCDNGASLXInternal.IBnColumnInternal)this).ColumnHeaderCell;
				}
            }
        }

        void COCDNGASLX.IBnColumn.Remove()
        {
			if (m_STAInvoker.InvokeRequired)
			{
				// A method group of the public Remove is wrapped, so the redirected call runs this
				// same InvokeRequired check again.
				STAInvoker.STACallWrapperVoid STACall = new STAInvoker.STACallWrapperVoid(((COCDNGASLX.IBnColumn)this).Remove);
				m_STAInvoker.Call(STACall);
			}
			else
			{
				((COCDNGASLXInternal.IBnColumnInternal)this).Remove();
			}
        }

        void COCDNGASLX.IBnColumn.OptimizeWidth()
        {
			if (m_STAInvoker.InvokeRequired)
			{
				STAInvoker.STACallWrapperVoid STACall = new STAInvoker.STACallWrapperVoid(((COCDNGASLX.IBnColumn)this).OptimizeWidth);
				m_STAInvoker.Call(STACall);
			}
			else
			{
				((COCDNGASLXInternal.IBnColumnInternal)this).OptimizeWidth();
			}
        }

        #endregion
    }
}
