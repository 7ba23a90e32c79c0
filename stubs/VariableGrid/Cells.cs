// Stand-in for the host's VariableGrid: the typed cells (DataGridViewCells of the VariableGrid) and their state.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.Cell;

namespace torneTec.Visualization.Instruments.VariableGrid.Grid
{
    /// <summary>Everything a cell holds; saved with the grid.</summary>
    [Serializable]
    public class CellData
    {
        public CellType Type;
        public string Text;
        public Color BackColor = Color.Empty;
        public Color ForeColor = Color.Empty;
        public VariableManager Manager;
        public LEDStateList LEDs;
        public SelectionList Mapping;
        public double OnConverted = 1, OffConverted = 0, OnSource = 1, OffSource = 0;
        public double SendConverted = 1, SendSource = 1;
    }

    /// <summary>Base of all cells of the VariableGrid.</summary>
    public abstract class VariableGridCell : DataGridViewTextBoxCell, ICell
    {
        private CellData data;

        protected VariableGridCell()
        {
            data = new CellData { Type = CellKind };
            ReadOnly = true;
        }

        protected abstract CellType CellKind { get; }

        public CellData Data
        {
            get { return data; }
            set
            {
                data = value;
                data.Type = CellKind;
                Style.BackColor = data.BackColor;
                Style.ForeColor = data.ForeColor;
            }
        }

        public CellType Type
        {
            get { return CellKind; }
        }

        /// <summary>Set when another cell has taken this one's place.</summary>
        internal bool Replaced { get; set; }

        public bool IsValid
        {
            get { return !Replaced && DataGridView != null && !DataGridView.IsDisposed; }
        }

        public ICell ChangeType(CellType type)
        {
            return ((VariableGrid)DataGridView).ReplaceCell(this, type);
        }

        public string Text
        {
            get { return data.Text; }
            set
            {
                data.Text = value;
                Invalidate();
            }
        }

        public Color BackColor
        {
            get { return data.BackColor; }
            set { data.BackColor = value; Style.BackColor = value; }
        }

        public Color ForeColor
        {
            get { return data.ForeColor; }
            set { data.ForeColor = value; Style.ForeColor = value; }
        }

        public override object Clone()
        {
            var c = (VariableGridCell)base.Clone();
            c.data = new CellData { Type = CellKind };
            return c;
        }

        protected void Invalidate()
        {
            var g = DataGridView;
            if (g != null && RowIndex >= 0 && ColumnIndex >= 0 && g.IsHandleCreated)
            {
                if (g.InvokeRequired)
                    g.BeginInvoke((Action)Invalidate);
                else
                    g.InvalidateCell(this);
            }
        }

        public override Type ValueType
        {
            get { return typeof(object); }
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, System.ComponentModel.TypeConverter formattedValueTypeConverter, System.ComponentModel.TypeConverter valueTypeConverter)
        {
            return formattedValue;
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        protected override object GetValue(int rowIndex)
        {
            return data.Text;
        }

        protected override bool SetValue(int rowIndex, object value)
        {
            data.Text = value == null ? null : value.ToString();
            return true;
        }
    }

    public class EmptyCell : VariableGridCell
    {
        protected override CellType CellKind => CellType.ctEmpty;

        protected override object GetValue(int rowIndex) => null;
    }

    public class TextCell : VariableGridCell, ITextCell
    {
        protected override CellType CellKind => CellType.ctText;
    }

    /// <summary>Base of the cells bound to a platform variable through their VariableManager.</summary>
    public abstract class VariableCell : VariableGridCell, IVariableAccessCell
    {
        public VariableManager Manager
        {
            get { return Data.Manager; }
        }

        /// <summary>Binds the cell to its manager, so that it shows every change of its variable.</summary>
        internal void Attach(VariableManager manager)
        {
            Data.Manager = manager;
            manager.Changed -= ManagerChanged;
            manager.Changed += ManagerChanged;
        }

        internal void Detach()
        {
            if (Data.Manager != null)
                Data.Manager.Changed -= ManagerChanged;
        }

        private void ManagerChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        public IVariableAccessor VariableAccessor => Manager.Accessor;

        public IVariableManager VariableManager => Manager;

        public ValueConversionMode ConversionMode
        {
            get { return Manager.ConversionMode; }
            set { Manager.ConversionMode = value; Invalidate(); }
        }

        public DisplayFormatMode DisplayFormatMode
        {
            get { return Manager.DisplayFormatMode; }
            set { Manager.DisplayFormatMode = value; Invalidate(); }
        }

