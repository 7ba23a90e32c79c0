// Stand-in for the host's layouter: the layout root (services, property dialogs, save and load), menu merging and drop routing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.Visualization.Layouter
{
    public interface ICaptionCollection
    {
    }

    public interface IOpEltCollection
    {
    }

    /// <summary>Components of the host an instrument can ask for by type.</summary>
    public class ClientComponentProvider : IServiceProvider
    {
        private readonly Dictionary<Type, object> components = new Dictionary<Type, object>();

        public void Register<T>(T component) where T : class
        {
            components[typeof(T)] = component;
        }

        public object GetService(Type serviceType)
        {
            object component;
            return components.TryGetValue(serviceType, out component) ? component : null;
        }
    }

    /// <summary>The layout the instruments live in: its services, its modified flag, property dialogs, saving and loading.</summary>
    public class InstrumentRoot
    {
        private static InstrumentRoot current = new InstrumentRoot();
        private readonly ClientComponentProvider clientComponents = new ClientComponentProvider();

        public static InstrumentRoot Current
        {
            get { return current; }
        }

        public ClientComponentProvider ClientComponents
        {
            get { return clientComponents; }
        }

        public bool Modified { get; set; }

        /// <summary>Opens a property window on the objects.</summary>
        public Form ConfigureObjects(object[] objects, string title, IServiceProvider provider)
        {
            Form form = new Form { Text = title, Width = 400, Height = 500 };
            Array.ForEach(objects, PropertyGridBaseLists.Register);
            System.Windows.Forms.PropertyGrid grid = new System.Windows.Forms.PropertyGrid { Dock = DockStyle.Fill, SelectedObjects = objects, Site = null };
            form.Controls.Add(grid);
            foreach (object o in objects)
            {
                // a sub-instrument also shows its row of the array's list (e.g. the tab name)
                IPropertyGridBaseListSupport row = o as IPropertyGridBaseListSupport;
                if (row != null && row.Item != null)
                {
                    form.Controls.Add(new System.Windows.Forms.PropertyGrid { Dock = DockStyle.Top, Height = 90, SelectedObject = row.Item, ToolbarVisible = false, HelpVisible = false });
                }
                INotifyObjectChanged notifier = o as INotifyObjectChanged;
                if (notifier != null)
                {
                    ObjectChangedEventHandler refresh = (sender, e) => grid.Refresh();
                    notifier.ObjectChanged += refresh;
                    form.FormClosed += (sender, e) => notifier.ObjectChanged -= refresh;
                }
            }
            form.Show();
            return form;
        }

        /// <summary>Writes the instrument (and everything in it) with the BinaryFormatter.</summary>
        public static void Save(ConnectableInstrument instrument, Stream stream)
        {
            SaveConnections(instrument);
            new BinaryFormatter().Serialize(stream, instrument);
            current.Modified = false;
        }

        /// <summary>Reads an instrument; the caller then calls Create on it as on a new one.</summary>
        public static InstrumentCore Load(Stream stream)
        {
            InstrumentCore instrument = (InstrumentCore)new BinaryFormatter().Deserialize(stream);
            LoadConnections(instrument);
            current.Modified = false;
            return instrument;
        }

        private static void SaveConnections(InstrumentCore instrument)
        {
            ConnectableInstrument connectable = instrument as ConnectableInstrument;
            if (connectable != null && connectable.ConnectionObject != null && !(connectable.ConnectionObject is Instruments.ArrayInstruments.ArrayConnectionObject))
            {
                connectable.ConnectionObject.SaveConnections();
            }
            foreach (InstrumentCore child in Children(instrument))
            {
                SaveConnections(child);
            }
        }

        private static void LoadConnections(InstrumentCore instrument)
        {
            ConnectableInstrument connectable = instrument as ConnectableInstrument;
            if (connectable != null && connectable.ConnectionObject != null && !(connectable.ConnectionObject is Instruments.ArrayInstruments.ArrayConnectionObject))
            {
                connectable.ConnectionObject.LoadConnections();
            }
            foreach (InstrumentCore child in Children(instrument))
            {
                LoadConnections(child);
            }
        }

        private static IEnumerable<InstrumentCore> Children(InstrumentCore instrument)
        {
            System.Collections.IEnumerable childs = instrument.Childs as System.Collections.IEnumerable;
            if (childs != null)
            {
                foreach (object child in childs)
                {
                    yield return (InstrumentCore)child;
                }
            }
        }
    }

    /// <summary>The property grid view of an instrument: properties bound by DependencyInvokeBinding show only while their condition holds.</summary>
    public class InstrumentRootConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            List<PropertyDescriptor> list = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor pd in base.GetProperties(context, value, attributes))
            {
                DependencyInvokeBinding binding = (DependencyInvokeBinding)pd.Attributes[typeof(DependencyInvokeBinding)];
                if (binding == null || value == null || binding.IsVisible(value))
                {
                    list.Add(pd);
                }
            }
            return new PropertyDescriptorCollection(list.ToArray());
        }
    }

    public static class ContextMenuStripMerger
    {
        /// <summary>
        /// Moves the items of toMerge into menu (items of the same text are merged into one), with
        /// a separator between the old and the new items if asked; returns menu.
        /// </summary>
        public static ContextMenuStrip Merge(ContextMenuStrip menu, ContextMenuStrip toMerge, bool separator)
        {
            if (menu == null)
            {
                return toMerge;
            }
            if (toMerge == null)
            {
                return menu;
            }
            if (separator && menu.Items.Count > 0 && toMerge.Items.Count > 0)
            {
                menu.Items.Add(new ToolStripSeparator());
            }
            foreach (ToolStripItem item in new List<ToolStripItem>(EnumerateItems(toMerge)))
            {
                ToolStripMenuItem existing = Find(menu, item.Text);
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (existing != null && menuItem != null && menuItem.HasDropDownItems)
                {
                    foreach (ToolStripItem sub in new List<ToolStripItem>(EnumerateItems(menuItem.DropDown)))
                    {
                        existing.DropDownItems.Add(sub);
                    }
                }
                else
                {
                    menu.Items.Add(item);
                }
            }
            return menu;
        }

        private static IEnumerable<ToolStripItem> EnumerateItems(ToolStrip strip)
        {
            foreach (ToolStripItem item in strip.Items)
            {
                yield return item;
            }
        }

        private static ToolStripMenuItem Find(ContextMenuStrip menu, string text)
        {
            foreach (ToolStripItem item in menu.Items)
            {
                if (item is ToolStripMenuItem && item.Text == text)
                {
                    return (ToolStripMenuItem)item;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// The host's drag and drop: the innermost instrument under the cursor (a tab before its array)
    /// names the drop target, which then gets OnDragEnter / OnDragOver / OnDragDrop. A drop made with
    /// the right mouse button shows the instrument's drag menu instead.
    /// </summary>
    public class DropRouter
    {
        private readonly InstrumentCore root;
        private readonly HashSet<Control> attached = new HashSet<Control>();
        private IDropTarget current;
        private int lastKeyState;

        public DropRouter(InstrumentCore root)
        {
            this.root = root;
        }

        /// <summary>Takes the drag events of the window and of every control in it.</summary>
        public void Attach(Control window)
        {
            if (!attached.Add(window))
            {
                return;
            }
            window.AllowDrop = true;
            window.DragEnter += (sender, e) => DragOver(e);
            window.DragOver += (sender, e) => DragOver(e);
            window.DragLeave += (sender, e) => DragLeave(e);
            window.DragDrop += (sender, e) => DragDrop(e);
            foreach (Control child in window.Controls)
            {
                Attach(child);
            }
            window.ControlAdded += (sender, e) => Attach(e.Control);
        }

        public InstrumentCore GetInstrument(DragEventArgs e)
        {
            return root.GetInstrumentAt(new Point(e.X, e.Y)) ?? root;
        }

        public IDropTarget GetDropTarget(DragEventArgs e)
        {
            return GetInstrument(e).GetRelevantDropTarget(e);
        }

        public void DragOver(DragEventArgs e)
        {
            lastKeyState = e.KeyState;
            IDropTarget target = GetDropTarget(e);
            if (target != current)
            {
                if (current != null)
                {
                    current.OnDragLeave(EventArgs.Empty);
                }
                current = target;
                if (current != null)
                {
                    current.OnDragEnter(e);
                }
            }
            e.Effect = DragDropEffects.None;
            if (current != null)
            {
                current.OnDragOver(e);
            }
        }

        public void DragLeave(EventArgs e)
        {
            if (current != null)
            {
                current.OnDragLeave(e);
                current = null;
            }
        }

        public void DragDrop(DragEventArgs e)
        {
            IDropTarget target = GetDropTarget(e);
            current = null;
            if ((lastKeyState & 2) != 0)
            {
                InstrumentCore instrument = GetInstrument(e);
                Point point = instrument.PointToClient(new Point(e.X, e.Y));
                ContextMenuStrip menu = instrument.GetContextMenuDragDrop(point, e);
                if (menu != null && menu.Items.Count > 0)
                {
                    menu.Show(new Point(e.X, e.Y));
                }
                return;
            }
            if (target != null)
            {
                target.OnDragDrop(e);
            }
        }
    }
}

namespace torneTec.Visualization.Layouter
{
    /// <summary>The automation object of an instrument's header: its title text.</summary>
    public class InstrumentHeaderAccessor
    {
        private readonly InstrumentCore instrument;

        public InstrumentHeaderAccessor(InstrumentCore instrument)
        {
            this.instrument = instrument;
        }

        public string Text
        {
            get { return instrument.Name; }
            set { instrument.Name = value; }
        }
    }

    /// <summary>A connection object that connects a variable manager's main variable for automation.</summary>
    public interface IAutomationMainVariableSupport
    {
        void ConnectMainVariable(object variable, torneTec.Visualization.Instruments.VariableGrid.API.VariableManagerBase varManager);
    }
}

namespace torneTec.Visualization.Layouter
{
    /// <summary>The host's right click: the innermost instrument under the cursor shows its context menu.</summary>
    public class ContextMenuRouter
    {
        private readonly InstrumentCore root;
        private readonly HashSet<Control> attached = new HashSet<Control>();

        public ContextMenuRouter(InstrumentCore root)
        {
            this.root = root;
        }

        /// <summary>Takes the right clicks of the window and of every control in it that has no menu of its own.</summary>
        public void Attach(Control window)
        {
            if (!attached.Add(window))
            {
                return;
            }
            window.MouseUp += (sender, e) =>
            {
                Control control = (Control)sender;
                if (e.Button == MouseButtons.Right && control.ContextMenuStrip == null)
                {
                    Show(control.PointToScreen(e.Location));
                }
            };
            foreach (Control child in window.Controls)
            {
                Attach(child);
            }
            window.ControlAdded += (sender, e) => Attach(e.Control);
        }

        public ContextMenuStrip Show(Point screenPoint)
        {
            InstrumentCore instrument = root.GetInstrumentAt(screenPoint) ?? root;
            ContextMenuStrip menu = instrument.GetContextMenu(instrument.PointToClient(screenPoint));
            if (menu != null && menu.Items.Count > 0)
            {
                menu.Show(screenPoint);
            }
            return menu;
        }
    }
}
