/*
 * Hosts Bus Navigator sub-instruments as tabs, turns dropped bus messages, gateways and
 * communication matrices into views inside those tabs, and exposes an automation interface whose
 * members run on the STA thread. During a drag, OnDragOver calls Accept, which asks the Bus
 * Navigator service for accessors of the three item kinds in the dragged data. On drop, HandleDrop
 * handles messages and then HandleNonMessage handles gateways and matrices. Each item gets a tab
 * from CreateOrSearchSubInstrument, which reuses an unused tab (the active one first) or adds a
 * new one. The explicit IBnBusArrayInstrument members check m_STAInvoker, re-enter themselves
 * through it when needed, and otherwise forward to the matching internal interface.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using torneTec.Visualization.Instruments.ArrayInstruments;
using torneTec.Visualization.Layouter;
using torneTec.Common.VariableAccessLib;
using torneTec.ToolAutomation.ControlDeskNG;
using torneTec.Common.Automation;
using torneTec.Common.Automation.Enums;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using torneTec.Common.MessageHandler;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
    // You must not change the CLSID attribute!
    /// <summary>
    /// Helper
    /// </summary>
    [InstrumentAttributes(typeof(torneTec.Visualization.Instruments.BusNavigatorInstrument.BusNavigatorArrayInstrument), CanRead = true, CanWrite = true, DefaultWidth = 800, DefaultHeight = 600, DefaultPositionX = 0, DefaultPositionY = 0, DisplayNameResourceKey = "INSTRUMENT_DISPLAYNAME_BusNavigatorArrayInstrument", DescriptionResourceKey = "INSTRUMENT_DESCRIPTION_BusNavigatorArrayInstrument", Hidden = false, Icon = typeof(BusNavigatorInstrumentIcon), MaxConnections = -1, Name = "BusNavigatorArrayInstrument", NeedsOwnLayout = false, RequiredArrayInstrument = null, SupportsBitVariables = false, SupportsIncrements = true, UniqName = @"Bus Navigator Array")]
    [ComDefaultInterface(typeof(IBnBusArrayInstrument))]
    [Guid("7BD7928E-A040-4DDC-8F61-35503A8EF8D5")]
    [RequiredUDOs(new string[] { "7BD7928E-A040-4DDC-8F61-35503A8EF8D5" })]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Serializable]
    [VariableCharacteristic(new VaVariableCharacteristicsConstants[] { 
        VaVariableCharacteristicsConstants.avcReadable, 
        VaVariableCharacteristicsConstants.avcWriteable, 
        VaVariableCharacteristicsConstants.avcFrameConsistent, })]
    [SupportedDataType(new DSTEnumSupportedDataType[] { 
        DSTEnumSupportedDataType.dstfNonComplex, 
        DSTEnumSupportedDataType.dstfComplex, })]
    [ConversionTableSupport(SupportsSortedRepresentation=false)]
    [SupportedDisplayFormats(SupportsBin=false, SupportsDec=false, SupportsHex=false)]
    [InstrumentSupportsConverted(SupportsConverted=false, SupportsConvertedForVerbalConversion=false)]
    [HelpID(503361550)]
    public class BusNavigatorArrayInstrument : TabbedArrayInstrument, IBnBusArrayInstrumentInternal, ISerializable, IDropTarget, IBnBusArrayInstrument
    {
        // The single connection object for this instrument. The public constructor creates it, the
        // serialization constructor takes it from the base, and CreateConnectionObject returns it.
        BusNavigatorArrayConnectionObject m_ConnectionObject;        
        // Every explicit IBnBusArrayInstrument member uses this to decide whether to marshal its
        // call. The field initializer runs for both constructors, so the invoker also exists after
        // deserialization.
        private STAInvoker m_STAInvoker = new STAInvoker();
        // Assigned only in OnEndCreating, so Header returns null until creation has ended.
        InstrumentHeaderAccessor headerAccessor;

        /// <summary>
        /// public constructor
        /// </summary>
        public BusNavigatorArrayInstrument()
        {
            // The connection object is made once, in this constructor, and CreateConnectionObject
            // hands back this same instance rather than a new one. The serialization constructor
            // takes the one the base restored.
            this.m_ConnectionObject = new BusNavigatorArrayConnectionObject(this);
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected BusNavigatorArrayInstrument(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A direct cast, so the restored connection object must be a
            // BusNavigatorArrayConnectionObject or an InvalidCastException is thrown. A null one
            // leaves the field null.
            this.m_ConnectionObject = (BusNavigatorArrayConnectionObject)base.ConnectionObject;
        }

        /// <summary>
        /// OnEndCreating Method
        /// </summary>
        protected override void OnEndCreating()
        {
            // The base creation steps run first and the header accessor is built afterwards, so
            // the accessor is made for an instrument whose base creation is complete.
            base.OnEndCreating();

            //for IBnBusArrayInstrument Header support
            this.headerAccessor = new InstrumentHeaderAccessor(this);
        }

        // Drag events are always routed to this array instrument, whatever the event arguments
        // say.
        public override IDropTarget GetRelevantDropTarget(DragEventArgs e)
        {
            // Because this instance is returned, the explicit IDropTarget members below handle
            // every drag and drop over the instrument.
            return this;
        }

        /// <summary>
        /// Header
        /// </summary>
        public object Header
        {
            get
            {
                // Returns the accessor created in OnEndCreating, or null before that point.
                return this.headerAccessor;
            }
        }

        /// <summary>
        /// active subinstrument
        /// </summary>
        [Category("Active Bus Navigator Instrument")]
        public ISubInstrument ActiveSubInstrument
        {
            get
            {
                // Returns the base class's active tab, which is null when there is no active tab.
                return this.ActiveTab;
            }
        }

        /// <summary>
        /// override getobjectdata method to make sure that the resource settings are forwarded
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            //save serialization info
            info.AddValue("Version_BusNavigatorArrayInstrument", 1);
            // The version value is written before the base data. The serialization constructor
            // does not read it back.
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// SupportedSubInstrumentType
        /// </summary>
        [Browsable(false)]
        public override Type SupportedSubInstrumentType
        {
            // The casts to IBusNavigatorInstrument in CreateOrSearchSubInstrument and
            // SearchUnconnectedSubInstrument rely on the tabs being of this type.
            get { return typeof(torneTec.Visualization.Instruments.BusNavigatorInstrument.BusNavigatorInstrument); }
        }

        /// <summary>
        /// custom font settings
        /// are hidden for this instrument
        /// </summary>
        [Browsable(false)]
        public override bool UseCustomFonts
        {
            // Only passes through to the base. The override exists to carry Browsable(false),
            // which hides the setting from property grids.
            get
            {
                return base.UseCustomFonts;
            }
            set
            {
                base.UseCustomFonts = value;
            }
        }

        /// <summary>
        /// CreateConnectionObject
        /// </summary>
        /// <returns></returns>
        protected override ConnectionObject CreateConnectionObject()
        {
            // Returns the instance made in a constructor, so repeated calls yield the same object.
            return this.m_ConnectionObject;
        }

        /// <summary>
        /// CreateBackground
        /// </summary>
        /// <returns></returns>
        protected override IBackground CreateBackground()
        {
            // No background object is supplied for this instrument.
            return null;
        }

        /// <summary>
        /// CreateCaptionCollection
        /// </summary>
        /// <returns></returns>
        protected override ICaptionCollection CreateCaptionCollection()
        {
            // No caption collection is supplied.
            return null;
        }

        /// <summary>
        /// CreateOpEltCollection
        /// </summary>
        /// <returns></returns>
        protected override IOpEltCollection CreateOpEltCollection()
        {
            // No operating-element collection is supplied.
            return null;
        }

        /// <summary>
        /// ToString()
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Uses the same resource key that InstrumentAttributes gives as the display name.
            return Properties.Resources.INSTRUMENT_DISPLAYNAME_BusNavigatorArrayInstrument;
        }

        #region IDropTarget メンバー

        // Delegates to the virtual HandleDrop so that a derived class can change drop handling.
        // The context-menu Insert item goes through the same path.
        void IDropTarget.OnDragDrop(DragEventArgs e)
        {
            HandleDrop(e);
        }

        /// <summary>
        /// Handle Drop
        /// </summary>
        /// <param name="e"></param>
        protected virtual void HandleDrop(DragEventArgs e)
        {
            // Collects the accessors for bus messages in the dropped data. A null or empty result
            // means the drop carries no messages.
            IEnumerable<IItemAccessor> accessors = BusNavigatorServiceProviderHelper.GetService().GetAccessors<IBnMessage>(e.Data);
            // Count() enumerates the accessors. The foreach then enumerates them again.
            if (accessors != null && accessors.Count() > 0)
            {
                foreach (IItemAccessor accessor in accessors)
                {
                    // A tab is looked up separately for each accessor. If three messages are
                    // dropped, the search runs three times, and a tab counts as unused only while
                    // its BusInstrumentType is None.
                    IBusNavigatorInstrument busNavigatorInstrument = CreateOrSearchSubInstrument();
                    // Passes the message item and the chosen tab to MessageViewCreationSelector,
                    // which creates the view in that tab.
                    MessageViewCreationSelector<bool>.Select(accessor.Item,busNavigatorInstrument);
                }
            }
            // Runs even when messages were found, so a single drop holding messages, gateways and
            // matrices handles all three kinds, in that order.
            HandleNonMessage(e);
        }

        /// <summary>
        /// Handle non Message
        /// </summary>
        /// <param name="e"></param>
        protected void HandleNonMessage(DragEventArgs e)
        {
            // Each dropped gateway gets a CAN gateway view in its own reused or new tab.
            IEnumerable<IItemAccessor> accessors = BusNavigatorServiceProviderHelper.GetService().GetAccessors<IBnGateway>(e.Data);
            if (accessors != null && accessors.Count() > 0)
            {
                foreach (IItemAccessor accessor in accessors)
                {
                    IBusNavigatorInstrument busNavigatorInstrument = CreateOrSearchSubInstrument();
                    // The cast relies on GetAccessors<IBnGateway> returning items of that type.
                    busNavigatorInstrument.CreateCANGatewayView((IBnGateway)accessor.Item);
                }
            }
            // The same variable is reused for the communication-matrix accessors, and the same
            // null and empty check applies.
            accessors = BusNavigatorServiceProviderHelper.GetService().GetAccessors<IBnCommunicationMatrix>(e.Data);
            if (accessors != null && accessors.Count() > 0)
            {
                foreach (IItemAccessor accessor in accessors)
                {
                    IBusNavigatorInstrument busNavigatorInstrument = CreateOrSearchSubInstrument();
                    // Each communication matrix gets a CAN TX status view.
                    busNavigatorInstrument.CreateCANTXStatusView((IBnCommunicationMatrix)accessor.Item);
                }
            }
        }

        /// <summary>
        /// Get context menu while drag&drop
        /// </summary>
        /// <param name="point"></param>
        /// <param name="dragEventArgs"></param>
        /// <returns></returns>
        public override ContextMenuStrip GetContextMenuDragDrop(Point point, DragEventArgs dragEventArgs)
        {
            // A new menu is built on every call. It stays empty when the dragged data holds none
            // of the accepted kinds.
            ContextMenuStrip contextMenu = new ContextMenuStrip();
            if(Accept(dragEventArgs.Data))
            {
                ToolStripMenuItem item = new ToolStripMenuItem("Insert");
                // The lambda captures dragEventArgs, so clicking Insert later replays that same
                // drop through HandleDrop.
                item.Click += (sender, e) => HandleDrop(dragEventArgs);
                contextMenu.Items.Add(item);
            }
            return contextMenu;
        }
        #endregion
        // Enter and leave need no action. The drop effect is set only in OnDragOver.
        void IDropTarget.OnDragEnter(DragEventArgs e)
        {
        }

        void IDropTarget.OnDragLeave(EventArgs e)
        {
        }

        void IDropTarget.OnDragOver(DragEventArgs e)
        {
            if (Accept(e.Data))
            {
                // ORs Link into the allowed effects to show that a drop is possible. For
                // unaccepted data, e.Effect is left as it was.
                e.Effect = e.AllowedEffect | DragDropEffects.Link;
            }
        }

        // Gives the caller a tab that has no view yet, adding a new tab only when none is free.
        protected IBusNavigatorInstrument CreateOrSearchSubInstrument()
        {
            // AddNew runs only when the search returns null. Its result is cast directly to
            // IBusNavigatorInstrument.
            return SearchUnconnectedSubInstrument() ??
                (IBusNavigatorInstrument)SubInstruments.AddNew();
        }

        private IBusNavigatorInstrument SearchUnconnectedSubInstrument()
        {
            // The active tab is tried first so that a drop lands in the tab the user is looking at
            // if it is still unused. A BusInstrumentType of None marks a tab that has no view yet.
            if (ActiveSubInstrument != null)
            {
                // This is a direct cast, unlike the as-cast in the loop below, so an active tab of
                // another type throws an exception here.
                IBusNavigatorInstrument activeInstrument = (IBusNavigatorInstrument)ActiveSubInstrument;
                if (activeInstrument.BusInstrumentType == BusInstrumentType.None)
                {
                    return activeInstrument;
                }
            }
            // Scans the tabs in index order and returns the first unused one. The active tab may
            // be checked a second time, which does not change the result.
            for (int n = 0; n < SubInstruments.Count; n++)
            {
                IBusNavigatorInstrument candidate = SubInstruments.GetItem(n) as IBusNavigatorInstrument;
                if (candidate != null && candidate.BusInstrumentType == BusInstrumentType.None)
                {
                    return candidate;
                }
            }
            // A null result makes CreateOrSearchSubInstrument add a new tab.
            return null;
        }

        // Checks the same three item kinds that HandleDrop and HandleNonMessage process, and stops
        // at the first kind that is present. For data holding only a communication matrix, it
        // queries the service three times and returns true on the third query.
        private bool Accept(IDataObject data)
        {
            var service = BusNavigatorServiceProviderHelper.GetService();
            var messageAccessors = service.GetAccessors<IBnMessage>(data);
            if (messageAccessors != null && messageAccessors.Count() > 0)
            {
                return true;
            }
            var gatewayAccessors = service.GetAccessors<IBnGateway>(data);
            if (gatewayAccessors != null && gatewayAccessors.Count() > 0)
            {
                return true;
            }
            var matrixAccessors = service.GetAccessors<IBnCommunicationMatrix>(data);
            if (matrixAccessors != null && matrixAccessors.Count() > 0)
            {
                return true;
            }
            return false;
        }

        #region IBnBusArrayInstrument (for ActiveX automation)
        // Every explicit member below follows the same pattern. If InvokeRequired is true, the
        // member wraps a call to itself and runs it through m_STAInvoker. On the thread where
        // InvokeRequired is false, the direct branch forwards to the internal interface.
        bool IBnBusArrayInstrument.UseCustomColors
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The lambda reads this same explicit property again, so the marshalled call
                    // ends in the direct branch and returns its value.
                    STAInvoker.STACallWrapper<bool> delegateMethod = new STAInvoker.STACallWrapper<bool>(() => ((IBnBusArrayInstrument)this).UseCustomColors);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((ISupportsCustomColorInternal)this).UseCustomColors;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The setter passes value as an argument to Call, and the lambda assigns it
                    // through the same explicit property.
                    STAInvoker.STACallWrapperVoid<bool> delegateMethod = new STAInvoker.STACallWrapperVoid<bool>(v => ((IBnBusArrayInstrument)this).UseCustomColors = v);
                    m_STAInvoker.Call<bool>(delegateMethod, value);
                    return;
                }
                ((ISupportsCustomColorInternal)this).UseCustomColors = value;
            }
        }
        // Read-only; it forwards to ISupportsBorderInternal.
        IViBorder IBnBusArrayInstrument.Border
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IViBorder> delegateMethod = new STAInvoker.STACallWrapper<IViBorder>(() => ((IBnBusArrayInstrument)this).Border);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((ISupportsBorderInternal)this).Border;
            }
        }
        // Forwards to ISupportsHeaderInternal instead of reading headerAccessor directly.
        object IBnBusArrayInstrument.Header
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<object> delegateMethod = new STAInvoker.STACallWrapper<object>(() => ((IBnBusArrayInstrument)this).Header);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((ISupportsHeaderInternal)this).Header;
            }
        }
        // Exposes the active tab to automation as object, through ITabbedArrayInstrumentInternal.
        object IBnBusArrayInstrument.ActiveSubInstrument
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<object> delegateMethod = new STAInvoker.STACallWrapper<object>(() => ((IBnBusArrayInstrument)this).ActiveSubInstrument);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((ITabbedArrayInstrumentInternal)this).ActiveSubInstrument;
            }
        }
        // Returns the sorted sub-instrument collection from ITabbedArrayInstrumentInternal.
        IViSortedSubInstruments IBnBusArrayInstrument.SubInstruments
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IViSortedSubInstruments> delegateMethod = new STAInvoker.STACallWrapper<IViSortedSubInstruments>(() => ((IBnBusArrayInstrument)this).SubInstruments);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((ITabbedArrayInstrumentInternal)this).SubInstruments;
            }
        }
        // Name can be read and written. Both directions are marshalled the same way.
        string IBnBusArrayInstrument.Name
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> delegateMethod = new STAInvoker.STACallWrapper<string>(() => ((IBnBusArrayInstrument)this).Name);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((IInstrumentCoreInternal)this).Name;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<string> delegateMethod = new STAInvoker.STACallWrapperVoid<string>(v => ((IBnBusArrayInstrument)this).Name = v);
                    m_STAInvoker.Call<string>(delegateMethod, value);
                    return;
                }
                ((IInstrumentCoreInternal)this).Name = value;
            }
        }
        // Read-only; it forwards to IInstrumentCoreInternal.
        string IBnBusArrayInstrument.TypeName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> delegateMethod = new STAInvoker.STACallWrapper<string>(() => ((IBnBusArrayInstrument)this).TypeName);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((IInstrumentCoreInternal)this).TypeName;
            }
        }
        // Read-only position rectangle from IInstrumentCoreInternal.
        IRectangle IBnBusArrayInstrument.Position
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IRectangle> delegateMethod = new STAInvoker.STACallWrapper<IRectangle>(() => ((IBnBusArrayInstrument)this).Position);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((IInstrumentCoreInternal)this).Position;
            }
        }
        // Read-only identifier from IInstrumentCoreInternal.
        int IBnBusArrayInstrument.UniqueID
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> delegateMethod = new STAInvoker.STACallWrapper<int>(() => ((IBnBusArrayInstrument)this).UniqueID);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((IInstrumentCoreInternal)this).UniqueID;
            }
        }
        // Returns the parent as object from IInstrumentCoreInternal.
        object IBnBusArrayInstrument.Parent
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<object> delegateMethod = new STAInvoker.STACallWrapper<object>(() => ((IBnBusArrayInstrument)this).Parent);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((IInstrumentCoreInternal)this).Parent;
            }
        }
        // Readable and writable; the value travels through Call like the other setters.
        SelectionBorderStyle IBnBusArrayInstrument.SelectionBorderStyle
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<SelectionBorderStyle> delegateMethod = new STAInvoker.STACallWrapper<SelectionBorderStyle>(() => ((IBnBusArrayInstrument)this).SelectionBorderStyle);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((IInstrumentCoreInternal)this).SelectionBorderStyle;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<SelectionBorderStyle> delegateMethod = new STAInvoker.STACallWrapperVoid<SelectionBorderStyle>(v => ((IBnBusArrayInstrument)this).SelectionBorderStyle = v);
                    m_STAInvoker.Call<SelectionBorderStyle>(delegateMethod, value);
                    return;
                }
                ((IInstrumentCoreInternal)this).SelectionBorderStyle = value;
            }
        }
        // Read-only here. The selection changes through Select, SelectMulti and Deselect.
        bool IBnBusArrayInstrument.Selected
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> delegateMethod = new STAInvoker.STACallWrapper<bool>(() => ((IBnBusArrayInstrument)this).Selected);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((IInstrumentCoreInternal)this).Selected;
            }
        }
        // Readable and writable, and forwarded to IInstrumentCoreInternal.
        bool IBnBusArrayInstrument.IsMainItem
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> delegateMethod = new STAInvoker.STACallWrapper<bool>(() => ((IBnBusArrayInstrument)this).IsMainItem);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((IInstrumentCoreInternal)this).IsMainItem;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> delegateMethod = new STAInvoker.STACallWrapperVoid<bool>(v => ((IBnBusArrayInstrument)this).IsMainItem = v);
                    m_STAInvoker.Call<bool>(delegateMethod, value);
                    return;
                }
                ((IInstrumentCoreInternal)this).IsMainItem = value;
            }
        }
        // Readable and writable, and forwarded to IInstrumentCoreInternal.
        bool IBnBusArrayInstrument.Active
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> delegateMethod = new STAInvoker.STACallWrapper<bool>(() => ((IBnBusArrayInstrument)this).Active);
                    return m_STAInvoker.Call(delegateMethod);
                }
                return ((IInstrumentCoreInternal)this).Active;
            }
            set
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> delegateMethod = new STAInvoker.STACallWrapperVoid<bool>(v => ((IBnBusArrayInstrument)this).Active = v);
                    m_STAInvoker.Call<bool>(delegateMethod, value);
                    return;
                }
                ((IInstrumentCoreInternal)this).Active = value;
            }
        }

        // The method group of this same explicit member is wrapped in a parameterless
        // STACallWrapperVoid, so the marshalled call reaches the direct branch.
        void IBnBusArrayInstrument.Delete()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delegateMethod = new STAInvoker.STACallWrapperVoid(((IBnBusArrayInstrument)this).Delete);
                m_STAInvoker.Call(delegateMethod);
                return;
            }
            ((IInstrumentCoreInternal)this).Delete();
        }
        // Same marshalling as Delete, then forwards to IInstrumentCoreInternal.Deselect.
        void IBnBusArrayInstrument.Deselect()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delegateMethod = new STAInvoker.STACallWrapperVoid(((IBnBusArrayInstrument)this).Deselect);
                m_STAInvoker.Call(delegateMethod);
                return;
            }
            ((IInstrumentCoreInternal)this).Deselect();
        }
        // Same marshalling, then forwards to IInstrumentCoreInternal.Select.
        void IBnBusArrayInstrument.Select()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delegateMethod = new STAInvoker.STACallWrapperVoid(((IBnBusArrayInstrument)this).Select);
                m_STAInvoker.Call(delegateMethod);
                return;
            }
            ((IInstrumentCoreInternal)this).Select();
        }
        // Same marshalling, then forwards to IInstrumentCoreInternal.SelectMulti.
        void IBnBusArrayInstrument.SelectMulti()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delegateMethod = new STAInvoker.STACallWrapperVoid(((IBnBusArrayInstrument)this).SelectMulti);
                m_STAInvoker.Call(delegateMethod);
                return;
            }
            ((IInstrumentCoreInternal)this).SelectMulti();
        }
        // The z-order methods here and below forward to IZOrderInternal instead of
        // IInstrumentCoreInternal.
        void IBnBusArrayInstrument.MoveDown()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delegateMethod = new STAInvoker.STACallWrapperVoid(((IBnBusArrayInstrument)this).MoveDown);
                m_STAInvoker.Call(delegateMethod);
                return;
            }
            ((IZOrderInternal)this).MoveDown();
        }
        // Forwards to IZOrderInternal.MoveUp after the same thread check.
        void IBnBusArrayInstrument.MoveUp()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delegateMethod = new STAInvoker.STACallWrapperVoid(((IBnBusArrayInstrument)this).MoveUp);
                m_STAInvoker.Call(delegateMethod);
                return;
            }
            ((IZOrderInternal)this).MoveUp();
        }
        // Forwards to IZOrderInternal.MoveToTop after the same thread check.
        void IBnBusArrayInstrument.MoveToTop()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delegateMethod = new STAInvoker.STACallWrapperVoid(((IBnBusArrayInstrument)this).MoveToTop);
                m_STAInvoker.Call(delegateMethod);
                return;
            }
            ((IZOrderInternal)this).MoveToTop();
        }
        // Forwards to IZOrderInternal.MoveToBottom after the same thread check.
        void IBnBusArrayInstrument.MoveToBottom()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid delegateMethod = new STAInvoker.STACallWrapperVoid(((IBnBusArrayInstrument)this).MoveToBottom);
                m_STAInvoker.Call(delegateMethod);
                return;
            }
            ((IZOrderInternal)this).MoveToBottom();
        }
        #endregion
    }
}
