// Stand-in for the host's visualization common library: the colour provider of an instrument.
using System;
using System.Drawing;

namespace torneTec.Visualization.Common
{
    /// <summary>The colours an instrument draws with.</summary>
    public interface IControlColorProvider
    {
        Color Background { get; set; }
        Color Foreground { get; set; }
    }

    public interface IControlColorProviderEvents
    {
        event EventHandler ColorChanged;
    }

    [Serializable]
    public class ControlColorProvider : IControlColorProvider, IControlColorProviderEvents
    {
        private Color background = SystemColors.Control;
        private Color foreground = SystemColors.ControlText;

        public Color Background
        {
            get { return background; }
            set { Set(ref background, value); }
        }

        public Color Foreground
        {
            get { return foreground; }
            set { Set(ref foreground, value); }
        }

        [field: NonSerialized]
        public event EventHandler ColorChanged;

        private void Set(ref Color field, Color value)
        {
            if (field != value)
            {
                field = value;
                if (ColorChanged != null)
                {
                    ColorChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
