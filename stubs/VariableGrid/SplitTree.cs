// Stand-in for the host's VariableGrid: the split tree (empty elements, containers with captions, grids) and its captions.
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using torneTec.Visualization.Instruments.VariableGrid.AdapterInterface;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.API2;
using torneTec.Visualization.Instruments.VariableGrid.Caption;
using torneTec.Visualization.Instruments.VariableGrid.Common;
using torneTec.Visualization.Instruments.VariableGrid.Grid;
using torneTec.Visualization.Instruments.VariableGrid.SplitContainer;
using VGrid = torneTec.Visualization.Instruments.VariableGrid.Grid.VariableGrid;

namespace torneTec.Visualization.Instruments.VariableGrid.API2
{
    /// <summary>An element of the split tree that knows its place in it.</summary>
    internal interface IPlacedElement
    {
        IControlContainer ControlContainer { get; }
        void Place(ISplitContainer parent, IInstrumentAccess access, IControlContainer container);
    }

    /// <summary>Replacing elements in the tree: the new element takes the old one's place, the root included.</summary>
    internal static class SplitTree
    {
        public static Control ControlOf(ISplitElement e)
        {
            var c = e as Control;
            if (c != null)
                return c;
            var w = e as GridWrapper2;
            return w != null ? w.Grid : null;
        }

        public static ISplitElement Create(ElementType type, ISplitContainer parent, IInstrumentAccess access, IControlContainer container)
        {
            switch (type)
            {
                case ElementType.Empty: return new SplitElement(parent, access, container);
                case ElementType.Grid: return new VGrid(parent, access, container);
                case ElementType.Container: return new SplitContainerElement(false, parent, access, container);
                case ElementType.SplitContainer: return new SplitContainerElement(true, parent, access, container);
                default: throw new ArgumentOutOfRangeException("type");
            }
        }

        public static ISplitElement ChangeType(ISplitElement old, ElementType type)
        {
            var n = Create(type, old.ParentContainer, old.InstrumentAccess, ((IPlacedElement)old).ControlContainer);
            Replace(old, n, ControlOf(n));
            Discard(old);
            return n;
        }

        public static ISplitElement ChangeType(ISplitElement old, ElementType type, out Control control)
        {
            var n = Create(type, old.ParentContainer, old.InstrumentAccess, ((IPlacedElement)old).ControlContainer);
            control = ControlOf(old);
            Replace(old, n, ControlOf(n));
            return n;
        }

        public static ISplitElement ChangeTo(ISplitElement old, ISplitElement n, Control control)
        {
            if (n == old)
                return n;
            Replace(old, n, control);
            Discard(old);
            return n;
        }

        private static void Replace(ISplitElement old, ISplitElement n, Control control)
        {
            var parent = old.ParentContainer as SplitContainerElement;
            var access = old.InstrumentAccess;
            var container = ((IPlacedElement)old).ControlContainer;
            var oldParent = n.ParentContainer as SplitContainerElement;
            if (oldParent != null && oldParent != parent)
                oldParent.Forget(n);
            ((IPlacedElement)n).Place(parent, access, container);
            if (parent != null)
            {
                parent.SetChild(old, n, control);
                return;
            }
            if (container != null)
            {
                container.Control = null;
                if (control != null)
                {
                    control.Dock = DockStyle.Top;
                    container.Control = control;
                }
            }
            if (access != null && access.RootElementAccess != null && access.RootElementAccess.RootElement == old)
                access.RootElementAccess.RootElement = n;
            UpdateRootHeight(n);
        }

        /// <summary>Disposes a replaced element, but none of the elements that moved out of it.</summary>
        private static void Discard(ISplitElement old)
        {
            var c = ControlOf(old);
            if (c != null && c.Parent == null)
                ((IDisposable)old).Dispose();
        }

        public static int PreferredHeight(ISplitElement e)
        {
            var c = e as SplitContainerElement;
            if (c != null)
                return c.PreferredHeight;
            var g = ControlOf(e) as VGrid;
            return g != null ? g.PreferredGridHeight : 0;
        }

