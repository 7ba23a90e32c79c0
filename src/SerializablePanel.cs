using torneTec.Visualization.Instruments.VariableGrid.Common;
using torneTec.Visualization.Layouter;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;


namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
    [Serializable]
    public class SerializablePanel : Panel, ISerializable, IQueryHitPointEx, IDeserializationCallback
    {
        private Control child;

        public SerializablePanel()
            : base()
        { }

        /// <summary>
        /// Restores only the single child that was saved; a null entry leaves the panel empty.
        /// The child is added in OnDeserialization: here it may not be constructed yet.
        /// </summary>
        public SerializablePanel(SerializationInfo info, StreamingContext context)
        {
            child = (Control)info.GetValue("Control", typeof(Control));
        }

        public void OnDeserialization(object sender)
        {
            if (child != null)
            {
                this.Controls.Add(child);
            }
        }
        /// <summary>
        /// Only the first child control is saved; any further children are dropped on
        /// serialization.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) => info.AddValue("Control", Controls.Count > 0 ? Controls[0] : null);

        public InstrRegionType QueryHitPointEx(Point point)
        {
            // Points inside the client area count as the left region and all others as the bottom
            // region, so callers see only these two results.
            if (ClientRectangle.Contains(point))
                return InstrRegionType.Left;
            else
                return InstrRegionType.Bottom;
        }
    }
}
