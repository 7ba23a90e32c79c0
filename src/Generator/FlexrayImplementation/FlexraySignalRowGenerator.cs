using System.Collections.Generic;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using Internal = torneTec.BusNavigator.Automation.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.FlexrayImplementation
{
	/// <summary>
	/// The class takes care of generating signal rows of flexray bus messages
	/// </summary>
	public class FlexraySignalRowGenerator
	{
		/// <summary>
		/// Every cell is emitted through this renderer, so the renderer's current position decides
		/// where each cell lands.
		/// </summary>
		readonly IRenderer _renderer;

		/// <summary>
		/// Get all signals which belongs to the message
		/// </summary>
		/// <param name="message">The flexray message</param>
		/// <returns>The signals of the message, its sub PDUs and their sub signals</returns>
		public static List<Internal.IBnPhysicalSignal> GetSignals(Internal.IBnFlexRayMessage message)
		{
			// Order is message signals first, then sub PDU signals, each signal followed directly
			// by its sub signals; rows appear in this order.
			var list = new List<Internal.IBnPhysicalSignal>();

			foreach (Internal.IBnPhysicalSignal signal in message.PhysicalSignals)
			{
				list.Add(signal);
				// Only one level of sub signals is added; sub signals of sub signals are not
				// walked.
				AddSignalSubSignals(signal, list);
			}

			// Signals of sub PDUs are appended after all direct signals of the message, not
			// interleaved with them.
			foreach (Internal.IBnMessage subPdu in message.SubPDUS)
			{
				foreach (Internal.IBnPhysicalSignal signal in subPdu.PhysicalSignals)
				{
					list.Add(signal);
					AddSignalSubSignals(signal, list);
				}
			}

			return list;
		}

		/// <summary>
		/// Adds a signal sub signals
		/// </summary>
		/// <param name="signal">The parent signal</param>
		/// <param name="list">The list to add all sub signals to</param>
		private static void AddSignalSubSignals(Internal.IBnPhysicalSignal signal, List<Internal.IBnPhysicalSignal> list)
		{
			// The cast assumes every physical signal here is a FlexRay signal; any other signal
			// type throws InvalidCastException.
			var flexRaySignal = (Internal.IBnFlexRayPhysicalSignal) signal;

			// A null or empty sub signal list adds nothing, so plain signals contribute only
			// themselves.
			if ((flexRaySignal.SubSignals != null) && (flexRaySignal.SubSignals.Count > 0))
			{
				foreach (Internal.IBnPhysicalSignal subSignal in flexRaySignal.SubSignals)
				{
					list.Add(subSignal);
				}
			}
		}
		/// <summary>
		/// Create signal cell settings corresponding to their column type
		/// </summary>
		/// <param name="phySignal">flexray physical signal</param>
		/// <param name="columnType">column type</param>
		/// <param name="generator">flexray signal generator</param>
		public static void CreateSignalCell(Internal.IBnFlexRayPhysicalSignal phySignal, SignalColumnType columnType, FlexraySignalRowGenerator generator)
		{
			// Column types not listed in this chain produce no cell at all, which can leave a gap
			// in the row.
			if (columnType == SignalColumnType.Name)
			{
				generator.GenerateName(phySignal);
			}
			else if (columnType == SignalColumnType.MessageName)
			{
			    generator.GenerateMessageName(phySignal);
			}
			else if (columnType == SignalColumnType.Value)
			{
				generator.GenerateValue(phySignal);
			}
			else if (columnType == SignalColumnType.DynamicValue)
			{
				generator.GenerateDynamicValue(phySignal);
			}
			else if (columnType == SignalColumnType.PhysicalValue)
			{
				generator.GeneratePhysicalValue(phySignal);
			}
			else if (columnType == SignalColumnType.DynamicPhysicalValue)
			{
				generator.GenerateDynamicPhysicalValue(phySignal);
			}
			else if (columnType == SignalColumnType.Validity)
			{
				generator.GenerateValidity(phySignal);
			}
			else if (columnType == SignalColumnType.DynamicValidity)
			{
				generator.GenerateDynamicValidity(phySignal);
			}
			else if (columnType == SignalColumnType.CountdownValue)
			{
				generator.GenerateCountdownValue(phySignal);
			}
			else if (columnType == SignalColumnType.SourceSwitch)
			{
				generator.GenerateSourceSwitch(phySignal);
			}
			else if (columnType == SignalColumnType.ValueDisplay)
			{
				generator.GenerateValueDisplay(phySignal);
			}
			else if (columnType == SignalColumnType.PhysicalValueDisplay)
			{
				generator.GeneratePhysicalValueDisplay(phySignal);
			}
			else if (columnType == SignalColumnType.Status)
			{
				// The method name is spelled this way in the class and must match here.
				generator.GenerateSatus(phySignal);
			}
			else if (columnType == SignalColumnType.AliveCounterValue)
			{
				generator.GenerateAliveCounterValue(phySignal);
			}
			else if (columnType == SignalColumnType.AliveCounterOffset)
			{
				generator.GenerateAliveCounterOffset(phySignal);
			}
			else if (columnType == SignalColumnType.AliveCounterRuntimeBehaviour)
			{
				generator.GenerateAliveCounterRuntimeBehaviour(phySignal);
			}
			else if (columnType == SignalColumnType.TXPhysicalValue)
			{
				generator.GenerateTXPhysicalValue(phySignal);
			}
			else if (columnType == SignalColumnType.TXValue)
			{
				generator.GenerateTXValue(phySignal);
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="renderer">The renderer to be used</param>
		public FlexraySignalRowGenerator(IRenderer renderer)
		{
	  		// The renderer is kept for the whole lifetime of the generator; every cell uses it.
	  		_renderer = renderer;
		}

		/// <summary>
		/// Generates the TX Physical value
		/// </summary>
		/// <param name="phySignal">Physical signal to be generated</param>
		public void GenerateTXPhysicalValue(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			// Each level of the chain may be null; if any level is null, no cell is drawn.
			if ((phySignal.TxVariableInfo != null) && (phySignal.TxVariableInfo.TxInspectGroup != null) && (phySignal.TxVariableInfo.TxInspectGroup.TxPhysicalValue != null))
			{
				_renderer.AddAlphaNumericDisplayNoneUnit(phySignal.TxVariableInfo.TxInspectGroup.TxPhysicalValue);
			}
		}

		/// <summary>
		/// Generates the TX value
		/// </summary>
		/// <param name="physicalSignal">Physical signal to be generated</param>
		public void GenerateTXValue(Internal.IBnFlexRayPhysicalSignal physicalSignal)
		{
			if ((physicalSignal.TxVariableInfo != null) && (physicalSignal.TxVariableInfo.TxInspectGroup != null) && (physicalSignal.TxVariableInfo.TxInspectGroup.TxValue != null))
			{
				_renderer.AddAlphaNumericDisplayNoneUnit(physicalSignal.TxVariableInfo.TxInspectGroup.TxValue);
			}
		}

		/// <summary>
		/// Generate the name
		/// </summary>
		/// <param name="phySignal">Physical signal to be generated</param>
		public void GenerateName(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			// Unlike the other cells, the name has no null guard, so a null signal throws here.
			_renderer.AddLabel(phySignal.Name);
		}

		/// <summary>
		/// Generate the value
		/// </summary>
		/// <param name="phySignal">Physical signal to be generated</param>
		public void GenerateValue(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			// The raw value input is limited to the signal's Min and Max.
			if ((phySignal.TxVariableInfo != null) && (phySignal.TxVariableInfo.Value != null))
			{
				_renderer.AddVariableInputVisualization(phySignal.TxVariableInfo.Value, phySignal.Min, phySignal.Max);
			}
		}

		/// <summary>
		/// Generate the dynamic value
		/// </summary>
		/// <param name="phySignal">Physical signal to be generated</param>
		public void GenerateDynamicValue(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			if ((phySignal.TxVariableInfo != null) && (phySignal.TxVariableInfo.DynamicValue != null))
			{
				_renderer.AddAlphaNumericInput(phySignal.TxVariableInfo.DynamicValue, phySignal.Min, phySignal.Max);
			}
		}

		/// <summary>
		/// Generate the physical value
		/// </summary>
		/// <param name="phySignal">Physical signal to be generated</param>
		public void GeneratePhysicalValue(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			if ((phySignal.TxVariableInfo != null) && (phySignal.TxVariableInfo.PhysicalValue != null))
			{
				// The physical value input gets no Min and Max, unlike the raw value.
				_renderer.AddVariableInputVisualization(phySignal.TxVariableInfo.PhysicalValue);
			}
		}

		/// <summary>
		/// Generate the dynamic physical value
		/// </summary>
		/// <param name="phySignal">Physical signal to be generated</param>
		public void GenerateDynamicPhysicalValue(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			if ((phySignal.TxVariableInfo != null) && (phySignal.TxVariableInfo.DynamicPhysicalValue != null))
			{
				_renderer.AddAlphaNumericInput(phySignal.TxVariableInfo.DynamicPhysicalValue, phySignal.Min, phySignal.Max);
			}
		}

		/// <summary>
		/// Generate the validity
		/// </summary>
		/// <param name="phySignal">Physical signal to be generated</param>
		public void GenerateValidity(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			if ((phySignal.TxVariableInfo != null) && (phySignal.TxVariableInfo.Validity != null))
			{
				_renderer.AddAlphaNumericInput(phySignal.TxVariableInfo.Validity);
			}
		}

		/// <summary>
		/// Generate the dynamic validity
		/// </summary>
		/// <param name="phySignal">Physical signal to be generated</param>
		public void GenerateDynamicValidity(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			// The property name is spelled this way on the variable info and must match here.
			if ((phySignal.TxVariableInfo != null) && (phySignal.TxVariableInfo.DynamicValidty != null))
			{
				_renderer.AddAlphaNumericInput(phySignal.TxVariableInfo.DynamicValidty);
			}
		}
		
		/// <summary>
		/// Generate the countdown value
		/// </summary>
		/// <param name="phySignal">Physical signal to be generated</param>
		public void GenerateCountdownValue(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			if ((phySignal.TxVariableInfo != null) && (phySignal.TxVariableInfo.CountDownValue != null))
			{
				_renderer.AddAlphaNumericInput(phySignal.TxVariableInfo.CountDownValue);
			}
		}
		
		/// <summary>
		/// Generate the source switch
		/// </summary>
		/// <param name="phySignal">Physical signal to be generated</param>
		public void GenerateSourceSwitch(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			if ((phySignal.TxVariableInfo != null) && (phySignal.TxVariableInfo.SourceSwitch != null))
			{
				_renderer.AddVariableInputVisualization(phySignal.TxVariableInfo.SourceSwitch);
			}
		}
		
		/// <summary>
		/// Generate the value display
		/// </summary>
		/// <param name="phySignal">Physical signal to be generated</param>
		public void GenerateValueDisplay(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			// Display cells read from RxVariableInfo, while input cells read from TxVariableInfo.
			if ((phySignal.RxVariableInfo != null) && (phySignal.RxVariableInfo.Value != null))
			{
				_renderer.AddAlphaNumericDisplayTRCUnit(phySignal.RxVariableInfo.Value);
			}
		}
		
		/// <summary>
		/// Generate the physical value display
		/// </summary>
		/// <param name="phySignal">Physical signal to be generated</param>
		public void GeneratePhysicalValueDisplay(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			if ((phySignal.RxVariableInfo != null) && (phySignal.RxVariableInfo.PhysicalValue != null))
			{
                _renderer.AddAlphaNumericDisplayTRCUnit(phySignal.RxVariableInfo.PhysicalValue);
			}
		}
		
		/// <summary>
		/// Generate the status
		/// </summary>
		/// <param name="phySignal">Physical signal to be generated</param>
		public void GenerateSatus(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			if ((phySignal.RxVariableInfo != null) && (phySignal.RxVariableInfo.Status != null))
			{
				_renderer.AddVariableDisplayVisualization(phySignal.RxVariableInfo.Status);
			}
		}

		/// <summary>
		/// Generates the Alive counter value of a signal
		/// </summary>
		/// <param name="signal">Physical signal to be generated</param>
		public void GenerateAliveCounterValue(Internal.IBnFlexRayPhysicalSignal signal)
		{
			if ((signal.TxVariableInfo != null) && (signal.TxVariableInfo.AliveCounterGroup != null) && (signal.TxVariableInfo.AliveCounterGroup.Value != null))
			{
				_renderer.AddAlphaNumericDisplayNoneUnit(signal.TxVariableInfo.AliveCounterGroup.Value);
			}
		}

		/// <summary>
		/// Generates the Alive counter offset of a signal
		/// </summary>
		/// <param name="signal">Physical signal to be generated</param>
		public void GenerateAliveCounterOffset(Internal.IBnFlexRayPhysicalSignal signal)
		{
			if ((signal.TxVariableInfo != null) && (signal.TxVariableInfo.AliveCounterGroup != null) && (signal.TxVariableInfo.AliveCounterGroup.Offset != null))
			{
				_renderer.AddAlphaNumericInput(signal.TxVariableInfo.AliveCounterGroup.Offset);
			}
		}

		/// <summary>
		/// Generates the Alive counter runtime behaviour of a signal
		/// </summary>
		/// <param name="signal">Physical signal to be generated</param>
		public void GenerateAliveCounterRuntimeBehaviour(Internal.IBnFlexRayPhysicalSignal signal)
		{
			if ((signal.TxVariableInfo != null) && (signal.TxVariableInfo.AliveCounterGroup != null) && (signal.TxVariableInfo.AliveCounterGroup.RuntimeBehavior != null))
			{
				_renderer.AddAlphaNumericInput(signal.TxVariableInfo.AliveCounterGroup.RuntimeBehavior);
			}
		}

		/// <summary>
		/// Generate the message name
		/// </summary>
	    /// <param name="phySignal">Physical signal to be generated</param>
        public void GenerateMessageName(Internal.IBnFlexRayPhysicalSignal phySignal)
		{
			// A null signal produces no label; the parent message returned by the lookup is
			// assumed to be present.
			if (phySignal != null)
			{
				_renderer.AddLabel(ObjectModelHelper.GetParent<Internal.IBnMessage>(phySignal).Name);
			}
		}
	}
}
