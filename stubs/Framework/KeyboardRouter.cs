// Stand-in for the host's keyboard handling: the key map of the keyboard contexts and the filter that turns keys into commands.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Keyboard;

namespace torneTec.Visualization.Layouter
{
    /// <summary>
    /// The host's keyboard: a key pressed in a window of the layout is looked up in the keyboard
    /// context of the instrument under the focus, from the innermost context outward. A bound key
    /// is first offered to the instrument (FilterMessage), then its command is run.
    /// </summary>
    public class KeyboardRouter : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;

        /// <summary>The key map the host installs with the instruments: context name and key to command id.</summary>
        public static readonly Dictionary<Tuple<string, Keys>, uint> KeyMap = new Dictionary<Tuple<string, Keys>, uint>
        {
            { Tuple.Create("BusNavigatorInstrument_Selection", Keys.Delete), 37800u },
        };

        private readonly InstrumentCore root;

        public KeyboardRouter(InstrumentCore root)
        {
            this.root = root;
        }

        public bool PreFilterMessage(ref Message m)
        {
            Control window = root.InstrumentContainer == null ? null : root.InstrumentContainer.ContainerWindow as Control;
            Control control = m.Msg == WM_KEYDOWN ? Control.FromChildHandle(m.HWnd) : null;
            if (control == null || window == null || !window.Contains(control))
            {
                return false;
            }
            InstrumentCore instrument = root.GetInstrumentAt(control.PointToScreen(new Point(control.Width / 2, control.Height / 2))) ?? root;
            Keys key = (Keys)(int)m.WParam | Control.ModifierKeys;
            for (IKeyboardContext context = instrument.KeyboardContext; context != null; context = context.Parent)
            {
                uint command;
                if (KeyMap.TryGetValue(Tuple.Create(context.Name, key), out command))
                {
                    return root.FilterMessage(m) || root.ExecuteCommand(command);
                }
            }
            return false;
        }
    }
}
