/*
 * Exposes the default color of an LED state list to COM automation as an Int32. The internal
 * interface's Color reads and writes list.DefaultColor directly. The explicit public interface
 * Color first asks the STAInvoker whether the call must move to the UI thread. If it must, it
 * binds a delegate back to its own explicit accessor by name and runs that delegate through the
 * invoker. Otherwise it forwards to the internal property.
 */
using System;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.BusNavigator.Automation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
  /// <summary>
  /// With ClassInterfaceType.None no class interface is generated, so COM clients see
  /// IBnDefaultLEDState as the default interface of this class.
  /// </summary>
  [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
  [System.Runtime.InteropServices.ComVisible(true)]
  [System.Runtime.InteropServices.ComDefaultInterface(typeof(IBnDefaultLEDState))]
  public class BnDefaultLEDState : IBnDefaultLEDStateInternal, IBnDefaultLEDState
  {
    /// <summary>
    /// Only the reference is stored; every Color read or write goes straight to this list's
    /// DefaultColor.
    /// </summary>
    private readonly ILEDStateList list;
    //STA invoker for calls executed on Windows Main Thread aka UI-thread aka Single Threaded Apartment
    torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();

    public BnDefaultLEDState(ILEDStateList list)
    {
      this.list = list;
    }

    /// <summary>
    /// Implicitly implements the internal interface's Color, because IBnDefaultLEDState.Color is
    /// implemented explicitly below.
    /// </summary>
    public Int32 Color
    {
      get
      {
        return list.DefaultColor.ToInt32();
      }
      set
      {
        // Sets the value by calling Parse on the current DefaultColor object; no new color object
        // is assigned to the list.
        list.DefaultColor.Parse(value);
      }
    }

    //explicit IBnDefaultLEDState implementation

    Int32 IBnDefaultLEDState.Color
    {
      get
      {

        if (m_STAInvoker.InvokeRequired)
        {
          // The string must match the compiler-generated name of the explicit getter; if the
          // interface or namespace is renamed, CreateDelegate throws ArgumentException at run
          // time.
          var invokeDelegate = (torneTec.Common.Automation.STAInvoker.STACallWrapper<Int32>)Delegate.CreateDelegate(
            typeof(torneTec.Common.Automation.STAInvoker.STACallWrapper<Int32>), this,
            "torneTec.ToolAutomation.ControlDeskNG.IBnDefaultLEDState.get_Color");
          return m_STAInvoker.Call(invokeDelegate);
        }

        // The cast to the internal interface is needed to reach the implicitly implemented
        // property.
        return ((IBnDefaultLEDStateInternal)this).Color;
      }
      set
      {

        if (m_STAInvoker.InvokeRequired)
        {
          var invokeDelegate = (torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<Int32>)Delegate.CreateDelegate(
            typeof(torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<Int32>), this,
            "torneTec.ToolAutomation.ControlDeskNG.IBnDefaultLEDState.set_Color");
          m_STAInvoker.Call(invokeDelegate, value);
          // Returns so that the value is not also set a second time on the calling thread.
          return;
        }

        ((IBnDefaultLEDStateInternal)this).Color = value;
      }
    }

  }
  // end BnDefaultLEDState
}
