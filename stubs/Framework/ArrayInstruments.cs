// Stand-in for the host's array instruments: the tabbed array, its sub-instrument collection and its connection object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using torneTec.Common.Keyboard;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Layouter;

namespace torneTec.Visualization.Instruments.ArrayInstruments
{
    /// <summary>An instrument that lives as one tab of an array instrument.</summary>
    public interface ISubInstrument
    {
        string SubInstrumentName { get; set; }
        string SubInstrumentDisplayName { get; }
        IKeyboardContext SubInstrumentKeyboardContext { get; }
        ISynchronizationInfo GetSynchronizationInfo(out Guid ID);
        void PreFilterMessage(System.Windows.Forms.Message msg, ref bool terminate);
    }

    public interface ISubInstrumentEvents
    {
        event EventHandler SubInstrumentDisplayNameChanged;
        event EventHandler SubInstrumentNameChanged;
    }

    /// <summary>What a sub-instrument shares with its siblings to run in step; none here.</summary>
    public interface ISynchronizationInfo
    {
    }

    public interface ISortedSubInstrument
    {
        void MoveBackward();
        void MoveForward();
        void MoveTo(int index);
        void MoveToBegin();
        void MoveToEnd();
        int GetOrderIndex();
    }

    /// <summary>The tab order; sub-instruments are named by their UniqueID.</summary>
    public interface ISortedSubInstruments
    {
        void MoveBackward(int uniqueID);
        void MoveForward(int uniqueID);
        void MoveTo(int uniqueID, int index);
        void MoveToBegin(int uniqueID);
        void MoveToEnd(int uniqueID);
    }

    public interface ITabbedArrayInstrumentInternal
    {
        object ActiveSubInstrument { get; }
        IViSortedSubInstruments SubInstruments { get; }
    }

    /// <summary>The tabs of a TabbedArrayInstrument, in tab order.</summary>
    public class SubInstrumentCollection : ISortedSubInstruments, IViSortedSubInstruments, IEnumerable
    {
        private readonly TabbedArrayInstrument owner;

        internal SubInstrumentCollection(TabbedArrayInstrument owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return owner.Items.Count; }
        }

        public ISubInstrument GetItem(int index)
        {
            return (ISubInstrument)owner.Items[index];
        }

        /// <summary>Makes a SupportedSubInstrumentType in a new tab and activates the tab.</summary>
        public ISubInstrument AddNew()
        {
            return owner.AddSubInstrument((InstrumentCore)Activator.CreateInstance(owner.SupportedSubInstrumentType));
        }

        /// <summary>Adds an instrument of a given type (one the array supports) in a new tab.</summary>
        public ISubInstrument AddNew(Type type)
        {
            if (!owner.SupportedSubInstrumentType.IsAssignableFrom(type))
            {
                throw new ArgumentException(type + " is no " + owner.SupportedSubInstrumentType);
            }
            return owner.AddSubInstrument((InstrumentCore)Activator.CreateInstance(type));
        }

        public IEnumerator GetEnumerator()
        {
            return owner.Items.GetEnumerator();
        }

        public void MoveBackward(int uniqueID)
        {
            Move(uniqueID, i => i - 1);
        }

        public void MoveForward(int uniqueID)
        {
            Move(uniqueID, i => i + 1);
        }

        public void MoveTo(int uniqueID, int index)
        {
            Move(uniqueID, i => index);
        }

        public void MoveToBegin(int uniqueID)
        {
            Move(uniqueID, i => 0);
        }

        public void MoveToEnd(int uniqueID)
        {
            Move(uniqueID, i => int.MaxValue);
        }

