// Stand-in for the host's VariableGrid: the element types of legacy layouts (before version 4) that the importer reads.
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using torneTec.Visualization.Instruments.VariableGrid.AdapterInterface;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.API2;
using torneTec.Visualization.Instruments.VariableGrid.Common;
using torneTec.Visualization.Instruments.VariableGrid.SplitContainer;

namespace torneTec.Visualization.Instruments.VariableGrid.Caption
{
    /// <summary>The caption of a legacy layout: a text with a background LED bound to a variable.</summary>
    [Serializable]
    public class MultiStateBackGroundLEDCaption : Control, ISerializable
    {
        private bool undisposable;

        public MultiStateBackGroundLEDCaption()
        {
            Text = "Caption";
            LEDs = new LEDStateList();
        }

        protected MultiStateBackGroundLEDCaption(SerializationInfo info, StreamingContext context)
        {
            Text = info.GetString("Text");
            Visible = info.GetBoolean("Visible");
            BackColor = (Color)info.GetValue("BackColor", typeof(Color));
            ForeColor = (Color)info.GetValue("ForeColor", typeof(Color));
            LEDs = (LEDStateList)info.GetValue("LEDs", typeof(LEDStateList));
            Manager = (VariableManager)info.GetValue("Manager", typeof(VariableManager));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Text", Text);
            info.AddValue("Visible", Visible);
            info.AddValue("BackColor", BackColor);
            info.AddValue("ForeColor", ForeColor);
            info.AddValue("LEDs", LEDs);
            info.AddValue("Manager", Manager);
        }

        /// <summary>Whether the caption was shown in the legacy layout.</summary>
        public new bool Visible { get; set; }

        public LEDStateList LEDs { get; set; }

        public VariableManager Manager { get; set; }

        /// <summary>The caption's variable has been taken over by another caption and must outlive this one.</summary>
        public void MarkUndisposable()
        {
            undisposable = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !undisposable && Manager != null)
                Manager.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace torneTec.Visualization.Instruments.VariableGrid.Grid
{
    using torneTec.Visualization.Instruments.VariableGrid.Caption;

    /// <summary>A grid of a legacy layout with its own caption.</summary>
    [Serializable]
    public class GridWrapper : GridWrapper2
    {
        public GridWrapper(ISplitContainer parent, IInstrumentAccess access, IControlContainer container)
            : base(parent, access, container)
        {
            MCaption = new MultiStateBackGroundLEDCaption();
        }

        protected GridWrapper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            MCaption = (MultiStateBackGroundLEDCaption)info.GetValue("MCaption", typeof(MultiStateBackGroundLEDCaption));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("MCaption", MCaption);
        }

        public MultiStateBackGroundLEDCaption MCaption { get; private set; }

        public override void Dispose()
        {
            MCaption.Dispose();
            base.Dispose();
        }
    }

    /// <summary>A container of a legacy layout: two elements one below the other, with a caption of its own.</summary>
    [Serializable]
    public class SplitContainerElementWrapper : SplitContainerElement
    {
        public SplitContainerElementWrapper(IInstrumentAccess access, IControlContainer container)
            : base(false, null, access, container)
        {
            MCaption = new MultiStateBackGroundLEDCaption();
        }

        protected SplitContainerElementWrapper(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            MCaption = (MultiStateBackGroundLEDCaption)info.GetValue("MCaption", typeof(MultiStateBackGroundLEDCaption));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("MCaption", MCaption);
        }

        public MultiStateBackGroundLEDCaption MCaption { get; private set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                MCaption.Dispose();
            base.Dispose(disposing);
        }
    }
}
