/*
 * Connects a BusNavigator instrument to variable access by creating, tracking, serializing and
 * restoring the variable managers behind the instrument's cells, and by forwarding panel,
 * selection, font, color and editing requests to the owning instrument. Font and color change
 * notifications from the owner are re-raised as this object's own events. The subscriptions are
 * made in InitConst and removed in Dispose. Drag-and-drop and the variable dialog connect a
 * variable by changing the accessor of the cell under the cursor or of the selected cell. Saving
 * writes the non-null, undisposed managers, and after deserialization InitConst runs again and
 * LoadConnections re-initializes each manager before loading its connections.
 */
using torneTec.BusNavigator.Automation.Internal;

using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.DotNetAdapter;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Messages;
using torneTec.Visualization.Instruments.VariableGrid;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.VariableGrid.AdapterInterface;
using torneTec.Visualization.Instruments.VariableGrid.Common;
using torneTec.Visualization.Layouter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

using System.Windows.Forms;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
	[Serializable()]
	public class BusNavigatorInstrumentConnectionObject : ConnectionObject, IInstrumentAccess, IDeserializationCallback, IAutomationMainVariableSupport
	{
		//======================================================================
		#region variables
		private static readonly torneTec.Common.MessageHandler.DotNetAdapter.IMessageHandler m_MessageHandler;
		/// <summary>
		/// Message instance used in the static constructor to supply the module numbers for the
		/// shared message handler.
		/// </summary>
		private static readonly BaseMessage messagePrototype;
		/// <summary>
		/// CreateVariableManager adds managers here and ReleaseVariableManager removes them; the
		/// list is serialized under the key VariableManagers.
		/// </summary>
		private readonly List<VariableManagerBase> internalVariableManagers;
		/// <summary>
		/// While true, RegisterRegion does nothing; it is set and cleared by
		/// SetIgnoreRegisterRegions and ReleaseIgnoreRegisterRegions.
		/// </summary>
		private bool ignoreRegisterRegionsFlag = false;
		/// <summary>
		/// While true, SetModified does not notify the owner.
		/// </summary>
		private bool ignoreSetModfiedFlag = false;
		#endregion
		//======================================================================
		#region constructor
		static BusNavigatorInstrumentConnectionObject()
		{
			// One message handler is shared by every instance of this class and created once per
			// type.
			m_MessageHandler = new torneTec.Common.MessageHandler.DotNetAdapter.MessageHandlerBase();
			messagePrototype = new Messages.IDS_INSTRUMENT_NOT_CONFIGURED();
			// The module numbers come from the prototype message, so messages from this instrument
			// are reported under the same module as that message type.
			m_MessageHandler.InitializeMessageHandler(messagePrototype.MainModuleNumber, messagePrototype.SubModuleNumber, "BusNavigatorInstrument");
		}

		public BusNavigatorInstrumentConnectionObject(BusNavigatorInstrument owner)
			: base(owner)
		{
			internalVariableManagers = new System.Collections.Generic.List<VariableManagerBase>();

			// Runs after base(owner) because InitConst reads Owner to set global properties and
			// subscribe to its events.
			InitConst();
		}

		public BusNavigatorInstrumentConnectionObject(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// InitConst is not called here; OnDeserialization calls it after the serializer has
			// rebuilt the whole object graph, so that Owner is usable.
			internalVariableManagers = (
					List<VariableManagerBase>
															)info.GetValue("VariableManagers", typeof(List<VariableManagerBase>));
		}
		#endregion
		//======================================================================
		#region public member
		//----------------------------------------------------------------------
		#region internal
		internal List<VariableManagerBase> VariableManagers
		{
			get { return internalVariableManagers; }
		}
		#endregion
		//----------------------------------------------------------------------
		#region implement deserialisation callback
		public void OnDeserialization(object sender)
		{
			InitConst();
		}
		#endregion
		//----------------------------------------------------------------------
		#region implement IProviderAccess
		public bool IgnoreSetModified
		{
			set { ignoreSetModfiedFlag = value; }
			get { return this.ignoreSetModfiedFlag; }
		}

		public void SetModified()
		{
			// Modification is not reported while the owner is deserializing or while
			// IgnoreSetModified is set.
			if (!GetOwner().isDeserialisating && !this.ignoreSetModfiedFlag)
			{
				Owner.SetModified();
			}
		}

		public void ReleaseVariableManager(IVariableManager m)
		{
			// The cast throws if the manager does not derive from VariableManagerBase; a manager
			// that is not in the list is left unchanged.
			VariableManagers.Remove((VariableManagerBase)m);
		}

		public void EnqeueConnection(IVariableManager m, string connectionString)
		{
			// When the name cannot be resolved, the private lookup returns null, and that null
			// becomes the manager's main connection.
			m.SetMainConnection(GetVariableAccessor(connectionString));
		}

		public VariableManager CreateVariableManager()
		{
			VariableManager res = new VariableManager();
			// LoadConnections repeats this Initialize call with the same arguments.
			res.Initialize(ClientComponentAccessProvider, OwningInstrumentsAttributes, GlobalDisplayFormat, Owner);
			VariableManagers.Add(res);
			return res;
		}

		#endregion
		//----------------------------------------------------------------------
		#region implement IInstrumentAccess

		public IPanelAccess PanelAccess
		{
			get { return GetOwner(); }
		}

		public IRootElementAccess RootElementAccess
		{
			get { return GetOwner(); }
		}

		public IControlColorProvider ColorProvider
		{
			get { return GetOwner().ColorProvider; }
		}

		public event OnPropertyChanged GlobalNumericFontChangedEvent;

		public Font GlobalNumericFont
		{
			get { return Owner.GlobalProperties.NumericOutputFont; }
		}

		public event OnPropertyChanged GlobalColorsChangedEvent;

		public event OnPropertyChanged GlobalTextFontChangedEvent;

		public Font GlobalTextFont
		{
			get { return Owner.GlobalProperties.TextFont; }
		}

		public Font GlobalHeaderCaptionFont
		{
			get { return Owner.GlobalProperties.HeaderCaptionFont; }
		}

		public event OnPropertyChanged GlobalHeaderCaptionFontChangedEvent;

		public ISelectionContext SelectionContext
		{
			get
			{
				return GetOwner().SelectionContext;
			}
			set
			{
				GetOwner().SelectionContext = value;
			}
		}

		public object SelectedCell
		{
			get
			{
				return GetOwner().SelectedCell;
			}
			set
			{
				GetOwner().SelectedCell = value;
			}
		}

		public torneTec.Common.MessageHandler.DotNetAdapter.IMessageHandler MessageHandler
		{
			get
			{
				return m_MessageHandler;
			}
		}

		public void RegisterRegion(IEnableAccess region)
		{
			if (!this.ignoreRegisterRegionsFlag)
			{
				// Calls are skipped between SetIgnoreRegisterRegions and
				// ReleaseIgnoreRegisterRegions, but UnregisterRegion is never gated.
				GetOwner().RegisterRegion(region);
			}
		}

		public void UnregisterRegion(IEnableAccess region)
		{
			GetOwner().UnregisterRegion(region);
		}

		public event EventHandler CaptionsEnabledStateChanged;

		public bool CaptionsEnabled
		{
			get { return GetOwner().CaptionsEnabled; }
		}


		/// <summary>
		/// The flag is a plain bool, not a counter, so with nested pairs the first
		/// ReleaseIgnoreRegisterRegions re-enables registration.
		/// </summary>
		public void SetIgnoreRegisterRegions()
		{
			this.ignoreRegisterRegionsFlag = true;
		}

		public void ReleaseIgnoreRegisterRegions()
		{
			this.ignoreRegisterRegionsFlag = false;
		}


		#endregion
		//----------------------------------------------------------------------
		#region properties
		#endregion
		//----------------------------------------------------------------------
		#endregion
		//======================================================================
		#region private member
		//----------------------------------------------------------------------
		#region methods
		private void InitConst()
		{
			// Custom colors and fonts are switched off on every construction and deserialization,
			// so a saved instrument never keeps them enabled.
			Owner.GlobalProperties.UseCustomColors = false;
			Owner.GlobalProperties.UseCustomFonts = false;
			// Each of these handlers re-raises the matching event of this object without
			// arguments; Dispose removes these same subscriptions.
			Owner.GlobalProperties.GlobalNumericOutputFontChanged += new OnPropertyChanged(GlobalNumericOutputFontChanged);
			Owner.GlobalProperties.GlobalTextFontChanged += new OnPropertyChanged(GlobalTextFontChanged);
			Owner.GlobalProperties.GlobalHeaderCaptionFontChanged += new OnPropertyChanged(GlobalHeaderCaptionFontChanged);

			((IControlColorProviderEvents)Owner.ColorProvider).ColorChanged += new EventHandler(this.ColorChanged);
		}
		private void GlobalHeaderCaptionFontChanged()
		{
			// The null check skips raising the event when nobody subscribed.
			if (GlobalHeaderCaptionFontChangedEvent != null)
			{
				GlobalHeaderCaptionFontChangedEvent();
			}
		}

		private void GlobalTextFontChanged()
		{
			if (GlobalTextFontChangedEvent != null)
			{
				GlobalTextFontChangedEvent();
			}
		}

		/// <summary>
		/// Converts the color provider's EventHandler signature into the argument-less
		/// GlobalColorsChangedEvent.
		/// </summary>
		private void ColorChanged(object sender, EventArgs e)
		{
			if (GlobalColorsChangedEvent != null)
			{
				GlobalColorsChangedEvent();
			}
		}
		private void GlobalNumericOutputFontChanged()
		{
			if (GlobalNumericFontChangedEvent != null)
			{
				GlobalNumericFontChangedEvent();
			}
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			// Null and disposed managers are filtered into a new list, so the stored list contains
			// only live managers and the in-memory list is left unchanged.
			List<VariableManagerBase> list = new List<VariableManagerBase>();
			foreach (VariableManagerBase item in internalVariableManagers)
			{
				if (item == null)
				{
					continue;
				}

				if (item.Disposed)
				{
					continue;
				}

				list.Add(item);

			}

			info.AddValue("VariableManagers", list);
			// The version number 1 is written, but the deserialization constructor does not read
			// it.
			info.AddValue("BusNavigatorInstrumentConnectionObjectVersion", 1, typeof(int));
		}
		private BusNavigatorInstrument GetOwner()
		{
			return (BusNavigatorInstrument)Owner;
		}

		public override void SaveConnections()
		{
			foreach (VariableManagerBase varManager in this.VariableManagers)
			{
				// Null and disposed managers are skipped in the same way as in GetObjectData.
				if (varManager == null)
				{
					continue;
				}

				if (varManager.Disposed)
				{
					continue;
				}

				varManager.SaveConnections();
			}
		}

		public override void LoadConnections()
		{
			foreach (VariableManagerBase varManager in VariableManagers)
			{
				// Only null entries are skipped here; disposed managers still go through
				// Initialize and LoadConnections.
				if (varManager == null)
				{
					continue;
				}

				// Each manager is initialized with the same dependencies as in
				// CreateVariableManager before its connections are loaded.
				varManager.Initialize(ClientComponentAccessProvider, OwningInstrumentsAttributes, GlobalDisplayFormat, Owner);
				varManager.LoadConnections();
			}
		}

		public override void ConnectReadVariable(string instrumentProperty, string variable)
		{
		}

		public override void ConnectWriteVariable(string variable, string instrumentProperty)
		{
			// Not Supported
		}

		protected override DragDropEffects ConnectWithVariables(int keyState, int xCoord, int yCoord, IVaVariableInfos variables)
		{
			// The drop point is mapped to a cell of the owner; if no variable-access cell is
			// there, the drop is refused with None.
			IVariableAccessCell res = this.GetOwner().GetVariableAccessCell(new Point(xCoord, yCoord));
			if (res != null)
			{
				// Only the first dropped variable is used; dropping three variables on a cell
				// connects just the first one.
				IVaVariableInfo variable = variables.Item(0);
				res.VariableAccessor.ChangeVariable(variable);
				return DragDropEffects.Link;
			}
			return DragDropEffects.None;
		}

		protected override void HighlightSensitiveRegions(int keyState, int xCoord, int yCoord, IVaVariableInfos variables)
		{
		}

		protected override bool VariablesAreSupported(int keyState, int xCoord, int yCoord, IVaVariableInfos variables)
		{
			// A drag is accepted only when the base checks pass and there is a variable-access
			// cell under the cursor, which matches the target that ConnectWithVariables will use.
			return base.VariablesAreSupported(keyState, xCoord, yCoord, variables) &&
				this.GetOwner().GetVariableAccessCell(new Point(xCoord, yCoord)) != null;
		}

		/// <summary>
		/// Only the first variable is used, and it is connected as a read variable to the selected
		/// cell's manager.
		/// </summary>
		public override void ConnectWithVariables(IVaVariableInfos variables)
		{
			if (variables != null && variables.Count >= 1 && this.GetSelectedVariableManagers().Count > 0)
			{
				// Takes the manager of the selected cell; without a selected variable cell the
				// request is ignored.
				this.GetSelectedVariableManagers()[0].SetMainConnection(VarAccessManager.GetVariableAccessor(
					variables.Item(0),
					VaVariableAccessType.VaReadVariable));
			}
		}

		protected override void FillContextMenu(ref ContextMenuStrip toFill, System.Drawing.Point point, DragEventArgs e)
		{
		}

		protected override VariableManagerCollection GetAllVariableManagers()
		{
			VariableManagerCollection List = new VariableManagerCollection();
			List.AddRange(VariableManagers);
			return List;
		}

		protected override VariableManagerCollection GetSelectedVariableManagers()
		{
			// The collection holds at most one manager, the one belonging to the selected cell,
			// and is empty when the selection is not a variable-access cell.
			VariableManagerCollection List = new VariableManagerCollection();
			if (SelectedCell is IVariableAccessCell)
			{
				IVariableAccessCell cell = (IVariableAccessCell)SelectedCell;
				List.Add((VariableManagerBase)cell.VariableManager);
			}
			return List;
		}

		public override bool IsSufficientConnected()
		{
			// The instrument always reports itself as sufficiently connected, whatever the state
			// of its managers.
			return true;
		}

		protected override bool SupportsAdditionalWriteConnections()
		{
			return false;
		}

		/// <summary>
		/// Any lookup exception is swallowed and turned into null, so EnqeueConnection can pass an
		/// unknown name without throwing.
		/// </summary>
		private IVaVariableAccessor GetVariableAccessor(string variable)
		{
			try
			{
				IVaVariableInfo vInfo = VarAccessManager.GetVariableInfo(variable);
				return VarAccessManager.GetVariableAccessor(vInfo, VaVariableAccessType.VaReadVariable);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Unlike the string overload, exceptions from the accessor lookup propagate to the caller.
		/// </summary>
		public IVaVariableAccessor GetVariableAccessor(IVaVariableInfo info)
		{
			return VarAccessManager.GetVariableAccessor(info, VaVariableAccessType.VaReadVariable);
		}
		#endregion
		//----------------------------------------------------------------------
		#region dispose

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				// Removal with a new delegate works because delegates compare equal by target and
				// method, so this undoes the subscriptions made in InitConst.
				Owner.GlobalProperties.GlobalNumericOutputFontChanged -= new OnPropertyChanged(GlobalNumericOutputFontChanged);
				Owner.GlobalProperties.GlobalTextFontChanged -= new OnPropertyChanged(GlobalTextFontChanged);
				Owner.GlobalProperties.GlobalHeaderCaptionFontChanged -= new OnPropertyChanged(GlobalHeaderCaptionFontChanged);
				((IControlColorProviderEvents)Owner.ColorProvider).ColorChanged -= new EventHandler(this.ColorChanged);
			}
		}
		#endregion
		//----------------------------------------------------------------------
		#region fire events

		internal void FireCaptionsEnabledStateChanged()
		{
			if (CaptionsEnabledStateChanged != null)
			{
				// Raised with this object as sender; nothing happens when there are no
				// subscribers.
				CaptionsEnabledStateChanged(this, new EventArgs());
			}
		}
		#endregion
		//----------------------------------------------------------------------
		#endregion	//private member
		//======================================================================
		#region protected member
		#endregion	//protected member
		//======================================================================
		#region implement IControlAccess
		public Control EditingControl
		{
			get
			{
				return GetOwner().EditingControl;
			}
			set
			{
				GetOwner().EditingControl = value;
			}
		}

		public void InvokeBeginValueChangeByUserInput(ICell cell)
		{
			GetOwner().InvokeBeginValueChangeByUserInput(cell);
		}

		public void InvokeEndValueChangeByUserInput(ICell cell)
		{
			GetOwner().InvokeEndValueChangeByUserInput(cell);
		}

		public void InvokeValueChangedByUserInput(ICell cell)
		{
			GetOwner().InvokeValueChangedByUserInput(cell);
		}

		#endregion
		//----------------------------------------------------------------------
		#region I/O methods
		void IAutomationMainVariableSupport.ConnectMainVariable(object @var, VariableManagerBase varManager)
		{
			// A null result means the manager is only disconnected, because addsConnection stays
			// false and no add is signaled.
			var varInfo = this.GetVariableInfoForAutomationObject(@var);

			if (varInfo != null)
			{
				// Array and implicit-array variables are rejected before any connection change
				// starts.
				if (varInfo.VariableCharacteristics == VaVariableCharacteristicsConstants.VaArrayVariable
					|| varInfo.VariableCharacteristics == VaVariableCharacteristicsConstants.VaImplicitArrayVariable)
				{
					throw new ArgumentException("Row does not support this kind of variable.");
				}
			}

			this.CheckVariableForAutomation(@var, varManager);

			// The state is captured before connecting, so an existing connection is reported as a
			// delete and a resolved variable as an add; replacing a connected variable with a new
			// one signals both.
			var varIsConnected = varManager.IsConnected;
			var addsConnection = varInfo != null;
			if (varIsConnected)
			{
				this.OnStartConnectionModification(torneTec.Common.ConnectionModificationType.ConnectionModificationDelete);
			}
			if (addsConnection)
			{
				this.OnStartConnectionModification(torneTec.Common.ConnectionModificationType.ConnectionModificationAdd);
			}

			// The finally block ends each modification that was started, even when
			// ConnectAsMainVariable throws, keeping the start and end calls paired.
			try
			{
				this.ConnectAsMainVariable(varInfo, varManager);
			}
			finally
			{
				if (varIsConnected)
				{
					this.OnEndConnectionModification(torneTec.Common.ConnectionModificationType.ConnectionModificationDelete);
				}
				if (addsConnection)
				{
					this.OnEndConnectionModification(torneTec.Common.ConnectionModificationType.ConnectionModificationAdd);
				}
			}

			// The owner is repainted and its red border state recomputed after every reconnection,
			// including disconnects.
			this.Owner.Invalidate();
			this.Owner.UpdateRedBorderState();
		}
		#endregion
		//----------------------------------------------------------------------
		#region Destructor
		#endregion
		//----------------------------------------------------------------------
	}
}