        /// <summary>A root shown in its control container takes the height of its content.</summary>
        public static void UpdateRootHeight(ISplitElement e)
        {
            while (e != null && e.ParentContainer != null)
                e = e.ParentContainer;
            var c = ControlOf(e);
            if (c != null && c.Parent != null && c.Dock == DockStyle.Top)
                c.Height = Math.Max(PreferredHeight(e), c.Parent.ClientSize.Height);
        }
    }

    /// <summary>An empty element of the split tree, waiting to become a grid or a container.</summary>
    [Serializable]
    public class SplitElement : Panel, ISplitElement, IPlacedElement, ISerializable
    {
        public SplitElement(ISplitContainer parent, IInstrumentAccess access, IControlContainer container)
        {
            Place(parent, access, container);
        }

        protected SplitElement(SerializationInfo info, StreamingContext context)
        {
            ParentContainer = (ISplitContainer)info.GetValue("ParentContainer", typeof(object));
            InstrumentAccess = (IInstrumentAccess)info.GetValue("InstrumentAccess", typeof(object));
            ControlContainer = (IControlContainer)info.GetValue("ControlContainer", typeof(object));
            VGrid.RestorePlace(this, info);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ParentContainer", ParentContainer);
            info.AddValue("InstrumentAccess", VGrid.SerializableOrNull(InstrumentAccess));
            info.AddValue("ControlContainer", VGrid.SerializableOrNull(ControlContainer));
            VGrid.SavePlace(this, info);
        }

        public ISplitContainer ParentContainer { get; private set; }

        public IInstrumentAccess InstrumentAccess { get; private set; }

        public IControlContainer ControlContainer { get; private set; }

        public void Place(ISplitContainer parent, IInstrumentAccess access, IControlContainer container)
        {
            ParentContainer = parent;
            InstrumentAccess = access;
            ControlContainer = container;
        }

        public ElementType Type => ElementType.Empty;

        public ISplitElement ChangeType(ElementType type) => SplitTree.ChangeType(this, type);

        public ISplitElement ChangeType(ElementType type, out Control control) => SplitTree.ChangeType(this, type, out control);

        public ISplitElement ChangeTo(ISplitElement newElement) => SplitTree.ChangeTo(this, newElement, SplitTree.ControlOf(newElement));

        public ISplitElement ChangeTo(ISplitElement newElement, Control newControl) => SplitTree.ChangeTo(this, newElement, newControl);

        /// <summary>Makes an existing grid (of a legacy layout) the element in this one's place.</summary>
        public ISplitElement AdoptGrid(VGrid grid)
        {
            return ChangeTo(grid, grid);
        }
    }

    /// <summary>Base of the grids with own logic (the signal views): a VariableGrid and what it is about.</summary>
    [Serializable]
    public abstract class GridWrapper2 : IGrid, IPlacedElement, ISerializable, IDeserializationCallback, IDisposable
    {
        /// <summary>The control that shows this element; the grid.</summary>
        protected Control serializedControl;

