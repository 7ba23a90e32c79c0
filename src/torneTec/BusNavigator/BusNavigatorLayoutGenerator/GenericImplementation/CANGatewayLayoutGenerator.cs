/*
 * Generates the layout of a CAN gateway instrument as two groups, one per direction, each a table
 * with one header row and one row per gateway filter. GenerateLayout opens a LinearVerticalLayout
 * group, draws the header row at a fixed position, resets the layouter and lets CreateNetworkNodes
 * write the filter rows for the nodes of one of the gateway's two controllers. The renderer writes
 * every cell, and the code moves the layouter's position with Position.Offset after each one, so
 * the order of calls fixes each value's column. J1939 filters get three extra cells after the six
 * shared CAN cells.
 */
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.VariableGridImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties;
using torneTec.Visualization.Instruments.VariableGrid.Common;
using System.Collections.Generic;

namespace torneTec.BusNavigator.BusNavigatorLayoutGenerator.GenericImplementation
{
    /// <summary>
    /// Generator for a CanGatewayGUI.
    /// </summary>
    public class CANGatewayLayoutGenerator : IGenerator
    {
        /// <summary>
        /// Used as group titles here and by the legacy importer, so both produce the same headings
        /// for the two directions.
        /// </summary>
        public const string CanBus1ToCanBus2 = "CAN Bus 1 ==> CAN Bus 2";
        public const string CanBus2ToCanBus1 = "CAN Bus 1 <== CAN Bus 2";
        private IBnGateway m_Gateway;
        private IRenderer m_Creator;
        /// <summary>
        /// Sets the gateway, the layouter and the renderer.
        /// </summary>
        /// <param name="gw">The gateway.</param>
        /// <param name="t">The layouter.</param>
        /// <param name="c">The renderer.</param>
        public CANGatewayLayoutGenerator(IBnGateway gw, ILayouter2 t, IRenderer c)
        {
            m_Gateway = gw;
            m_Creator = c;
            tracker = t;
        }

        /// <summary>
        /// Counts only nodes that have at least one filter; an empty collection gives 0.
        /// </summary>
        private int CountNonEmptyNodes(IBnGWNetworkNodes nodes)
        {
            int count = 0;
            foreach (IBnGWNetworkNode node in nodes)
            {
                if (node.GWFilters.Count > 0)
                {
                    count++;
                }
            }
            return count;
        }

        public static LinearVerticalLayout CreateLayout(ILayouter2 layouter, IRenderer r)
        {
            return new LinearVerticalLayout(layouter, r);
        }

