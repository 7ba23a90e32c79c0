// Stand-in for the host's VariableGrid: the grid, a DataGridView whose rows, columns and cells are the API's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using torneTec.Visualization.Instruments.VariableGrid.AdapterInterface;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.Common;

namespace torneTec.Visualization.Instruments.VariableGrid.Grid
{
    [Serializable]
    public class VariableGrid : DataGridView, IGrid, API2.IPlacedElement, IExtendedDropTarget, ISerializable, IDeserializationCallback
    {
        private readonly List<IList> externalLists = new List<IList>();
        private bool sortable;

        public VariableGrid(ISplitContainer parent, IInstrumentAccess access, IControlContainer container)
        {
            ParentContainer = parent;
            InstrumentAccess = access;
            ControlContainer = container;
            Init();
            Listen();
        }

        protected VariableGrid(SerializationInfo info, StreamingContext context)
        {
            ParentContainer = (ISplitContainer)info.GetValue("ParentContainer", typeof(ISplitContainer));
            InstrumentAccess = (IInstrumentAccess)info.GetValue("InstrumentAccess", typeof(object));
            ControlContainer = (IControlContainer)info.GetValue("ControlContainer", typeof(object));
            Init();
            SelectionMode = (DataGridViewSelectionMode)info.GetValue("SelectionMode", typeof(DataGridViewSelectionMode));
            RowHeadersVisible = info.GetBoolean("RowHeadersVisible");
            ColumnHeadersVisible = info.GetBoolean("ColumnHeadersVisible");
            sortable = info.GetBoolean("Sortable");
            var types = (CellType[])info.GetValue("DefaultTypes", typeof(CellType[]));
            var widths = (int[])info.GetValue("Widths", typeof(int[]));
            var headers = (string[])info.GetValue("ColumnHeaders", typeof(string[]));
            for (int c = 0; c < types.Length; c++)
            {
                var col = (VariableGridColumn)((IGrid)this).Columns.Add();
                col.ChangeDefaultCellType(types[c]);
                col.Width = widths[c];
                col.HeaderCell.Value = headers[c];
            }
            var rowHeaders = (string[])info.GetValue("RowHeaders", typeof(string[]));
            var cells = (CellData[][])info.GetValue("Cells", typeof(CellData[][]));
            for (int r = 0; r < cells.Length; r++)
            {
                var row = (DataGridViewRow)((IGrid)this).Rows.Add();
                row.HeaderCell.Value = rowHeaders[r];
                for (int c = 0; c < cells[r].Length; c++)
                {
                    var cell = CreateCell(cells[r][c].Type);
                    SetCell(row, c, cell);
                    cell.Data = cells[r][c];
                    var vc = cell as VariableCell;
                    if (vc != null && vc.Manager != null)
                    {
                        vc.Manager.InstrumentAccess = InstrumentAccess;
                        vc.Attach(vc.Manager);
                    }
                }
            }
            Sortable = sortable;
            RestorePlace(this, info);
        }

        private void Init()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            ColumnHeadersVisible = false;
            EnableHeadersVisualStyles = false;
            AutoGenerateColumns = false;
            BackgroundColor = SystemColors.Window;
            SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            RowTemplate = new VariableGridRow();
            Dock = DockStyle.Fill;
            if (InstrumentAccess != null && InstrumentAccess.GlobalTextFont != null)
                Font = InstrumentAccess.GlobalTextFont;
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ParentContainer", ParentContainer);
            info.AddValue("InstrumentAccess", SerializableOrNull(InstrumentAccess));
            info.AddValue("ControlContainer", SerializableOrNull(ControlContainer));
            info.AddValue("SelectionMode", SelectionMode);
            info.AddValue("RowHeadersVisible", RowHeadersVisible);
            info.AddValue("ColumnHeadersVisible", ColumnHeadersVisible);
            info.AddValue("Sortable", sortable);
            var types = new CellType[Columns.Count];
            var widths = new int[Columns.Count];
            var headers = new string[Columns.Count];
            for (int c = 0; c < Columns.Count; c++)
            {
                types[c] = ((IColumn)Columns[c]).DefaultType;
                widths[c] = Columns[c].Width;
                headers[c] = Columns[c].HeaderCell.Value as string;
            }
            info.AddValue("DefaultTypes", types);
            info.AddValue("Widths", widths);
            info.AddValue("ColumnHeaders", headers);
            var rowHeaders = new string[Rows.Count];
            var cells = new CellData[Rows.Count][];
            for (int r = 0; r < Rows.Count; r++)
            {
                rowHeaders[r] = Rows[r].HeaderCell.Value as string;
                cells[r] = new CellData[Columns.Count];
                for (int c = 0; c < Columns.Count; c++)
                    cells[r][c] = ((VariableGridCell)Rows[r].Cells[c]).Data;
            }
            info.AddValue("RowHeaders", rowHeaders);
            info.AddValue("Cells", cells);
            SavePlace(this, info);
        }

