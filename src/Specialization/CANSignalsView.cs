/*
 * Abstract grid view that lays out the physical signals of one CAN message as rows of cells, with
 * a header row above them. Generate builds the whole grid from the message held by
 * messageAccessor. InsertSignal adds one dropped signal and widens the column set when needed.
 * Both keep signalsColumns as the current column list, and Generate records one accessor per row
 * in signalAccessors. Subclasses choose the columns through two abstract methods, while every cell
 * is written by CANMessageTXLayoutGenerator.CreateSignalCell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;
using System.Windows.Forms;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.CANImplementation;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation;
using torneTec.BusNavigator.Accessor;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization
{
  [Serializable]
  internal abstract class CANSignalsView : SignalsView
  {
    /// <summary>
    /// InsertSignal may insert a MessageName column at index 0 of the returned list, so that list
    /// is changed in place.
    /// </summary>
    protected abstract List<SignalColumnType> GetSignalConfiguration(IBnCANPhysicalSignal signal);
    /// <summary>
    /// Column list for a full layout of the message, which Generate stores as signalsColumns.
    /// </summary>
    protected abstract List<SignalColumnType> GetSignalsConfiguration(ICANMessage message, SignalsConfiguration signalsConfiguration);

    public CANSignalsView(ISplitElement changee, IBnMessage m)
      : base(changee, m) {
    }

    public CANSignalsView(SerializationInfo info, StreamingContext context)
      : base(info, context) {

    }

    /// <summary>
    /// Returns true as soon as a CAN physical signal is found. It returns false if a null item
    /// comes before any CAN signal, if there are no accessors, or if none is CAN. Example:
    /// [non-CAN, CAN] gives true, and [null, CAN] gives false.
    /// </summary>
    protected override bool Accept(object clipBoard) {
      IBusAccessManager accessManager = ServiceProviderHelper.GetService();
      // The cast requires clipBoard to be an IDataObject; any other type throws
      // InvalidCastException.
      IEnumerable<IItemAccessor> accessors = accessManager.GetAccessors<IBnPhysicalSignal>((IDataObject)clipBoard);
      if (accessors != null && accessors.Count() > 0)
      {
        foreach (IItemAccessor accessor in accessors)
        {
          IBnPhysicalSignal signal = (IBnPhysicalSignal)accessor.Item;
          if (signal == null)
            return false;
          if (signal is IBnCANPhysicalSignal)
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Nothing happens for a null signal, for a view with no message, or for a signal whose message
    /// is neither CAN nor FD.
    /// </summary>
    protected override void InsertSignal(IBnPhysicalSignal signal, int position) {
      if (signal != null)
      {
        IBnMessage m = ObjectModelHelper.GetMessage(signal);
        if (messageAccessor.Item != null)
        {
          ICANMessage accessedMessage = new CANMessage((IBnCANMessage)messageAccessor.Item);
          if (m.ProtocolType == torneTec.BusNavigator.Automation.ProtocolType.CAN || m.ProtocolType == torneTec.BusNavigator.Automation.ProtocolType.FD)
          {

            //calculate difference in columns after dropping new signal
            List<SignalColumnType> oldConfig = signalsColumns;
            List<SignalColumnType> newConfig = GetSignalConfiguration((IBnCANPhysicalSignal)signal);
            // A signal from another message gets a MessageName column at the front, so its row
            // shows where it comes from.
            if (accessedMessage.CANMessageInternal != m)
              newConfig.Insert(0, SignalColumnType.MessageName);
            List<SignalColumnType> diff = DragNDropHelper.GetDifference(newConfig, oldConfig);

            //take correct comparer
            IComparer<SignalColumnType> comparer = new SignalColumnComparer();
            // The merged superset, ordered by SignalColumnComparer, becomes the view's new column
            // list at the end of this method.
            List<SignalColumnType> mergedConfig = DragNDropHelper.GetSuperset<SignalColumnType>(oldConfig, newConfig, comparer);

            //create grid
            IGridAccessor grid = new torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.VariableGridImplementation.VariableGridLayouter2(this);
            IRenderer renderer = new torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.VariableGridImplementation.VariableGridRenderer(grid, base.InstrumentAccess);

            //add diff columns
            AddColumns(diff, comparer);
            // Free-raw status is checked separately for the view's message and the signal's own
            // message, since a dropped signal may come from a different message.
            bool isViewMessageFreeRaw = ObjectModelHelper.IsFreeRawMessage(accessedMessage);
            bool isSignalMessageFreeRaw = ObjectModelHelper.IsFreeRawMessage((IBnMessage)signal.Parent);
            MessageTXElementGenerator elementGen = new MessageTXElementGenerator(renderer, grid);

            //insert first the headers
            grid.Position = new Point(0, -1);
            // The header row is rewritten with the full merged columns, because columns may have
            // been added.
            CreateSignalHeaderRow(mergedConfig, new CANSignalHeaderRowGenerator(elementGen, renderer), isViewMessageFreeRaw, grid);

            //add new row if needed
            if (position < Rows.Count)
              Rows.Insert(position);

            // add new signal to the wished position
            grid.Position = new Point(0, position);
            // The new signal's row is written at the requested position with the merged columns,
            // so it matches the rewritten header.
            CreateSignalRow((IBnCANPhysicalSignal)signal, isSignalMessageFreeRaw, mergedConfig, new CANSignalRowGenerator(renderer, elementGen), grid);
            // When MessageName is newly added, existing rows have no cell for it. The loop walks
            // the rows of signalAccessors from the top and writes the cell for the first merged
            // column.
            if (diff.Contains(SignalColumnType.MessageName))
            {
              grid.InitPosition();
              CANSignalRowGenerator signalRowGen = new CANSignalRowGenerator(renderer, elementGen);
              for (int i = 0; i < signalAccessors.Count; i++)
              {
                IBnPhysicalSignal currsignal = (IBnPhysicalSignal)signalAccessors[i].Item;
                CANMessageTXLayoutGenerator.CreateSignalCell((IBnCANPhysicalSignal)currsignal, ObjectModelHelper.IsFreeRawMessage(ObjectModelHelper.GetParent<IBnMessage>(currsignal)), mergedConfig[0], signalRowGen);
                grid.IncrementVerticalPosition();
              }
            }

            // Stores the merged list only after all rows are written, because the code above still
            // compares against the old columns.
            signalsColumns.Clear();
            signalsColumns.AddRange(mergedConfig);

            // Marks the instrument as changed so the insertion is kept.
            this.InstrumentAccess.SetModified();
          }
        }
      }
    }

    /// <summary>
    /// Does nothing when the view has no message; otherwise the column list is rebuilt from the
    /// subclass configuration before any row is written.
    /// </summary>
    public override void Generate()
    {
      if (messageAccessor.Item != null)
      {
        ICANMessage accessedMessage = new CANMessage((IBnCANMessage)messageAccessor.Item);
        SignalsConfiguration signalsConfiguration = new SignalsConfiguration(accessedMessage);

        torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface.IGridAccessor grid = new torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.VariableGridImplementation.VariableGridLayouter2(this);
        torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface.IRenderer renderer = new torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.VariableGridImplementation.VariableGridRenderer(grid, base.InstrumentAccess);

        // Start position for the header row, which is written before the signal rows.
        grid.SetPosition(-1, 0);

        //create column headers
        signalsColumns.Clear();
        signalsColumns.AddRange(GetSignalsConfiguration(accessedMessage, signalsConfiguration));
        torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation.MessageTXElementGenerator elementGen = new torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation.MessageTXElementGenerator(renderer, grid);
        CreateSignalHeaderRow(signalsColumns, new CANSignalHeaderRowGenerator(elementGen, renderer), signalsConfiguration.IsFreeRaw, grid);

        CreateSignalRows(signalsColumns, new CANSignalRowGenerator(renderer, elementGen), grid, signalsConfiguration, accessedMessage);
        // The parent container is refitted after all rows exist, so it can size itself to the
        // finished grid.
        this.ParentContainer.ReFit();
      }
    }

    /// <summary>
    /// Writes one row per physical signal of the message and appends a matching accessor to
    /// signalAccessors. The layouter then moves down one row and back to the first column. Each
    /// signal is cast to IBnCANPhysicalSignal, so a non-CAN signal throws.
    /// </summary>
    protected void CreateSignalRows(List<SignalColumnType> columns, ICANSignalRowGenerator gen, IGridAccessor grid, SignalsConfiguration signalsConfiguration, ICANMessage m) {
      //set start position
      grid.InitPosition();
      torneTec.BusNavigator.BusNavigatorCommonTypes.BusNavigatorServiceProvider provider = new torneTec.BusNavigator.BusNavigatorCommonTypes.BusNavigatorServiceProvider();
      foreach (IBnCANPhysicalSignal phySignal in ((IBnMessage)m).PhysicalSignals)
      {
        CreateSignalRow(phySignal, signalsConfiguration.IsFreeRaw, columns, gen, grid);
        signalAccessors.Add(ServiceProviderHelper.GetService(provider).GetAccessor((IBnPhysicalSignal)phySignal));
        grid.IncrementVerticalPosition();
        grid.InitHorizontalPosition();
      }
    }

    /// <summary>
    /// Header cells are made by passing a null signal to CreateSignalCell, one cell per column,
    /// moving right each time.
    /// </summary>
    protected void CreateSignalHeaderRow(IEnumerable<SignalColumnType> columns, ICANSignalRowGenerator generator, bool isFreeRaw, IGridAccessor layouter)
    {
        
      foreach (SignalColumnType column in columns)
      {
          CANMessageTXLayoutGenerator.CreateSignalCell(null, isFreeRaw, column, generator);
        layouter.IncrementHorizontalPosition();
      }
    }

    /// <summary>
    /// Writes one cell per column, left to right; it is virtual so a subclass can change how a
    /// single row is built.
    /// </summary>
    protected virtual void CreateSignalRow(IBnCANPhysicalSignal phySignal, bool freeRaw, IEnumerable<SignalColumnType> columns,ICANSignalRowGenerator generator,IGridAccessor layouter) {
        foreach (SignalColumnType column in columns)
        {
          CANMessageTXLayoutGenerator.CreateSignalCell(phySignal, freeRaw, column, generator);
          layouter.IncrementHorizontalPosition();
        }
    }

    /// <summary>
    /// Connects the base class's generic hook to the CAN overload; the cast throws for a non-CAN
    /// signal.
    /// </summary>
    protected override List<SignalColumnType> GetSignalConfiguration(IBnPhysicalSignal signal) {
      return GetSignalConfiguration((IBnCANPhysicalSignal)signal);
    }
  }
}
