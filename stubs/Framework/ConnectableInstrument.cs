// Stand-in for the host's layouter: the instrument that connects to platform variables, and its connection object.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using torneTec.Common;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Instruments.VariableGrid.API;

namespace torneTec.Visualization.Layouter
{
    /// <summary>
    /// An instrument with a connection object. A new instrument gets it from CreateConnectionObject
    /// when the host creates it; a loaded one keeps the one it was saved with.
    /// </summary>
    [Serializable]
    public abstract class ConnectableInstrument : InstrumentCore
    {
        private ConnectionObject connectionObject;

        protected ConnectableInstrument()
        {
        }

        protected ConnectableInstrument(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            connectionObject = (ConnectionObject)info.GetValue("ConnectableInstrument.ConnectionObject", typeof(ConnectionObject));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ConnectableInstrument.ConnectionObject", connectionObject);
        }

        public ConnectionObject ConnectionObject
        {
            get { return connectionObject; }
        }

        protected abstract ConnectionObject CreateConnectionObject();

        internal override void OnCreating()
        {
            if (connectionObject == null)
            {
                connectionObject = CreateConnectionObject();
            }
        }

        /// <summary>Shows the "not configured" frame while the connection object is not sufficiently connected.</summary>
        public void UpdateRedBorderState()
        {
            bool notConfigured = connectionObject != null && !connectionObject.IsSufficientConnected();
            InstrumentBorder.Color = notConfigured ? Color.Red : Color.Empty;
            Invalidate();
        }

        public override ContextMenuStrip GetContextMenu(Point point)
        {
            ContextMenuStrip menu = base.GetContextMenu(point);
            if (connectionObject != null)
            {
                connectionObject.FillMenu(ref menu, point, null);
            }
            return menu;
        }

        public override ContextMenuStrip GetContextMenuDragDrop(Point point, DragEventArgs dragEventArgs)
        {
            ContextMenuStrip menu = base.GetContextMenuDragDrop(point, dragEventArgs);
            if (connectionObject != null)
            {
                connectionObject.FillMenu(ref menu, point, dragEventArgs);
            }
            return menu;
        }

        /// <summary>Variables are taken by the connection object; anything else goes to the parent.</summary>
        public override IDropTarget GetRelevantDropTarget(DragEventArgs e)
        {
            if (connectionObject != null && connectionObject.IsClipboardSupported(e))
            {
                return connectionObject;
            }
            return base.GetRelevantDropTarget(e);
        }

        protected override void OnStartDeleting()
        {
            base.OnStartDeleting();
            if (connectionObject != null)
            {
                connectionObject.Dispose();
            }
        }
    }

    /// <summary>
    /// Links an instrument to platform variables: variable drops (a drag payload holding an
    /// IVaVariableInfos), the variable managers, automation connections and saving them.
    /// </summary>
    [Serializable]
    public abstract class ConnectionObject : ISerializable, IDropTarget, IDisposable
    {
        private readonly ConnectableInstrument owner;
        [NonSerialized]
        private int lastKeyState;

        protected ConnectionObject(ConnectableInstrument owner)
        {
            this.owner = owner;
        }

        protected ConnectionObject(SerializationInfo info, StreamingContext context)
        {
            owner = (ConnectableInstrument)info.GetValue("ConnectionObject.Owner", typeof(ConnectableInstrument));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("ConnectionObject.Owner", owner);
        }

        public ConnectableInstrument Owner
        {
            get { return owner; }
        }

        #region what the framework hands to the variable managers

        public VaVariableAccessManager VarAccessManager
        {
            get { return VaVariableAccessManager.Instance; }
        }

        public IServiceProvider ClientComponentAccessProvider
        {
            get { return owner.ClientComponentAccessProvider; }
        }

        public InstrumentAttributes OwningInstrumentsAttributes
        {
            get { return InstrumentAttributes.Get(owner.GetType()); }
        }

        public DisplayFormat GlobalDisplayFormat
        {
            get { return owner.GlobalProperties.DisplayFormat; }
        }