        /// <summary>
        /// The layouter whose position every Create method moves between renderer calls; set by the
        /// constructor.
        /// </summary>
        protected ILayouter2 tracker;
        /// <summary>
        /// Generates the Layout.
        /// </summary>
        public void GenerateLayout()
        {
            var layout = CreateLayout(tracker, m_Creator);
            layout.NewGroup(CanBus1ToCanBus2, Color.Blue, Color.White);

            // Controller 1's nodes fill the CanBus1ToCanBus2 group and controller 2's nodes the
            // CanBus2ToCanBus1 group.
            IBnGWNetworkNodes leftNodes = GetLeftNetworkNodes();

            // The header row is written at SetPosition(-1, 0), and InitPosition afterwards makes
            // the filter rows start from the layouter's initial position; the same sequence runs
            // for the second direction.
            tracker.SetPosition(-1, 0);
            CreateCANHeader2();
            tracker.InitPosition();
            CreateNetworkNodes(leftNodes);

            layout.NewGroup(CanBus2ToCanBus1, Color.Blue, Color.White);

            IBnGWNetworkNodes rightNodes = GetRightNetworkNodes();

            tracker.SetPosition(-1, 0);
            CreateCANHeader2();
            tracker.InitPosition();
            CreateNetworkNodes(rightNodes);
            
            layout.Finish();
        }
        /// <summary>
        /// Set once the J1939 header of the current direction is drawn, so it is drawn once per
        /// direction.
        /// </summary>
        bool J1939HeadersGenerated;
        /// <summary>
        /// Writes one row per filter of each node: each row starts with InitHorizontalPosition and
        /// the node name and ends with IncrementVerticalPosition. Nodes without filters produce no
        /// row; node X with two CAN filters and node Y with none give two rows, both labelled X.
        /// </summary>
        private void CreateNetworkNodes(IBnGWNetworkNodes nodes)
        {
            // Reset on each call so that each direction's group gets its own J1939 header.
            J1939HeadersGenerated = false;
            foreach (IBnGWNetworkNode node in nodes)
            {
                IBnGWFilters filters = node.GWFilters;
                if (filters.Count > 0)
                {
                    object firstFilter = filters.Item(0);
                    // Only a node's first filter is checked, so a J1939 filter later in a node's
                    // list does not by itself trigger the header.
                    if ((firstFilter is IBnGWJ1939Filter) && !J1939HeadersGenerated)
                    {
                        // The row position is saved and restored around the header, which goes to
                        // SetPosition(-1, 6), after the six cells written by CreateCANHeader2 (ECU
                        // plus the five from CreateCANHeader).
                        var oldPosition = new Point(tracker.Position);
                        tracker.SetPosition(-1, 6);
                        CreateJ1939Header();
                        J1939HeadersGenerated = true;
                        tracker.Position = oldPosition;
                    }
                    int count = 0;
                    foreach (object genericFilter in filters)
                    {
                        tracker.InitHorizontalPosition();
                        m_Creator.AddLabel(node.Name);
                        tracker.Position.Offset(1, 0);
                        // A J1939 filter is wrapped in CANFilterDelegate so it fills the same five
                        // CAN cells as a plain CAN filter and then adds its J1939 cells; a filter
                        // of neither type leaves only the node name in its row.
                        if (genericFilter is IBnGWJ1939Filter)
                        {
                            IBnGWJ1939Filter filter = (IBnGWJ1939Filter)genericFilter;                            
                            CreateCANFilter(new CANFilterDelegate(filter));
                            CreateJ1939Filter(filter, nodes);
                        }
                        else if (genericFilter is IBnGWCANFilter)
                        {
                            CreateCANFilter((IBnGWCANFilter)genericFilter);
                        }
                        tracker.IncrementVerticalPosition();
                        count++;
                    } 
                }
            }
        }

        /// <summary>
        /// Adds three cells: a priority box with labels "0" to "7" mapping to 0 to 7, a source box
        /// listing every node of the direction by name with its Address as value, and, only for
        /// PDU1 format compared case-insensitively through ToUpper, a PDU_s box with the same node
        /// choices. For other formats the position just moves on one cell. The final position does
        /// not matter, since the next row starts with InitHorizontalPosition.
        /// </summary>
        private void CreateJ1939Filter(IBnGWJ1939Filter filter, IBnGWNetworkNodes nodes)
        {
            var labels = new List<string>();
            var values = new List<double>();
            for (int i = 0; i < 8; i++)
            { 
                labels.Add(i + "");
                values.Add(i);
            }
            var ecuLabels = new List<string>();
            var ecuValues = new List<double>();
            foreach (IBnGWNetworkNode node in nodes)
            {
                ecuLabels.Add(node.Name);
                ecuValues.Add(node.Address);
            }

            m_Creator.AddSelectionBox(filter.PriorityVariable, labels, values);
            tracker.Position.Offset(1, 0);
            m_Creator.AddSelectionBox(filter.SourceVariable, ecuLabels, ecuValues);
            tracker.Position.Offset(1, 0);
            if (filter.PDUFormat.ToUpper().Equals("PDU1"))
            {
                m_Creator.AddSelectionBox(filter.PDU_SVariable, ecuLabels, ecuValues);
            }
            else
            {
                tracker.Position.Offset(1, 0);
            }
        }

        /// <summary>
        /// Five column titles matching the five cells CreateCANFilter writes: name, hit counter,
        /// enable switch, ID and mask.
        /// </summary>
        private void CreateCANHeader()
        {
            m_Creator.AddLabel(Resources.DISPLAYNAME_CANGatewayLayoutGenerator_CreateCANHeader_Name);
            tracker.Position.Offset(1, 0);
            m_Creator.AddLabel(Resources.DISPLAYNAME_CANGatewayLayoutGenerator_CreateCANHeader_Count);
            tracker.Position.Offset(1, 0);
            m_Creator.AddLabel(Resources.DISPLAYNAME_CANGatewayLayoutGenerator_CreateCANHeader_Enable);
            tracker.Position.Offset(1, 0);
            m_Creator.AddLabel(Resources.DISPLAYNAME_CANGatewayLayoutGenerator_CreateCANHeader_ID);
            tracker.Position.Offset(1, 0);
            m_Creator.AddLabel(Resources.DISPLAYNAME_CANGatewayLayoutGenerator_CreateCANHeader_Mask);
            tracker.Position.Offset(1, 0);
        }