        internal static object SerializableOrNull(object o)
        {
            return o != null && o.GetType().IsSerializable ? o : null;
        }

        /// <summary>How an element's control sits in its parent: docked on top at its height as the root, placed by its container otherwise.</summary>
        internal static void SavePlace(Control c, SerializationInfo info)
        {
            info.AddValue("Dock", c.Dock);
            info.AddValue("Height", c.Height);
        }

        internal static void RestorePlace(Control c, SerializationInfo info)
        {
            c.Dock = (DockStyle)info.GetValue("Dock", typeof(DockStyle));
            c.Height = info.GetInt32("Height");
        }

        /// <summary>Raised when the grid has been restored from a layout.</summary>
        public event EventHandler Deserialized;

        public virtual void OnDeserialization(object sender)
        {
            Listen();
            Deserialized?.Invoke(this, EventArgs.Empty);
        }

        #region split element

        public ISplitContainer ParentContainer { get; private set; }

        public IInstrumentAccess InstrumentAccess { get; private set; }

        public IControlContainer ControlContainer { get; private set; }

        public void Place(ISplitContainer parent, IInstrumentAccess access, IControlContainer container)
        {
            Unlisten();
            ParentContainer = parent;
            InstrumentAccess = access;
            ControlContainer = container;
            Listen();
        }

        /// <summary>Follows the instrument's global fonts and colours.</summary>
        private void Listen()
        {
            if (InstrumentAccess == null)
                return;
            Unlisten();
            InstrumentAccess.GlobalTextFontChangedEvent += TextFontChanged;
            InstrumentAccess.GlobalNumericFontChangedEvent += NumericFontChanged;
            InstrumentAccess.GlobalColorsChangedEvent += ColorsChanged;
            TextFontChanged();
            NumericFontChanged();
            ColorsChanged();
        }

        private void Unlisten()
        {
            if (InstrumentAccess == null)
                return;
            InstrumentAccess.GlobalTextFontChangedEvent -= TextFontChanged;
            InstrumentAccess.GlobalNumericFontChangedEvent -= NumericFontChanged;
            InstrumentAccess.GlobalColorsChangedEvent -= ColorsChanged;
        }

        private void TextFontChanged()
        {
            Font = InstrumentAccess.GlobalTextFont ?? Font;
        }

        /// <summary>Values are shown in the numeric font.</summary>
        private void NumericFontChanged()
        {
            for (int r = 0; r < Rows.Count; r++)
                foreach (DataGridViewCell cell in Rows[r].Cells)
                    if (cell is VariableCell)
                        cell.Style.Font = InstrumentAccess.GlobalNumericFont;
        }

        private void ColorsChanged()
        {
            BackgroundColor = InstrumentAccess.ColorProvider.Background;
            DefaultCellStyle.ForeColor = InstrumentAccess.ColorProvider.Foreground;
        }

        public ElementType Type
        {
            get { return ElementType.Grid; }
        }

        public ISplitElement ChangeType(ElementType type)
        {
            return API2.SplitTree.ChangeType(this, type);
        }

        public ISplitElement ChangeType(ElementType type, out Control control)
        {
            return API2.SplitTree.ChangeType(this, type, out control);
        }

        public ISplitElement ChangeTo(ISplitElement newElement)
        {
            return API2.SplitTree.ChangeTo(this, newElement, API2.SplitTree.ControlOf(newElement));
        }