        protected GridWrapper2(ISplitContainer parent, IInstrumentAccess access, IControlContainer container)
        {
            Grid = new VGrid(parent, access, container) { SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            serializedControl = Grid;
            Place(parent, access, container);
        }

        protected GridWrapper2(SerializationInfo info, StreamingContext context)
        {
            Grid = (VGrid)info.GetValue("Grid", typeof(VGrid));
            serializedControl = Grid;
            ParentContainer = (ISplitContainer)info.GetValue("ParentContainer", typeof(object));
            InstrumentAccess = (IInstrumentAccess)info.GetValue("InstrumentAccess", typeof(object));
            ControlContainer = (IControlContainer)info.GetValue("ControlContainer", typeof(object));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Grid", Grid);
            info.AddValue("ParentContainer", ParentContainer);
            info.AddValue("InstrumentAccess", VGrid.SerializableOrNull(InstrumentAccess));
            info.AddValue("ControlContainer", VGrid.SerializableOrNull(ControlContainer));
            info.AddValue("GridWrapperVersion", 2u);
        }

        public virtual void OnDeserialization(object sender)
        {
            ReInitDyn();
        }

        /// <summary>Hands this view to the instrument as the selection context while its grid has the focus.</summary>
        protected void ReInitDyn()
        {
            Grid.SelectionContext = this as ISelectionContext;
        }

        public VGrid Grid { get; private set; }

        public ISplitContainer ParentContainer { get; private set; }

        public IInstrumentAccess InstrumentAccess { get; private set; }

        public IControlContainer ControlContainer { get; private set; }

        public void Place(ISplitContainer parent, IInstrumentAccess access, IControlContainer container)
        {
            ParentContainer = parent;
            InstrumentAccess = access;
            ControlContainer = container;
            Grid.Place(parent, access, container);
            ReInitDyn();
        }

        public IRows Rows => ((IGrid)Grid).Rows;

        public IColumns Columns => ((IGrid)Grid).Columns;

        public bool RowHeadersVisible { get => Grid.RowHeadersVisible; set => Grid.RowHeadersVisible = value; }

        public bool ColumnHeadersVisible { get => Grid.ColumnHeadersVisible; set => Grid.ColumnHeadersVisible = value; }

        public void SuspendLayout() => Grid.SuspendLayout();

        public void ResumeLayout() => Grid.ResumeLayout();

        public Control GetControl() => Grid;

        public ElementType Type => ElementType.Grid;

        public ISplitElement ChangeType(ElementType type) => SplitTree.ChangeType(this, type);

        public ISplitElement ChangeType(ElementType type, out Control control) => SplitTree.ChangeType(this, type, out control);

        public ISplitElement ChangeTo(ISplitElement newElement) => SplitTree.ChangeTo(this, newElement, SplitTree.ControlOf(newElement));

        public ISplitElement ChangeTo(ISplitElement newElement, Control newControl) => SplitTree.ChangeTo(this, newElement, newControl);

        public virtual bool IsDeletionAllowed()
        {
            return false;
        }

        /// <summary>Disposes the grid unless another element has adopted it.</summary>
        public virtual void Dispose()
        {
            if (InstrumentAccess != null && InstrumentAccess.SelectionContext == this)
                InstrumentAccess.SelectionContext = null;
            if (Grid.ParentContainer == ParentContainer)
                Grid.Dispose();
        }
    }
}

namespace torneTec.Visualization.Instruments.VariableGrid.SplitContainer
{
    /// <summary>
    /// A container: its caption, its First element below it, and (unless it is a single container) the Second element below that.
    /// </summary>
    [Serializable]
    public class SplitContainerElement : Panel, ISplitContainer, IPlacedElement, ISerializable, IDeserializationCallback
    {
        private const int CaptionHeight = 22;
        private readonly bool single;
        private MultiStateLEDCaption caption;
        private bool expanded = true;
        private bool captionVisible = true;
        private bool upperRegionVisible = true;
        private int upperRegionHeight = 100;

        public SplitContainerElement(bool single, ISplitContainer parent, IInstrumentAccess access, IControlContainer container)
        {
            this.single = single;
            Place(parent, access, container);
            caption = new MultiStateLEDCaption(access);
            First = new SplitElement(this, access, container);
            Second = single ? null : new SplitElement(this, access, container);
            AttachControls();
        }

