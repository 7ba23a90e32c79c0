namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
    using torneTec.BusNavigator.Accessor;
    using torneTec.BusNavigator.Automation;
    using torneTec.BusNavigator.Automation.Internal;
    using torneTec.BusNavigator.BusConfigurationDocument;
    using torneTec.BusNavigator.BusNavigatorLayoutGenerator.GenericImplementation;
    using torneTec.Common;
    using torneTec.Common.Automation;
    using torneTec.Common.Automation.Enums;
    using torneTec.Common.Types.Automation.Events;
    using torneTec.Common.Interop;
    using torneTec.Common.Interop.Win32Native;
    using torneTec.Common.Keyboard;
    using torneTec.Common.VariableAccessLib;
    using torneTec.ToolAutomation.ControlDeskNG;
    using torneTec.ToolAutomation.ControlDeskNG.Internal;
    using torneTec.Visualization;
    using torneTec.Visualization.Automation;
    using torneTec.Visualization.Automation.Internal;
    using torneTec.Visualization.Instruments.ArrayInstruments;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Automation;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.CANImplementation;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.FlexrayImplementation;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.LINImplementation;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.VariableGridImplementation;
    using torneTec.Visualization.Instruments.BusNavigatorInstrument.Specialization;
    using torneTec.Visualization.Instruments.VariableGrid.API;
    using torneTec.Visualization.Instruments.VariableGrid.API2;
    using torneTec.Visualization.Instruments.VariableGrid.Common;
    using torneTec.Visualization.Instruments.VariableGrid.Grid;
    using torneTec.Visualization.Layouter;
    using torneTec.Visualization.PropertyGrid;
    using torneTec.Visualization.Instruments.VariableGrid.AdapterInterface;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// implementaion of the ControlDesk <see cref="torneTec.ToolAutomation.ControlDeskNG.IBnBusInstrument">BusNavigator Instrument</see>
    /// 
    /// </summary>
    [Serializable]
    [ComSourceInterfaces(typeof(torneTec.ToolAutomation.ControlDeskNG.COMEvents.IBnBusInstrumentEvents))]
    [CLRAutomationEventInterface(typeof(IBnBusInstrumentEvents))]
    [RequiredUDOs(new string[] { "7BD7928E-A040-4DDC-8F61-35503A8EF8D5" })]
    [TypeConverter(typeof(BusNavigatorArrayInstrumentExpandableObjectConverter))]
    [InstrumentAttributes(
        typeof(BusNavigatorInstrument),
        CanRead = true, CanWrite = true,
        DefaultWidth = 500,
        DefaultHeight = 500,
        DefaultPositionX = 0,
        DefaultPositionY = 0,
        DisplayNameResourceKey = "INSTRUMENT_DISPLAYNAME_BusNavigatorInstrument",
        DescriptionResourceKey = "INSTRUMENT_DESCRIPTION_BusNavigatorInstrument",
        Hidden = false,
        Icon = typeof(BusNavigatorInstrumentIcon),
        MaxConnections = -1,
        Name = "BusNavigatorInstrument",
        NeedsOwnLayout = false,
        RequiredArrayInstrument = "BusNavigatorArrayInstrument",
        SupportsBitVariables = false,
        SupportsIncrements = true,
        UniqName = "Bus Navigator Instrument")]
    [PropertyGridBaseListSupport(typeof(PropertyGridItem))]
    [InstrumentSupportsConverted(SupportsConverted = true, SupportsConvertedForVerbalConversion = false)]
    [SupportedDataType(new DSTEnumSupportedDataType[]{DSTEnumSupportedDataType.VA_SCALAR_64_BIT,DSTEnumSupportedDataType.VA_SCALAR_32_BIT})]
    [SupportedDisplayFormats(SupportsBin = true, SupportsDec = true, SupportsHex = true)]
    [VariableCharacteristic(new VaVariableCharacteristicsConstants[] { VaVariableCharacteristicsConstants.VA_CHARACTERISTIC_SCALAR, VaVariableCharacteristicsConstants.VA_CHARACTERISTIC_VALUEBLOCK, VaVariableCharacteristicsConstants.VA_CHARACTERISTIC_STRUCT })]
    [ComVisible(true)]
    [HelpID(503361550)]
    [ComDefaultInterface(typeof(IBnBusInstrument))]
    [ClassInterface(ClassInterfaceType.None)]
    public class BusNavigatorInstrument : torneTec.Visualization.Layouter.ConnectableInstrument,
        IBnBusInstrument
        , IBnBusInstrumentEvents
        , ISubInstrument
        , IBnBusInstrumentInternal
        , ISortedSubInstrument
        , ISubInstrumentEvents
        , torneTec.Visualization.Instruments.VariableGrid.API.ISplitElement
        , ISerializable
        , IDeserializationCallback
        , IDisposable
        , torneTec.Visualization.Instruments.VariableGrid.Common.IPanelAccess
        , IBusNavigatorInstrument
        , ILayoutTypeSelection<bool>
        , IConnectionModificationNotifier
        , IControlContainer
        , torneTec.Visualization.Instruments.VariableGrid.Common.IRootElementAccess
        , IPropertyGridBaseListSupport
        , IInstrumentCoreInternal
    {
        #region Constants

        // Win32 WM_MOUSEWHEEL message id; OnWindowMessage sends such a message to the panel when
        // it arrives without a target window handle.
        private const int WM_MOUSEWHEEL = 0x20A;

        // WM_KEYDOWN, WM_KEYUP, WM_CHAR and WM_SYSKEYDOWN are the Win32 keyboard message ids that
        // PreFilterMessage checks; while an editing control is set, these messages are translated
        // and dispatched directly instead of going through the base filter.
        private const int WM_KEYDOWN = 0x100;

        private const int WM_KEYUP = 0x101;

        private const int WM_CHAR = 0x102;

        private const int WM_SYSKEYDOWN = 0x104;

        // Command id that IsCommandIDSupported turns from disabled to enabled and that
        // HandleCommandMessage maps to deleting the current selection; no other code in this class
        // gives it a meaning.
        private const int ID_BUS_NAVIGATOR_INSTRUMENT_ROW_DELETE = 37800;

        #endregion

        #region Delegates

        // Signature used to marshal DisposeControls onto the panel's UI thread through
        // Control.Invoke in DisposeAll.
        private delegate void DisposeDelegate(Control c);
        #endregion

        #region Events

        /// <summary>
        /// <see cref="IBnBusInstrument.BeginValueChange"/>
        /// </summary>
        public event IBnBusInstrumentEvents_BeginValueChange_EventHandler BeginValueChange;

        /// <summary>
        /// raises the <see cref="IBnBusInstrument.BeginValueChange"/> event.
        /// </summary>
        protected internal virtual void OnBeginValueChange(object sender, IBnGrid grid, IBnRow row, object cell)
        {
            // The event field is null when nobody is subscribed. Each handler is called separately
            // through GetInvocationList, so a subscriber that throws is ignored and does not stop
            // later subscribers or propagate back into the grid's value-change path.
            if (BeginValueChange != null)
            {
                foreach (IBnBusInstrumentEvents_BeginValueChange_EventHandler dlgt in BeginValueChange.GetInvocationList())
                {
                    try
                    {
                        dlgt(sender, grid, row, cell);
                    }
                    catch
                    {
                        //ignored
                    }
                }
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrument.ValueChanged"/>
        /// </summary>
        public event IBnBusInstrumentEvents_ValueChanged_EventHandler ValueChanged;

        /// <summary>
        /// raises the <see cref="IBnBusInstrument.ValueChanged"/> event.
        /// </summary>
        protected internal virtual void OnValueChanged(object sender, IBnGrid grid, IBnRow row, object cell)
        {
            // Same per-handler isolation as OnBeginValueChange; raised from
            // InvokeValueChangedByUserInput with wrappers built for the grid, row and cell.
            if (ValueChanged != null)
            {
                foreach (IBnBusInstrumentEvents_ValueChanged_EventHandler dlgt in ValueChanged.GetInvocationList())
                {
                    try
                    {
                        dlgt(sender, grid, row, cell);
                    }
                    catch
                    {
                        //ignored
                    }
                }
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrument.EndValueChange"/>
        /// </summary>
        public event IBnBusInstrumentEvents_EndValueChange_EventHandler EndValueChange;

        /// <summary>
        /// raises the <see cref="IBnBusInstrument.EndValueChange"/> event.
        /// </summary>
        protected internal virtual void OnEndValueChange(object sender, IBnGrid grid, IBnRow row, object cell)
        {
            // Same per-handler isolation; raised from InvokeEndValueChangeByUserInput once user
            // editing of a cell ends.
            if (EndValueChange != null)
            {
                foreach (IBnBusInstrumentEvents_EndValueChange_EventHandler dlgt in EndValueChange.GetInvocationList())
                {
                    try
                    {
                        dlgt(sender, grid, row, cell);
                    }
                    catch
                    {
                        //ignored
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.GlobalCaption"/>
        /// </summary>
        IBnCaptionInternal IBnBusInstrument.GlobalCaption
        {
            get
            {
                // When the caller is not on the invoker's thread, the getter wraps a call to
                // itself and runs it there. On that thread InvokeRequired is false, so the nested
                // call takes the direct branch, and the detour is only one level deep.
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IBnCaptionInternal> stacw = new STAInvoker.STACallWrapper<IBnCaptionInternal>(() => ((IBnBusInstrument)this).GlobalCaption);
                    return this.m_STAInvoker.Call(stacw);
                }

                // The internal GlobalCaption calls CheckDeleted, so reading this on a deleted
                // instrument throws InvalidOperationException, and it returns null while no global
                // caption is enabled.
                return ((IBnBusInstrumentInternal)this).GlobalCaption;
            }
        }

        // Field initializers run in both the default and the serialization constructor, so the
        // invoker exists however the instrument was created.
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.GlobalCaptionEnabled"/>
        /// </summary>
        bool IBnBusInstrument.GlobalCaptionEnabled
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> stacw = new STAInvoker.STACallWrapper<bool>(() => ((IBnBusInstrument)this).GlobalCaptionEnabled);
                    return m_STAInvoker.Call(stacw);
                }

                return ((IBnBusInstrumentInternal)this).GlobalCaptionEnabled;
            }
            set
            {
                // The setter uses the void wrapper and passes the new value as the call's
                // argument, so the lambda assigns the value it receives rather than capturing a
                // variable.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> stacw = new STAInvoker.STACallWrapperVoid<bool>(v => ((IBnBusInstrument)this).GlobalCaptionEnabled = v);
                    m_STAInvoker.Call(stacw, value);
                }
                else
                {
                    ((IBnBusInstrumentInternal)this).GlobalCaptionEnabled = value;
                }
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.Grids"/>
        /// </summary>
        IBnGrids IBnBusInstrument.Grids
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IBnGrids> stacw = new STAInvoker.STACallWrapper<IBnGrids>(() => ((IBnBusInstrument)this).Grids);
                    return m_STAInvoker.Call(stacw);
                }

                // The internal Grids property returns a fresh BnGrids wrapper on each read, which
                // is cast here to the public grids interface.
                return (IBnGrids)((IBnBusInstrumentInternal)this).Grids;
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.Border"/>
        /// </summary>
        IViBorder IBnBusInstrument.Border
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IViBorder> stacw = new STAInvoker.STACallWrapper<IViBorder>(() => ((IBnBusInstrument)this).Border);
                    return this.m_STAInvoker.Call(stacw);
                }

                // Border is read through the ISupportsBorderInternal view of this object rather
                // than through IInstrumentCoreInternal like the other members.
                return ((ISupportsBorderInternal)this).Border;
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.Name"/>
        /// </summary>
        string IBnBusInstrument.Name
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> stacw = new STAInvoker.STACallWrapper<string>(() => ((IBnBusInstrument)this).Name);
                    return this.m_STAInvoker.Call(stacw);
                }

                // IInstrumentCoreInternal.Name checks deletion and then returns SubInstrumentName,
                // so the COM name and the sub-instrument name are the same field.
                return ((IInstrumentCoreInternal)this).Name;
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<string> stacw = new STAInvoker.STACallWrapperVoid<string>(v => ((IBnBusInstrument)this).Name = v);
                    this.m_STAInvoker.Call(stacw, value);
                }
                else
                {
                    ((IInstrumentCoreInternal)this).Name = value;
                }
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.TypeName"/>
        /// </summary>
        string IBnBusInstrument.TypeName
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> stacw = new STAInvoker.STACallWrapper<string>(() => ((IBnBusInstrument)this).TypeName);
                    return this.m_STAInvoker.Call(stacw);
                }

                // TypeName, Position, UniqueID, Parent, SelectionBorderStyle, Selected, IsMainItem
                // and Active all follow the same pattern: marshal if required, then read or write
                // the IInstrumentCoreInternal member.
                return ((IInstrumentCoreInternal)this).TypeName;
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.Position"/>
        /// </summary>
        IRectangle IBnBusInstrument.Position
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IRectangle> stacw = new STAInvoker.STACallWrapper<IRectangle>(() => ((IBnBusInstrument)this).Position);
                    return this.m_STAInvoker.Call(stacw);
                }

                return ((IInstrumentCoreInternal)this).Position;
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.UniqueID"/>
        /// </summary>
        int IBnBusInstrument.UniqueID
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> stacw = new STAInvoker.STACallWrapper<int>(() => ((IBnBusInstrument)this).UniqueID);
                    return this.m_STAInvoker.Call(stacw);
                }

                return ((IInstrumentCoreInternal)this).UniqueID;
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.Parent"/>
        /// </summary>
        object IBnBusInstrument.Parent
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<object> stacw = new STAInvoker.STACallWrapper<object>(() => ((IBnBusInstrument)this).Parent);
                    return this.m_STAInvoker.Call(stacw);
                }

                return ((IInstrumentCoreInternal)this).Parent;
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.SelectionBorderStyle"/>
        /// </summary>
        SelectionBorderStyle IBnBusInstrument.SelectionBorderStyle
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<SelectionBorderStyle> stacw = new STAInvoker.STACallWrapper<SelectionBorderStyle>(() => ((IBnBusInstrument)this).SelectionBorderStyle);
                    return this.m_STAInvoker.Call(stacw);
                }

                return ((IInstrumentCoreInternal)this).SelectionBorderStyle;
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<SelectionBorderStyle> stacw = new STAInvoker.STACallWrapperVoid<SelectionBorderStyle>(v => ((IBnBusInstrument)this).SelectionBorderStyle = v);
                    this.m_STAInvoker.Call(stacw, value);
                }
                else
                {
                    ((IInstrumentCoreInternal)this).SelectionBorderStyle = value;
                }
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.Selected"/>
        /// </summary>
        bool IBnBusInstrument.Selected
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> stacw = new STAInvoker.STACallWrapper<bool>(() => ((IBnBusInstrument)this).Selected);
                    return this.m_STAInvoker.Call(stacw);
                }

                return ((IInstrumentCoreInternal)this).Selected;
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.IsMainItem"/>
        /// </summary>
        bool IBnBusInstrument.IsMainItem
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> stacw = new STAInvoker.STACallWrapper<bool>(() => ((IBnBusInstrument)this).IsMainItem);
                    return this.m_STAInvoker.Call(stacw);
                }

                return ((IInstrumentCoreInternal)this).IsMainItem;
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> stacw = new STAInvoker.STACallWrapperVoid<bool>(v => ((IBnBusInstrument)this).IsMainItem = v);
                    this.m_STAInvoker.Call(stacw, value);
                }
                else
                {
                    ((IInstrumentCoreInternal)this).IsMainItem = value;
                }
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.Active"/>
        /// </summary>
        bool IBnBusInstrument.Active
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> stacw = new STAInvoker.STACallWrapper<bool>(() => ((IBnBusInstrument)this).Active);
                    return this.m_STAInvoker.Call(stacw);
                }

                return ((IInstrumentCoreInternal)this).Active;
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapperVoid<bool> stacw = new STAInvoker.STACallWrapperVoid<bool>(v => ((IBnBusInstrument)this).Active = v);
                    this.m_STAInvoker.Call(stacw, value);
                }
                else
                {
                    ((IInstrumentCoreInternal)this).Active = value;
                }
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.ChangeGlobalCaptionType"/>
        /// </summary>
        IBnCaptionInternal IBnBusInstrument.ChangeGlobalCaptionType(BusCaptionType Type)
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                // Method-group wrapper with one argument: the caption type travels as the call
                // argument and the same explicit method runs again on the STA thread.
                STAInvoker.STACallWrapper<IBnCaptionInternal, BusCaptionType> stacw =
                    new STAInvoker.STACallWrapper<IBnCaptionInternal, BusCaptionType>(((IBnBusInstrument)this).ChangeGlobalCaptionType);
                return this.m_STAInvoker.Call(stacw, Type);
            }

            return ((IBnBusInstrumentInternal)this).ChangeGlobalCaptionType(Type);
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.SetCaptionsVisibility"/>
        /// </summary>
        void IBnBusInstrument.SetCaptionsVisibility(bool Visible)
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                // The void wrapper passes Visible through; the internal SetCaptionsVisibility
                // checks deletion and then sets CaptionsEnabled.
                STAInvoker.STACallWrapperVoid<bool> stacw = new STAInvoker.STACallWrapperVoid<bool>(((IBnBusInstrument)this).SetCaptionsVisibility);
                this.m_STAInvoker.Call(stacw, Visible);
            }
            else
            {
                ((IBnBusInstrumentInternal)this).SetCaptionsVisibility(Visible);
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.Delete"/>
        /// </summary>
        void IBnBusInstrument.Delete()
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                // Delete goes to the core deletion path, which leads to OnStartDeleting and so to
                // DisposeAll of the panel and split tree.
                STAInvoker.STACallWrapperVoid stacw = new STAInvoker.STACallWrapperVoid(((IBnBusInstrument)this).Delete);
                this.m_STAInvoker.Call(stacw);
            }
            else
            {
                ((IInstrumentCoreInternal)this).Delete();
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.Deselect"/>
        /// </summary>
        void IBnBusInstrument.Deselect()
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid stacw = new STAInvoker.STACallWrapperVoid(((IBnBusInstrument)this).Deselect);
                this.m_STAInvoker.Call(stacw);
            }
            else
            {
                ((IInstrumentCoreInternal)this).Deselect();
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.Select"/>
        /// </summary>
        void IBnBusInstrument.Select()
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid stacw = new STAInvoker.STACallWrapperVoid(((IBnBusInstrument)this).Select);
                this.m_STAInvoker.Call(stacw);
            }
            else
            {
                ((IInstrumentCoreInternal)this).Select();
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.SelectMulti"/>
        /// </summary>
        void IBnBusInstrument.SelectMulti()
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid stacw = new STAInvoker.STACallWrapperVoid(((IBnBusInstrument)this).SelectMulti);
                this.m_STAInvoker.Call(stacw);
            }
            else
            {
                ((IInstrumentCoreInternal)this).SelectMulti();
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.MoveDown"/>
        /// </summary>
        void IBnBusInstrument.MoveDown()
        {
            // Z-order moves go through IZOrderInternal; they are separate from the MoveForward and
            // MoveBackward family, which reorder the instrument inside its parent's sorted child
            // list.
            if (this.m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid stacw = new STAInvoker.STACallWrapperVoid(((IBnBusInstrument)this).MoveDown);
                this.m_STAInvoker.Call(stacw);
            }
            else
            {
                ((IZOrderInternal)this).MoveDown();
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.MoveUp"/>
        /// </summary>
        void IBnBusInstrument.MoveUp()
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid stacw = new STAInvoker.STACallWrapperVoid(((IBnBusInstrument)this).MoveUp);
                this.m_STAInvoker.Call(stacw);
            }
            else
            {
                ((IZOrderInternal)this).MoveUp();
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.MoveToTop"/>
        /// </summary>
        void IBnBusInstrument.MoveToTop()
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid stacw = new STAInvoker.STACallWrapperVoid(((IBnBusInstrument)this).MoveToTop);
                this.m_STAInvoker.Call(stacw);
            }
            else
            {
                ((IZOrderInternal)this).MoveToTop();
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.MoveToBottom"/>
        /// </summary>
        void IBnBusInstrument.MoveToBottom()
        {
            if (this.m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid stacw = new STAInvoker.STACallWrapperVoid(((IBnBusInstrument)this).MoveToBottom);
                this.m_STAInvoker.Call(stacw);
            }
            else
            {
                ((IZOrderInternal)this).MoveToBottom();
            }
        }

        /// <summary>
        /// <see cref="IInstrumentCoreInternal.Name"/>
        /// </summary>
        string IInstrumentCoreInternal.Name
        {
            get
            {
                // Both accessors reject a deleted instrument before touching the name field.
                CheckDeleted();
                return SubInstrumentName;
            }
            set
            {
                CheckDeleted();
                // Goes through SubInstrumentName, so base.Name is updated and
                // SubInstrumentDisplayNameChanged is raised as well.
                SubInstrumentName = value;
            }
        }

        // Display name of the instrument. UpdateName sets it from the accessor after each
        // generation, it is serialized under "Name", and it is read back only for format version 2
        // and later.
        private string name = string.Empty;

        // New instruments start with captions enabled, but the deserializing constructor resets
        // this to false unless the stored data is format version 4.
        private bool captionsEnabled = true;

        // Regions registered through RegisterRegion during generation; this list is what gets
        // serialized, while regionsCollection is only rebuilt from it.
        private readonly IList<IEnableAccess> regions = new List<IEnableAccess>();

        // Property-grid view of the regions. UpdateRegions refills it from the regions list, and
        // GetObjectData does not write it.
        private readonly RegionsCollection regionsCollection = new RegionsCollection();

        // Tracks the focused cell for the Cell Properties menu and property; the SelectedCell
        // setter updates it on every assignment.
        private CellWrapper currentCell = new CellWrapper();

        /// <summary>
        /// Creates a new instrument.
        /// </summary>
        public BusNavigatorInstrument()
        {
            // The connection object must exist before CreateMembers, because the root SplitElement
            // receives InstrumentAccess, which returns m_ConnectionObject; with the order reversed
            // the root would be given null.
            m_ConnectionObject = new BusNavigatorInstrumentConnectionObject(this);
            CreateMembers();
        }

        private void CreateMembers()
        {
            // The root split element has no parent element above it; the panel scrolls its
            // contents and takes the background color from the base color provider.
            m_RootElement = new SplitElement(null, InstrumentAccess, this);
            m_Panel = new SerializablePanel() { AutoScroll = true, BackColor = base.ColorProvider.Background };
        }

        /// <summary>
        /// Creates the instrument from serialized data.
        /// </summary>
        protected BusNavigatorInstrument(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Stays true until OnDeserialization runs after the whole object graph is restored.
            isDeserialisating = true;
            // Kept so that Initialize can decide whether a legacy layout import is needed; null
            // means the instrument was not deserialized.
            serializationVersion = info.GetUInt32("BusNavigatorInstrumentVersion");
            // The base serialization constructor has already restored the connection object, so it
            // is only cast and kept in the readonly field.
            m_ConnectionObject = (BusNavigatorInstrumentConnectionObject)base.ConnectionObject;

            // Format versions below 4 stored no panel, so a fresh one is created; for version 4
            // the stored panel is used and only scrolling and background color are reapplied.
            if (info.GetUInt32("BusNavigatorInstrumentVersion") < 4)
            {
                m_RootElement = (ISplitElement)info.GetValue("RootElement", typeof(ISplitElement));
                m_Panel = new SerializablePanel() { AutoScroll = true, BackColor = base.ColorProvider.Background };
            }
            else
            {
                m_RootElement = (ISplitElement)info.GetValue("RootElement", typeof(ISplitElement));
                m_Panel = (SerializablePanel)info.GetValue("Panel", typeof(SerializablePanel));
                m_Panel.AutoScroll = true;
                m_Panel.BackColor = base.ColorProvider.Background;
            }

            // InstrumentType is always present, but GetObjectData writes "Accessor" only when the
            // type is not None, so reading it is guarded in the same way.
            busInstrumentType = (BusInstrumentType)info.GetValue("InstrumentType", typeof(BusInstrumentType));
            if (busInstrumentType != BusInstrumentType.None)
            {
                string serializationString = info.GetString("Accessor");
                // The bus access manager rebuilds the accessor from its serialization string; for
                // any type outside the three listed cases, accessor stays null.
                IBusAccessManager manager = ServiceProviderHelper.GetService();
                switch (busInstrumentType)
                {
                    case BusInstrumentType.Message:
                    case BusInstrumentType.Gateway:
                    case BusInstrumentType.CommMatrix:
                        accessor = manager.GetAccessor(serializationString);
                        break;
                }
            }

            // Default for older data: captions stay off unless a version 4 record says otherwise
            // below.
            captionsEnabled = false;
            // "Name" exists from format version 2 on; for versions 0 and 1 the name keeps its
            // empty default.
            if (info.GetUInt32("BusNavigatorInstrumentVersion") >= 2)
            {
                name = info.GetString("Name");
            }

            // Only format version exactly 4 reads CaptionsEnabled and Regions; for every other
            // version captions stay disabled and the regions list keeps its empty default.
            if (info.GetUInt32("BusNavigatorInstrumentVersion") == 4)
            {
                captionsEnabled = info.GetBoolean("CaptionsEnabled");
                regions = (IList<IEnableAccess>)info.GetValue("Regions", typeof(IList<IEnableAccess>));
            }

            // Replaces a null stored list with an empty one, so later code can enumerate and clear
            // regions without checks.
            if (regions == null)
            {
                regions = new List<IEnableAccess>();
            }
        }

        // Hides the base property with a typed cast, so CaptionsEnabled, UpdateRegions and the
        // drop-target search can call members of the bus-specific connection object.
        private BusNavigatorInstrumentConnectionObject ConnectionObject
        {
            get { return (BusNavigatorInstrumentConnectionObject)base.ConnectionObject; }
        }

        /// <summary>
        /// The capation enalbed value.
        /// </summary>
        [LocalizableDescription("DESCRIPTION_CAPTIONS_ENABLED", "torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties.Resources", "BusNavigatorInstrument")]
        [HelpID(503431168)] 
        [Category("Layout Configuration")]
        [LocalizableDisplayName("DISPLAYNAME_CAPTIONS_ENABLED", "torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties.Resources", "BusNavigatorInstrument")]
        public bool CaptionsEnabled
        {
            get
            {
                return captionsEnabled;
            }

            set
            {
                // Acts only on an actual change: the instrument is marked modified first, and the
                // event fires after the new value is stored, so handlers see the new state.
                if (captionsEnabled != value)
                {
                    ConnectionObject.SetModified();
                    captionsEnabled = value;
                    ConnectionObject.FireCaptionsEnabledStateChanged();
                }
            }
        }

        /// <summary>
        /// Gets the contained regions.
        /// </summary>
        [LocalizableDisplayName("DISPLAYNAME_REGIONS", "torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties.Resources", "BusNavigatorInstrument")]
        [Category("Layout Configuration")]
        [LocalizableDescription("DESCRIPTION_REGIONS", "torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties.Resources", "BusNavigatorInstrument")]
        [HelpID(503431169)]
        public RegionsCollection Regions
        {
            get
            {
                // Always the same collection instance; its contents are replaced through Fill in
                // UpdateRegions.
                return regionsCollection;
            }
        }

        private ISortedSubInstruments ParentSubInstruments
        {
            get
            {
                // Null when the instrument has no parent or the parent's children are not a sorted
                // collection; the Move* methods then do nothing.
                ISortedSubInstruments sub = null;
                
                if (this.Parent != null)
                {
                    sub = this.Parent.Childs as ISortedSubInstruments;
                }

                return sub;
            }
        }

        // None until a Create*View call succeeds or after Reset; controls whether the accessor is
        // serialized.
        private BusInstrumentType busInstrumentType;
        // Identifies the bus object the layout was generated from; compared in CreatedBy, named by
        // UpdateName and persisted through its serialization string.
        private ISerializationInfo accessor;
        private ISplitElement m_RootElement;
        // Host for the generated grid controls; DisposeAll sets it to null, and CreateMembers
        // recreates it.
        private Panel m_Panel;
        private readonly BusNavigatorInstrumentConnectionObject m_ConnectionObject;
        // Created lazily by Item and dropped by Reset.
        private PropertyGridItem item;
        // Set internally by grid code; row deletion through the menu, the keyboard context and the
        // command id depends on it.
        private ISelectionContext selectionContext;
        internal bool isDeserialisating;
        // Format version read during deserialization; null for instruments created or reset at
        // runtime.
        private uint? serializationVersion;
        // Last value assigned through SelectedCell; read by the context menu for Variable
        // Properties.
        private object selectedCell;

        /// <summary>
        /// Gets the current Type.
        /// </summary>
        /// <value>Always <see cref="BusInstrumentType.None"/> if the Instrument was not configured by an BusNavigator message, gateway or matrix.</value>
        [Browsable(false)]
        public BusInstrumentType BusInstrumentType
        {
            get
            {
                return busInstrumentType;
            }
        }

        /// <summary>
        /// Creates the internal connection of the instrument with the given Can Matrix TX Status
        /// </summary>
        public bool CreateCANTXStatusView(IBnCommunicationMatrix m)
        {
            // The conf value is handed to PreGenerate. The accessor and type are stored before
            // PostGenerate because UpdateName reads the accessor there. The method returns true
            // whenever no exception occurs.
            IBnBusConfiguration conf = ConfigurationHelper.GetBusConfiguration(m);
            ILayouter2 layouter;
            IRenderer renderer;

            PreGenerate(conf, out layouter, out renderer);
            // Status view of a whole communication matrix, so the recorded type is CommMatrix
            // rather than Message.
            Generate(new CANStatusLayoutGenerator(layouter, renderer, m));
            accessor = ServiceProviderHelper.GetService().GetAccessor(m);
            busInstrumentType = BusInstrumentType.CommMatrix;
            PostGenerate();

            return true;
        }

        /// <summary>
        /// Creates the internal connection of the instrument with the given CAN TX Message
        /// </summary>
        public bool CreateCANTXView(IBnCANMessage m)
        {
            IBnBusConfiguration conf = ConfigurationHelper.GetBusConfiguration(m);
            ILayouter2 layouter;
            IRenderer renderer;

            PreGenerate(conf, out layouter, out renderer);
            // CAN and LIN messages are wrapped in CANMessage or LINMessage before reaching their
            // generators, while FlexRay messages and gateways are passed in directly.
            Generate(new CANMessageTXLayoutGenerator(new CANMessage(m), layouter, renderer));
            accessor = ServiceProviderHelper.GetService().GetAccessor(m);
            busInstrumentType = BusInstrumentType.Message;
            PostGenerate();

            return true;
        }

        /// <summary>
        /// Creates the internal connection of the instrument with the given CAN RX Message
        /// </summary>
        public bool CreateCANRXView(IBnCANMessage m)
        {
            IBnBusConfiguration conf = ConfigurationHelper.GetBusConfiguration(m);
            ILayouter2 layouter;
            IRenderer renderer;

            PreGenerate(conf, out layouter, out renderer);
            // Same steps as the TX view; only the generator differs, producing the receive-side
            // layout.
            Generate(new CANMessageRXLayoutGenerator(new CANMessage(m), layouter, renderer));
            accessor = ServiceProviderHelper.GetService().GetAccessor(m);
            busInstrumentType = BusInstrumentType.Message;
            PostGenerate();

            return true;
        }

        /// <summary>
        /// Creates the internal connection of the instrument with the given LIN TX Message
        /// </summary>
        public bool CreateLINTXView(IBnLINMessage m)
        {
            IBnBusConfiguration conf = ConfigurationHelper.GetBusConfiguration(m);
            ILayouter2 layouter;
            IRenderer renderer;

            PreGenerate(conf, out layouter, out renderer);
            // LIN transmit layout; the accessor comes from the original interface object, not from
            // the LINMessage wrapper.
            Generate(new LINMessageTXLayoutGenerator(new LINMessage(m), layouter, renderer));
            accessor = ServiceProviderHelper.GetService().GetAccessor(m);
            busInstrumentType = BusInstrumentType.Message;
            PostGenerate();

            return true;
        }

        /// <summary>
        /// Creates the internal connection of the instrument with the given LIN RX Message
        /// </summary>
        public bool CreateLINRXView(IBnLINMessage m)
        {
            IBnBusConfiguration conf = ConfigurationHelper.GetBusConfiguration(m);
            ILayouter2 layouter;
            IRenderer renderer;

            PreGenerate(conf, out layouter, out renderer);
            Generate(new LINMessageRXLayoutGenerator(new LINMessage(m), layouter, renderer));
            accessor = ServiceProviderHelper.GetService().GetAccessor(m);
            busInstrumentType = BusInstrumentType.Message;
            PostGenerate();

            return true;
        }

        /// <summary>
        /// Creates the internal connection of the instrument with the given CAN Gateway
        /// </summary>
        public bool CreateCANGatewayView(IBnGateway g)
        {
            IBnBusConfiguration conf = ConfigurationHelper.GetBusConfiguration(g);
            ILayouter2 layouter;
            IRenderer renderer;

            PreGenerate(conf, out layouter, out renderer);
            // Gateway views record the Gateway type, which the deserializing constructor later
            // uses to restore the accessor.
            Generate(new CANGatewayLayoutGenerator(g, layouter, renderer));
            accessor = ServiceProviderHelper.GetService().GetAccessor(g);
            busInstrumentType = BusInstrumentType.Gateway;
            PostGenerate();

            return true;
        }

        /// <summary>
        /// Creates the internal connection of the instrument with the given Flexray TX Message
        /// </summary>
        public bool CreateFlexrayTXView(IBnFlexRayMessage m)
        {
            IBnBusConfiguration conf = ConfigurationHelper.GetBusConfiguration(m);
            ILayouter2 layouter;
            IRenderer renderer;

            PreGenerate(conf, out layouter, out renderer);
            // FlexRay transmit view; the message interface goes straight to the generator.
            Generate(new FlexrayMessageTXLayoutGenerator(m, layouter, renderer));
            accessor = ServiceProviderHelper.GetService().GetAccessor(m);
            busInstrumentType = BusInstrumentType.Message;
            PostGenerate();

            return true;
        }

        /// <summary>
        /// Creates the internal connection of the instrument with the given Flexray RX Message
        /// </summary>
        public bool CreateFlexrayRXView(IBnFlexRayMessage m)
        {
            IBnBusConfiguration conf = ConfigurationHelper.GetBusConfiguration(m);
            ILayouter2 layouter;
            IRenderer renderer;

            PreGenerate(conf, out layouter, out renderer);
            // FlexRay receive view, recorded as a Message type like the CAN and LIN message views.
            Generate(new FlexrayMessageRXLayoutGenerator(m, layouter, renderer));
            accessor = ServiceProviderHelper.GetService().GetAccessor(m);
            busInstrumentType = BusInstrumentType.Message;
            PostGenerate();

            return true;
        }

        /// <summary>
        /// Checks if the instrument is created by the given accessor.
        /// </summary>
        /// <param name="acc">The accessor to check agains</param>
        /// <returns>true if the instrument was created by the given accessor, otherwise false.</returns>
        public bool CreatedBy(ISerializationInfo acc)
        {
            // object.Equals returns true for two null values, so a reset or never-configured
            // instrument reports true for a null argument and false for any non-null one.
            if (object.Equals(accessor, acc))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// <see cref="IBusNavigatorInstrument.Connections"/>
        /// </summary>
        [Browsable(false)]
        public string[] Connections
        {
            get
            {
                // Variables with a null or empty path are skipped; the array order follows
                // ConnectedVariables.
                List<string> paths = new List<string>();

                foreach (IVaVariableInfo variable in base.ConnectionObject.ConnectedVariables)
                {
                    if (!string.IsNullOrEmpty(variable.VariablePath))
                    {
                        paths.Add(variable.VariablePath);
                    }
                }

                return paths.ToArray();
            }
        }

        /// <summary>
        /// <see cref="IConnectionModificationNotifier.EndConnectionModification"/>
        /// </summary>
        public void EndConnectionModification(ConnectionModificationType connectionModificationType)
        {
            // Forwarded only when a client component supplies the notifier interface; otherwise it
            // does nothing. DisposeControls and the generation steps call these in matched pairs.
            IConnectionModificationNotifier cmn = GetClientComponent<IConnectionModificationNotifier>();

            if (cmn != null)
            {
                cmn.EndConnectionModification(connectionModificationType);
            }
        }

        /// <summary>
        /// <see cref="IConnectionModificationNotifier.StartConnectionModification"/>
        /// </summary>
        public void StartConnectionModification(ConnectionModificationType connectionModificationType)
        {
            IConnectionModificationNotifier cmn = GetClientComponent<IConnectionModificationNotifier>();

            if (cmn != null)
            {
                cmn.StartConnectionModification(connectionModificationType);
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrument.Control"/>
        /// </summary>
        [Browsable(false)]
        public Control Control
        {
            get
            {
                // The hosted control is the panel's first child. The setter appends a non-null
                // value rather than replacing, so the getter keeps reporting the earlier first
                // child until it is removed; null removes that first child if present.
                if (m_Panel.Controls.Count == 0)
                {
                    return null;
                }

                return m_Panel.Controls[0];
            }
            set
            {
                if (value == null)
                {
                    if (Control != null)
                    {
                        m_Panel.Controls.Remove(Control);
                    }
                }
                else
                {
                    m_Panel.Controls.Add(value);
                }
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrument.GetRootPanel"/>
        /// </summary>
        /// <returns></returns>
        [Browsable(false)]
        public Control GetRootPanel()
        {
            // Returns the same panel that is registered through AddWindow; after DisposeAll and
            // before CreateMembers this is null.
            return m_Panel;
        }

        /// <summary>
        /// <see cref="IBnBusInstrument.Item"/>
        /// </summary>
        [Browsable(false)]
        public object Item
        {
            get
            {
                // Created on first read; Reset sets it to null so the next read builds a wrapper
                // for the reset state.
                if (item == null)
                {
                    item = new PropertyGridItem(this);
                }

                return item;
            }
        }

        /// <summary>
        /// Gets or sets the selection context.
        /// </summary>
        internal ISelectionContext SelectionContext
        {
            get
            {
                return selectionContext;
            }

            set
            {
                selectionContext = value;
            }
        }

        /// <summary>
        /// Gets the root element of the split tree.
        /// </summary>
        [Browsable(false)]
        public ISplitElement RootElement
        {
            get
            {
                return m_RootElement;
            }

            set
            {
                m_RootElement = value;
            }
        }

        // The following overrides only pass through to the base members; they exist to hide these
        // properties from the property browser.
        [Browsable(false)]
        public override bool UseCustomColors
        {
            get
            {
                return base.UseCustomColors;
            }
            set 
            { 
                base.UseCustomColors = value; 
            }
        }

        [Browsable(false)]
        public override ICaptionCollection CaptionCollection
        {
            get 
            { 
                return base.CaptionCollection; 
            }
        }

        [Browsable(false)]
        public IBackground InstrumentBackground
        {
            get 
            { 
                return base.InstrumentBackground; 
            }
        }

        [Browsable(false)]
        public override IOpEltCollection OpEltCollection 
        { 
            get 
            { 
                return base.OpEltCollection; 
            } 
        }

        [Browsable(false)]
        public override bool UseCustomFonts
        {
            get 
            { 
                return base.UseCustomFonts;
            }
            set 
            { 
                base.UseCustomFonts = value; 
            }
        }

        private bool IsRowDeletionIsAllowed
        {
            // Deletion requires both a selection context and that context agreeing; the menu, the
            // keyboard context and the command handler all check it.
            get { return selectionContext != null && selectionContext.IsDeletionAllowed(); }
        }

        [Browsable(false)]
        public override IKeyboardContext KeyboardContext
        {
            get
            {
                // When the parent supplies a local keyboard context, the topmost ancestor of that
                // context is given this instrument's own base context as its parent, so lookups
                // fall through from the parent's chain to this instrument. This relinking happens
                // on every read of the property.
                IProvideLocalKeyboardContext localBis = base.Parent as IProvideLocalKeyboardContext;
                if (localBis != null)
                {
                    IKeyboardContext local = base.KeyboardContext;
                    IKeyboardContext parentBis = localBis.Context;
                    IKeyboardContext forward = KeyboardContextImpl.GetTopMostParent(parentBis);
                    forward.SetParent(local);

                    if (IsRowDeletionIsAllowed)
                    {
                        // While rows can be deleted, a new named selection context is returned on
                        // top of the parent's context, so selection-specific key bindings take
                        // precedence.
                        return new KeyboardContextImpl("BusNavigatorInstrument_Selection", parentBis);
                    }

                    return parentBis;
                }
                else
                {
                    return base.KeyboardContext;
                }
            }
        }

        public override ContextMenuStrip GetContextMenu(System.Drawing.Point point)
        {
            // The base menu is merged with three items: Signals holding Delete, Cell Properties,
            // and Variable Properties.
            ContextMenuStrip menu = base.GetContextMenu(point);
            
            ContextMenuStrip menuToMerge = new ContextMenuStrip();
            ToolStripMenuItem signalsMenuItem = new ToolStripMenuItem("Signals");
            
            ToolStripMenuItem deleteMenuItem = new ToolStripMenuItem("Delete");
            // Without permission to delete, the whole Signals submenu is disabled and Delete gets
            // no click handler.
            if (selectionContext != null && selectionContext.IsDeletionAllowed())
            {
                deleteMenuItem.Click += (sender, e) =>
                             {
                                 this.selectionContext.Delete();
                             };
            }
            else
            {
                signalsMenuItem.Enabled = false;
            }

            signalsMenuItem.DropDownItems.Add(deleteMenuItem);
            
            ToolStripMenuItem cellPropertiesMenuItem = new ToolStripMenuItem("Cell Properties");
            // Enabled only when a cell has focus; the click opens the configuration dialog on the
            // currentCell wrapper, not on the raw cell.
            cellPropertiesMenuItem.Enabled = IsCellConfigurable; 
            if (cellPropertiesMenuItem.Enabled)
            {
                cellPropertiesMenuItem.Click += (sender, e) =>
                {
                    this.InstrumentRoot.ConfigureObjects(
                        new[] { this.currentCell },
                        "Cell properties",
                        this.ClientComponentAccessProvider);
                };
            }

            ToolStripMenuItem variablePropertiesMenuItem = new ToolStripMenuItem("Variable Properties");
            // The cell is captured when the menu is built, so the click shows information for the
            // cell selected at that moment even if the selection changes before the click.
            var cell = selectedCell as IVariableAccessCell;
            if (null != cell && null != cell.VariableAccessor.VariableInfo)
            {
                variablePropertiesMenuItem.Enabled = true;
                variablePropertiesMenuItem.Click += (sender, e) =>
                                                        {
                                                            cell.VariableAccessor.VariableInfo.ShowVariableInfo();
                                                        };
            }
            else
            {
                variablePropertiesMenuItem.Enabled = false;
            }

            menuToMerge.Items.Add(signalsMenuItem);
            menuToMerge.Items.Add(cellPropertiesMenuItem);
            menuToMerge.Items.Add(variablePropertiesMenuItem);

            return ContextMenuStripMerger.Merge(menu, menuToMerge, false);
        }

        public override ContextMenuStrip GetContextMenuDragDrop(System.Drawing.Point point, DragEventArgs dragEventArgs)
        {
            // The drag-drop menu starts from the parent instrument's menu, reached by casting the
            // parent through ConnectableInstrument to InstrumentCore.
            ContextMenuStrip menu = ((InstrumentCore)((ConnectableInstrument)base.Parent)).GetContextMenuDragDrop(point, dragEventArgs);

            ContextMenuStrip menuToMerge = new ContextMenuStrip();
            ToolStripMenuItem replaceMenuItem = new ToolStripMenuItem("Replace");
            if (AcceptReplace(dragEventArgs.Data))
            {
                replaceMenuItem.Click += (sender, e) =>
                             {   
                                 // Reset empties this instrument first; the parent then handles
                                 // the original drop data.
                                 this.Reset();
                                 ((IDropTarget)base.Parent).OnDragDrop(dragEventArgs);
                             };
            }
            else
            {
                replaceMenuItem.Enabled = false;
            }
            menuToMerge.Items.Add(replaceMenuItem);

            return ContextMenuStripMerger.Merge(menu, menuToMerge, false);
        }

        private bool AcceptReplace(IDataObject data)
        {
            // Counts messages, gateways and communication matrices in the dragged data; only
            // exactly one object in total allows Replace. Example: one message plus one gateway
            // gives 2 and is rejected, and an empty drop gives 0 and is rejected; null results add
            // nothing.
            int count = 0;

            var messages = ServiceProviderHelper.GetService().GetAccessors<IBnMessage>(data);
            if (null != messages)
            {
               count += messages.Count();
            }

            var gateways = ServiceProviderHelper.GetService().GetAccessors<IBnGateway>(data);
            if (null != gateways)
            {
                count += gateways.Count();
            }

            var matrices = ServiceProviderHelper.GetService().GetAccessors<IBnCommunicationMatrix>(data);
            if (null != matrices)
            {
                count += matrices.Count();
            }   

            return count == 1;
        }

        /// <summary>
        /// <see cref="IInstrumentCore.GetObjectData"/>
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the keys that the deserializing constructor reads. The version is stored as
            // int 4 and read back with GetUInt32, which converts it.
            base.GetObjectData(info, context);
            info.AddValue("RootElement", m_RootElement);
            info.AddValue("Panel", m_Panel);
            info.AddValue("BusNavigatorInstrumentVersion", 4, typeof(int));
            info.AddValue("InstrumentType", busInstrumentType);
            info.AddValue("Name", name);
            info.AddValue("CaptionsEnabled", captionsEnabled);
            if (busInstrumentType != BusInstrumentType.None)
            {
                // Only written for a configured instrument, which Create*View guarantees by
                // setting accessor together with the type.
                info.AddValue("Accessor", accessor.SerializationString);
            }
            // The raw region list is persisted; regionsCollection is rebuilt from it in
            // Initialize.
            info.AddValue("Regions", regions);
        }
        #region ISortedSubInstrument Members

        /// <summary>
        /// <see cref="ISortedSubInstrument.MoveBackward"/>
        /// </summary>
        public void MoveBackward()
        {
            // Reordering within the parent's sorted child list is keyed by this instrument's
            // UniqueID; nothing happens when ParentSubInstruments is null.
            ISortedSubInstruments sub = ParentSubInstruments;
            if (sub != null)
            {
                sub.MoveBackward(UniqueID);
            }
        }

        /// <summary>
        /// <see cref="ISortedSubInstrument.MoveForward"/>
        /// </summary>
        public void MoveForward()
        {
            ISortedSubInstruments sub = ParentSubInstruments;
            if (sub != null)
            {
                sub.MoveForward(UniqueID);
            }
        }

        /// <summary>
        /// <see cref="ISortedSubInstruments.MoveTo(int,int)"/>
        /// </summary>
        public void MoveTo(int index)
        {
            ISortedSubInstruments sub = ParentSubInstruments;
            if (sub != null)
            {
                sub.MoveTo(UniqueID, index);
            }
        }

        /// <summary>
        /// <see cref="ISortedSubInstruments.MoveToBegin(int)"/>
        /// </summary>
        public void MoveToBegin()
        {
            ISortedSubInstruments sub = ParentSubInstruments;
            if (sub != null)
            {
                sub.MoveToBegin(UniqueID);
            }
        }

        /// <summary>
        /// <see cref="ISortedSubInstruments.MoveToEnd(int)"/>
        /// </summary>
        public void MoveToEnd()
        {
            ISortedSubInstruments sub = ParentSubInstruments;
            if (sub != null)
            {
                sub.MoveToEnd(UniqueID);
            }
        }

        #endregion
        #region ISerializable Members

        /// <summary>
        /// <see cref="InstrumentCore.OnDeserialization"/>
        /// </summary>
        public override void OnDeserialization(Object sender)
        {
            // Base processing runs first; only afterwards is the instrument marked as no longer
            // deserializing.
            base.OnDeserialization(sender);
            isDeserialisating = false;
        }

        #endregion

        #region torneTec.Visualization.Instruments.VariableGrid.API.ISplitElement Members

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        [Browsable(false)]
        public torneTec.Visualization.Instruments.VariableGrid.API.ElementType Type
        {
            get 
            {
                // The ISplitElement members delegate to the root split element, so the instrument
                // acts as the root of its own split tree.
                return m_RootElement.Type;
            }

        }

        /// <summary>
        /// Changes the type.
        /// </summary>
        /// <param name="type">The type.</param>
        public ISplitElement ChangeType(ElementType type)
        {
            // Returns whatever the root element returns; m_RootElement itself is not reassigned
            // here.
            return m_RootElement.ChangeType(type);
        }

        /// <summary>
        /// Gets the parent container.
        /// </summary>
        /// <value>The parent container.</value>
        [Browsable(false)]
        public ISplitContainer ParentContainer
        {
            get 
            {
                // The instrument is the top of the split tree, so it has no parent container.
                return null;
            }
            
        }

        /// <summary>
        /// Gets the instrument access.
        /// </summary>
        /// <value>The instrument access.</value>
        [Browsable(false)]
        public IInstrumentAccess InstrumentAccess
        {
            get 
            { 
                // The connection object doubles as instrument access for split elements,
                // generators and the legacy importer.
                return m_ConnectionObject; 
            }
        }

        #endregion

        #region torneTec.Visualization.Instruments.VariableGrid.API.ISplitElement Members


        /// <summary>
        /// Changes to.
        /// </summary>
        /// <param name="newElement">The new element.</param>
        public ISplitElement ChangeTo(ISplitElement newElement)
        {
            return m_RootElement.ChangeTo(newElement);
        }

        #endregion

        #region ISplitElement Members


        /// <summary>
        /// Changes to the element with the given type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        public torneTec.Visualization.Instruments.VariableGrid.API.ISplitElement ChangeType(torneTec.Visualization.Instruments.VariableGrid.API.ElementType type, out Control control)
        {
            return m_RootElement.ChangeType(type, out control);
        }

        /// <summary>
        /// Changes to the specified new element.
        /// </summary>
        /// <param name="newElement">The new element.</param>
        /// <param name="newControl">The new control.</param>
        /// <returns></returns>
        public ISplitElement ChangeTo(ISplitElement newElement, Control newControl)
        {
            return m_RootElement.ChangeTo(newElement, newControl);
        }

        #endregion


        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The name.</value>
        [Browsable(false)]
        public string SubInstrumentDisplayName
        {
            get 
            { 
                // Display name and sub-instrument name share the same field.
                return name; 
            }
        }

        /// <summary>
        /// Gets the keyboard context.
        /// </summary>
        /// <value>The keyboard context.</value>
        [Browsable(false)]
        public IKeyboardContext SubInstrumentKeyboardContext
        {
            get 
            { 
                // The instrument offers no separate keyboard context as a sub-instrument; keyboard
                // handling goes through KeyboardContext.
                return null; 
            }
        }


        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [Browsable(false)]
        public string SubInstrumentName
        {
            get 
            { 
                return name; 
            }
            set 
            { 
                // Sets both the local field and the base name, then raises only
                // SubInstrumentDisplayNameChanged; UpdateName is the path that raises both events.
                name = value;
                base.Name = value;
                if (SubInstrumentDisplayNameChanged != null)
                {
                    SubInstrumentDisplayNameChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Gets the synchronization info.
        /// </summary>
        /// <param name="ID">The ID.</param>
        /// <returns></returns>
        public ISynchronizationInfo GetSynchronizationInfo(out Guid ID)
        {
            // Reports no synchronization: an empty Guid and a null info object.
            ID = Guid.Empty;
            return null;
        }

        /// <summary>
        /// Pres the filter message.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <param name="terminate">if set to <c>true</c> [terminate].</param>
        void ISubInstrument.PreFilterMessage(System.Windows.Forms.Message msg, ref bool terminate)
        {
            // Calls the base filter directly, so messages arriving through this interface skip
            // this class's editing-control forwarding in the PreFilterMessage override.
            base.PreFilterMessage(msg, ref terminate);
        }

        /// <summary>
        /// Sets the selected cell.
        /// </summary>
        [Browsable(false)]
        public object SelectedCell
        {
            get
            {
                return selectedCell;
            }

            set
            {
                // The previously selected value is expected to be a DataGridViewCell; when it
                // changes, its cell is invalidated so its grid repaints without the selection
                // mark, unless the cell no longer belongs to a grid.
                if (selectedCell != null && selectedCell != value)
                {
                    DataGridViewCell c = (DataGridViewCell)selectedCell;
                    if (c.DataGridView != null)
                    {
                        c.DataGridView.InvalidateCell(c);
                    }
                }
            
                // currentCell is updated even for the same value or null, and IsCellConfigurable
                // follows it.
                selectedCell = value;
                currentCell.ChangeFocusedCell(value);
            }
        }

        /// <summary>
        /// Gets the property grid item for the current cell.
        /// </summary>
        [ExtendedPropertyGrid()]
        [DependencyInvokeBinding("IsCellConfigurable", true)]
        [LocalizableDisplayName("DISPLAYNAME_CELL_PROPERTIES", "torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties.Resources", "BusNavigatorInstrument")]
        [HelpID(503431170)] 
        [LocalizableDescription("DESCRIPTION_CELL_PROPERTIES", "torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties.Resources", "BusNavigatorInstrument")]
        public object CurrentCell
        {
            get
            { 
                return currentCell; 
            }
        }

        [Browsable(false)]
        public bool IsCellConfigurable
        {
            get 
            { 
                // Drives both the Cell Properties menu item and the DependencyInvokeBinding on
                // CurrentCell.
                return  currentCell.FocusedCell != null; 
            }
        }

        /// <summary>
        /// <see cref="ISubInstrumentEvents_SubInstrumentDisplayNameChanged_EventHandler"/>
        /// </summary>
        public event EventHandler SubInstrumentDisplayNameChanged;

        /// <summary>
        /// <see cref="ISubInstrumentEvents_SubInstrumentNameChanged_EventHandler"/>
        /// </summary>
        public event EventHandler SubInstrumentNameChanged;

        /// <summary>
        /// <see cref="IDropTarget.GetRelevantDropTarget"/>
        /// </summary>
        public override IDropTarget GetRelevantDropTarget(DragEventArgs e)
        {
            // Drop coordinates are in screen space and are converted to panel client space. The
            // deepest accepting child wins; otherwise the connection object takes
            // clipboard-compatible data when full features are on; otherwise the parent handles
            // the drop.
            IDropTarget foundTarget = SearchRelevantDropTarget(m_Panel, m_Panel.PointToClient(new System.Drawing.Point(e.X, e.Y)), e.Data);
            if (foundTarget != null)
            {
                return foundTarget;
            }

            if (ConnectionObject.IsClipboardSupported(e) && VisualizationFeatures.Full)
            {
                return ConnectionObject;
            }

            return (IDropTarget)base.Parent;
        }

        public override CommandIDSupportedType IsCommandIDSupported(uint commandID)
        {
            // Only a disabled result for the row-delete command is raised to enabled, and all
            // other results pass through. Whether deletion is actually allowed is checked later in
            // HandleCommandMessage.
            CommandIDSupportedType support = base.IsCommandIDSupported(commandID);

            if (support == CommandIDSupportedType.CommandDisabled)
            {
                if (commandID == ID_BUS_NAVIGATOR_INSTRUMENT_ROW_DELETE)
                {
                    support = CommandIDSupportedType.CommandEnabled;
                }
            }

            return support;
        }

        /// <summary>
        /// Handles the command message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns></returns>
        protected override bool HandleCommandMessage(uint message)
        {
            switch (message)
            {
                case ID_BUS_NAVIGATOR_INSTRUMENT_ROW_DELETE:
                    // When deletion is not allowed, the command falls through to the base handler
                    // instead of being reported as handled.
                    if (IsRowDeletionIsAllowed)
                    {
                        selectionContext.Delete();
                        return true;
                    }

                    break;
            }

            return base.HandleCommandMessage(message);
        }

        public void SuspendLayout()
        {

        }

        public void ResumeLayout()
        {

        }

        protected override void OnActiveStateChanged(object sender, ActiveStateChangedEventArgs e)
        {
            base.OnActiveStateChanged(sender, e);
            // Panel visibility follows the active state; QueryHitPointEx treats a hidden panel as
            // outside.
            if (e.IsActive)
            {
                m_Panel.Visible = true;
            }
            else
            {
                m_Panel.Visible = false;
            }
        }

        protected override ConnectionObject CreateConnectionObject()
        {
            // Returns the instance made in the constructor, so the base class and InstrumentAccess
            // share one connection object.
            return m_ConnectionObject;
        }

        protected override void OnEndCreating()
        {
            // Initialize runs only after base creation finishes, when the instrument container and
            // its window can be reached.
            base.OnEndCreating();
            Initialize();
        }

        /// <summary>
        /// Empties the instruments contents.
        /// </summary>
        public void Reset()
        {
            // The old panel handle is unregistered and the panel removed from the container before
            // disposal, so the container is not left holding a destroyed window.
            base.RemoveWindow(m_Panel.Handle);
           
            ((Control)base.InstrumentContainer.ContainerWindow).Controls.Remove(m_Panel);

            DisposeAll();
           
            // Returns every field to the state of a freshly constructed instrument; clearing
            // serializationVersion keeps Initialize from running a legacy import again.
            accessor = null;
            busInstrumentType = BusInstrumentType.None;
            name = string.Empty;
            captionsEnabled = true;
            regions.Clear();
            regionsCollection.Clear();

            item = null;
            selectionContext = null;
            isDeserialisating = false;
            serializationVersion = null;

            // CreateMembers recreates the root element and panel that DisposeAll dropped, and
            // Initialize parents and registers the new panel.
            CreateMembers();
            Initialize();

            // The new panel gets the instrument's current bounds, and its window registration is
            // refreshed.
            m_Panel.Bounds = base.Bounds;
            base.UpdateWindow(m_Panel.Handle);
        }

        private void Initialize()
        {
            // CreateControl forces the panel's handle into existence before AddWindow registers it
            // with the base.
            m_Panel.Parent = base.InstrumentContainer.ContainerWindow as System.Windows.Forms.Control;
            m_Panel.CreateControl();
            base.AddWindow(m_Panel.Handle);

            // Legacy layout import runs only for deserialized instruments older than format
            // version 4; it may replace m_RootElement, which is why it is passed by ref.
            if (serializationVersion.HasValue && serializationVersion.Value < 4)
            {
                LegacyLayoutImporter.ImportLegacyInstrument(ref m_RootElement, InstrumentAccess, this, busInstrumentType);
            }

            // Rebuilds the property-grid regions from the restored or empty list.
            UpdateRegions();
        }


        public override bool IsChild(IntPtr hWnd)
        {
            bool isChild = base.IsChild(hWnd);

            // Extends the base test to the panel and every descendant window through the Win32
            // IsChild call; skipped when the panel is null or disposed.
            if ((!isChild) && (m_Panel != null) && (!m_Panel.IsDisposed))
            {
                if ((m_Panel.Handle == hWnd) || (User32.IsChild(m_Panel.Handle, hWnd)))
                {
                    isChild = true;
                }
            }

            return isChild;
        }

        private void DisposeControls(Control c)
        {
            // Disposal is wrapped in a modification notification pair, so a client component can
            // treat the removal of grid controls as one change.
            StartConnectionModification(ConnectionModificationType.UeCreation);
            c.Dispose();
            EndConnectionModification(ConnectionModificationType.UeCreation);
        }

        protected override void OnStartDeleting()
        {
            // Controls and the split tree are released before the base deletion logic runs.
            DisposeAll();
            base.OnStartDeleting();
        }

        private void DisposeAll()
        {
            // Both the root element and the panel end up null; Reset recreates them through
            // CreateMembers.
            if (m_RootElement != null)
            {
                ((IDisposable)m_RootElement).Dispose();
                m_RootElement = null;
            }

            // The panel is disposed on its own UI thread; Invoke blocks until disposal finishes.
            if (m_Panel.InvokeRequired)
            {
                m_Panel.Invoke((DisposeDelegate)DisposeControls, new object[] { m_Panel });
            }
            else
            {
                DisposeControls(m_Panel);
            }

            m_Panel = null;
        }
        protected override Rectangle SetExtent(Rectangle extentRect)
        {
            // The base decides the final rectangle; the panel is matched to it and its window
            // registration refreshed with the new geometry.
            Rectangle r = base.SetExtent(extentRect);

            m_Panel.Bounds = r; 
            base.UpdateWindow(m_Panel.Handle);
            return r;
        }
        private static InstrRegionType SearchHitPoint(Control baseControl, System.Drawing.Point p)
        {
            Control c;
          
            // Starts from the deepest control under the point and walks up to baseControl itself,
            // stopping at its parent. The point is converted into each control's client space, and
            // the first IQueryHitPointEx that reports a region other than none decides; otherwise
            // the result is outside.
            c = GetLeafControl(baseControl, p);
            for (Control cc = c; cc != null && cc != baseControl.Parent; cc = cc.Parent)
            {
                System.Drawing.Point pp = cc.PointToClient(baseControl.PointToScreen(p));

                if (cc is torneTec.Visualization.Instruments.VariableGrid.Common.IQueryHitPointEx)
                {
                    InstrRegionType hitInfo = ((torneTec.Visualization.Instruments.VariableGrid.Common.IQueryHitPointEx)cc).QueryHitPointEx(pp);
                    if (hitInfo != InstrRegionType.irRegNone)
                    {
                        return hitInfo;
                    }
                }
            }
            return InstrRegionType.irRegOutside;
        }

        public override InstrRegionType QueryHitPointEx(System.Drawing.Point point)
        {
            InstrRegionType hitInfo = InstrRegionType.irRegNone;

            // Points outside the client area return irRegNone unchanged. Inside it, the border is
            // asked first, then the visible panel, and any remaining none becomes outside, so an
            // inside point never yields none.
            if (ClientPosition.Contains(point))
            {
                if (InstrumentBorder != null)
                {
                    hitInfo = InstrumentBorder.QueryHitPointEx(point);
                }
                if (hitInfo == InstrRegionType.irRegNone)
                {
                    if (m_Panel.Visible)
                    {
                        // The point is in instrument coordinates and goes through screen space
                        // into panel client space before the search.
                        hitInfo = SearchHitPoint(m_Panel, m_Panel.PointToClient(PointToScreen(point)));
                    }
                    else
                    {
                        hitInfo = InstrRegionType.irRegOutside;
                    }
                }

                if (hitInfo == InstrRegionType.irRegNone)
                {
                    hitInfo = InstrRegionType.irRegOutside;
                }
            }

            return hitInfo;
        }

        // Non-null while a cell is being edited in place; during that time PreFilterMessage sends
        // keyboard messages straight to their window.
        private Control editingControl;

        /// <summary>
        /// gets or sets the control currently used for editing.
        /// </summary>
        [Browsable(false)]
        public Control EditingControl
        {
            get
            {
                return editingControl;
            }
        
            set
            {
                editingControl = value;
            }
        }

        protected override void PreFilterMessage(System.Windows.Forms.Message msg, ref bool terminate)
        {
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_CHAR || msg.Msg == WM_KEYUP || msg.Msg == WM_SYSKEYDOWN)
            {
                // While editing, keyboard messages are translated and dispatched directly, and
                // terminate is set so the caller does not process them further; all other cases go
                // to the base filter.
                if (editingControl != null)
                {
                    ForwardMessage(msg, IntPtr.Zero);
                    terminate = true;
                    return;
                }
                
                base.PreFilterMessage(msg, ref terminate);
            }
            else
            {
                base.PreFilterMessage(msg, ref terminate);
            }
        }

        // map from System.Windows.Forms.Message to MSG
        private void ForwardMessage(System.Windows.Forms.Message msg, IntPtr newTarget)
        {
            // Builds a native MSG from the managed message; a zero newTarget keeps the original
            // window. Time and cursor position are zero because only the window, message and
            // parameters matter for dispatch.
            User32.MSG message;
            User32.POINT p;

            p.X = 0;
            p.Y = 0;
            
            message.hwnd = newTarget != IntPtr.Zero ? newTarget : msg.HWnd;
            message.message = ((UInt32)msg.Msg);
            message.wParam = msg.WParam;
            message.lParam = msg.LParam;
            message.time = 0;
            message.pt = p;
            
            // TranslateMessage turns key-down messages into character messages before
            // DispatchMessage delivers the original, so typed characters reach the editing
            // control.
            User32.TranslateMessage(ref message);
            User32.DispatchMessage(ref message);
            
        }

        protected override void OnWindowMessage(System.Windows.Forms.Message msg)
        {
            base.OnWindowMessage(msg);

            if (msg.HWnd != IntPtr.Zero)
            {
                // After base handling, messages with a target window are sent to it synchronously;
                // wheel messages without a target go to the auto-scrolling panel instead.
                User32.SendMessage(msg.HWnd, msg.Msg, msg.WParam, msg.LParam);
            }
            else if (msg.Msg == WM_MOUSEWHEEL)
            {
                User32.SendMessage(m_Panel.Handle, msg.Msg, msg.WParam, msg.LParam);
            }
        }

        /// <summary>
        /// Updates the regions.
        /// </summary>
        private void UpdateRegions()
        {
            // Capacity matches the region count; each region is wrapped with the connection
            // object, and the list is handed to Fill.
            IList<RegionItem> itemsList = new List<RegionItem>(regions.Count);

            foreach (IEnableAccess region in regions)
            {
                itemsList.Add(new RegionItem(region, ConnectionObject));
            }

            this.regionsCollection.Fill(itemsList);
        }

        // Only the raw list changes here; the property-grid collection catches up at the next
        // UpdateRegions, run by PostGenerate or Initialize.
        internal void RegisterRegion(IEnableAccess region)
        {
            regions.Add(region);
        }

        internal void UnregisterRegion(IEnableAccess region)
        {
            regions.Remove(region);
        }

        [Browsable(false)]

        protected override ICaptionCollection CreateCaptionCollection()
        {
            return base.CreateCaptionCollection();
        }

        #region Generator Stuff

        private void PreGenerate(IBnBusConfiguration conf, out ILayouter2 layouter, out IRenderer renderer)
        {
            // Opens a client-component modification that PostGenerate closes. The layouter works
            // on the current root element, and the renderer writes through the connection object.
            StartConnectionModification(ConnectionModificationType.ClientComponentCreation);
            layouter = new VariableGridLayouter2(this.m_RootElement);
            renderer = new VariableGridRenderer(layouter, ConnectionObject);
        }

        private void Generate(IGenerator gen)
        {
            // The generator already holds the layouter and renderer from PreGenerate and fills the
            // split tree through them.
            gen.GenerateLayout();
        }

        private void PostGenerate()
        {
            // Closes the modification first, then takes the name from the new accessor and exposes
            // any regions the generator registered.
            EndConnectionModification(ConnectionModificationType.ClientComponentCreation);
            UpdateName();
            UpdateRegions();
        }
       
        private void UpdateName()
        {
            // Requires a non-null accessor, which each Create*View sets just before PostGenerate.
            // Item accessors supply a display string; anything else falls back to ToString. Both
            // name events are raised afterwards.
            IItemAccessor a = accessor as IItemAccessor;
            if (a != null)
            {
                name = a.DisplayString;
            }
            else
            {
                name = accessor.ToString();    
            }
            
            if (SubInstrumentDisplayNameChanged != null)
            {
                SubInstrumentDisplayNameChanged(this, EventArgs.Empty);
            }
            if (SubInstrumentNameChanged != null)
            {
                SubInstrumentNameChanged(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Gets the variable access cell located under the given point.
        /// </summary>
        /// <param name="p">The point.</param>
        /// <returns></returns>
        internal IVariableAccessCell GetVariableAccessCell(System.Drawing.Point p)
        {
            // The point goes from instrument through screen space into panel space; only a
            // VariableGrid leaf can yield a cell, and the point is converted again into that
            // grid's client space.
            Control leaf = GetLeafControl(m_Panel, m_Panel.PointToClient(PointToScreen(p)));
            if (leaf is VariableGrid)
            {
                VariableGrid g = (VariableGrid)leaf;
                return g.GetVariableAccessCell(leaf.PointToClient(PointToScreen(p)));
            }

            return null;
        }
    
        /// <summary>
        /// Search relevants the drop target.
        /// </summary>
        /// <param name="baseControl">The base control.</param>
        /// <param name="p">The p.</param>
        /// <param name="data"></param>
        /// <returns></returns>
        private IDropTarget SearchRelevantDropTarget(Control baseControl, System.Drawing.Point p, IDataObject data)
        {
            Control c;
            
            // The leaf is baseControl or one of its descendants, so walking up through Parent ends
            // at baseControl.Parent. The first IExtendedDropTarget that accepts the data at its
            // own client point is returned, cast to IDropTarget.
            c = GetLeafControl(baseControl, p);
            for (Control cc = c; cc != baseControl.Parent; cc = cc.Parent)
            {
                if (cc is IExtendedDropTarget)
                {
                    System.Drawing.Point pp = cc.PointToClient(baseControl.PointToScreen(p));

                    if (((IExtendedDropTarget)cc).Accept(data,pp))
                    {
                        return cc as IDropTarget;
                    }
                }
            }

            return null;
        }

        private static Control GetLeafControl(Control baseControl, System.Drawing.Point p)
        {
            Control leaf = baseControl;
            // Descends through GetChildAtPoint, converting the point into each child's client
            // space, and stops when no child is hit or the current control is a DataGridView, so
            // controls inside a grid are never returned. Example: a point at (10,20) over a child
            // located at (5,5) becomes (5,15) in that child.
            for (Control cc = leaf.GetChildAtPoint(p); (cc != null) &&
                     !(leaf is DataGridView); cc = cc.GetChildAtPoint(p))
            {
                p = cc.PointToClient(leaf.PointToScreen(p));
                leaf = cc;
            }

            return leaf;
        }

        public void Dispose()
        {
            
        }

        #region IBusNavigatorInstrument Members

        public virtual bool SelectCanTX(IBnMessage message)
        {
            // Each Select* entry forwards to its Create*View method after casting the message to
            // the protocol-specific interface; a message of another protocol makes the cast throw
            // InvalidCastException.
            return CreateCANTXView((IBnCANMessage)message);
        }

        public virtual bool SelectCanRX(IBnMessage message)
        {
            return CreateCANRXView((IBnCANMessage)message);
        }

        public bool SelectCanStatus(IBnCommunicationMatrix matrix)
        {
            return CreateCANTXStatusView(matrix);
        }

        public bool SelectCanGateway(IBnGateway gateway)
        {
            return CreateCANGatewayView(gateway);
        }

        public virtual bool SelectLinTX(IBnMessage message)
        {
            return CreateLINTXView((IBnLINMessage)message);
        }

        public virtual bool SelectLinRX(IBnMessage message)
        {
            return CreateLINRXView((IBnLINMessage)message);
        }


        public virtual bool SelectFlexrayTX(IBnMessage message)
        {
            return CreateFlexrayTXView((IBnFlexRayMessage)message);
        }

        public virtual bool SelectFlexrayRX(IBnMessage message)
        {
            return CreateFlexrayRXView((IBnFlexRayMessage)message);
        }
        #endregion

        #region IBnBusInstrumentInternal Members

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.Grids"/>
        /// </summary>
        [Browsable(false)]        
        public IBnGridsInternal Grids
        {
            get 
            {
                // Each read returns a new wrapper; the lambda defers GridsRootElement, so the
                // wrapper follows the global-caption state at the time the grids are enumerated.
                CheckDeleted();
                return new BnGrids(() => GridsRootElement);
            }
        }

        private BnGrid GetGridForCell(ICell c)
        {
            // Matches the cell's DataGridView against each grid's control; returns null when no
            // grid hosts the cell.
            DataGridViewCell cell = c as DataGridViewCell;
            DataGridView dataGridView = cell.DataGridView;
            BnGrids grids = new BnGrids(() => GridsRootElement);
            foreach (BnGrid g in grids)
            {
                if (g.InternalGrid.GetControl().Equals(dataGridView))
                    return g;
            }
            return null;
        }

        private BnRow GetRowForCell(BnGrid g, ICell c)
        {
            DataGridViewCell cell = c as DataGridViewCell;
            int rowIndex = cell.RowIndex;
            // Builds a row wrapper from the cell's row index in the found grid, passing the grid's
            // rows collection for both collection arguments.
            return new BnRow(g.InternalGrid.Rows.Get(rowIndex), (BnRows)g.Rows, (BnRows)g.Rows);
        }

        /// <summary>
        /// Invokes the begin value change by user input.
        /// </summary>
        /// <param name="cell">The cell.</param>
        public void InvokeBeginValueChangeByUserInput(ICell cell)
        {
            // Grid, row and cell wrappers are built from the raw cell, and the event is raised
            // with this instrument as sender.
            BnGrid g = GetGridForCell(cell);
            BnRow r = GetRowForCell(g, cell);
            OnBeginValueChange(this, g, r, BnCell.CreateCell(cell, (IParentCollectionIndexOfAccess<ICell>)r.Cells));
        }

        /// <summary>
        /// Invokes the end value change by user input.
        /// </summary>
        /// <param name="cell">The cell.</param>
        public void InvokeEndValueChangeByUserInput(ICell cell)
        {
            BnGrid g = GetGridForCell(cell);
            BnRow r = GetRowForCell(g, cell);
            OnEndValueChange(this, g, r, BnCell.CreateCell(cell, (IParentCollectionIndexOfAccess<ICell>)r.Cells));
        }

        /// <summary>
        /// Invokes the value changed by user input.
        /// </summary>
        /// <param name="cell">The cell.</param>
        public void InvokeValueChangedByUserInput(ICell cell)
        {
            BnGrid g = GetGridForCell(cell);
            BnRow r = GetRowForCell(g, cell);
            OnValueChanged(this, g, r, BnCell.CreateCell(cell, (IParentCollectionIndexOfAccess<ICell>)r.Cells));
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.ChangeGlobalCaptionType"/>
        /// </summary>
        public IBnCaptionInternal ChangeGlobalCaptionType(BusCaptionType Type)
        {
            CheckDeleted();
            // Returns null when no global caption exists. Standard text LED switches the
            // multi-state LED off and any other type switches it on; GlobalCaption then picks the
            // matching wrapper.
            if(GlobalCaptionEnabled)
            {
                if(Type == BusCaptionType.btStandardTextLED)
                {
                    ((ISplitCaptionElement)m_RootElement).Caption.EnabledMultiStateLED = false;
                }
                else
                {
                    ((ISplitCaptionElement)m_RootElement).Caption.EnabledMultiStateLED = true;
                }
                return GlobalCaption;
            }
           return null;
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.SetCaptionsVisibility"/>
        /// </summary>
        public void SetCaptionsVisibility(bool value)
        {
            CheckDeleted();
            // Goes through CaptionsEnabled, so the modified mark and the change event occur only
            // when the value actually changes.
            CaptionsEnabled = value;
        }



        private void CheckDeleted()
        {
            // Relies on the base IsDeleted flag; the internal members call this first so that
            // deleted instruments throw instead of touching disposed controls.
            if (IsDeleted)
            {
                throw new InvalidOperationException("object is not valid anymore");
            }
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.GlobalCaption"/>
        /// </summary>
        [Browsable(false)]
        public IBnCaptionInternal GlobalCaption
        {
            get
            {
                CheckDeleted();
                if(GlobalCaptionEnabled)
                {
                    // With a global caption, the root is a split container; a new wrapper is
                    // created on every read, multi-state LED or text depending on the caption
                    // flag.
                    ISplitContainer container = (ISplitContainer) m_RootElement;
                    if (container.Caption.EnabledMultiStateLED)
                        return new BnMultiStateLEDCaption(container.Caption, container);
                    return new BnTextCaption(container.Caption, container);
                }
                return null;   
            }
        }



        /// <summary>
        /// Gets the grids root element.
        /// </summary>
        /// <remarks>
        /// If there is no global caption than the root element is returned otherwise
        /// the child element is returned.
        /// </remarks>
        private ISplitElement GridsRootElement
        {
            get 
            {
                // With a global caption, the grids sit in the container's First element; without
                // one, the root itself holds them.
                if(GlobalCaptionEnabled)
                {
                    return ((ISplitContainer)m_RootElement).First;
                }
                return m_RootElement;
            }
        }

        /// <summary>
        /// Enables the global caption.
        /// </summary>
        private void EnableGlobalCaption()
        {
            // Keeps the current root, converts the root into a split container and moves the old
            // element with its control into the First slot. The casts that follow require
            // m_RootElement to be a split container after ChangeType. The caption is enabled and
            // collapsing is turned off.
            ISplitElement current = m_RootElement;
            Control control;
            m_RootElement.ChangeType(ElementType.SplitContainer, out control);
            ((ISplitContainer) m_RootElement).First.ChangeTo(current, control);
            ((ISplitCaptionElement) m_RootElement).Caption.Enabled = true;
            ((ISplitContainer) m_RootElement).CollapseButtonEnabled = false;
        }

        /// <summary>
        /// Disables the global caption.
        /// </summary>
        private void DisableGlobalCaption()
        {
            // Promotes the First child back to root; ChangeTo returns the element that now forms
            // the root, and it is stored.
            ISplitElement current = ((ISplitContainer)m_RootElement).First;
            m_RootElement = m_RootElement.ChangeTo(current);
        }

        /// <summary>
        /// <see cref="IBnBusInstrumentInternal.GlobalCaptionEnabled"/>
        /// </summary>
        [LocalizableDisplayName("DISPLAYNAME_GLOBALCAPTIONENABLED", "torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties.Resources", "BusNavigatorInstrument")]
        [LocalizableDescription("DESCRIPTION_GLOBALCAPTIONENABLED", "torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties.Resources", "BusNavigatorInstrument")]
        public bool GlobalCaptionEnabled
        {
            get
            {
                CheckDeleted();
                // Enabled means the root is a split container whose caption is not null; every
                // caption and grid lookup depends on this test.
                return m_RootElement.Type == ElementType.SplitContainer && ((ISplitCaptionElement)m_RootElement).Caption != null;
            }
            set
            {
                CheckDeleted();    
                
                // Acts only on a real transition, so repeated assignments of the same value leave
                // the split tree unchanged.
                if(value)
                {
                    if(!GlobalCaptionEnabled)
                    {
                        EnableGlobalCaption();
                    }
                }
                else
                {
                    if(GlobalCaptionEnabled)
                    {
                        DisableGlobalCaption();
                    }
                }
            }
        }

        #endregion


        int ISortedSubInstrument.GetOrderIndex()
        {
            // The order index comes from the base instrument.
            return base.GetOrderIndex();
        }
    }

    
}
