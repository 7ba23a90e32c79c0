using System.Windows.Forms;
using System.ComponentModel;

using torneTec.Visualization.Instruments.VariableGrid.AdapterInterface;
using torneTec.Visualization.Instruments.VariableGrid.Common;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
    /// <summary>
    /// Represents a region in the variable grid and gives access to the following properties which are relevant for this Instrument:
    /// Enabled.
    /// </summary>
    public class RegionItem
    {
        private IEnableAccess region;
        private IInstrumentAccess instrument;

        /// <summary>
        /// Constructor of the <see cref="RegionItem"/> class.
        /// </summary>
        /// <param name="region">the wrapped interface</param>
        /// <param name="instrument">the access to the instrument</param>
        public RegionItem(IEnableAccess region, IInstrumentAccess instrument)
        {
            this.region = region;
            this.instrument = instrument;
        }

        /// <summary>
        /// <see cref="IEnableAccess.Enabled"/>
        /// </summary>
        [Description("Enabled")]
        public bool Enabled
        {
            get
            {
                return this.region.Enabled;
            }
            // Setting always marks the instrument modified, even when the new value equals the
            // current one.
            set
            {
                this.region.Enabled = value;
                // Marked after the region changes so the instrument's modified state reflects the
                // applied value.
                this.instrument.SetModified();
            }
        }

        /// <summary>
        /// Returns the string representation of the underlying region.
        /// </summary>
        /// <returns>The ToString of the underlying region.</returns>
        public override string ToString()
        {
            return region.ToString();
        }
    }
}