        private void Move(int uniqueID, Func<int, int> newIndex)
        {
            InstrumentCore item = owner.Items.Find(s => s.UniqueID == uniqueID);
            if (item != null)
            {
                owner.MoveSubInstrument(item, newIndex(owner.Items.IndexOf(item)));
            }
        }
    }

    /// <summary>
    /// An array instrument that shows its sub-instruments as the pages of a tab control placed in
    /// its container window; each sub-instrument's container is its tab page.
    /// </summary>
    [Serializable]
    public abstract class TabbedArrayInstrument : ConnectableInstrument, IProvideLocalKeyboardContext, ITabbedArrayInstrumentInternal
    {
        private readonly List<InstrumentCore> items;
        private readonly SubInstrumentCollection subInstruments;
        [NonSerialized]
        private TabControl tabControl;
        [NonSerialized]
        private InstrumentCore[] loadedItems;
        private int activeIndex = -1;

        protected TabbedArrayInstrument()
        {
            items = new List<InstrumentCore>();
            subInstruments = new SubInstrumentCollection(this);
        }

        protected TabbedArrayInstrument(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            items = new List<InstrumentCore>();
            loadedItems = (InstrumentCore[])info.GetValue("TabbedArrayInstrument.SubInstruments", typeof(InstrumentCore[]));
            activeIndex = info.GetInt32("TabbedArrayInstrument.ActiveIndex");
            subInstruments = new SubInstrumentCollection(this);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("TabbedArrayInstrument.SubInstruments", items.ToArray());
            info.AddValue("TabbedArrayInstrument.ActiveIndex", tabControl != null ? tabControl.SelectedIndex : activeIndex);
        }

        /// <summary>The array's elements are filled in only after the constructor, so they are taken over here.</summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            if (loadedItems != null)
            {
                items.AddRange(loadedItems);
                loadedItems = null;
            }
        }

        /// <summary>The type AddNew makes.</summary>
        [Browsable(false)]
        public abstract Type SupportedSubInstrumentType { get; }

        [Browsable(false)]
        public SubInstrumentCollection SubInstruments
        {
            get { return subInstruments; }
        }

        [Browsable(false)]
        public override object Childs
        {
            get { return subInstruments; }
        }

        internal List<InstrumentCore> Items
        {
            get { return items; }
        }

        /// <summary>The sub-instrument of the selected tab; null when there is no tab.</summary>
        [Browsable(false)]
        public ISubInstrument ActiveTab
        {
            get
            {
                int index = tabControl != null ? tabControl.SelectedIndex : activeIndex;
                return index >= 0 && index < items.Count ? (ISubInstrument)items[index] : null;
            }
            set
            {
                int index = items.IndexOf(value as InstrumentCore);
                if (index >= 0)
                {
                    activeIndex = index;
                    if (tabControl != null)
                    {
                        tabControl.SelectedIndex = index;
                    }
                    UpdateActiveStates();
                }
            }
        }

        /// <summary>The tab control that shows the sub-instruments (after creation).</summary>
        [Browsable(false)]
        public TabControl TabControl
        {
            get { return tabControl; }
        }

        IKeyboardContext IProvideLocalKeyboardContext.Context
        {
            get { return KeyboardContext; }
        }

        object ITabbedArrayInstrumentInternal.ActiveSubInstrument
        {
            get { return ActiveTab; }
        }

        IViSortedSubInstruments ITabbedArrayInstrumentInternal.SubInstruments
        {
            get { return subInstruments; }
        }

        protected override void OnEndCreating()
        {
            base.OnEndCreating();
            tabControl = new TabControl();
            tabControl.Parent = InstrumentContainer.ContainerWindow as Control;
            tabControl.Bounds = Bounds;
            tabControl.CreateControl();
            AddWindow(tabControl.Handle);
            foreach (InstrumentCore item in items)
            {
                CreateTab(item);
            }
            if (activeIndex >= 0 && activeIndex < items.Count)
            {
                tabControl.SelectedIndex = activeIndex;
            }
            tabControl.SelectedIndexChanged += (sender, e) => UpdateActiveStates();
            UpdateActiveStates();
            Application.Idle += UpdateTabTitles;
        }

        /// <summary>Tab titles follow the display names, also where a sub-instrument changes it without an event.</summary>
        private void UpdateTabTitles(object sender, EventArgs e)
        {
            foreach (InstrumentCore item in items)
            {
                TabPage page = PageOf(item);
                string title = ((ISubInstrument)item).SubInstrumentDisplayName;
                if (page != null && page.Text != title)
                {
                    page.Text = title;
                }
            }
        }

        internal ISubInstrument AddSubInstrument(InstrumentCore instrument)
        {
            items.Add(instrument);
            if (tabControl != null)
            {
                CreateTab(instrument);
                tabControl.SelectedIndex = items.Count - 1;
            }
            activeIndex = items.Count - 1;
            UpdateActiveStates();
            SetModified();
            return (ISubInstrument)instrument;
        }

        private void CreateTab(InstrumentCore instrument)
        {
            ISubInstrument sub = (ISubInstrument)instrument;
            TabPage page = new TabPage(sub.SubInstrumentDisplayName);
            tabControl.TabPages.Insert(items.IndexOf(instrument), page);
            // CreateControl makes no handle for a hidden page; its instrument's windows need one.
            GC.KeepAlive(page.Handle);
            instrument.Create(new InstrumentContainer(page), this);
            instrument.Extent = page.ClientRectangle;
            page.Resize += (sender, e) => instrument.Extent = page.ClientRectangle;
            ISubInstrumentEvents events = instrument as ISubInstrumentEvents;
            if (events != null)
            {
                events.SubInstrumentDisplayNameChanged += (sender, e) => page.Text = sub.SubInstrumentDisplayName;
            }
        }

        private TabPage PageOf(InstrumentCore instrument)
        {
            if (tabControl == null)
            {
                return null;
            }
            foreach (TabPage page in tabControl.TabPages)
            {
                if (instrument.InstrumentContainer != null && instrument.InstrumentContainer.ContainerWindow == page)
                {
                    return page;
                }
            }
            return null;
        }

        private void UpdateActiveStates()
        {
            ISubInstrument active = ActiveTab;
            foreach (InstrumentCore item in items)
            {
                item.Active = item == active;
            }
        }

        internal void MoveSubInstrument(InstrumentCore instrument, int index)
        {
            index = Math.Max(0, Math.Min(index, items.Count - 1));
            ISubInstrument active = ActiveTab;
            items.Remove(instrument);
            items.Insert(index, instrument);
            TabPage page = PageOf(instrument);
            if (page != null)
            {
                tabControl.TabPages.Remove(page);
                tabControl.TabPages.Insert(index, page);
            }
            ActiveTab = active;
            SetModified();
        }

        internal override void MoveChild(InstrumentCore child, int index)
        {
            MoveSubInstrument(child, index);
        }

        internal override int GetChildIndex(InstrumentCore child)
        {
            return items.IndexOf(child);
        }

        internal override void OnChildDeleted(InstrumentCore child)
        {
            TabPage page = PageOf(child);
            items.Remove(child);
            if (page != null)
            {
                tabControl.TabPages.Remove(page);
                page.Dispose();
            }
            UpdateActiveStates();
            SetModified();
        }

        protected override Rectangle SetExtent(Rectangle extentRect)
        {
            Rectangle r = base.SetExtent(extentRect);
            if (tabControl != null)
            {
                tabControl.Bounds = r;
                UpdateWindow(tabControl.Handle);
            }
            return r;
        }

        /// <summary>Below the tab headers the instrument of the active tab is the innermost one.</summary>
        public override InstrumentCore GetInstrumentAt(Point screenPoint)
        {
            if (base.GetInstrumentAt(screenPoint) == null)
            {
                return null;
            }
            InstrumentCore active = ActiveTab as InstrumentCore;
            if (active != null)
            {
                TabPage page = PageOf(active);
                if (page != null && page.ClientRectangle.Contains(page.PointToClient(screenPoint)))
                {
                    return active.GetInstrumentAt(screenPoint) ?? this;
                }
            }
            return this;
        }

        /// <summary>A drop on the array (not on a tab) is taken by the array itself if it is a drop target.</summary>
        public override IDropTarget GetRelevantDropTarget(DragEventArgs e)
        {
            return this as IDropTarget ?? base.GetRelevantDropTarget(e);
        }

        /// <summary>Commands go to the instrument of the active tab.</summary>
        public override CommandIDSupportedType IsCommandIDSupported(uint commandID)
        {
            InstrumentCore active = ActiveTab as InstrumentCore;
            return active != null ? active.IsCommandIDSupported(commandID) : base.IsCommandIDSupported(commandID);
        }

        protected override bool HandleCommandMessage(uint message)
        {
            InstrumentCore active = ActiveTab as InstrumentCore;
            return active != null ? active.ExecuteCommand(message) : base.HandleCommandMessage(message);
        }

        protected override void PreFilterMessage(System.Windows.Forms.Message msg, ref bool terminate)
        {
            InstrumentCore active = ActiveTab as InstrumentCore;
            if (active != null)
            {
                terminate = active.FilterMessage(msg);
            }
        }

        protected override void OnStartDeleting()
        {
            foreach (InstrumentCore item in items.ToArray())
            {
                item.Delete();
            }
            Application.Idle -= UpdateTabTitles;
            if (tabControl != null)
            {
                RemoveWindow(tabControl.Handle);
                tabControl.Dispose();
                tabControl = null;
            }
            base.OnStartDeleting();
        }
    }

    /// <summary>The connection object of an array instrument.</summary>
    [Serializable]
    public abstract class ArrayConnectionObject : ConnectionObject
    {
        protected ArrayConnectionObject(ConnectableInstrument owner)
            : base(owner)
        {
        }

        protected ArrayConnectionObject(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public TabbedArrayInstrument ArrayInstrument
        {
            get { return (TabbedArrayInstrument)Owner; }
        }
    }
}