        protected SplitContainerElement(SerializationInfo info, StreamingContext context)
        {
            single = info.GetBoolean("Single");
            Place((ISplitContainer)info.GetValue("ParentContainer", typeof(object)),
                (IInstrumentAccess)info.GetValue("InstrumentAccess", typeof(object)),
                (IControlContainer)info.GetValue("ControlContainer", typeof(object)));
            caption = (MultiStateLEDCaption)info.GetValue("Caption", typeof(MultiStateLEDCaption));
            First = (ISplitElement)info.GetValue("First", typeof(object));
            Second = (ISplitElement)info.GetValue("Second", typeof(object));
            expanded = info.GetBoolean("Expanded");
            captionVisible = info.GetBoolean("CaptionVisible");
            upperRegionVisible = info.GetBoolean("UpperRegionVisible");
            upperRegionHeight = info.GetInt32("UpperRegionHeight");
            CollapseButtonEnabled = info.GetBoolean("CollapseButtonEnabled");
            VGrid.RestorePlace(this, info);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Single", single);
            info.AddValue("ParentContainer", ParentContainer);
            info.AddValue("InstrumentAccess", VGrid.SerializableOrNull(InstrumentAccess));
            info.AddValue("ControlContainer", VGrid.SerializableOrNull(ControlContainer));
            info.AddValue("Caption", caption);
            info.AddValue("First", First);
            info.AddValue("Second", Second);
            info.AddValue("Expanded", expanded);
            info.AddValue("CaptionVisible", captionVisible);
            info.AddValue("UpperRegionVisible", upperRegionVisible);
            info.AddValue("UpperRegionHeight", upperRegionHeight);
            info.AddValue("CollapseButtonEnabled", CollapseButtonEnabled);
            VGrid.SavePlace(this, info);
        }

        public void OnDeserialization(object sender)
        {
            AttachControls();
        }

        private void AttachControls()
        {
            Controls.Add(caption);
            caption.Changed += (s, e) => ReFit();
            caption.MouseClick += (s, e) =>
            {
                if (CollapseButtonEnabled)
                    Expanded = !Expanded;
            };
            foreach (var e in new[] { First, Second })
            {
                var c = SplitTree.ControlOf(e);
                if (c != null)
                {
                    c.Dock = DockStyle.None;
                    Controls.Add(c);
                }
            }
            if (InstrumentAccess != null)
                InstrumentAccess.CaptionsEnabledStateChanged += (s, e) => ReFit();
        }

        public ISplitContainer ParentContainer { get; private set; }

        public IInstrumentAccess InstrumentAccess { get; private set; }

        public IControlContainer ControlContainer { get; private set; }

        public void Place(ISplitContainer parent, IInstrumentAccess access, IControlContainer container)
        {
            ParentContainer = parent;
            InstrumentAccess = access;
            ControlContainer = container;
        }

        public ElementType Type => single ? ElementType.SplitContainer : ElementType.Container;

        public ISplitElement ChangeType(ElementType type) => SplitTree.ChangeType(this, type);

        public ISplitElement ChangeType(ElementType type, out Control control) => SplitTree.ChangeType(this, type, out control);

        public ISplitElement ChangeTo(ISplitElement newElement) => SplitTree.ChangeTo(this, newElement, SplitTree.ControlOf(newElement));

        public ISplitElement ChangeTo(ISplitElement newElement, Control newControl) => SplitTree.ChangeTo(this, newElement, newControl);

        public IMultiStateLEDCaption Caption => caption;

        public ISplitElement First { get; private set; }

        public ISplitElement Second { get; private set; }

        public bool CollapseButtonEnabled { get; set; } = true;

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; ReFit(); }
        }

        public bool CaptionVisible
        {
            get { return captionVisible; }
            set { captionVisible = value; ReFit(); }
        }

        public bool UpperRegionVisible
        {
            get { return upperRegionVisible; }
            set { upperRegionVisible = value; ReFit(); }
        }

        public int UpperRegionHeight
        {
            get { return upperRegionHeight; }
            set { upperRegionHeight = Math.Max(0, value); PerformLayout(); SplitTree.UpdateRootHeight(this); }
        }

        private bool CaptionShown => caption.Enabled && captionVisible && (InstrumentAccess == null || InstrumentAccess.CaptionsEnabled);

        private bool UpperShown => upperRegionVisible && expanded;

