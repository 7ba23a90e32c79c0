/*
 * Builds and extends a grid of FlexRay signal rows for one message. Generate writes a header of
 * column labels at row -1 and then one row per signal. A clipboard drop is first checked by Accept
 * and then merged in by InsertSignal, which widens the column set when the dropped signal needs
 * more columns. Both paths share signalsColumns as the current column order and signalAccessors as
 * the shown signals. They draw by moving a VariableGridLayouter2 position between calls to a
 * VariableGridRenderer built on it. Subclasses choose the columns for a message or a signal; the
 * RX variant takes them from FlexrayMessageRXLayoutGenerator.
 */
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.FlexrayImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.VariableGridImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties;
using torneTec.Visualization.Instruments.VariableGrid.API;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization
{
    [Serializable]
    internal abstract class FlexraySignalsView : SignalsView
    {
        private const int VK_DELETE = 46;

        /// <summary>
        /// Gives the columns one dropped signal needs. InsertSignal merges this list into the
        /// grid's existing columns.
        /// </summary>
        protected abstract List<Generator.Configuration.SignalColumnType> GetSignalConfiguration(IBnFlexRayPhysicalSignal signal);

        /// <summary>
        /// Gives the full column set for a message. Generate uses it to replace signalsColumns
        /// before drawing.
        /// </summary>
        protected abstract List<Generator.Configuration.SignalColumnType> GetSignalsConfiguration(IBnFlexRayMessage message);

        public FlexraySignalsView(ISplitElement changee, IBnMessage m)
            : base(changee, m)
        { }

        public FlexraySignalsView(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        protected override bool Accept(object clipBoard)
        {
            // The accessor list decides the result: a null or empty list gives false. Otherwise
            // items are checked in order, and the first one that is either null or a FlexRay
            // signal decides. For example, with a non-FlexRay signal followed by a FlexRay one,
            // the result is true; with a null first, it is false.
            IEnumerable<IItemAccessor> accessors = ServiceProviderHelper.GetService().GetAccessors<IBnPhysicalSignal>((System.Windows.Forms.IDataObject)clipBoard);
            if ((accessors != null) && (accessors.Count() > 0))
            {
                foreach (IItemAccessor item in accessors)
                {
                    IBnPhysicalSignal signal = (IBnPhysicalSignal)item.Item;
                    if (signal == null)
                        return false;

                    if (signal is IBnFlexRayPhysicalSignal)
                        return true;
                }
            }
            return false;
        }

        protected override void InsertSignal(IBnPhysicalSignal signal, int position)
        {
            if (signal != null)
            {
                IBnMessage messageSignal = ObjectModelHelper.GetParent<IBnMessage>(signal);
                // Nothing is inserted unless the view has a message and the dropped signal's
                // parent message is a FlexRay one.
                if ((messageAccessor.Item != null) && (messageSignal.ProtocolType == ProtocolType.Flexray))
                {
                    IBnFlexRayMessage message = (IBnFlexRayMessage)messageAccessor.Item;

                    // This is the same list object as signalsColumns, not a copy. That is why the
                    // difference and superset must be computed before signalsColumns is cleared
                    // further down.
                    List<Generator.Configuration.SignalColumnType> columnsInstrument = signalsColumns;
                    List<Generator.Configuration.SignalColumnType> columnsSignal = GetSignalConfiguration((IBnFlexRayPhysicalSignal)signal);

                    // A signal from a different message gets a MessageName column in front, so
                    // rows from several messages can be told apart.
                    if (!Object.ReferenceEquals(message, messageSignal))
                        columnsSignal.Insert(0, Generator.Configuration.SignalColumnType.MessageName);

                    // diffColumns is passed to AddColumns, and it also tells whether MessageName
                    // is new. allColumns, ordered by SignalColumnComparer, is the order used for
                    // the header, the new row and the stored columns.
                    List<Generator.Configuration.SignalColumnType> diffColumns = DragNDropHelper.GetDifference(columnsSignal, columnsInstrument);
                    IComparer<Generator.Configuration.SignalColumnType> comparer = new SignalColumnComparer();
                    List<Generator.Configuration.SignalColumnType> allColumns = DragNDropHelper.GetSuperset<Generator.Configuration.SignalColumnType>(columnsInstrument, columnsSignal, comparer);

                    IGridAccessor accessor = new VariableGridLayouter2(this);
                    IRenderer renderer = new VariableGridRenderer(accessor, InstrumentAccess);

                    AddColumns(diffColumns, comparer);

                    // Row -1 is the header row. Every label is rewritten left to right, because
                    // adding columns can shift existing positions.
                    accessor.Position = new Point(0, -1);

                    foreach (Generator.Configuration.SignalColumnType itemKey in allColumns)
                    {
                        if (itemKey == Generator.Configuration.SignalColumnType.MessageName)
                            renderer.AddLabel(Resources.DISPLAYNAME_FlexraySignalsView_InsertSignal_PDU_Name);
                        else
                            renderer.AddLabel(itemKey.GetDisplayString());

                        accessor.IncrementHorizontalPosition();
                    }

                    // A position inside the existing rows opens an empty row there; a position at
                    // or past the end writes the row without inserting.
                    if (position < Rows.Count)
                    {
                        Rows.Insert(position);
                    }

                    accessor.Position = new Point(0, position);

                    CreateSignalRow((IBnFlexRayPhysicalSignal)signal, allColumns, new FlexraySignalRowGenerator(renderer), accessor);

                    // When MessageName has just been added, rows that already existed have no
                    // value in that column. Each signal in signalAccessors gets a cell for
                    // allColumns[0], one row per signal from the initial position downward.
                    if (diffColumns.Contains(Generator.Configuration.SignalColumnType.MessageName))
                    {
                        accessor.InitPosition();

                        for (int i = 0; i < signalAccessors.Count; i++)
                        {
                            IBnPhysicalSignal physicalSignalItem = (IBnPhysicalSignal)signalAccessors[i].Item;
                            FlexraySignalRowGenerator.CreateSignalCell((IBnFlexRayPhysicalSignal)physicalSignalItem, allColumns[0], new FlexraySignalRowGenerator(renderer));
                            accessor.IncrementVerticalPosition();
                        }
                    }
                    // The stored column order is replaced only at the end, after every use of the
                    // old list through columnsInstrument.
                    signalsColumns.Clear();
                    signalsColumns.AddRange(allColumns);
                    InstrumentAccess.SetModified();
                }
            }
        }

        public override void Generate()
        {
            // Without a message nothing is drawn and signalsColumns is left as it was.
            if (messageAccessor.Item != null)
            {
                IBnFlexRayMessage message = (IBnFlexRayMessage)messageAccessor.Item;

                IGridAccessor accessor = new VariableGridLayouter2(this);
                IRenderer renderer = new VariableGridRenderer(accessor, InstrumentAccess);

                signalsColumns.Clear();
                signalsColumns.AddRange(GetSignalsConfiguration(message));

                accessor.Position = new Point(0, -1);
                foreach (Generator.Configuration.SignalColumnType item in signalsColumns)
                {
                    renderer.AddLabel(item.GetDisplayString());
                    accessor.IncrementHorizontalPosition();
                }

                // After the header, the position is reset so that the first signal row is drawn at
                // the top.
                accessor.InitPosition();

                IEnumerable<IBnFlexRayPhysicalSignal> signals = FlexraySignalRowGenerator.GetSignals(message).Cast<IBnFlexRayPhysicalSignal>();

                foreach (IBnFlexRayPhysicalSignal signal in signals)
                {
                    CreateSignalRow(signal, signalsColumns, new FlexraySignalRowGenerator(renderer), accessor);

                    signalAccessors.Add(ServiceProviderHelper.GetService().GetAccessor(signal));

                    // CreateSignalRow leaves the position at the end of the row, so the caller
                    // returns it to the left edge and moves down one row.
                    accessor.InitHorizontalPosition();
                    accessor.IncrementVerticalPosition();
                }
            }
        }

        /// <summary>
        /// Writes one cell per column and moves right after each. The caller sets the starting
        /// position and the row change.
        /// </summary>
        protected virtual void CreateSignalRow(IBnFlexRayPhysicalSignal phySignal, IEnumerable<Generator.Configuration.SignalColumnType> columns, FlexraySignalRowGenerator generator, IGridAccessor layouter)
        {
            foreach (Generator.Configuration.SignalColumnType key in columns)
            {
                FlexraySignalRowGenerator.CreateSignalCell(phySignal, key, generator);
                layouter.IncrementHorizontalPosition();
            }
        }

        /// <summary>
        /// Bridges the base class's general signal overload to the FlexRay one; a signal of another
        /// type fails the cast with an InvalidCastException.
        /// </summary>
        protected override List<Generator.Configuration.SignalColumnType> GetSignalConfiguration(IBnPhysicalSignal signal) => GetSignalConfiguration((IBnFlexRayPhysicalSignal)signal);
    }

    [Serializable]
    internal class FlexrayRXSignalsView : FlexraySignalsView
    {
        public FlexrayRXSignalsView(ISplitElement changee, IBnMessage m)
            : base(changee, m)
        { }

        public FlexrayRXSignalsView(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Both column lists come from FlexrayMessageRXLayoutGenerator. For a message, the list is
        /// derived from the signals that FlexraySignalRowGenerator returns for it.
        /// </summary>
        protected override List<Generator.Configuration.SignalColumnType> GetSignalConfiguration(IBnFlexRayPhysicalSignal signal) => FlexrayMessageRXLayoutGenerator.GetSignalConfiguration(signal);

        protected override List<Generator.Configuration.SignalColumnType> GetSignalsConfiguration(IBnFlexRayMessage message) => FlexrayMessageRXLayoutGenerator.GetSignalsConfiguration(FlexraySignalRowGenerator.GetSignals(message));
    }
}