        protected bool IsSource => Manager.ConversionMode == ValueConversionMode.None;

        protected double CurrentValue => Manager.NumericValue;

        /// <summary>Writes the variable as the user does, with the instrument's begin/changed/end notifications.</summary>
        protected void WriteByUser(object value)
        {
            var ia = Manager.InstrumentAccess;
            if (ia != null)
                ia.InvokeBeginValueChangeByUserInput(this);
            Manager.Write(value);
            if (ia != null)
            {
                ia.InvokeValueChangedByUserInput(this);
                ia.InvokeEndValueChangeByUserInput(this);
            }
            Invalidate();
        }

        protected override object GetValue(int rowIndex)
        {
            return Manager == null ? null : Manager.FormatValue(CurrentValue);
        }

        protected override bool SetValue(int rowIndex, object value)
        {
            return false;
        }
    }

    public class AlphaNumericDisplayCell : VariableCell, IAlphaNumericDisplayCell
    {
        protected override CellType CellKind => CellType.ctAlphaNumericDisplay;

        public IUnitAccessor UnitAccessor => Manager.Unit;

        public IDecDisplayFormat DecDisplayFormat => Manager.DecDisplayFormat;
    }

    public class AlphaNumericInputCell : VariableCell, IAlphaNumericInputCell
    {
        public AlphaNumericInputCell()
        {
            ReadOnly = false;
        }

        protected override CellType CellKind => CellType.ctAlphaNumericInput;

        public IIncrements Increments => Manager.Increments;

        public IDecDisplayFormat DecDisplayFormat => Manager.DecDisplayFormat;

        public IViRangeCheck RangeCheck => Manager.RangeCheck;

        protected override bool SetValue(int rowIndex, object value)
        {
            double v;
            try
            {
                v = value is string ? Manager.ParseValue((string)value) : Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return false;
            }
            WriteByUser(v);
            return true;
        }
    }

    public class MultiStateLEDCell : VariableCell, IMultiStateLEDCell
    {
        protected override CellType CellKind => CellType.ctMultiStateLED;

        public ILEDStateList LEDStateList
        {
            get { return Data.LEDs ?? (Data.LEDs = new LEDStateList()); }
        }

        /// <summary>The colour the LED shows for the current value of its variable.</summary>
        public Color CurrentColor => ((LEDStateList)LEDStateList).ColorOf(CurrentValue, IsSource);

        protected override object GetValue(int rowIndex) => null;

        protected void PaintBase(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            int d = Math.Max(4, Math.Min(cellBounds.Width, cellBounds.Height) - 6);
            var r = new Rectangle(cellBounds.X + (cellBounds.Width - d) / 2, cellBounds.Y + (cellBounds.Height - d) / 2, d, d);
            using (var b = new SolidBrush(CurrentColor))
                graphics.FillEllipse(b, r);
            graphics.DrawEllipse(Pens.DimGray, r);
        }
    }

    public class MultiStateBackgroundLEDCell : MultiStateLEDCell, IMultiStateBackgroundLEDCell
    {
        protected override CellType CellKind => CellType.ctMultiStateBackgroundLED;

        protected override object GetValue(int rowIndex) => Data.Text;

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            var style = new DataGridViewCellStyle(cellStyle) { BackColor = CurrentColor, SelectionBackColor = CurrentColor };
            PaintBase(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, style, advancedBorderStyle, paintParts);
        }
    }

    public abstract class SelectionCellBase : VariableCell, ISelectionCell
    {
        public ISelectionList Mapping
        {
            get { return Data.Mapping ?? (Data.Mapping = new SelectionList()); }
        }

        public void AddMapping(string text, double value)
        {
            ((SelectionList)Mapping).AddMapping(text, value, value, true, true, value);
            Invalidate();
        }

        /// <summary>The text of the mapping the current value falls in, else the value itself.</summary>
        protected override object GetValue(int rowIndex)
        {
            if (Manager == null)
                return null;
            var item = ((SelectionList)Mapping).Find(CurrentValue, IsSource);
            return item != null ? item.Text : Manager.FormatValue(CurrentValue);
        }
    }

    public class SelectionDisplayCell : SelectionCellBase, ISelectionDisplayCell
    {
        protected override CellType CellKind => CellType.ctSelectionDisplay;

        public void AddMapping(string text, double min, double max, bool minIncluded, bool maxIncluded)
        {
            ((SelectionList)Mapping).AddMapping(text, min, max, minIncluded, maxIncluded, min);
            Invalidate();
        }
    }