        public int PreferredHeight =>
            (CaptionShown ? CaptionHeight : 0) + (UpperShown ? upperRegionHeight : 0) + (Second == null ? 0 : SplitTree.PreferredHeight(Second));

        /// <summary>Sizes the upper region to its content and passes the change up the tree.</summary>
        public void ReFit()
        {
            int h = SplitTree.PreferredHeight(First);
            upperRegionHeight = h;
            PerformLayout();
            var p = ParentContainer as SplitContainerElement;
            if (p != null)
                p.ReFit();
            else
                SplitTree.UpdateRootHeight(this);
        }

        internal void SetChild(ISplitElement old, ISplitElement n, Control control)
        {
            var oldControl = SplitTree.ControlOf(old);
            if (oldControl != null && oldControl.Parent == this)
                Controls.Remove(oldControl);
            if (First == old)
                First = n;
            else if (Second == old)
                Second = n;
            if (control != null)
            {
                control.Dock = DockStyle.None;
                Controls.Add(control);
            }
            PerformLayout();
        }

        internal void Forget(ISplitElement child)
        {
            if (First == child)
                First = null;
            if (Second == child)
                Second = null;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int w = ClientSize.Width, y = 0;
            caption.Visible = CaptionShown;
            if (CaptionShown)
            {
                caption.SetBounds(0, y, w, CaptionHeight);
                y += CaptionHeight;
            }
            var first = SplitTree.ControlOf(First);
            if (first != null)
            {
                first.Visible = UpperShown;
                int h = single ? Math.Max(upperRegionHeight, ClientSize.Height - y) : upperRegionHeight;
                if (UpperShown)
                {
                    first.SetBounds(0, y, w, h);
                    y += h;
                }
            }
            var second = SplitTree.ControlOf(Second);
            if (second != null)
                second.SetBounds(0, y, w, Math.Max(SplitTree.PreferredHeight(Second), ClientSize.Height - y));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var e in new[] { First, Second })
                {
                    var c = SplitTree.ControlOf(e);
                    if (c != null && c.Parent == this)
                        ((IDisposable)e).Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}

namespace torneTec.Visualization.Instruments.VariableGrid.Caption
{
    /// <summary>
    /// The caption of a container: a text, optionally with an LED showing the state of a variable. It is a region the user can switch off.
    /// </summary>
    [Serializable]
    public class MultiStateLEDCaption : Control, IMultiStateLEDCaption, IVariableAccessCell, IEnableAccess, ISerializable, IDeserializationCallback
    {
        private bool enabled;
        private bool registered;
        private bool ledEnabled;
        private LEDStateList leds = new LEDStateList();
        private VariableManager manager;

        public MultiStateLEDCaption(IInstrumentAccess access)
        {
            Text = "Caption";
            BackColor = Color.FromArgb(210, 210, 210);
            ForeColor = Color.Black;
            SetManager(access != null ? access.CreateVariableManager() : new VariableManager(), access);
            if (access != null)
                Font = access.GlobalHeaderCaptionFont ?? Font;
            if (access != null)
                access.GlobalHeaderCaptionFontChangedEvent += HeaderCaptionFontChanged;
        }

        protected MultiStateLEDCaption(SerializationInfo info, StreamingContext context)
        {
            Text = info.GetString("Text");
            enabled = info.GetBoolean("Enabled");
            registered = info.GetBoolean("Registered");
            ledEnabled = info.GetBoolean("EnabledMultiStateLED");
            BackColor = (Color)info.GetValue("BackColor", typeof(Color));
            ForeColor = (Color)info.GetValue("ForeColor", typeof(Color));
            leds = (LEDStateList)info.GetValue("LEDs", typeof(LEDStateList));
            SetManager((VariableManager)info.GetValue("Manager", typeof(VariableManager)),
                (IInstrumentAccess)info.GetValue("InstrumentAccess", typeof(object)));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Text", Text);
            info.AddValue("Enabled", enabled);
            info.AddValue("Registered", registered);
            info.AddValue("EnabledMultiStateLED", ledEnabled);
            info.AddValue("BackColor", BackColor);
            info.AddValue("ForeColor", ForeColor);
            info.AddValue("LEDs", leds);
            info.AddValue("Manager", manager);
            info.AddValue("InstrumentAccess", VGrid.SerializableOrNull(manager.InstrumentAccess));
        }

