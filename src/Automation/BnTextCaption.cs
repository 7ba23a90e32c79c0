/*
 * Wraps a bus caption control as a COM-visible automation object exposing text, colors, type,
 * visibility and expanded state. The internal interface members read and write the wrapped caption
 * control directly, converting colors between the control's color type and plain ints. Each
 * explicit IBnTextCaption member first asks the shared STAInvoker whether the call must be
 * marshalled. If so, it binds a delegate to its own explicit accessor by name and hands it to the
 * invoker. Otherwise it forwards to the matching internal interface member.
 */
using System;
using System.Runtime.InteropServices;

using AdaptionInterface = torneTec.Visualization.Instruments.VariableGrid.AdapterInterface;
using GridAPI = torneTec.Visualization.Instruments.VariableGrid.API;

using torneTec.Common.Automation;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    [ClassInterface(ClassInterfaceType.None),
     ComDefaultInterface(typeof(ToolAutomation.ControlDeskNG.IBnTextCaption)),
     ComVisible(true)]
    public class BnTextCaption : BnCaption, IBnTextCaptionInternal, IBnLabelableInternal, IBnTextCaption
    {
        /// <summary>
        /// One invoker serves every explicit accessor, so all of them use the same marshalling
        /// decision.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Passes the caption and its parent container to the base class and adds no state besides
        /// the invoker field.
        /// </summary>
        public BnTextCaption(GridAPI.IMultiStateLEDCaption caption, GridAPI.ISplitContainer parentContainer)
            : base(caption, parentContainer)
        {
        }

        #region Implementation of IBnCaptionInternal

        /// <summary>
        /// Fixed value: a text caption always reports BusText, whatever the control's contents.
        /// </summary>
        public override ToolAutomation.ControlDeskNG.BusCaptionType Type
        {
            get { return BusCaptionType.BusText; }
        }

        #endregion

        #region Implementation of IBnTextCaptionInternal

        /// <summary>
        /// Goes straight to the caption control with no thread check; automation callers reach it
        /// through the explicit IBnTextCaption.Text accessor.
        /// </summary>
        public string Text
        {
            get
            {
                return this.captionControl.Text;
            }
            set
            {
                this.captionControl.Text = value;
            }
        }

        /// <summary>
        /// Colors cross the automation boundary as ints; Convert maps them to and from the
        /// control's color type in each direction.
        /// </summary>
        public int BackColor
        {
            get { return this.captionControl.BackColor.Convert(); }
            set { this.captionControl.BackColor = value.Convert(); }
        }

        public int ForeColor
        {
            get { return this.captionControl.ForeColor.Convert(); }
            set { this.captionControl.ForeColor = value.Convert(); }
        }
        #endregion

        #region Implementation of IBnTextCaption

		#region Implementation of IBnTextCaption


		/// <summary>
		/// The delegate is bound by the accessor's full metadata name, namespace and interface
		/// included. Renaming the interface or its namespace makes Delegate.CreateDelegate throw at
		/// run time rather than fail at compile time.
		/// </summary>
		int IBnTextCaption.BackColor
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					// The delegate targets this same getter, so whichever thread the invoker runs
					// it on repeats the InvokeRequired check.
					var _del = (STAInvoker.STACallWrapper<System.Int32>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<System.Int32>),
						this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCaption.get_BackColor");

					return m_STAInvoker.Call<System.Int32>(_del);
				}
				else
				{
					return ((IBnTextCaptionInternal)this).BackColor;
				}
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var _del = (STAInvoker.STACallWrapperVoid<System.Int32>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapperVoid<System.Int32>),
						this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCaption.set_BackColor");
					// Setters use the void wrapper type and pass the new value through the invoker
					// along with the delegate.
					m_STAInvoker.Call<System.Int32>(_del, value);
				}
				else
				{
					((IBnTextCaptionInternal)this).BackColor = value;
				}
			}
		}
		/// <summary>
		/// Same marshal-or-forward pattern as BackColor, bound to the ForeColor accessor names.
		/// </summary>
		int IBnTextCaption.ForeColor
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var _del = (STAInvoker.STACallWrapper<System.Int32>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<System.Int32>),
						this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCaption.get_ForeColor");

					return m_STAInvoker.Call<System.Int32>(_del);
				}
				else
				{
					return ((IBnTextCaptionInternal)this).ForeColor;
				}
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var _del = (STAInvoker.STACallWrapperVoid<System.Int32>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapperVoid<System.Int32>),
						this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCaption.set_ForeColor");
					m_STAInvoker.Call<System.Int32>(_del, value);
				}
				else
				{
					((IBnTextCaptionInternal)this).ForeColor = value;
				}
			}
		}
		/// <summary>
		/// Read-only. The direct path goes through IBnCaptionInternal.Type, which this class
		/// overrides to return BusText.
		/// </summary>
		BusCaptionType IBnTextCaption.Type
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var _del = (STAInvoker.STACallWrapper<BusCaptionType>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<BusCaptionType>),
						this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCaption.get_Type");

					return m_STAInvoker.Call<BusCaptionType>(_del);
				}
				else
				{
					return ((IBnCaptionInternal)this).Type;
				}
			}
		}
		/// <summary>
		/// Visible and Expanded forward to the IBnCaptionInternal members instead of the caption
		/// control.
		/// </summary>
		bool IBnTextCaption.Visible
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var _del = (STAInvoker.STACallWrapper<System.Boolean>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<System.Boolean>),
						this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCaption.get_Visible");

					return m_STAInvoker.Call<System.Boolean>(_del);
				}
				else
				{
					return ((IBnCaptionInternal)this).Visible;
				}
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var _del = (STAInvoker.STACallWrapperVoid<System.Boolean>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapperVoid<System.Boolean>),
						this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCaption.set_Visible");
					m_STAInvoker.Call<System.Boolean>(_del, value);
				}
				else
				{
					((IBnCaptionInternal)this).Visible = value;
				}
			}
		}
		bool IBnTextCaption.Expanded
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var _del = (STAInvoker.STACallWrapper<System.Boolean>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<System.Boolean>),
						this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCaption.get_Expanded");

					return m_STAInvoker.Call<System.Boolean>(_del);
				}
				else
				{
					return ((IBnCaptionInternal)this).Expanded;
				}
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var _del = (STAInvoker.STACallWrapperVoid<System.Boolean>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapperVoid<System.Boolean>),
						this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCaption.set_Expanded");
					m_STAInvoker.Call<System.Boolean>(_del, value);
				}
				else
				{
					((IBnCaptionInternal)this).Expanded = value;
				}
			}
		}
		/// <summary>
		/// Text forwards through IBnLabelableInternal. That interface's Text is the member that
		/// reads and writes the caption control.
		/// </summary>
		string IBnTextCaption.Text
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var _del = (STAInvoker.STACallWrapper<System.String>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapper<System.String>),
						this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCaption.get_Text");

					return m_STAInvoker.Call<System.String>(_del);
				}
				else
				{
					return ((IBnLabelableInternal)this).Text;
				}
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var _del = (STAInvoker.STACallWrapperVoid<System.String>)Delegate.CreateDelegate(
						typeof(STAInvoker.STACallWrapperVoid<System.String>),
						this, "torneTec.ToolAutomation.ControlDeskNG.IBnTextCaption.set_Text");
					m_STAInvoker.Call<System.String>(_del, value);
				}
				else
				{
					((IBnLabelableInternal)this).Text = value;
				}
			}
		}
		#endregion


        #endregion
    }
}
