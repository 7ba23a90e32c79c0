/*
 * Exposes a multi-state LED caption from the variable grid as a COM automation object. The
 * constructor wraps the given caption and builds a BnVariableAccess from that caption's
 * VariableManager. WriteMode, Value, MainVariable and CustomValueConversion go to that access
 * object, while text, fore color and LED states are read from and written to the caption itself.
 * The explicit IBnMultiStateLEDCaption members are the COM-facing surface. Each one asks the
 * STAInvoker whether the call must be marshaled; if so, it re-runs itself through the invoker, and
 * otherwise it forwards to the matching public or internal member.
 */
using System;
using System.Runtime.InteropServices;

using torneTec.Common.Automation;
using torneTec.Common.Automation.Enums;

using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;

using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;


using torneTec.Visualization.Instruments.VariableGrid;
using torneTec.Visualization.Instruments.VariableGrid.API;


namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
	/// <summary>
	/// ClassInterfaceType.None stops .NET from generating a class interface, so COM clients see
	/// only the implemented interfaces, with IBnMultiStateLEDCaption as the default one.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IBnMultiStateLEDCaption))]
	public class BnMultiStateLEDCaption : BnCaption, IBnMultiStateLEDCaptionInternal, IBnLabelableInternal, ISupportsMainVariableInternal, ISupportsValueAsObjectInternal, ISupportsWriteModeInternal, ISupportsDisplaySettingsInternal, IBnMultiStateLEDCaption
	{
		/// <summary>
		/// The wrapped caption; Text, ForeColor, the LED state wrappers and DisplaySettings all
		/// read it directly on every access.
		/// </summary>
		private IMultiStateLEDCaption caption;

		/// <summary>
		/// Created once in the constructor and shared by the four variable-related properties, so
		/// they all act on the same variable state.
		/// </summary>
		private BnVariableAccess access;

		public WriteMode WriteMode
		{
			get
			{
				return access.WriteMode;
			}
			set
			{
				access.WriteMode = value;
			}
		}

		public object Value
		{
			get
			{
				return access.Value;
			}
			set
			{
				access.Value = value;
			}
		}

		public object MainVariable
		{
			get
			{
				return access.MainVariable;
			}
			set
			{
				access.MainVariable = value;
			}
		}

		public ICustomValueConversionInternal CustomValueConversion
		{
			get
			{
				return access.CustomValueConversion;
			}
		}

		/// <summary>
		/// One invoker per instance; its InvokeRequired flag decides, in every explicit member
		/// below, whether to marshal or run directly.
		/// </summary>
		private STAInvoker m_STAInvoker = new STAInvoker();

		/// <summary>
		/// The caption must also implement IVariableAccessCell, and its VariableManager must be a
		/// VariableManager; otherwise the as-cast yields null and the member access throws, or the
		/// cast throws InvalidCastException.
		/// </summary>
		public BnMultiStateLEDCaption(IMultiStateLEDCaption caption, torneTec.Visualization.Instruments.VariableGrid.API.ISplitContainer parentContainer)
			: base(caption, parentContainer)
		{
			this.caption = caption;
			// The caption is stored first, but the variable access depends only on the constructor
			// argument, so the order of these two lines does not matter.
			access = new BnVariableAccess((VariableManager)(caption as IVariableAccessCell).VariableManager);
		}

		#region IBnMultiStateLEDCaptionInternal Members

		public string Text
		{
			get { return caption.Text; }
			set { caption.Text = value; }
		}

		public IBnLEDStatesInternal LEDStates
		{
			// A new wrapper is created on every read, so two reads return distinct objects over
			// the same LEDStateList.
			get { return new BnLEDStates(caption.LEDStateList); }
		}

		public IBnDefaultLEDStateInternal DefaultLedState
		{
			// Wraps the same LEDStateList as LEDStates, so a change made through either wrapper is
			// visible through the other.
			get { return new BnDefaultLEDState(caption.LEDStateList); }
		}

		#endregion

		public override BusCaptionType Type
		{
			get
			{
				// A fixed value that identifies this caption kind among the other bus caption
				// types.
				return BusCaptionType.biCapMultiStateLed;
			}
		}

		public int ForeColor
		{
			get
			{
				// Converts the caption's color to the int form used by automation; the setter
				// below converts back the other way.
				return AutomationExtensions.Convert(caption.ForeColor);
			}
			set
			{
				caption.ForeColor = AutomationExtensions.Convert(value);
			}
		}


		#region ISupportsDisplaySettings Member

		public IViDisplaySettings DisplaySettings
		{
			get
			{
				// Read fresh from the VariableManager on every get, not through the access field.
				return ((VariableManager)(caption as IVariableAccessCell).VariableManager).DisplaySettingsAccessor;
			}
		}

		#endregion

		#region IBnMultiStateLEDCaption Members

		int IBnMultiStateLEDCaption.ForeColor
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					// The string must exactly match the full name of this explicit accessor,
					// including the interface namespace. If the interface is renamed or moved,
					// CreateDelegate fails with an ArgumentException.
					STAInvoker.STACallWrapper<int> callWrapper = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.get_ForeColor");
					// The delegate re-enters this same getter on the invoker's thread. That only
					// ends if InvokeRequired is false there, so the direct branch is taken.
					return m_STAInvoker.Call<int>(callWrapper);
				}

				// The direct path goes through the public ForeColor, so the int conversion happens
				// in one place.
				return this.ForeColor;
			}

			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<int> callWrapper = (STAInvoker.STACallWrapperVoid<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<int>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.set_ForeColor");
					m_STAInvoker.Call<int>(callWrapper, value);
					// Returning here keeps the value from also being applied on the calling thread
					// after the marshaled call.
					return;
				}

				this.ForeColor = value;
				return;
			}
		}

		IBnLEDStates IBnMultiStateLEDCaption.LEDStates
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IBnLEDStates> callWrapper = (STAInvoker.STACallWrapper<IBnLEDStates>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IBnLEDStates>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.get_LEDStates");
					return m_STAInvoker.Call<IBnLEDStates>(callWrapper);
				}

				// The internal wrapper is cast to the public interface; BnLEDStates must implement
				// IBnLEDStates or this throws InvalidCastException.
				return (IBnLEDStates)this.LEDStates;
			}
		}

		IBnDefaultLEDState IBnMultiStateLEDCaption.DefaultLedState
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IBnDefaultLEDState> callWrapper = (STAInvoker.STACallWrapper<IBnDefaultLEDState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IBnDefaultLEDState>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.get_DefaultLedState");
					return m_STAInvoker.Call<IBnDefaultLEDState>(callWrapper);
				}

				// Same cast pattern as LEDStates: BnDefaultLEDState must implement
				// IBnDefaultLEDState.
				return (IBnDefaultLEDState)this.DefaultLedState;
			}
		}

		object IBnMultiStateLEDCaption.MainVariable
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<object> callWrapper = (STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.get_MainVariable");
					return m_STAInvoker.Call<object>(callWrapper);
				}

				// Forwards to the public property, which passes the value on to the shared
				// variable access.
				return this.MainVariable;
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<object> callWrapper = (STAInvoker.STACallWrapperVoid<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.set_MainVariable");
					m_STAInvoker.Call<object>(callWrapper, value);
					return;
				}

				this.MainVariable = value;
				return;
			}
		}

		IViCustomValueConversion IBnMultiStateLEDCaption.CustomValueConversion
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IViCustomValueConversion> callWrapper = (STAInvoker.STACallWrapper<IViCustomValueConversion>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IViCustomValueConversion>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.get_CustomValueConversion");
					return m_STAInvoker.Call<IViCustomValueConversion>(callWrapper);
				}

				// Casts the internal conversion object returned by the access field to the public
				// interface type.
				return (IViCustomValueConversion)this.CustomValueConversion;
			}
		}

		IViDisplaySettings IBnMultiStateLEDCaption.DisplaySettings
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<IViDisplaySettings> callWrapper = (STAInvoker.STACallWrapper<IViDisplaySettings>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IViDisplaySettings>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.get_DisplaySettings");
					return m_STAInvoker.Call<IViDisplaySettings>(callWrapper);
				}

				// The public DisplaySettings already has the interface type, so no cast is needed
				// here.
				return this.DisplaySettings;
			}
		}

		object IBnMultiStateLEDCaption.Value
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<object> callWrapper = (STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.get_Value");
					return m_STAInvoker.Call<object>(callWrapper);
				}

				return this.Value;
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<object> callWrapper = (STAInvoker.STACallWrapperVoid<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<object>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.set_Value");
					m_STAInvoker.Call<object>(callWrapper, value);
					return;
				}

				this.Value = value;
				return;
			}
		}

		BusCaptionType IBnMultiStateLEDCaption.Type
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<BusCaptionType> callWrapper = (STAInvoker.STACallWrapper<BusCaptionType>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<BusCaptionType>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.get_Type");
					return m_STAInvoker.Call<BusCaptionType>(callWrapper);
				}

				// The cast routes the read through IBnCaptionInternal, which this class does not
				// declare itself, so it reaches the implementation inherited through BnCaption.
				return ((IBnCaptionInternal)this).Type;
			}
		}

		bool IBnMultiStateLEDCaption.Visible
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<bool> callWrapper = (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.get_Visible");
					return m_STAInvoker.Call<bool>(callWrapper);
				}

				// This class has no Visible member of its own, so both the getter and setter reach
				// it only through the IBnCaptionInternal cast.
				return ((IBnCaptionInternal)this).Visible;
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<bool> callWrapper = (STAInvoker.STACallWrapperVoid<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<bool>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.set_Visible");
					m_STAInvoker.Call<bool>(callWrapper, value);
					return;
				}

				((IBnCaptionInternal)this).Visible = value;
				return;
			}
		}

		bool IBnMultiStateLEDCaption.Expanded
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<bool> callWrapper = (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.get_Expanded");
					return m_STAInvoker.Call<bool>(callWrapper);
				}

				// Expanded follows the same route as Visible: the value is held behind the caption
				// interface, not by this class.
				return ((IBnCaptionInternal)this).Expanded;
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<bool> callWrapper = (STAInvoker.STACallWrapperVoid<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<bool>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.set_Expanded");
					m_STAInvoker.Call<bool>(callWrapper, value);
					return;
				}

				((IBnCaptionInternal)this).Expanded = value;
				return;
			}
		}

		string IBnMultiStateLEDCaption.Text
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapper<string> callWrapper = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.get_Text");
					return m_STAInvoker.Call<string>(callWrapper);
				}

				// Returns the caption's text unchanged; no conversion happens on either path.
				return this.Text;
			}
			set
			{
				if (m_STAInvoker.InvokeRequired)
				{
					STAInvoker.STACallWrapperVoid<string> callWrapper = (STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this, "torneTec.ToolAutomation.ControlDeskNG.IBnMultiStateLEDCaption.set_Text");
					m_STAInvoker.Call<string>(callWrapper, value);
					return;
				}

				// Assigns through the public Text, which writes straight to the wrapped caption.
				this.Text = value;
				return;
			}
		}


		#endregion
	}
}
