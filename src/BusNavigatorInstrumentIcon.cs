using System;
using System.Windows.Forms;
using torneTec.Common.Interop;
using System.Drawing;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
  public class BusNavigatorInstrumentIcon : IInstrumentIcon, IDisposable
  {
    private Icon m_Icon;

    public BusNavigatorInstrumentIcon()
    {
      // The icon comes from the assembly resources and is released only in Dispose.
      m_Icon = Properties.Resources._021469_16;
    }

    public void Dispose()
    {
      // The native handle is destroyed before the managed Icon is disposed; calling Dispose twice
      // throws because m_Icon is null afterwards.
      torneTec.Common.Interop.Win32Native.User32.DestroyIcon(m_Icon.Handle);
      m_Icon.Dispose();
      m_Icon = null;
    }

    public Icon Icon
    {
      get { return m_Icon; }
    }
  }
}
