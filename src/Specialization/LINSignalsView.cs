/*
 * Builds and updates a grid of a LIN message's physical signals, with one row per signal and one
 * column per SignalColumnType. Generate rebuilds everything: it takes the columns from the
 * abstract GetSignalsConfiguration, writes a header row, then writes a row for each signal and
 * records that signal's accessor. InsertSignal handles a dropped signal: it merges the signal's
 * columns with the current ones, adds the missing grid columns, rewrites the header, places a row
 * at the drop position and, when MessageName is new, fills that column on every row. Subclasses
 * decide which columns exist, and signalsColumns holds the current order that both paths read and
 * replace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.LINImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.VariableGridImplementation;
using torneTec.Visualization.Instruments.VariableGrid.API;

// ReSharper disable CheckNamespace
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization
// ReSharper restore CheckNamespace
{
    [Serializable]
    internal abstract class LINSignalsView : SignalsView
    {
        const int VK_DELETE = 0x2e;// Del Key

        #region Constructor

        public LINSignalsView(ISplitElement changee, IBnMessage m)
            : base(changee, m)
        {
        }

        /// <summary>
        /// Constructs a new LIN signals view instance containing information from
        /// the serialization info.
        /// </summary>
        /// <param name="info">The serialization information stored in the instrument.</param>
        /// <param name="context">The streaming context.</param>
        public LINSignalsView(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        /// <summary>
        /// Accepts a drag payload as soon as a physical-signal accessor holds a LIN signal;
        /// clipBoard must be an IDataObject, or the cast throws.
        /// </summary>
        protected override bool Accept(object clipBoard)
        {
            var items = ServiceProviderHelper.GetService().GetAccessors<IBnPhysicalSignal>((IDataObject)clipBoard);
            if (items != null && items.Count() > 0)
            {
                foreach (var item in items)
                {
                    var signal = (IBnPhysicalSignal)item.Item;

                    // A null item ends the scan with false, even if a later item is a LIN signal;
                    // a non-null non-LIN item just moves on to the next.
                    if (signal == null)
                        return false;

                    if (signal is IBnLINPhysicalSignal)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override void Generate()
        {
            // Nothing is built while the accessor has no message, and the grid then stays as it
            // was.
            if (messageAccessor.Item != null)
            {
                ILINMessage m = new LINMessage(messageAccessor.Item);
                var signalsConfiguration = new LINSignalsConfiguration(((IBnMessage)m).PhysicalSignals);

                IGridAccessor layouter = new VariableGridLayouter2(this);
                IRenderer renderer = new VariableGridRenderer(layouter, InstrumentAccess);

                // Places the layouter at the header position; CreateSignalRows moves it to the
                // signal rows later through InitPosition.
                layouter.SetPosition(-1, 0);
                // Cleared before refilling so that a repeated Generate does not append to the
                // columns of the previous run.
                signalsColumns.Clear();
                signalsColumns.AddRange(GetSignalsConfiguration(m, signalsConfiguration));
                // One element generator and renderer serve both the header and the signal rows, so
                // both write through the same layouter.
                var elementGenerator = new MessageTXElementGenerator(renderer, layouter);
                CreateSignalHeaderRow(signalsColumns, new LINSignalHeaderRowGenerator(elementGenerator, renderer), layouter);
                CreateSignalRows(signalsColumns, new LINSignalRowGenerator(elementGenerator, renderer), layouter, signalsConfiguration, m);
                ParentContainer.ReFit();
            }
        }

        /// <summary>
        /// Creates the signal rows.
        /// </summary>
        protected void CreateSignalRows(List<SignalColumnType> columns, ILINSignalRowGenerator gen, IGridAccessor grid, LINSignalsConfiguration signalsConfiguration, ILINMessage m)
        {
            // Signal rows start from InitPosition, wherever the header left the layouter.
            grid.InitPosition();

            var provider = new BusNavigatorServiceProvider();

            // Each physical signal of the message must be a LIN signal, because the foreach casts
            // every one of them to IBnLINPhysicalSignal.
            foreach (IBnLINPhysicalSignal sig in ((IBnMessage)m).PhysicalSignals)
            {
                CreateSignalRow(sig, columns, gen, grid);
                // Accessors are appended in row order, so index i of signalAccessors matches the
                // i-th signal row; InsertSignal depends on this when it fills the MessageName
                // column.
                signalAccessors.Add(ServiceProviderHelper.GetService(provider).GetAccessor((IBnPhysicalSignal)sig));
                grid.IncrementVerticalPosition();
                // Moves down one row and back to the first column before the next signal.
                grid.InitHorizontalPosition();
            }
        }

		/// <summary>
        /// Creates the signal header row.
        /// </summary>
        protected void CreateSignalHeaderRow(IEnumerable<SignalColumnType> columns, ILINSignalRowGenerator generator, IGridAccessor layouter)
        {
            // The header uses the same cell routine as the signal rows, but with no signal and a
            // header row generator; each column moves the layouter one cell to the right.
            foreach (var item in columns)
            {
                LINMessageTXLayoutGenerator.CreateSignalCell(null, item, generator);
                layouter.IncrementHorizontalPosition();
            }
        }

        /// <summary>
        /// Writes one cell per column, in list order, left to right from the layouter's current
        /// position; callers set the row first.
        /// </summary>
        protected void CreateSignalRow(IBnLINPhysicalSignal phySignal, IEnumerable<SignalColumnType> columns, ILINSignalRowGenerator generator, IGridAccessor layouter)
        {
            foreach (var item in columns)
            {
                LINMessageTXLayoutGenerator.CreateSignalCell(phySignal, item, generator);
                layouter.IncrementHorizontalPosition();
            }
        }

        /// <summary>
        /// Adds one dropped signal at row position without rebuilding the whole grid; null signals
        /// and signals whose message is not LIN leave the view unchanged.
        /// </summary>
        protected override void InsertSignal(IBnPhysicalSignal signal, int position)
        {
            if (signal != null)
            {
                var sigMessage = ObjectModelHelper.GetMessage(signal);
                if (messageAccessor.Item != null)
                {
                    ILINMessage m = new LINMessage(messageAccessor.Item);

                    if (sigMessage.ProtocolType == ProtocolType.LIN)
                    {
                        // oldColumns refers to signalsColumns itself, not to a copy; it is only
                        // read here and is replaced at the end, after superSet exists.
                        List<SignalColumnType> oldColumns = signalsColumns;
                        // The subclass result is modified by the Insert below, so it must be a
                        // fresh list.
                        List<SignalColumnType> newColumns = GetSignalConfiguration((IBnLINPhysicalSignal)signal);
                        if (m.LINMessageInternal != sigMessage)
                        {
                            //Add MessageName into the configuration if there is a signal dragged from different message to the message view.
                            newColumns.Insert(0, SignalColumnType.MessageName);
                        }
                        // get all new columns describes all cells that needs to be inserted because there are new cells
                        List<SignalColumnType> notAvailableColumns = DragNDropHelper.GetDifference(newColumns, oldColumns);

                        // create comparer to sort the columns in proper order
                        IComparer<SignalColumnType> comparer = new SignalColumnComparer();
                        // merge the original columns, the needed columns and insert then all columns into the 
                        // existing view
                        List<SignalColumnType> superSet = DragNDropHelper.GetSuperset(oldColumns, newColumns, comparer);


                        IGridAccessor layouter = new VariableGridLayouter2(this);
                        IRenderer renderer = new VariableGridRenderer(layouter, InstrumentAccess);


                        // Only the columns new to the grid are added; for example, old [X, Y] and
                        // new [MessageName, X, Z] give [MessageName, Z], while superSet holds all
                        // four sorted by enum value.
                        AddColumns(notAvailableColumns, comparer);


                        var elementGenerator = new MessageTXElementGenerator(renderer, layouter);

                        // The header is rewritten in full from superSet, because new columns can
                        // shift where existing ones sit.
                        layouter.Position = new Point(0, -1);
                        CreateSignalHeaderRow(superSet, new LINSignalHeaderRowGenerator(elementGenerator, renderer), layouter);

                        // A grid row is inserted only inside the existing range; at or beyond
                        // Rows.Count, the cells are written at position without an insert here.
                        if (position < Rows.Count)
                        {
                            Rows.Insert(position);
                        }
                        layouter.Position = new Point(0, position);

                        // The new row uses superSet, so it gets a cell for every column, including
                        // the ones that only older signals need.
                        CreateSignalRow((IBnLINPhysicalSignal)signal, superSet, new LINSignalRowGenerator(elementGenerator, renderer), layouter);

                        // update the message column
                        if (notAvailableColumns.Contains(SignalColumnType.MessageName))
                        {
                            // Every row gets a cell in the new MessageName column, because the
                            // existing rows had none; superSet[0] is taken as that column, which
                            // holds while MessageName has the lowest enum value present.
                            layouter.InitPosition();
                            var signalRowGenerator = new LINSignalRowGenerator(elementGenerator, renderer);
                            // signalAccessors already holds the inserted signal at its row, since
                            // OnDragDrop inserts it before calling here.
                            for (int i = 0; i < signalAccessors.Count; i++)
                            {
                                // Rows are walked from InitPosition in signalAccessors order, one
                                // row down per accessor.
                                LINMessageTXLayoutGenerator.CreateSignalCell((IBnLINPhysicalSignal)signalAccessors[i].Item, superSet[0], signalRowGenerator);
                                layouter.IncrementVerticalPosition();
                            }
                        }

                        // The shared list is replaced only now; since oldColumns points at it,
                        // clearing it earlier would have emptied the old side of the merge.
                        signalsColumns.Clear();
                        signalsColumns.AddRange(superSet);
                        // Marks the instrument as modified once the layout has changed.
                        InstrumentAccess.SetModified();
                    }
                }
            }
        }

        protected override List<SignalColumnType> GetSignalConfiguration(IBnPhysicalSignal signal)
        {
            // Bridges the generic base signature to the LIN overload; a non-LIN signal fails the
            // cast.
            return GetSignalConfiguration((IBnLINPhysicalSignal)signal);
        }

        /// <summary>
        /// Gives the columns one dropped signal needs; InsertSignal calls it once per drop and
        /// modifies the result.
        /// </summary>
        protected abstract List<SignalColumnType> GetSignalConfiguration(IBnLINPhysicalSignal signal);
        /// <summary>
        /// Gives the full column set that Generate uses, built from the message and its signals
        /// configuration.
        /// </summary>
        protected abstract List<SignalColumnType> GetSignalsConfiguration(ILINMessage message, LINSignalsConfiguration signalsConfiguration);
    }
}
