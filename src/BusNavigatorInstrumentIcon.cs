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
      // The Icon owns its native handle and destroys it when disposed; calling Dispose twice
      // throws because m_Icon is null afterwards.
      m_Icon.Dispose();
      m_Icon = null;
    }

    public Icon Icon
    {
      get { return m_Icon; }
    }
  }
}