        /// <summary>The caption font is the instrument's, which is whole only once the layout is read.</summary>
        public void OnDeserialization(object sender)
        {
            if (manager.InstrumentAccess != null)
                Font = manager.InstrumentAccess.GlobalHeaderCaptionFont ?? Font;
            if (manager.InstrumentAccess != null)
            {
                manager.InstrumentAccess.GlobalHeaderCaptionFontChangedEvent -= HeaderCaptionFontChanged;
                manager.InstrumentAccess.GlobalHeaderCaptionFontChangedEvent += HeaderCaptionFontChanged;
            }
        }

        private void HeaderCaptionFontChanged()
        {
            Font = manager.InstrumentAccess.GlobalHeaderCaptionFont ?? Font;
        }

        /// <summary>Hands the caption's variable manager back, as the grid does for its cells.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && manager.InstrumentAccess != null)
            {
                manager.InstrumentAccess.GlobalHeaderCaptionFontChangedEvent -= HeaderCaptionFontChanged;
                manager.InstrumentAccess.ReleaseVariableManager(manager);
            }
            if (disposing)
                manager.Dispose();
            base.Dispose(disposing);
        }

        private void SetManager(VariableManager m, IInstrumentAccess access)
        {
            manager = m;
            manager.InstrumentAccess = access;
            manager.Changed += (s, e) => RefreshView();
        }

        /// <summary>Raised when the caption is switched on or off.</summary>
        public event EventHandler Changed;

        /// <summary>Whether the caption is shown.</summary>
        public new bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                if (value && !registered)
                {
                    // the caption becomes a region of the instrument when it is first shown
                    registered = true;
                    if (manager.InstrumentAccess != null)
                        manager.InstrumentAccess.RegisterRegion(this);
                }
                Changed?.Invoke(this, EventArgs.Empty);
                RefreshView();
            }
        }

        public bool EnabledMultiStateLED
        {
            get { return ledEnabled; }
            set { ledEnabled = value; RefreshView(); }
        }

        public ILEDStateList LEDStates => leds;

        public ILEDStateList LEDStateList => leds;

        public IVariableAccessor VariableAccessor => manager.Accessor;

        public IVariableManager VariableManager => manager;

        /// <summary>The colour of the LED for the current value of the variable.</summary>
        public Color LEDColor => leds.ColorOf(manager.NumericValue, manager.ConversionMode == ValueConversionMode.None);

        /// <summary>Takes over what a caption of a legacy layout shows and the variable it is bound to.</summary>
        public void ImportLegacyCaption(MultiStateBackGroundLEDCaption legacy)
        {
            Text = legacy.Text;
            BackColor = legacy.BackColor;
            ForeColor = legacy.ForeColor;
            enabled = registered = true;
            Changed?.Invoke(this, EventArgs.Empty);
            leds = legacy.LEDs;
            if (legacy.Manager != null)
            {
                SetManager(legacy.Manager, manager.InstrumentAccess);
                ledEnabled = legacy.Manager.IsConnected || leds.Count > 0;
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            RefreshView();
        }

        private void RefreshView()
        {
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke((Action)Invalidate);
            else
                Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var r = ClientRectangle;
            int x = 4;
            if (ledEnabled)
            {
                int d = Math.Max(4, r.Height - 8);
                using (var b = new SolidBrush(LEDColor))
                    e.Graphics.FillEllipse(b, x, (r.Height - d) / 2, d, d);
                e.Graphics.DrawEllipse(Pens.DimGray, x, (r.Height - d) / 2, d, d);
                x += d + 4;
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(x, 0, r.Width - x, r.Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