    public class SelectionBoxCell : SelectionCellBase, ISelectionBoxCell
    {
        protected override CellType CellKind => CellType.ctSelectionBox;

        /// <summary>Writes the send value of the item of the given text (or of the given number).</summary>
        protected override bool SetValue(int rowIndex, object value)
        {
            var list = (SelectionList)Mapping;
            foreach (var item in list.Items)
            {
                if (item.Text == value as string)
                {
                    WriteByUser(IsSource ? item.SendValueSource : item.SendValueConverted);
                    return true;
                }
            }
            if (value is string)
                return false;
            WriteByUser(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            return true;
        }

        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            base.OnClick(e);
            var menu = new ContextMenuStrip();
            foreach (var item in ((SelectionList)Mapping).Items)
            {
                var text = item.Text;
                menu.Items.Add(text, null, (s, a) => SetValue(RowIndex, text));
            }
            var r = DataGridView.GetCellDisplayRectangle(ColumnIndex, RowIndex, false);
            menu.Show(DataGridView, new Point(r.Left, r.Bottom));
        }
    }

    public class CheckBoxCell : VariableCell, ICheckBoxCell
    {
        protected override CellType CellKind => CellType.ctCheckBox;

        public double OnValueConverted { get => Data.OnConverted; set => Data.OnConverted = value; }

        public double OffValueConverted { get => Data.OffConverted; set => Data.OffConverted = value; }

        public double OnValueSource { get => Data.OnSource; set => Data.OnSource = value; }

        public double OffValueSource { get => Data.OffSource; set => Data.OffSource = value; }

        public bool Checked => CurrentValue == (IsSource ? OnValueSource : OnValueConverted);

        protected override object GetValue(int rowIndex) => (Checked ? "[x] " : "[ ] ") + Data.Text;

        /// <summary>true/false writes the on/off value, a number is written as it is.</summary>
        protected override bool SetValue(int rowIndex, object value)
        {
            if (value is bool)
                WriteByUser((bool)value ? (IsSource ? OnValueSource : OnValueConverted) : (IsSource ? OffValueSource : OffValueConverted));
            else
                WriteByUser(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            return true;
        }

        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            base.OnClick(e);
            SetValue(RowIndex, !Checked);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, " " + formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }
    }

    public class PushButtonCell : VariableCell, IPushButtonCell
    {
        protected override CellType CellKind => CellType.ctPushButton;

        public double SendValueConverted { get => Data.SendConverted; set => Data.SendConverted = value; }

        public double SendValueSource { get => Data.SendSource; set => Data.SendSource = value; }

        protected override object GetValue(int rowIndex) => Data.Text;

        /// <summary>Any value presses the button: the send value is written.</summary>
        protected override bool SetValue(int rowIndex, object value)
        {
            WriteByUser(IsSource ? SendValueSource : SendValueConverted);
            return true;
        }

        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            base.OnClick(e);
            SetValue(RowIndex, null);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);
            var r = Rectangle.Inflate(cellBounds, -2, -2);
            ControlPaint.DrawButton(graphics, r, ButtonState.Normal);
            TextRenderer.DrawText(graphics, Data.Text, cellStyle.Font, r, SystemColors.ControlText);
        }
    }

    /// <summary>The row header; a text cell.</summary>
    public class RowHeaderCell : DataGridViewRowHeaderCell, ITextCell
    {
        public CellType Type => CellType.ctText;

        public bool IsValid => DataGridView != null && !DataGridView.IsDisposed;

        public ICell ChangeType(CellType type)
        {
            if (type != CellType.ctText)
                throw new NotSupportedException("a row header holds text only");
            return this;
        }

        public string Text { get => Value as string; set => Value = value; }

        public Color BackColor { get => Style.BackColor; set => Style.BackColor = value; }

        public Color ForeColor { get => Style.ForeColor; set => Style.ForeColor = value; }
    }

    /// <summary>The column header; a text cell.</summary>
    public class ColumnHeaderCell : DataGridViewColumnHeaderCell, ITextColumnHeaderCell
    {
        public CellType Type => CellType.ctText;

        public bool IsValid => DataGridView != null && !DataGridView.IsDisposed;

        public ICell ChangeType(CellType type)
        {
            if (type != CellType.ctText)
                throw new NotSupportedException("a column header holds text only");
            return this;
        }

        public string Text { get => Value as string; set => Value = value; }

        public Color BackColor { get => Style.BackColor; set => Style.BackColor = value; }

        public Color ForeColor { get => Style.ForeColor; set => Style.ForeColor = value; }
    }
}
