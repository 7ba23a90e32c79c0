// Stand-in for the host's automation colour conversion: a colour as the 32-bit number scripts use.
using System.Drawing;

namespace torneTec.ToolAutomation.ControlDeskNG
{
    /// <summary>
    /// Packs a colour as 0xAARRGGBB (alpha in the top byte) and unpacks it again.
    /// </summary>
    public static class ConversionHelper
    {
        public static Color ConvertUintToColor(uint value)
        {
            return Color.FromArgb((int)(value >> 24), (int)((value >> 16) & 0xFF), (int)((value >> 8) & 0xFF), (int)(value & 0xFF));
        }

        public static uint ConvertColorToUint(Color color)
        {
            return ((uint)color.A << 24) | ((uint)color.R << 16) | ((uint)color.G << 8) | color.B;
        }
    }
}
