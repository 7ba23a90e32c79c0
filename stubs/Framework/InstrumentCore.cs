// Stand-in for the host's layouter: the instrument base class (container window, extent, parent, id, menus, commands, serialization).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using torneTec.Common.Keyboard;
using torneTec.Common.Automation.Enums;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Common;
using torneTec.Visualization.Instruments.VariableGrid.Common;

namespace torneTec.Visualization.Layouter
{
    /// <summary>
    /// The framework side of an instrument. The host makes it with its public constructor (or
    /// loads it), then calls Create, which makes the connection object of a new instrument and
    /// runs OnEndCreating; then it sets Extent.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(InstrumentRootConverter))]
    public abstract class InstrumentCore : ISerializable, IDeserializationCallback, IInstrumentCoreInternal,
        ISupportsBorderInternal, ISupportsCustomColorInternal, IZOrderInternal
    {
        private static int lastUniqueID;

        private readonly List<IntPtr> windows = new List<IntPtr>();
        private ControlColorProvider colorProvider;
        private GlobalProperties globalProperties;
        private readonly InstrumentBorder border;
        private InstrumentCore parent;
        private InstrumentContainer container;
        private IKeyboardContext keyboardContext;
        private ICaptionCollection captionCollection;
        private IBackground background;
        private IOpEltCollection opEltCollection;
        private Rectangle bounds;
        private string name = string.Empty;
        private bool active;
        private bool selected;

        protected InstrumentCore()
        {
            UniqueID = ++lastUniqueID;
            border = new InstrumentBorder(this);
            InstrumentAttributes attributes = InstrumentAttributes.Get(GetType());
            if (attributes != null)
            {
                bounds = new Rectangle(attributes.DefaultPositionX, attributes.DefaultPositionY, attributes.DefaultWidth, attributes.DefaultHeight);
            }
        }

        protected InstrumentCore(SerializationInfo info, StreamingContext context)
        {
            border = new InstrumentBorder(this);
            UniqueID = info.GetInt32("InstrumentCore.UniqueID");
            lastUniqueID = Math.Max(lastUniqueID, UniqueID);
            name = info.GetString("InstrumentCore.Name");
            bounds = (Rectangle)info.GetValue("InstrumentCore.Bounds", typeof(Rectangle));
            UseCustomColors = info.GetBoolean("InstrumentCore.UseCustomColors");
            UseCustomFonts = info.GetBoolean("InstrumentCore.UseCustomFonts");
            IsMainItem = info.GetBoolean("InstrumentCore.IsMainItem");
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("InstrumentCore.UniqueID", UniqueID);
            info.AddValue("InstrumentCore.Name", name);
            info.AddValue("InstrumentCore.Bounds", bounds);
            info.AddValue("InstrumentCore.UseCustomColors", UseCustomColors);
            info.AddValue("InstrumentCore.UseCustomFonts", UseCustomFonts);
            info.AddValue("InstrumentCore.IsMainItem", IsMainItem);
        }

        public virtual void OnDeserialization(object sender)
        {
        }

        #region creation and deletion

        /// <summary>
        /// Places the instrument in its container (and under its parent, if any), runs the framework
        /// creation and OnEndCreating. A loaded instrument keeps the connection object it was saved with.
        /// </summary>
        public void Create(InstrumentContainer container, InstrumentCore parent)
        {
            this.container = container;
            this.parent = parent;
            OnCreating();
            captionCollection = CreateCaptionCollection();
            background = CreateBackground();
            opEltCollection = CreateOpEltCollection();
            OnEndCreating();
        }

        /// <summary>Framework step between placing and OnEndCreating (the connection object is made here).</summary>
        internal virtual void OnCreating()
        {
        }

        protected virtual void OnEndCreating()
        {
        }

        public bool IsDeleted { get; private set; }

        protected virtual void OnStartDeleting()
        {
        }

        /// <summary>Removes the instrument: OnStartDeleting, then it leaves its parent and its windows.</summary>
        public void Delete()
        {
            if (IsDeleted)
            {
                return;
            }
            OnStartDeleting();
            IsDeleted = true;
            if (parent != null)
            {
                parent.OnChildDeleted(this);
            }
            windows.Clear();
        }

        internal virtual void OnChildDeleted(InstrumentCore child)
        {
        }

        protected virtual ICaptionCollection CreateCaptionCollection()
        {
            return null;
        }

        protected virtual IBackground CreateBackground()
        {
            return null;
        }

        protected virtual IOpEltCollection CreateOpEltCollection()
        {
            return null;
        }

        #endregion

        #region place, windows and extent

        [Browsable(false)]
        public int UniqueID { get; private set; }

        public string Name
        {
            get { return name; }
            set
            {
                name = value ?? string.Empty;
                SetModified();
            }
        }

        [Browsable(false)]
        public string TypeName
        {
            get
            {
                InstrumentAttributes attributes = InstrumentAttributes.Get(GetType());
                return attributes != null ? attributes.Name : GetType().Name;
            }
        }

        [Browsable(false)]
        public InstrumentCore Parent
        {
            get { return parent; }
        }

        /// <summary>The children of a container instrument; null for a plain instrument.</summary>
        [Browsable(false)]
        public virtual object Childs
        {
            get { return null; }
        }

        [Browsable(false)]
        public InstrumentContainer InstrumentContainer
        {
            get { return container; }
        }

        /// <summary>The windows the instrument registered as its own.</summary>
        [Browsable(false)]
        public IList<IntPtr> Windows
        {
            get { return windows.AsReadOnly(); }
        }

        public void AddWindow(IntPtr hWnd)
        {
            if (!windows.Contains(hWnd))
            {
                windows.Add(hWnd);
            }
        }

        public void RemoveWindow(IntPtr hWnd)
        {
            windows.Remove(hWnd);
        }

        /// <summary>Repaints a window of the instrument.</summary>
        public void UpdateWindow(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            if (control != null && windows.Contains(hWnd))
            {
                control.Invalidate(true);
                control.Update();
            }
        }

        public virtual bool IsChild(IntPtr hWnd)
        {
            return windows.Contains(hWnd);
        }

        /// <summary>The instrument's rectangle in its container window.</summary>
        [Browsable(false)]
        public Rectangle Bounds
        {
            get { return bounds; }
        }

        /// <summary>What the host sets to place and size the instrument.</summary>
        [Browsable(false)]
        public Rectangle Extent
        {
            get { return bounds; }
            set { SetExtent(value); }
        }

        protected virtual Rectangle SetExtent(Rectangle extentRect)
        {
            if (extentRect.Width < 0)
            {
                extentRect.Width = 0;
            }
            if (extentRect.Height < 0)
            {
                extentRect.Height = 0;
            }
            bounds = extentRect;
            return bounds;
        }

        /// <summary>The instrument's area, in the coordinates of its container window.</summary>
        [Browsable(false)]
        public Rectangle ClientPosition
        {
            get { return bounds; }
        }

        public Point PointToScreen(Point point)
        {
            Control window = container == null ? null : container.ContainerWindow as Control;
            return window == null ? point : window.PointToScreen(point);
        }

        public Point PointToClient(Point screenPoint)
        {
            Control window = container == null ? null : container.ContainerWindow as Control;
            return window == null ? screenPoint : window.PointToClient(screenPoint);
        }

        public void Invalidate()
        {
            Control window = container == null ? null : container.ContainerWindow as Control;
            if (window != null)
            {
                window.Invalidate(bounds, true);
            }
        }

        /// <summary>The place of the instrument among its parent's children.</summary>
        public int GetOrderIndex()
        {
            return parent == null ? 0 : parent.GetChildIndex(this);
        }

        internal virtual int GetChildIndex(InstrumentCore child)
        {
            return -1;
        }

        public virtual InstrRegionType QueryHitPointEx(Point point)
        {
            return ClientPosition.Contains(point) ? border.QueryHitPointEx(point) : InstrRegionType.irRegNone;
        }

        /// <summary>
        /// The innermost instrument at a point of the screen: a container instrument asks its child
        /// there before answering itself.
        /// </summary>
        public virtual InstrumentCore GetInstrumentAt(Point screenPoint)
        {
            return ClientPosition.Contains(PointToClient(screenPoint)) ? this : null;
        }

        #endregion

        #region look

        [Browsable(false)]
        public IControlColorProvider ColorProvider
        {
            get { return colorProvider ?? (colorProvider = new ControlColorProvider()); }
        }

        [Browsable(false)]
        /// <summary>Made on first use, so it is there even for objects read before this one is restored.</summary>
        public GlobalProperties GlobalProperties
        {
            get { return globalProperties ?? (globalProperties = new GlobalProperties()); }
        }

        public virtual bool UseCustomColors
        {
            get { return GlobalProperties.UseCustomColors; }
            set { GlobalProperties.UseCustomColors = value; }
        }

        public virtual bool UseCustomFonts
        {
            get { return GlobalProperties.UseCustomFonts; }
            set { GlobalProperties.UseCustomFonts = value; }
        }

        [Browsable(false)]
        public InstrumentBorder InstrumentBorder
        {
            get { return border; }
        }

        [Browsable(false)]
        public IViBorder Border
        {
            get { return border; }
        }

        [Browsable(false)]
        public virtual ICaptionCollection CaptionCollection
        {
            get { return captionCollection; }
        }

        [Browsable(false)]
        public IBackground InstrumentBackground
        {
            get { return background; }
        }

        [Browsable(false)]
        public virtual IOpEltCollection OpEltCollection
        {
            get { return opEltCollection; }
        }

        #endregion

        #region selection, activity, order

        [Browsable(false)]
        public bool Selected
        {
            get { return selected; }
        }

        public SelectionBorderStyle SelectionBorderStyle { get; set; }

        public bool IsMainItem { get; set; }

        [Browsable(false)]
        public bool Active
        {
            get { return active; }
            set
            {
                if (active != value)
                {
                    active = value;
                    OnActiveStateChanged(this, new ActiveStateChangedEventArgs(value));
                }
            }
        }

        protected virtual void OnActiveStateChanged(object sender, ActiveStateChangedEventArgs e)
        {
        }

        public void Select()
        {
            selected = true;
            Invalidate();
        }

        public void SelectMulti()
        {
            Select();
        }

        public void Deselect()
        {
            selected = false;
            Invalidate();
        }

        public void MoveUp()
        {
            MoveInParent(GetOrderIndex() + 1);
        }

        public void MoveDown()
        {
            MoveInParent(GetOrderIndex() - 1);
        }

        public void MoveToTop()
        {
            MoveInParent(int.MaxValue);
        }

        public void MoveToBottom()
        {
            MoveInParent(0);
        }

        private void MoveInParent(int index)
        {
            if (parent != null)
            {
                parent.MoveChild(this, index);
            }
        }

        internal virtual void MoveChild(InstrumentCore child, int index)
        {
        }

        #endregion

        #region host services: modification, keyboard, menus, commands, messages

        [Browsable(false)]
        public InstrumentRoot InstrumentRoot
        {
            get { return InstrumentRoot.Current; }
        }

        [Browsable(false)]
        public IServiceProvider ClientComponentAccessProvider
        {
            get { return InstrumentRoot.ClientComponents; }
        }

        public T GetClientComponent<T>() where T : class
        {
            return ClientComponentAccessProvider.GetService(typeof(T)) as T;
        }

        /// <summary>Marks the layout the instrument is part of as modified.</summary>
        public void SetModified()
        {
            InstrumentRoot.Modified = true;
        }

        [Browsable(false)]
        public virtual IKeyboardContext KeyboardContext
        {
            get
            {
                if (keyboardContext == null)
                {
                    keyboardContext = new KeyboardContextImpl(TypeName, null);
                }
                return keyboardContext;
            }
        }

        /// <summary>The instrument's context menu at a point of its container window.</summary>
        public virtual ContextMenuStrip GetContextMenu(Point point)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            ToolStripMenuItem delete = new ToolStripMenuItem("Delete");
            delete.Click += (sender, e) => Delete();
            menu.Items.Add(delete);
            ToolStripMenuItem properties = new ToolStripMenuItem("Properties");
            properties.Click += (sender, e) => ShowProperties();
            menu.Items.Add(properties);
            return menu;
        }