        #endregion

        #region variable managers and connections

        protected virtual VariableManagerCollection GetAllVariableManagers()
        {
            return new VariableManagerCollection();
        }

        protected virtual VariableManagerCollection GetSelectedVariableManagers()
        {
            return new VariableManagerCollection();
        }

        public VariableManagerCollection GetAllVariableManagersInternal()
        {
            return GetAllVariableManagers();
        }

        public VariableManagerCollection GetSelectedVariableManagersInternal()
        {
            return GetSelectedVariableManagers();
        }

        /// <summary>The variables the instrument's managers are connected to.</summary>
        public IEnumerable<IVaVariableInfo> ConnectedVariables
        {
            get
            {
                List<IVaVariableInfo> infos = new List<IVaVariableInfo>();
                foreach (VariableManagerBase manager in GetAllVariableManagers())
                {
                    if (manager != null && !manager.Disposed && manager.MainVariable != null)
                    {
                        infos.Add(manager.MainVariable.GetVariableInfo());
                    }
                }
                return infos;
            }
        }

        public virtual void SaveConnections()
        {
        }

        public virtual void LoadConnections()
        {
        }

        public virtual void ConnectReadVariable(string instrumentProperty, string variable)
        {
        }

        public virtual void ConnectWriteVariable(string variable, string instrumentProperty)
        {
        }

        public virtual bool IsSufficientConnected()
        {
            return GetAllVariableManagers().Exists(m => m != null && m.IsConnected);
        }

        protected virtual bool SupportsAdditionalWriteConnections()
        {
            return false;
        }

        public virtual bool VariablesAreSupported(IVaVariableInfos variables)
        {
            return variables != null && variables.Count > 0;
        }

        protected virtual bool VariablesAreSupported(int keyState, int xCoord, int yCoord, IVaVariableInfos variables)
        {
            return VariablesAreSupported(variables);
        }

        /// <summary>Connects the variables to the selected part of the instrument.</summary>
        public virtual void ConnectWithVariables(IVaVariableInfos variables)
        {
        }

        /// <summary>Connects dropped variables at a point of the container window.</summary>
        protected virtual DragDropEffects ConnectWithVariables(int keyState, int xCoord, int yCoord, IVaVariableInfos variables)
        {
            return DragDropEffects.None;
        }

        protected virtual void HighlightSensitiveRegions(int keyState, int xCoord, int yCoord, IVaVariableInfos variables)
        {
        }

        protected virtual void FillContextMenu(ref ContextMenuStrip toFill, Point point, DragEventArgs e)
        {
        }

        internal void FillMenu(ref ContextMenuStrip toFill, Point point, DragEventArgs e)
        {
            FillContextMenu(ref toFill, point, e);
        }

        #endregion

        #region automation connections

        /// <summary>An automation client names a variable by its path or hands its info; null disconnects.</summary>
        protected IVaVariableInfo GetVariableInfoForAutomationObject(object variable)
        {
            if (variable == null)
            {
                return null;
            }
            IVaVariableInfo info = variable as IVaVariableInfo;
            if (info != null)
            {
                return info;
            }
            string path = variable as string;
            if (path != null)
            {
                return path.Length == 0 ? null : VarAccessManager.GetVariableInfo(path);
            }
            throw new ArgumentException("A variable is given by its path or its variable info.");
        }

        protected void CheckVariableForAutomation(object variable, VariableManagerBase varManager)
        {
            if (varManager == null || !GetAllVariableManagers().Contains(varManager))
            {
                throw new ArgumentException("The variable manager does not belong to this instrument.");
            }
            if (variable != null && !(variable is string) && !(variable is IVaVariableInfo))
            {
                throw new ArgumentException("A variable is given by its path or its variable info.");
            }
        }

        protected void ConnectAsMainVariable(IVaVariableInfo variable, VariableManagerBase varManager)
        {
            varManager.SetMainConnection(variable == null ? null : VarAccessManager.GetVariableAccessor(variable, VaVariableAccessType.VaReadVariable));
            owner.SetModified();
        }

