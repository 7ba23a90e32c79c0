/*
 * Stacks content vertically in groups through an ILayouter2 and an IRenderer. Each group can have
 * a text caption, optionally colored, or a binary-state LED caption. NewGroup closes the previous
 * non-empty group, opens a new one and stores the new group's caption settings. Those settings are
 * applied only when the group is closed by LeaveSubGroup, which runs on the next NewGroup or on
 * Finish. Call order: construct, then alternate NewGroup and content, then Finish.
 */
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.VariableGrid.GridInterfaces;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.VariableGridImplementation;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation
{
	public class LinearVerticalLayout 
	{
		protected ILayouter2 tracker;
	    private IRenderer renderer;
        private string currentCaption;
        /// <summary>
        /// Stays true until the first NewGroup; while it is true, LeaveSubGroup does nothing.
        /// </summary>
        private bool starting = true;
        private torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration.Color? backColor = null;
        private torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration.Color? foreColor = null;
        /// <summary>
        /// Holds the caption settings for the currently open group until LeaveSubGroup consumes
        /// them.
        /// </summary>
        private MultiStateLEDCaptionParams? ledParams = null;

    
		public LinearVerticalLayout(ILayouter2 t, IRenderer r)
		{
			tracker = t;
            renderer = r;
        }

        /// <summary>
        /// Wraps all later groups in one outer group and adds its caption label between
        /// SetIgnoreRegisterRegions and ReleaseIgnoreRegisterRegions; InitPosition then resets the
        /// position for content.
        /// </summary>
        public LinearVerticalLayout(ILayouter2 t, string caption, IRenderer r) : this(t, r)
		{
            r.SetIgnoreRegisterRegions();
            tracker.CreateAndEnterSingleGroup();
            tracker.SetCaptionPosition();    
            r.AddLabel(caption);
            r.ReleaseIgnoreRegisterRegions();
            tracker.InitPosition();
		}

        /// <summary>
        /// Same outer-group setup as the caption constructor, but the outer caption is an LED
        /// label.
        /// </summary>
        public LinearVerticalLayout(ILayouter2 t, MultiStateLEDCaptionParams p, IRenderer r) : this(t, r)
        {
            r.SetIgnoreRegisterRegions();
            tracker.CreateAndEnterSingleGroup();
            tracker.SetCaptionPosition();    
            r.AddBinaryStateLEDLabel(p.Var, p.DisplayName, p.Schema, p.ActiveValue);
            r.ReleaseIgnoreRegisterRegions();
            tracker.InitPosition();
        }

        public void NewGroup()
        {
            NewGroupInternal();
            ClearParams();
        }

        public void NewGroup(string captionText)
        {
            NewGroupInternal();
            ClearParams();
            // Stored after ClearParams; assigning it first would wipe it.
            currentCaption = captionText;
        }

        /// <summary>
        /// Resets all four caption settings so that one group's caption does not carry over to the
        /// next.
        /// </summary>
        private void ClearParams()
        {
            currentCaption = null;
            backColor = null;
            foreColor = null;
            ledParams = null;
        }

        public void NewGroup(string captionText, Configuration.Color backColor, Configuration.Color foreColor)
        {
            // Colors are assigned after this call because the call clears them.
            NewGroup(captionText);
            this.backColor = backColor;
            this.foreColor = foreColor;
        }

        /// <summary>
        /// The LED settings are stored after ClearParams and survive until LeaveSubGroup uses
        /// and clears them.
        /// </summary>
        public void NewGroup(MultiStateLEDCaptionParams p)
        {
            NewGroupInternal();
            ClearParams();
            this.ledParams = p;
        }

        /// <summary>
        /// When the open group is still empty, no new group is created and it is reused with the
        /// caller's new settings. Example: NewGroup("A") then NewGroup("B") with no content between
        /// gives one group captioned "B".
        /// </summary>
        private void NewGroupInternal()
        {
            if (starting)
            {
                tracker.CreateAndEnterGroup();
            }
            else
            {
                if (!tracker.IsGroupEmpty)
                {
                    LeaveSubGroup();
                    tracker.CreateAndEnterGroup();
                }
            }

            starting = false;
        }

        private void LeaveSubGroup()
		{
            if (!starting)
            {
                // An LED caption takes precedence over a text caption. Text colors are applied
                // only when both colors are set, and each setting is cleared once it is used.
                if (ledParams != null)
                {
                    tracker.SetCaptionPosition();
                    renderer.AddBinaryStateLEDLabel(ledParams.Value.Var,
                        ledParams.Value.DisplayName, ledParams.Value.Schema, 
                        ledParams.Value.ActiveValue);
                    ledParams = null;
                }
                else
                    if (currentCaption != null)
                    {
                        tracker.GetCurrentCaption().Enabled = true;
                        tracker.GetCurrentCaption().Text = currentCaption;
                        if (backColor != null && foreColor != null)
                        {
                            tracker.GetCurrentCaption().BackColor = VariableGridRenderer.ConvertColor(backColor.Value);
                            tracker.GetCurrentCaption().ForeColor = VariableGridRenderer.ConvertColor(foreColor.Value);
                        }
                        currentCaption = null;
                    }
    
                // The group is refitted to its content before the layouter leaves it.
                tracker.ReFitGroup();
                tracker.LeaveSubGroup();
            }
		}

    
        public void Finish()
        {
		    // An empty last group is not closed, so its pending caption is never drawn. If
		    // NewGroup was never called, LeaveSubGroup does nothing.
		    if (!tracker.IsGroupEmpty)
			{
				LeaveSubGroup();
			}
            tracker.Finish();
        }
	}
}