        public ISplitElement ChangeTo(ISplitElement newElement, Control newControl)
        {
            return API2.SplitTree.ChangeTo(this, newElement, newControl);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseAll();
                Unlisten();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region grid

        IRows IGrid.Rows
        {
            get { return new RowsAccess(this); }
        }

        IColumns IGrid.Columns
        {
            get { return new ColumnsAccess(this); }
        }

        public Control GetControl()
        {
            return this;
        }

        /// <summary>The height that shows every row without scrolling.</summary>
        public int PreferredGridHeight
        {
            get
            {
                int h = ColumnHeadersVisible ? ColumnHeadersHeight : 0;
                foreach (DataGridViewRow r in Rows)
                    h += r.Height;
                if (Columns.GetColumnsWidth(DataGridViewElementStates.Visible) > ClientSize.Width)
                    h += SystemInformation.HorizontalScrollBarHeight;
                return h + 2;
            }
        }

        public static VariableGridCell CreateCell(CellType type)
        {
            switch (type)
            {
                case CellType.ctEmpty: return new EmptyCell();
                case CellType.ctText: return new TextCell();
                case CellType.ctMultiStateLED: return new MultiStateLEDCell();
                case CellType.ctMultiStateBackgroundLED: return new MultiStateBackgroundLEDCell();
                case CellType.ctAlphaNumericInput: return new AlphaNumericInputCell();
                case CellType.ctAlphaNumericDisplay: return new AlphaNumericDisplayCell();
                case CellType.ctSelectionBox: return new SelectionBoxCell();
                case CellType.ctCheckBox: return new CheckBoxCell();
                case CellType.ctPushButton: return new PushButtonCell();
                case CellType.ctSelectionDisplay: return new SelectionDisplayCell();
                default: throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>Puts a new cell of the given type in the place of the old one and returns it.</summary>
        internal ICell ReplaceCell(VariableGridCell old, CellType type)
        {
            int r = old.RowIndex, c = old.ColumnIndex;
            var cell = CreateCell(type);
            Release(old);
            old.Replaced = true;
            bool current = CurrentCell == old;
            if (current)
                CurrentCell = null;
            SetCell(Rows[r], c, cell);
            Prepare(cell);
            if (current && cell.Visible)
                CurrentCell = cell;
            if (InstrumentAccess != null && CurrentCell == cell)
                InstrumentAccess.SelectedCell = cell;
            return cell;
        }

        /// <summary>Puts a cell at the index of a row (where the row's collection inserts instead of replacing, the old cell is taken out).</summary>
        internal static void SetCell(DataGridViewRow row, int index, DataGridViewCell cell)
        {
            int count = row.Cells.Count;
            row.Cells[index] = cell;
            if (row.Cells.Count > count)
                row.Cells.RemoveAt(index + 1);
        }

        /// <summary>Gives a variable cell its manager from the instrument.</summary>
        internal void Prepare(DataGridViewCell cell)
        {
            var vc = cell as VariableCell;
            if (vc != null && vc.Manager == null)
            {
                var m = InstrumentAccess != null ? InstrumentAccess.CreateVariableManager() : new VariableManager();
                m.InstrumentAccess = InstrumentAccess;
                vc.Attach(m);
                if (InstrumentAccess != null)
                    vc.Style.Font = InstrumentAccess.GlobalNumericFont;
            }
        }

        internal void PrepareRow(int index)
        {
            foreach (DataGridViewCell cell in Rows[index].Cells)
                Prepare(cell);
        }

        internal void PrepareColumn(int index)
        {
            for (int r = 0; r < Rows.Count; r++)
                Prepare(Rows[r].Cells[index]);
        }

        internal void Release(DataGridViewCell cell)
        {
            var vc = cell as VariableCell;
            if (vc != null && vc.Manager != null)
            {
                vc.Detach();
                if (InstrumentAccess != null)
                    InstrumentAccess.ReleaseVariableManager(vc.Manager);
                vc.Manager.Dispose();
            }
            if (InstrumentAccess != null && InstrumentAccess.SelectedCell == cell)
                InstrumentAccess.SelectedCell = null;
        }

        /// <summary>Releases the variables of all cells (the grid leaves the layout).</summary>
        internal void ReleaseAll()
        {
            for (int r = 0; r < Rows.Count; r++)
                foreach (DataGridViewCell cell in Rows[r].Cells)
                    Release(cell);
        }

        public IVariableAccessCell GetVariableAccessCell(Point p)
        {
            var hit = HitTest(p.X, p.Y);
            if (hit.RowIndex >= 0 && hit.ColumnIndex >= 0)
                return Rows[hit.RowIndex].Cells[hit.ColumnIndex] as IVariableAccessCell;
            return null;
        }

        #endregion

        #region sorting

        /// <summary>Whether a click on a column header sorts the rows.</summary>
        public bool Sortable
        {
            get { return sortable; }
            set
            {
                sortable = value;
                foreach (DataGridViewColumn c in Columns)
                    c.SortMode = value ? DataGridViewColumnSortMode.Programmatic : DataGridViewColumnSortMode.NotSortable;
            }
        }

        /// <summary>A list that is kept in step with the rows when they are sorted.</summary>
        public void RegisterExternalListToSort(IList list)
        {
            if (!externalLists.Contains(list))
                externalLists.Add(list);
        }

        public void UnregisterExternalListToSort(IList list)
        {
            externalLists.Remove(list);
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);
            e.Column.SortMode = sortable ? DataGridViewColumnSortMode.Programmatic : DataGridViewColumnSortMode.NotSortable;
        }

        /// <summary>A shown grid whose rows come or go (a dropped or deleted signal row) is fitted again by its container.</summary>
        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            base.OnRowsAdded(e);
            ReFitLater();
        }

        protected override void OnRowsRemoved(DataGridViewRowsRemovedEventArgs e)
        {
            base.OnRowsRemoved(e);
            ReFitLater();
        }

        // after the change that adds or removes the rows is done
        private void ReFitLater()
        {
            if (Visible && IsHandleCreated && ParentContainer != null)
                BeginInvoke((Action)ParentContainer.ReFit);
        }

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnColumnHeaderMouseClick(e);
            if (sortable && e.Button == MouseButtons.Left && e.ColumnIndex >= 0)
            {
                var col = Columns[e.ColumnIndex];
                Sort(col, col.HeaderCell.SortGlyphDirection == SortOrder.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending);
            }
        }