        protected void OnStartConnectionModification(ConnectionModificationType type)
        {
            IConnectionModificationNotifier notifier = owner as IConnectionModificationNotifier ?? owner.GetClientComponent<IConnectionModificationNotifier>();
            if (notifier != null)
            {
                notifier.StartConnectionModification(type);
            }
        }

        protected void OnEndConnectionModification(ConnectionModificationType type)
        {
            IConnectionModificationNotifier notifier = owner as IConnectionModificationNotifier ?? owner.GetClientComponent<IConnectionModificationNotifier>();
            if (notifier != null)
            {
                notifier.EndConnectionModification(type);
            }
        }

        #endregion

        #region drops of variables

        /// <summary>The variables of a drag payload, if it holds any.</summary>
        public static IVaVariableInfos GetVariableInfos(IDataObject data)
        {
            return data != null && data.GetDataPresent(typeof(IVaVariableInfos).FullName)
                ? data.GetData(typeof(IVaVariableInfos).FullName) as IVaVariableInfos
                : null;
        }

        public bool IsClipboardSupported(DragEventArgs e)
        {
            return GetVariableInfos(e.Data) != null;
        }

        void IDropTarget.OnDragEnter(DragEventArgs e)
        {
            ((IDropTarget)this).OnDragOver(e);
        }

        void IDropTarget.OnDragOver(DragEventArgs e)
        {
            IVaVariableInfos variables = GetVariableInfos(e.Data);
            Point p = owner.PointToClient(new Point(e.X, e.Y));
            lastKeyState = e.KeyState;
            if (variables != null && VariablesAreSupported(e.KeyState, p.X, p.Y, variables))
            {
                HighlightSensitiveRegions(e.KeyState, p.X, p.Y, variables);
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        void IDropTarget.OnDragLeave(EventArgs e)
        {
        }

        void IDropTarget.OnDragDrop(DragEventArgs e)
        {
            IVaVariableInfos variables = GetVariableInfos(e.Data);
            Point p = owner.PointToClient(new Point(e.X, e.Y));
            if (variables != null && VariablesAreSupported(lastKeyState, p.X, p.Y, variables))
            {
                e.Effect = ConnectWithVariables(lastKeyState, p.X, p.Y, variables);
                owner.SetModified();
            }
        }

        #endregion

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public delegate void OnPropertyChanged();

    public enum DisplayFormat
    {
        Dec,
        Hex,
        Bin
    }

    /// <summary>The layout-wide look of an instrument: fonts, display format, custom colour and font switches.</summary>
    public class GlobalProperties
    {
        private Font numericOutputFont = Control.DefaultFont;
        private Font textFont = Control.DefaultFont;
        private Font headerCaptionFont = new Font(Control.DefaultFont, FontStyle.Bold);

        public bool UseCustomColors { get; set; }
        public bool UseCustomFonts { get; set; }
        public DisplayFormat DisplayFormat { get; set; }

        public Font NumericOutputFont
        {
            get { return numericOutputFont; }
            set
            {
                numericOutputFont = value;
                if (GlobalNumericOutputFontChanged != null)
                {
                    GlobalNumericOutputFontChanged();
                }
            }
        }

        public Font TextFont
        {
            get { return textFont; }
            set
            {
                textFont = value;
                if (GlobalTextFontChanged != null)
                {
                    GlobalTextFontChanged();
                }
            }
        }

        public Font HeaderCaptionFont
        {
            get { return headerCaptionFont; }
            set
            {
                headerCaptionFont = value;
                if (GlobalHeaderCaptionFontChanged != null)
                {
                    GlobalHeaderCaptionFontChanged();
                }
            }
        }

        public event OnPropertyChanged GlobalNumericOutputFontChanged;
        public event OnPropertyChanged GlobalTextFontChanged;
        public event OnPropertyChanged GlobalHeaderCaptionFontChanged;
    }
}
