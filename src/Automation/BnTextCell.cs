/*
 * Exposes one grid text cell to COM automation. The public Text, BackColor and ForeColor
 * properties read and write the underlying cell through its label and color interfaces, with
 * colors converted to and from int. COM clients reach the explicit IBnTextCell members, since that
 * is the default interface. Each of these checks the STAInvoker. When marshalling is needed, it
 * builds a delegate to the same explicit accessor and passes it to the invoker. Otherwise it
 * forwards to the internal interface implementation.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.AdapterInterface;
using torneTec.Visualization.Instruments.VariableGrid.GridInterfaces;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    [ClassInterface(ClassInterfaceType.None), ComVisible(true), ComDefaultInterface(typeof(IBnTextCell))]
    public class BnTextCell : BnCell, IBnTextCellInternal, IBnLabelableInternal, IBnTextCell
    {
        /// <summary>
        /// The cast throws InvalidCastException if the base cell is not an ITextCell, so the
        /// constructor's cell must be a text cell for the color and text members to work.
        /// </summary>
        private ITextCell Cell
        {
            get { return (ITextCell)base.Cell; }
        }

        /// <summary>
        /// One invoker per cell wrapper; every explicit accessor below asks it whether the call
        /// must be marshalled.
        /// </summary>
        private readonly STAInvoker m_STAInvoker = new STAInvoker();

        public BnTextCell(ICell cell, IParentCollectionIndexOfAccess<ICell> access)
            : base(cell, access)
        {
        }

        public string Text
        {
            get { return ((ILabelableCell) Cell).Text; }
            set { ((ILabelableCell) Cell).Text = value; }
        }

        public int BackColor
        {
            // Convert translates between the cell's color type and the int the automation
            // interface carries, in both the getter and the setter.
            get { return ((IColorAccess) Cell).BackColor.Convert(); }
            set { ((IColorAccess) Cell).BackColor = value.Convert(); }
        }

        public int ForeColor
        {
            get { return ((IColorAccess) Cell).ForeColor.Convert(); }
            set { ((IColorAccess) Cell).ForeColor = value.Convert(); }
        }

		#region STAWrapper

		int IBnTextCell.BackColor
		{
			get
			{
				if (m_STAInvoker.InvokeRequired) {
					// The method name string must match the compiler's name for the explicit
					// accessor, namespace-qualified interface plus get_/set_; renaming the
					// interface, its namespace or the property makes CreateDelegate throw
					// ArgumentException at runtime.
					var del = (STAInvoker.STACallWrapper<int>)
						Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<
						                              int>),
						                        this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCell.get_BackColor");
					return m_STAInvoker.Call<
					int>(del);
				}
				// The cast to IBnTextCellInternal reaches the public BackColor implementation;
				// going through IBnTextCell here would call this same accessor again.
				return ((IBnTextCellInternal) this).BackColor;
			}
			set
			{
				if (m_STAInvoker.InvokeRequired) {
					var del = (STAInvoker.STACallWrapperVoid<int>)
						Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<int>),
						                        this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCell.set_BackColor");
					m_STAInvoker.Call<
					int>(del, value);
					// Returning here keeps the value from also being written directly on the
					// calling thread.
					return;
				}
				((IBnTextCellInternal) this).BackColor = value;
			}
		}

		int IBnTextCell.ForeColor
		{
			get
			{
				if (m_STAInvoker.InvokeRequired) {
					var del = (STAInvoker.STACallWrapper<int>)
						Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<
						                              int>),
						                        this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCell.get_ForeColor");
					return m_STAInvoker.Call<
					int>(del);
				}
				return ((IBnTextCellInternal) this).ForeColor;
			}
			set
			{
				if (m_STAInvoker.InvokeRequired) {
					var del = (STAInvoker.STACallWrapperVoid<int>)
						Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<int>),
						                        this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCell.set_ForeColor");
					m_STAInvoker.Call<
					int>(del, value);
					return;
				}
				((IBnTextCellInternal) this).ForeColor = value;
			}
		}

		BusCellType IBnTextCell.Type
		{
			get	
			{
				if (m_STAInvoker.InvokeRequired) {
					var del = (
						STAInvoker.
						STACallWrapper<BusCellType>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<BusCellType>),
						                                                    this, 
						                                                    "torneTec.ToolAutomation.ControlDeskNG.IBnTextCell.get_Type");
					return m_STAInvoker.Call<BusCellType>(del);
				}
				// Type and Index come from the BnCell base through IBnCellInternal, so only the
				// marshalling is added here.
				return ((IBnCellInternal) this).Type;
			}
		}

		int IBnTextCell.Index
		{
			get	
			{
				if (m_STAInvoker.InvokeRequired) {
					var del = (STAInvoker.STACallWrapper<int>)
                        Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>),
						                        this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCell.get_Index");
					return m_STAInvoker.Call<int>(del);
				}
				return ((IBnCellInternal) this).Index;
			}
		}

		string IBnTextCell.Text
		{
			get
			{
				if (m_STAInvoker.InvokeRequired) {
					var del = (STAInvoker.STACallWrapper<string>)
						Delegate.CreateDelegate(typeof (STAInvoker.STACallWrapper<string>),
						                        this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCell.get_Text");
					return m_STAInvoker.Call<string>(del);
				}
				// Text is reached through IBnLabelableInternal, which the public Text property
				// implements by casting the cell to ILabelableCell.
				return ((IBnLabelableInternal) this).Text;
			}
			set
			{
				if (m_STAInvoker.InvokeRequired) {
					var del = (STAInvoker.STACallWrapperVoid<string>)
						Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>),
						                        this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCell.set_Text");
					// As with the color setters, the wrapped setter runs instead of, not in
					// addition to, the direct assignment below.
					m_STAInvoker.Call<string>(del, value);
					return;
				}
				((IBnLabelableInternal) this).Text = value;
			}
		}

		#endregion
    }
}