        public override void Sort(DataGridViewColumn dataGridViewColumn, ListSortDirection direction)
        {
            Sort(new RowComparer(dataGridViewColumn.Index, direction));
            // the glyph tells the direction of the next click (sorting by a comparer leaves SortedColumn unset)
            foreach (DataGridViewColumn c in Columns)
                c.HeaderCell.SortGlyphDirection = SortOrder.None;
            dataGridViewColumn.HeaderCell.SortGlyphDirection = direction == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
        }

        public override void Sort(IComparer comparer)
        {
            var before = new List<DataGridViewRow>();
            for (int i = 0; i < Rows.Count; i++)
                before.Add(Rows[i]);
            base.Sort(comparer);
            var after = new List<DataGridViewRow>();
            for (int i = 0; i < Rows.Count; i++)
                after.Add(Rows[i]);
            foreach (IList list in externalLists)
            {
                if (list.Count != before.Count)
                    continue;
                var old = new object[list.Count];
                list.CopyTo(old, 0);
                for (int i = 0; i < after.Count; i++)
                    list[i] = old[before.IndexOf(after[i])];
            }
        }

        private class RowComparer : IComparer
        {
            private readonly int column;
            private readonly int sign;

            public RowComparer(int column, ListSortDirection direction)
            {
                this.column = column;
                sign = direction == ListSortDirection.Ascending ? 1 : -1;
            }

            public int Compare(object x, object y)
            {
                var a = Convert.ToString(((DataGridViewRow)x).Cells[column].FormattedValue);
                var b = Convert.ToString(((DataGridViewRow)y).Cells[column].FormattedValue);
                int r = string.Compare(a, b, StringComparison.CurrentCulture);
                return r != 0 ? sign * r : ((DataGridViewRow)x).Index.CompareTo(((DataGridViewRow)y).Index);
            }
        }

        #endregion

        #region selection and drop

        /// <summary>Where drops on the grid go.</summary>
        public IDropTarget DropTarget { get; set; }

        /// <summary>Set by a wrapper (a signal view) that hands itself over as the selection context.</summary>
        public ISelectionContext SelectionContext { get; set; }

