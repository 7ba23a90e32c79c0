/*
 * Wraps a text column header of the variable grid so COM automation clients can read and change
 * its label. The COM-facing Text accessor either routes itself through the STAInvoker or falls
 * back to the public Text property, which casts the stored header to ILabelableCell.
 */
using torneTec.Common.Automation;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.GridInterfaces;
using System.Runtime.InteropServices;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBnTextColumnHeaderCell))]
    public class BnTextColumnHeaderCell : IBnTextColumnHeaderCell, IBnTextColumnHeaderCellInternal, IBnLabelableInternal
    {
        /// <summary>
        /// The header is set once at construction and never checked for null, so a null header
        /// fails only when Text is used.
        /// </summary>
        private readonly ITextColumnHeaderCell header;

        string IBnTextColumnHeaderCell.Text
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> aPIMethWrap = (STAInvoker.STACallWrapper<string>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextColumnHeaderCell.get_Text");
                    return m_STAInvoker.Call(aPIMethWrap);
                }
                else
                    return ((IBnLabelableInternal)this).Text;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<string> aPIMethWrap = (STAInvoker.STACallWrapperVoid<string>)System.Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextColumnHeaderCell.set_Text");
                    m_STAInvoker.Call(aPIMethWrap, value);
                    return;
                }
                else
                    ((IBnLabelableInternal)this).Text = value;
            }
        }

        /// <summary>
        /// As a field initializer, this is assigned before the constructor body runs, despite being
        /// declared after the property.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();
        public BnTextColumnHeaderCell(ITextColumnHeaderCell header)
        {
            this.header = header;
        }

        public string Text
        {
            // Throws InvalidCastException if the header does not also implement ILabelableCell.
            get => ((ILabelableCell)header).Text;
            set => ((ILabelableCell)header).Text = value;
        }
    }
}
