/*
 * Shows the physical signals of a bus message as grid rows, and keeps the grid columns set to what
 * those signals need. Signals are added by dragging them onto the grid, which draws an insertion
 * marker while the drag moves. They are removed by deleting selected rows, after which columns no
 * longer needed are dropped. signalAccessors stays index-parallel to the rows and signalsColumns
 * to the grid columns. Serialization stores accessors as strings, and the grid wiring is deferred
 * to OnDeserialization. Subclasses supply the drop test, the per-signal column set and the row
 * insertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;

using System.Drawing;

using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;

using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Messages;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.API2;
using torneTec.Visualization.Instruments.VariableGrid.SplitContainer;
using torneTec.Visualization.Instruments.VariableGrid.Common;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization
{
    /// <summary>
    /// Abstract base for signal grids; subclasses implement Accept, GetSignalConfiguration,
    /// InsertSignal and Generate.
    /// </summary>
    [Serializable]
    abstract internal class SignalsView : GridWrapper2, ISelectionContext, IExtendedDropTarget
    {
        /// <summary>
        /// Accessor of the message passed at construction; IsConfigured requires it, and
        /// ReconfigureColumns compares each signal's parent message against its Item.
        /// </summary>
        protected readonly IItemAccessor messageAccessor;

        /// <summary>
        /// Entry i belongs to grid row i: drops insert into both at the same index, and Delete
        /// looks accessors up by row index. The list is registered with the grid for sorting by
        /// InitDyn.
        /// </summary>
        protected readonly List<IItemAccessor> signalAccessors = new List<IItemAccessor>();

        /// <summary>
        /// Parallel to the grid columns: AddColumns and ReconfigureColumns change both at the same
        /// index, and inserts keep it ordered by the comparer.
        /// </summary>
        protected readonly List<SignalColumnType> signalsColumns = new List<SignalColumnType>();


        /// <summary>
        /// Returns the column types one signal needs; ReconfigureColumns unions these over all
        /// signals.
        /// </summary>
        protected abstract List<SignalColumnType> GetSignalConfiguration(IBnPhysicalSignal signal);
        /// <summary>
        /// Decides whether dragged data may be dropped; OnDragEnter, OnDragOver and the public
        /// Accept all route here.
        /// </summary>
        protected abstract bool Accept(Object clipBoard);

        public abstract void Generate();

        /// <summary>
        /// Must add the grid row for the signal at position; it runs after the accessor was
        /// inserted at the same index.
        /// </summary>
        protected abstract void InsertSignal(IBnPhysicalSignal signal, int position);

        /// <summary>
        /// Fraction of a row's height used for the marker band, e.g. a 20-pixel row gives a 7-pixel
        /// band.
        /// </summary>
        private float insertionFeedbackRectangleMultiplier = 0.35f;

        /// <summary>
        /// Gap index where the marker is drawn, from 0 to Rows.Count, or -1 when none is drawn.
        /// </summary>
        private int insertionRow = -1;

        /// <summary>
        /// Puts this view into the split element's place, resolves the message accessor, then wires
        /// the grid.
        /// </summary>
        protected SignalsView(ISplitElement changee, IBnMessage m)
            : base(changee.ParentContainer, changee.InstrumentAccess, ((SplitElement)changee).ControlContainer)
        {
            changee.ChangeTo(this);
            messageAccessor = ServiceProviderHelper.GetService().GetAccessor(m);
            InitConst();
            InitDyn();
        }

        /// <summary>
        /// Places this view into another split element with its serializedControl and reattaches
        /// the grid events, sorting and drop target.
        /// </summary>
        public void AdoptFrom(ISplitElement changee)
        {
            changee.ChangeTo(this, this.serializedControl);
            ReInitDyn();
        }

        protected void ReInitDyn()
        {
            // Runs the base re-initialization first, then this view's grid wiring.
            base.ReInitDyn();
            InitDyn();
        }

        /// <summary>
        /// Deferred work set by the serialization constructor; run once and then cleared.
        /// </summary>
        Action Deserializing;

        public override void OnDeserialization(System.Object sender)
        {
            // The base completes its own deserialization before the deferred grid setup runs.
            base.OnDeserialization(sender);
            if (null != Deserializing)
            {
                Deserializing();
                Deserializing = null;
            }
        }

        /// <summary>
        /// Rebuilds the signal accessors from their strings in stored row order and restores the
        /// column list. Grid wiring waits for OnDeserialization, when the whole object graph has
        /// been deserialized.
        /// </summary>
        protected SignalsView(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            messageAccessor = ServiceProviderHelper.GetService().GetAccessor(info.GetString("Accessor"));

            List<string> tmpArray = (List<String>)info.GetValue("SignalAccessors", typeof(List<string>));
            signalAccessors = new List<IItemAccessor>(tmpArray.Count);

            foreach (String serializationString in tmpArray)
            {
                signalAccessors.Add(ServiceProviderHelper.GetService().GetAccessor(serializationString));
            }

            signalsColumns = (List<SignalColumnType>)info.GetValue("Columns", typeof(List<SignalColumnType>));

            Deserializing = () =>
            {
                // With a stored GridWrapperVersion below 2, the grid events, sorting and drop
                // target are not wired on this path; InitConst runs either way.
                if (info.GetUInt32("GridWrapperVersion") >= 2)
                {
                    InitDyn();
                }
                InitConst();
            };
        }



        /// <summary>
        /// Writes the three keys the serialization constructor reads; accessors are stored as
        /// strings in row order.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Accessor", messageAccessor.SerializationString);

            List<string> tmpArray = new List<string>(signalAccessors.Count);

            foreach (IItemAccessor itm in signalAccessors)
            {
                tmpArray.Add(itm.SerializationString);
            }

            info.AddValue("SignalAccessors", tmpArray);
            info.AddValue("Columns", signalsColumns);
        }

        #region IDisposable

        public override void Dispose()
        {
            // Detaches what InitDyn attached before the base disposes the grid.
            Grid.GotFocus -= new EventHandler(Grid_GotFocus);
            Grid.LostFocus -= new EventHandler(Grid_LostFocus);
            Grid.UnregisterExternalListToSort(signalAccessors);
            base.Dispose();
        }

        #endregion

        private void InitConst()
        {

        }

        private void InitDyn()
        {
            // Focus loss is used to erase a leftover insertion marker.
            Grid.GotFocus += new EventHandler(Grid_GotFocus);
            Grid.LostFocus += new EventHandler(Grid_LostFocus);

            Grid.Sortable = true;
            // Lets the grid sort the accessor list along with its rows, keeping row i and
            // signalAccessors[i] together.
            Grid.RegisterExternalListToSort(signalAccessors);

            Grid.DropTarget = this;
        }

        /// <summary>
        /// Clears the marker drawn during drag-over, so the next drag-over draws it again.
        /// </summary>
        void IDropTarget.OnDragLeave(EventArgs e)
        {
            // Nothing to erase when no marker is drawn.
            if (insertionRow >= 0)
            {
                Rectangle r = GetInsertionFeedbackRectangle(insertionRow);
                this.Grid.Invalidate(r, true);
                insertionRow = -1;
            }
        }

        void IDropTarget.OnDragEnter(DragEventArgs e)
        {
            if (this.Accept(e.Data))
            {
                // ORs in Link so effects already set by others are kept.
                e.Effect |= DragDropEffects.Link;
            }
        }

        void Grid_LostFocus(object sender, EventArgs e)
        {
            this.InvalidateInsertionFeedbackRectangle();
            insertionRow = -1;
            return;
        }

        void Grid_GotFocus(object sender, EventArgs e)
        {
            return;
        }

        /// <summary>
        /// Removes columns no remaining signal needs; adding is done through AddColumns. Example:
        /// old columns [MessageName, Name, Value], remaining signals all from the view's message
        /// needing only Name, so MessageName and Value are removed.
        /// </summary>
        protected void ReconfigureColumns()
        {
            List<SignalColumnType> oldColumns = signalsColumns;

            List<SignalColumnType> newColumns = new List<SignalColumnType>();
            SignalColumnComparer comparer = new SignalColumnComparer();

            Boolean moreThanOneMessage = false;
            IBnMessage firstMessage = (IBnMessage)messageAccessor.Item;
            foreach (IItemAccessor acc in signalAccessors)
            {
                newColumns = DragNDropHelper.GetSuperset(newColumns, GetSignalConfiguration((IBnPhysicalSignal)acc.Item), comparer);

                IBnMessage parent = ObjectModelHelper.GetParent<IBnMessage>(acc.Item);
                // A signal without a parent message does not count as another message.
                moreThanOneMessage |= parent != null && parent != firstMessage;
            }
            if (moreThanOneMessage)
            {
                // The message name column leads when signals from several messages are shown.
                newColumns.Insert(0, SignalColumnType.MessageName);
            }
            List<SignalColumnType> columnsToDelete = DragNDropHelper.GetDifference(oldColumns, newColumns);
            IComparer<SignalColumnType> sorter = new SignalColumnComparer();

            foreach (SignalColumnType colType in columnsToDelete)
            {
                // Positions are searched in signalsColumns, which shrinks with each removal, so
                // each index matches the grid column removed beside it.
                int pos = FindDeletetionPosition(colType, sorter);
                signalsColumns.RemoveAt(pos);
                Columns.Remove(pos);
            }
        }

        /// <summary>
        /// True when a message accessor exists and every signal accessor still resolves to an item;
        /// an empty signal list counts as configured.
        /// </summary>
        protected bool IsConfigured
        {
            get
            {
                if (null != messageAccessor)
                {
                    foreach (IItemAccessor acc in signalAccessors)
                    {
                        if (null == acc.Item)
                        {
                            return false;
                        }
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Maps a client point to a gap index: the upper half of row r gives r, the lower half r+1.
        /// Example: row 3 at RowY 60, height 20, point at y 75 gives 15 &gt; 10, so 4. Points on no
        /// row give HitTest's negative RowIndex.
        /// </summary>
        private int GetLineIndexForDropPosition(Point p)
        {
            DataGridView.HitTestInfo hi = Grid.HitTest(p.X, p.Y);
            if (hi.RowIndex >= 0)
            {
                Rectangle rr = Grid.GetRowDisplayRectangle(hi.RowIndex, false);
                if ((p.Y - hi.RowY) > rr.Height / 2)
                {
                    return hi.RowIndex + 1;
                }
                else
                {
                    return hi.RowIndex;
                }

            }
            else
            {
                return hi.RowIndex;
            }

        }

        void IDropTarget.OnDragDrop(DragEventArgs e)
        {
            if (this.IsConfigured)
            {
                // Only physical signals in the dropped data are taken.
                IEnumerable<IItemAccessor> accessors = ServiceProviderHelper.GetService().GetAccessors<IBnPhysicalSignal>(e.Data);
                if (null != accessors && accessors.Count() > 0)
                {
                    int row = GetLineIndexForDropPosition(Grid.PointToClient(new Point(e.X, e.Y)));
                    // A drop below the last row or outside any row gives a negative index, and
                    // the signals are then appended at the end.
                    int position = (row >= 0) ? row : this.Rows.Count;
                    // Inserting back to front at the same position keeps the dragged order: for A,
                    // B, C at 2, C goes in at 2, then B pushes it to 3, then A ends at 2.
                    for (int i = accessors.Count() - 1; i >= 0; i--)
                    {
                        IBnPhysicalSignal signal = (IBnPhysicalSignal)accessors.ElementAt(i).Item;

                        // The marker is erased while its rectangle still matches the rows it was
                        // drawn on, before insertion shifts them.
                        this.InvalidateInsertionFeedbackRectangle();
                        insertionRow = -1;

                        this.signalAccessors.Insert(position, accessors.ElementAt(i));
                        this.InsertSignal(signal, position);

                    }
                }
            }
            else
            {
                // Nothing is inserted without a configured message and resolvable signals.
                Helper.SubmitAndShowMessage(InstrumentAccess.MessageHandler, new IDS_INSTRUMENT_NOT_CONFIGURED());
            }
        }

        void IDropTarget.OnDragOver(DragEventArgs e)
        {
            if (this.Accept(e.Data))
            {
                e.Effect |= DragDropEffects.Link;
                // The marker needs existing rows, since its rectangle is taken from row display
                // rectangles.
                if (this.Rows.Count > 0)
                {
                    this.HandleDropInsertion(e);
                }
            }
        }

        /// <summary>
        /// Redraws the marker only when the gap under the pointer changes; leaving the rows erases
        /// it.
        /// </summary>
        private void HandleDropInsertion(DragEventArgs e)
        {
            int targetRow = GetLineIndexForDropPosition(Grid.PointToClient(new Point(e.X, e.Y)));
            if (targetRow >= 0)
            {
                if (targetRow != insertionRow)
                {
                    this.InvalidateInsertionFeedbackRectangle();
                    // Draw the insertion feedback rectangle
                    GraphicsHelper2.DrawDraggedSplitter(this.Grid.Handle,
                        this.Grid.Parent.Handle,
                        this.GetInsertionFeedbackRectangle(targetRow));
                    insertionRow = targetRow;
                }
            }
            else
            {
                this.InvalidateInsertionFeedbackRectangle();
                insertionRow = -1;
            }
        }

        private void InvalidateInsertionFeedbackRectangle()
        {
            // Invalidate the current insertion feedback rectangle
            if (insertionRow >= 0)
            {
                Rectangle r = GetInsertionFeedbackRectangle(insertionRow);
                this.Grid.Invalidate(r, true);
            }
        }

        /// <summary>
        /// Builds the marker band for a gap. With 20-pixel rows and 0.35: gap 0 is the top 7 pixels
        /// of row 0; the end gap is the bottom 7 pixels of the last row, starting 13 pixels down; a
        /// middle gap runs from 13 pixels into the row above for (20+20)*0.35 = 14 pixels, into the
        /// next row.
        /// </summary>
        private Rectangle GetInsertionFeedbackRectangle(int row)
        {
            // First case: If row is 0
            if (row == 0)
            {
                Rectangle rowSize = this.Grid.GetRowDisplayRectangle(row, false);
                rowSize.Height = (int)(rowSize.Height * insertionFeedbackRectangleMultiplier);
                return rowSize;
            }

            // Second case: if insertion is at the end.
            if (row == this.Rows.Count)
            {
                Rectangle rowSize = this.Grid.GetRowDisplayRectangle(row - 1, false);
                rowSize.Y = (int)(rowSize.Y + rowSize.Height * (1.0f - insertionFeedbackRectangleMultiplier));
                rowSize.Height = (int)(rowSize.Height * insertionFeedbackRectangleMultiplier);
                return rowSize;
            }

            // Third case: else
            Rectangle rowSize1 = this.Grid.GetRowDisplayRectangle(row - 1, false);
            Rectangle rowSize2 = this.Grid.GetRowDisplayRectangle(row, false);
            return new Rectangle(rowSize1.X,
                (int)(rowSize1.Y + rowSize1.Height * (1.0f - insertionFeedbackRectangleMultiplier)),
                rowSize1.Width,
                (int)((rowSize1.Height + rowSize2.Height) * insertionFeedbackRectangleMultiplier));
        }

        /// <summary>
        /// Returns the index of the first column that sorts after columnType, or the count when none does.
        /// This keeps signalsColumns ordered by the comparer.
        /// </summary>
        protected int FindInsertionPosition(SignalColumnType columnType, IComparer<SignalColumnType> comparer)
        {
            int position = 0;
            foreach (SignalColumnType colType in signalsColumns)
            {
                // Entries that compare equal are skipped, so a new column goes after them.
                if (comparer.Compare(colType, columnType) > 0)
                {
                    return position;
                }
                else
                {
                    position++;
                }
            }
            return position;
        }

        /// <summary>
        /// Returns the index of the first column the comparer calls equal to columnType, or -1 when
        /// there is none.
        /// </summary>
        protected int FindDeletetionPosition(SignalColumnType columnType, IComparer<SignalColumnType> comparer)
        {
            int position = 0;
            foreach (SignalColumnType colType in signalsColumns)
            {
                if (comparer.Compare(colType, columnType) == 0)
                {
                    return position;
                }
                position++;
            }
            return -1;
        }

        /// <summary>
        /// Inserts each new type at its sorted position in both the grid columns and
        /// signalsColumns, at the same index so they stay parallel.
        /// </summary>
        protected void AddColumns(List<SignalColumnType> diff, IComparer<SignalColumnType> comparer)
        {
            foreach (SignalColumnType colType in diff)
            {
                int pos = FindInsertionPosition(colType, comparer);
                Columns.Insert(pos);
                signalsColumns.Insert(pos, colType);
            }
        }

        public override Boolean IsDeletionAllowed()
        {
            // Deletion is offered only while at least one row is selected.
            return Grid.SelectedRows.Count > 0;
        }

        void ISelectionContext.Delete()
        {
            if (this.IsConfigured)
            {
                // Is there at least one selected cell?
                if (Grid.SelectedRows.Count > 0)
                {
                    // Accessors are collected before any row is removed, while row indexes still
                    // match signalAccessors.
                    List<IItemAccessor> deletedAccessors = new List<IItemAccessor>();

                    int rowIndex;
                    DataGridViewSelectedRowCollection rowSelection = Grid.SelectedRows;
                    foreach (DataGridViewRow singleRow in rowSelection)
                    {
                        rowIndex = singleRow.Index;
                        deletedAccessors.Add(this.signalAccessors[rowIndex]);
                    }


                    foreach (DataGridViewRow singleRow in rowSelection)
                    {
                        rowIndex = singleRow.Index;
                        Rows.Remove(rowIndex);
                    }

                    foreach (IItemAccessor acc in deletedAccessors)
                    {
                        // Removal by reference drops the first matching entry.
                        this.signalAccessors.Remove(acc);
                    }
                    // Drops columns the remaining signals no longer need, then marks the
                    // instrument modified.
                    this.ReconfigureColumns();
                    this.InstrumentAccess.SetModified();
                }
            }
            else
            {
                Helper.SubmitAndShowMessage(InstrumentAccess.MessageHandler, new IDS_INSTRUMENT_NOT_CONFIGURED());
            }
        }

        /// <summary>
        /// The drop point does not affect acceptance.
        /// </summary>
        public Boolean Accept(IDataObject obj, Point p)
        {
            return this.Accept(obj);
        }
    }
}
