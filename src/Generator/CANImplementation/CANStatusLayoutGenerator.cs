using System;
using System.Collections.Generic;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.CANImplementation
{
	/// <summary>
	/// Takes care of generating the can status view
	/// </summary>
    public class CANStatusLayoutGenerator : IGenerator
    {
		#region Fields
		private readonly IRenderer m_Creator;
        /// <summary>
        /// This layouter holds the grid position that every AddLabel and AddCheckBox call is placed
        /// at.
        /// </summary>
        private readonly ILayouter2 tracker;
        private readonly IBnCommunicationMatrix m_Matrix;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="t">Tracker</param>
		/// <param name="c">Creator</param>
		/// <param name="m">Communication matrix to create the view for</param>
        public CANStatusLayoutGenerator(ILayouter2 t, IRenderer c, IBnCommunicationMatrix m)
		{
   			m_Creator = c;
			m_Matrix = m;
       		tracker = t;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Count all nodes with at least one message
		/// </summary>
		/// <param name="nodes">The nodes to check</param>
		/// <returns>Number of nodes with at least one message</returns>
		private int CountNonEmptyNodes(IBnNetworkNodes nodes)
		{
			var result = 0;

			foreach (IBnNetworkNode node in nodes)
			{
				if (HasMessages(node))
				{
					result++;
				}
			}

			return result;
		}

		/// <summary>
		/// check whether the node has any messages
		/// </summary>
		/// <param name="node">The node to check</param>
		/// <returns>true if the node has at least one configured message with a direction</returns>
		private bool HasMessages(IBnNetworkNode node)
		{
			foreach (IBnChannel channel in node.Channels)
			{
				foreach (IBnCANMessage message in channel.BusMessages)
				{
					// Only configured messages with a direction count; null, unconfigured or
					// dirNone messages are skipped.
					if (IsMessageNesc(message))
					{
						return true;
					}
				}
			}

			return false;
		}

		private bool IsMessageNesc(IBnCANMessage message)
		{
			return (message != null) && message.Configured && message.Direction != Direction.dirNone;
		}

		/// <summary>
		/// Create messages
		/// </summary>
		/// <param name="matrix">The communication matrix</param>
		private void CreateMessages(IBnCommunicationMatrix matrix)
		{   
			//get the generator for a TX message
			var tcg = new MessageTXElementGenerator(m_Creator, tracker);

			//initialize the tracker's position
			tracker.InitPosition();
			// Moves up one row so that the header row lands on the first row after the next
			// downward move.
			tracker.Position.Offset(0, -1);

			//add node label etc.
			m_Creator.AddLabel(Resources.DISPLAYNAME_CANStatusLayoutGenerator_CreateMessages_ECU);
			// Each Offset(1, 0) moves to the next column, so the column order here must match the
			// order used in CreateMessage.
			tracker.Position.Offset(1, 0);
			m_Creator.AddLabel(Resources.DISPLAYNAME_CANStatusLayoutGenerator_CreateMessages_Name);
			tracker.Position.Offset(1, 0);
			m_Creator.AddLabel(Resources.DISPLAYNAME_CANStatusLayoutGenerator_CreateMessages_Enable);
			tracker.Position.Offset(1, 0);
			m_Creator.AddLabel(Resources.DISPLAYNAME_CANStatusLayoutGenerator_CreateMessages_Cycle_time);
			tracker.Position.Offset(1, 0);
			m_Creator.AddLabel(Resources.DISPLAYNAME_CANStatusLayoutGenerator_CreateMessages_Cyclic);
            tracker.Position.Offset(1,0);
            m_Creator.AddLabel(Resources.DISPLAYNAME_CANStatusLayoutGenerator_CreateMessages_Kickout);
			// Moves down to the first message row.
			tracker.Position.Offset(0, 1);


			//now create for each node its message lists
            IList<IBnCANMessage> messageList = new List<IBnCANMessage>();
            foreach (IBnNetworkNode node in matrix.NetworkNodes)
			{
				//get node name
                string nodeName = node.Name;

				//cycle through all channels
					//cycle through all messages
				foreach (IBnChannel channel in node.Channels)
				{
					foreach (IBnCANMessage message in channel.BusMessages)
					{
                        // The node list holds alias wrappers, so the inner message is recorded to
                        // match entries in the matrix's own list.
                        var aliasBusMsg = (IAliasBusMessage)message;
                        messageList.Add(aliasBusMsg.InternalMessage);
						//create a message entry
						CreateMessage(message, nodeName,tcg);
					}
				}
			}
            //let's render the messages that are not belonging to any node
            foreach (IBnCANMessage message in matrix.BusMessages)
            {
                // Messages already shown under a node are skipped here, so each one appears once,
                // with an empty node name.
                if (!messageList.Contains(message))
                    CreateMessage(message, string.Empty, tcg);
            }

			//reposition to the desired row
			tracker.ReFitGroup();
		}

		/// <summary>
		/// Create a message  
		/// </summary>
		/// <param name="message">Message to create an entry for</param>
		/// <param name="nodeName">Name of the node</param>
		/// <param name="mc">MessageCreator which should be used to create the message</param>
		private void CreateMessage(IBnCANMessage message, string nodeName, MessageTXElementGenerator mc)
		{
			if (IsMessageNesc(message))
			{
				// Returns to the start column for this row.
				tracker.InitHorizontalPosition();
				//Display Node Name
				if (nodeName!=null)
				    m_Creator.AddLabel(nodeName);
				// The column step happens even when no label is drawn, so the cells stay in their
				// columns.
				tracker.Position.Offset(1, 0);

				//Display Message Name
                string messageName = message.Name;
			    if (messageName != null)
			        m_Creator.AddLabel(messageName);
				tracker.Position.Offset(1, 0);

				//Display Enable
                if (message.TXVariableInfo.En != null)
					mc.CreateMessageEnableWithoutLabel(message.TXVariableInfo.En);
				tracker.Position.Offset(1, 0);

				//Display Cycle time
                if (message.TXVariableInfo.CycleTime != null)
                    mc.CreateCycleTimeWithoutLabel(message.TXVariableInfo.CycleTime, message.TXVariableInfo.CycleTime.Type);
				tracker.Position.Offset(1, 0);

				//Display Cyclic
                if (message.TXVariableInfo.Cyclic!=null)
					mc.CreateCyclicWithoutLabel(message.TXVariableInfo.Cyclic);
                tracker.Position.Offset(1, 0);

                //Display Kickout
                if (message.TXVariableInfo.Kout != null && !string.IsNullOrEmpty(message.TXVariableInfo.Kout.TrcPath))
                    mc.CreateKickOut(message.TXVariableInfo.Kout);

				// Resets the column and then steps one row down; the -1 column offset makes up for
				// the column step that comes with starting the next row.
				tracker.InitHorizontalPosition();
				tracker.Position.Offset(-1, 1);
			}
		}

		/// <summary>
		/// Create the layout used by this instrument
		/// </summary>
		/// <param name="layouter">The layouter to use</param>
		/// <param name="renderer">The renderer to use</param>
		/// <param name="matrix">The CAN Communication matrix</param>
		/// <returns>A linear vertical layout</returns>
		public static LinearVerticalLayout CreateLayout(ILayouter2 layouter, IRenderer renderer, IBnCommunicationMatrix matrix)
		{
			// The matrix argument is not used in building the layout.
			return new LinearVerticalLayout(layouter,renderer);
		}

		/// <summary>
		/// Does the work
		/// </summary>
		public void GenerateLayout()
		{
			LinearVerticalLayout layout = CreateLayout(tracker, m_Creator, m_Matrix);

			//create a group for controlling whole instrument
            layout.NewGroup(new MultiStateLEDCaptionParams(m_Matrix.VariableInfo.VariationRead, Resources.DISPLAYNAME_CAN_STATUS_LAYOUT, BinaryColorSchema.Red_Green, m_Matrix.VariationValue));

			//create global enable switch for softtrigger
			tracker.InitPosition();
			m_Creator.AddLabel(Resources.DISPLAYNAME_CANStatusLayoutGenerator_GenerateLayout_GlobalEnable);
			// The checkbox goes one row below its label.
			tracker.IncrementVerticalPosition();
			m_Creator.AddCheckBox(m_Matrix.VariableInfo.GlobalEnable);

			foreach (IBnNetworkNode node in m_Matrix.NetworkNodes)
			{
                // A node gets an enable switch only if it has shown messages and its ECUEnable has
                // a non-empty TrcPath.
                if (HasMessages(node) && node.VariableInfo.ECUEnable != null && !string.IsNullOrEmpty(node.VariableInfo.ECUEnable.TrcPath))
				{
					// Moves one column right and back up one row, so each node's label and
					// checkbox sit beside the global enable.
					tracker.Position.Offset(1, -1);

					m_Creator.AddLabel(node.Name);
					tracker.IncrementVerticalPosition();
					m_Creator.AddCheckBox(node.VariableInfo.ECUEnable);
				}
			}

			// Fits the group around the cells placed so far before the next group begins.
			tracker.ReFitGroup();

			//create the signal group
            layout.NewGroup(Resources.DISPLAYNAME_CANStatusLayoutGenerator_GenerateLayout_Messages);

			//create all messages
			CreateMessages(m_Matrix);

			//now finish generation
			layout.Finish();
		}
		#endregion
    }
}
