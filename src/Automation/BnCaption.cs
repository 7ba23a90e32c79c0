/*
 * Base for automation captions that keeps the caption control and its split container, mapping
 * Visible and Expanded straight onto the container's caption visibility and expanded state;
 * subclasses only supply Type.
 */
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation
{
    public abstract class BnCaption : IBnCaptionInternal
    {
        protected readonly IMultiStateLEDCaption captionControl;
        protected readonly ISplitContainer parentContainer;

        public abstract BusCaptionType Type { get; }

        protected BnCaption(IMultiStateLEDCaption caption, ISplitContainer parentContainer)
        {
            captionControl = caption;
            this.parentContainer = parentContainer;
        }

        /// <summary>
        /// Reads and writes go to the container, not the caption control, so hiding the caption
        /// here changes the container's caption area.
        /// </summary>
        public bool Visible
        {
            get { return parentContainer.CaptionVisible; }
            set { parentContainer.CaptionVisible = value; }
        }

	    public bool Expanded
	    {
		    get { return parentContainer.Expanded;}
		    set { parentContainer.Expanded = value;}
	    }
    }
}