        /// <summary>The property window of the instrument, titled with its catalogue entry's display name and icon.</summary>
        private void ShowProperties()
        {
            InstrumentAttributes attributes = InstrumentAttributes.Get(GetType());
            Form form = InstrumentRoot.ConfigureObjects(new object[] { this }, attributes != null ? attributes.DisplayName : Name, ClientComponentAccessProvider);
            torneTec.Common.Interop.IInstrumentIcon icon = attributes != null && attributes.Icon != null ? Activator.CreateInstance(attributes.Icon) as torneTec.Common.Interop.IInstrumentIcon : null;
            if (icon != null)
            {
                form.Icon = icon.Icon;
                form.FormClosed += (sender, e) => (icon as IDisposable)?.Dispose();
            }
        }

        /// <summary>The menu shown when items are dropped with the right mouse button.</summary>
        public virtual ContextMenuStrip GetContextMenuDragDrop(Point point, DragEventArgs dragEventArgs)
        {
            return new ContextMenuStrip();
        }

        /// <summary>The object that takes a drop at the event's point; null refuses it.</summary>
        public virtual IDropTarget GetRelevantDropTarget(DragEventArgs e)
        {
            return parent != null ? parent.GetRelevantDropTarget(e) : null;
        }

        public virtual CommandIDSupportedType IsCommandIDSupported(uint commandID)
        {
            return CommandIDSupportedType.CommandDisabled;
        }