        protected override void OnGotFocus(EventArgs e)
        {
            if (InstrumentAccess != null)
            {
                InstrumentAccess.SelectionContext = SelectionContext;
                InstrumentAccess.SelectedCell = CurrentCell;
            }
            base.OnGotFocus(e);
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (InstrumentAccess != null)
                InstrumentAccess.SelectedCell = CurrentCell;
        }

        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            base.OnEditingControlShowing(e);
            if (InstrumentAccess != null)
                InstrumentAccess.EditingControl = e.Control;
        }

        protected override void OnCellEndEdit(DataGridViewCellEventArgs e)
        {
            base.OnCellEndEdit(e);
            if (InstrumentAccess != null)
                InstrumentAccess.EditingControl = null;
        }

        public bool Accept(IDataObject obj, Point p)
        {
            var target = DropTarget as IExtendedDropTarget;
            return target != null && target.Accept(obj, p);
        }

        void IDropTarget.OnDragDrop(DragEventArgs e)
        {
            DropTarget?.OnDragDrop(e);
        }

        void IDropTarget.OnDragEnter(DragEventArgs e)
        {
            DropTarget?.OnDragEnter(e);
        }

        void IDropTarget.OnDragLeave(EventArgs e)
        {
            DropTarget?.OnDragLeave(e);
        }

        void IDropTarget.OnDragOver(DragEventArgs e)
        {
            DropTarget?.OnDragOver(e);
        }

        #endregion

        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            base.OnDataError(false, e);
        }
    }

    public class VariableGridRow : DataGridViewRow, IRow
    {
        public VariableGridRow()
        {
            HeaderCell = new RowHeaderCell();
        }

        ICells IRow.Cells
        {
            get { return new CellsAccess(this); }
        }

        public ICell Header
        {
            get { return (ICell)HeaderCell; }
        }
    }

    public class VariableGridColumn : DataGridViewColumn, IColumn
    {
        public VariableGridColumn()
            : base(new EmptyCell())
        {
            HeaderCell = new ColumnHeaderCell();
        }

        public ICell ColumnHeaderCell
        {
            get { return (ICell)HeaderCell; }
        }

        public CellType DefaultType
        {
            get { return ((ICell)CellTemplate).Type; }
        }

        public void ChangeDefaultCellType(CellType type)
        {
            CellTemplate = VariableGrid.CreateCell(type);
        }

        public void Fit()
        {
            if (DataGridView != null && Index >= 0)
                DataGridView.AutoResizeColumn(Index, DataGridViewAutoSizeColumnMode.AllCells);
        }
    }

    internal class RowsAccess : IRows
    {
        private readonly VariableGrid grid;

        public RowsAccess(VariableGrid grid)
        {
            this.grid = grid;
        }

        public int Count => grid.Rows.Count;

        public IRow Get(int index) => (IRow)grid.Rows[index];

        public IRow Add()
        {
            return Insert(grid.Rows.Count);
        }

        public IRow Insert(int index)
        {
            if (grid.Columns.Count == 0)
                ((IGrid)grid).Columns.Add();
            grid.Rows.Insert(index, 1);
            grid.PrepareRow(index);
            return Get(index);
        }

        public void Remove(int index)
        {
            foreach (DataGridViewCell cell in grid.Rows[index].Cells)
                grid.Release(cell);
            grid.Rows.RemoveAt(index);
        }
    }

    internal class ColumnsAccess : IColumns
    {
        private readonly VariableGrid grid;

        public ColumnsAccess(VariableGrid grid)
        {
            this.grid = grid;
        }

        public int Count => grid.Columns.Count;

        public IColumn Get(int index) => (IColumn)grid.Columns[index];

        public IColumn Add()
        {
            return Insert(grid.Columns.Count);
        }

        public IColumn Insert(int index)
        {
            var saved = new List<DataGridViewCell>();
            for (int r = 0; r < grid.Rows.Count; r++)
                saved.Add(index < grid.Rows[r].Cells.Count ? grid.Rows[r].Cells[index] : null);
            var current = grid.CurrentCell;
            grid.CurrentCell = null;
            var col = new VariableGridColumn();
            grid.Columns.Insert(index, col);
            for (int r = 0; r < grid.Rows.Count; r++)
            {
                // where the new cell was appended at the end of the row, it is moved to its place
                var cells = grid.Rows[r].Cells;
                if (saved[r] != null && cells[index] == saved[r])
                {
                    var added = cells[cells.Count - 1];
                    cells.RemoveAt(cells.Count - 1);
                    cells.Insert(index, added);
                }
            }
            grid.PrepareColumn(index);
            if (current != null && current.DataGridView == grid && current.Visible)
                grid.CurrentCell = current;
            return col;
        }

        public void Remove(int index)
        {
            for (int r = 0; r < grid.Rows.Count; r++)
                grid.Release(grid.Rows[r].Cells[index]);
            grid.Columns.RemoveAt(index);
        }

        public void Fit()
        {
            for (int i = 0; i < grid.Columns.Count; i++)
                Get(i).Fit();
        }
    }

    internal class CellsAccess : ICells
    {
        private readonly DataGridViewRow row;

        public CellsAccess(DataGridViewRow row)
        {
            this.row = row;
        }

        public int Count => row.Cells.Count;

        public ICell Get(int index) => (ICell)row.Cells[index];
    }
}