        /// <summary>
        /// Adds the ECU title first, matching the node-name cell that starts each filter row.
        /// </summary>
        private void CreateCANHeader2()
        {
            m_Creator.AddLabel(Resources.DISPLAYNAME_CANGatewayLayoutGenerator_CreateCANHeader2_ECU);
            tracker.Position.Offset(1, 0);
            CreateCANHeader();
        }

        /// <summary>
        /// Three titles for the priority, source and PDU_s cells of CreateJ1939Filter.
        /// </summary>
        private void CreateJ1939Header()
        {
            m_Creator.AddLabel(Resources.DISPLAYNAME_CANGatewayLayoutGenerator_CreateJ1939Header_Priority);
            tracker.Position.Offset(1, 0);
            m_Creator.AddLabel(Resources.DISPLAYNAME_CANGatewayLayoutGenerator_CreateJ1939Header_Source);
            tracker.Position.Offset(1, 0);
            m_Creator.AddLabel(Resources.DISPLAYNAME_CANGatewayLayoutGenerator_CreateJ1939Header_PDU_s);
            tracker.Position.Offset(1, 0);
        }

        /// <summary>
        /// Writes the five CAN cells of a row; the ID and mask inputs get the same numeric
        /// arguments 0, 0x00010000 and 1.
        /// </summary>
        private void CreateCANFilter(IBnGWCANFilter filter)
        {
            m_Creator.AddLabel(filter.MessageName);
            tracker.Position.Offset(1, 0);
            m_Creator.AddAlphaNumericDisplayNoneUnit(filter.HitCounterVariable);
            tracker.Position.Offset(1, 0);
            m_Creator.AddCheckBox(filter.EnableSwitchVariable);
            tracker.Position.Offset(1, 0);
            m_Creator.AddAlphaNumericInput(filter.MessageIDVariable, 0,0x00010000, 1);
            tracker.Position.Offset(1, 0);
            m_Creator.AddAlphaNumericInput(filter.FilterMaskVariable, 0, 0x00010000, 1);
            tracker.Position.Offset(1, 0);
        }

        /// <summary>
        /// Adapter presenting a J1939 filter as an IBnGWCANFilter: every property reads and writes
        /// straight through to the wrapped filter, so CreateCANFilter shows and edits the J1939
        /// filter's own variables.
        /// </summary>
        private class CANFilterDelegate : IBnGWCANFilter
        {
            private IBnGWJ1939Filter m_Filter;
            public CANFilterDelegate(IBnGWJ1939Filter filter) {
                m_Filter = filter;
            }
            #region IBnGWCANFilter Members

            public IBnVariable EnableSwitchVariable
            {
                get
                {
                    return m_Filter.EnableSwitchVariable;
                }
                set
                {
                    m_Filter.EnableSwitchVariable = value;
                }
            }

            public IBnVariable FilterMaskVariable
            {
                get
                {
                    return m_Filter.FilterMaskVariable;
                }
                set
                {
                    m_Filter.FilterMaskVariable = value;
                }
            }

            public IBnVariable HitCounterVariable
            {
                get
                {
                    return m_Filter.HitCounterVariable;
                }
                set
                {
                    m_Filter.HitCounterVariable = value;
                }
            }

            public IBnVariable MessageIDVariable
            {
                get
                {
                    return m_Filter.MessageIDVariable;
                }
                set
                {
                    m_Filter.MessageIDVariable = value;
                }
            }

            public string MessageName
            {
                get
                {
                    return m_Filter.MessageName;
                }
                set
                {
                    m_Filter.MessageName = value;
                }
            }

            public ProtocolType Type
            {
                get
                {
                    return m_Filter.Type;
                }
                set
                {
                    m_Filter.Type = value;
                }
            }
            #endregion
        }

        /// <summary>
        /// Source of the rows in the CanBus1ToCanBus2 group.
        /// </summary>
        private IBnGWNetworkNodes GetLeftNetworkNodes()
        {
            return m_Gateway.GWController1.GWCommunicationMatrix.GWNetworkNodes;
        }

        /// <summary>
        /// Source of the rows in the CanBus2ToCanBus1 group.
        /// </summary>
        private IBnGWNetworkNodes GetRightNetworkNodes()
        {
            return m_Gateway.GWController2.GWCommunicationMatrix.GWNetworkNodes;
        }
    }
}