        /// <summary>Runs a menu or keyboard command if the instrument supports it.</summary>
        public bool ExecuteCommand(uint commandID)
        {
            return IsCommandIDSupported(commandID) == CommandIDSupportedType.CommandEnabled && HandleCommandMessage(commandID);
        }

        protected virtual bool HandleCommandMessage(uint message)
        {
            return false;
        }

        /// <summary>Messages of the instrument's windows before they are dispatched; terminate stops them.</summary>
        protected virtual void PreFilterMessage(System.Windows.Forms.Message msg, ref bool terminate)
        {
        }

        protected virtual void OnWindowMessage(System.Windows.Forms.Message msg)
        {
        }

        /// <summary>The host hands a message of one of the instrument's windows over.</summary>
        public bool FilterMessage(System.Windows.Forms.Message msg)
        {
            bool terminate = false;
            PreFilterMessage(msg, ref terminate);
            return terminate;
        }

        #endregion

        #region IInstrumentCoreInternal

        string IInstrumentCoreInternal.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        IRectangle IInstrumentCoreInternal.Position
        {
            get { return new PositionRectangle(bounds); }
        }

        object IInstrumentCoreInternal.Parent
        {
            get { return parent; }
        }

        #endregion
    }

    /// <summary>The automation view of an instrument's rectangle.</summary>
    public class PositionRectangle : IRectangle
    {
        public PositionRectangle(Rectangle rectangle)
        {
            Left = rectangle.Left;
            Top = rectangle.Top;
            Width = rectangle.Width;
            Height = rectangle.Height;
        }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    /// <summary>The frame drawn round an instrument; it tells the region of a point on its edge.</summary>
    public class InstrumentBorder : IViBorder
    {
        private readonly InstrumentCore owner;

        public InstrumentBorder(InstrumentCore owner)
        {
            this.owner = owner;
            Width = 0;
        }

        public int Width { get; set; }

        /// <summary>Red while the instrument is not configured, Empty otherwise.</summary>
        public Color Color { get; set; }

        public InstrRegionType QueryHitPointEx(Point point)
        {
            Rectangle r = owner.ClientPosition;
            if (Width <= 0 || !r.Contains(point))
            {
                return InstrRegionType.irRegNone;
            }
            if (point.X < r.Left + Width)
            {
                return InstrRegionType.Left;
            }
            if (point.Y >= r.Bottom - Width)
            {
                return InstrRegionType.Bottom;
            }
            return InstrRegionType.irRegNone;
        }
    }

    /// <summary>The window an instrument is placed in.</summary>
    public class InstrumentContainer
    {
        public InstrumentContainer(IWin32Window containerWindow)
        {
            ContainerWindow = containerWindow;
        }

        public IWin32Window ContainerWindow { get; private set; }
    }

    public interface IInstrumentCoreInternal
    {
        string Name { get; set; }
        string TypeName { get; }
        IRectangle Position { get; }
        int UniqueID { get; }
        object Parent { get; }
        SelectionBorderStyle SelectionBorderStyle { get; set; }
        bool Selected { get; }
        bool IsMainItem { get; set; }
        bool Active { get; set; }
        void Delete();
        void Deselect();
        void Select();
        void SelectMulti();
    }

    public enum CommandIDSupportedType
    {
        CommandDisabled,
        CommandEnabled,
        CommandChecked
    }

    public class ActiveStateChangedEventArgs : EventArgs
    {
        public ActiveStateChangedEventArgs(bool isActive)
        {
            IsActive = isActive;
        }

        public bool IsActive { get; private set; }
    }
}
