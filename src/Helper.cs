/*
 * Extension and helper methods for the BusNavigator instrument: enumerator adapters that turn
 * automation collections into typed sequences, wrappers that submit a BaseMessage to a message
 * handler and optionally display it, and per-message queries that give Ethernet messages fixed
 * answers and delegate or compute values for other message types.
 */
using System;
using System.Collections.Generic;


using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.DotNetAdapter;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
	public static class Helper
	{
		#region  Enumerate Extention
		/// <summary>
		/// Lazy wrapper: items are yielded only while the caller enumerates, and foreach casts each
		/// item to IBnPhysicalSignal.
		/// </summary>
		public static IEnumerable<IBnPhysicalSignal> All(this IBnPhysicalSignals signals) {
			foreach (IBnPhysicalSignal s in signals) {
				yield return s;
			}
		}
		public static IEnumerable<IBnLINPhysicalSignalVNPair> Enumerate(this IBnLINPhysicalSignalVNPairs p) {
			// Uses the non-generic enumerator, so an element of another type throws
			// InvalidCastException only when it is reached.
			System.Collections.IEnumerator e = p.GetEnumerator();
			while (e.MoveNext()) {
				yield return (IBnLINPhysicalSignalVNPair)e.Current;
			}
		}
		#endregion

		#region for error message
		/// <summary>
		/// The handler must also implement IMessageGUIHandler or the cast throws; the result of the
		/// submit call is passed straight to DisplayMessages.
		/// </summary>
		public static void SubmitAndShowMessage(IMessageHandler messHandler, BaseMessage m) {
			((IMessageGUIHandler)messHandler).DisplayMessages(messHandler.SubmitChildMessage(m.MessageCode, m.Severity, m.DialogFormat, m.Parameters, null), null, null);
		}
		public static void SubmitMessage(IMessageHandler messHandler, BaseMessage m) {
			messHandler.SubmitChildMessage(m.MessageCode, m.Severity, m.DialogFormat, m.Parameters, null);
		}
		#endregion

		#region message
		public static int GetRxRawBytesCount(this IBnCANMessage message) 
		{
			if (message.MessageType == torneTec.BusNavigator.Automation.MessageType.ETHERNET)
			{
				return 8; // always return 8 Bytes
			}
			else
			{
				// The count is capped by the message length: Length 8 with 6 raw bytes gives 6,
				// and null raw bytes give 0.
				return Math.Min(message.Length, ((IBnMessageVariableInfo)message.RXVariableInfo).RawBytes == null ? 0 : ((IBnMessageVariableInfo)message.RXVariableInfo).RawBytes.Count);
			}
		}
		public static int GetTxRawBytesCount(this IBnCANMessage message) 
		{
			if (message.MessageType == torneTec.BusNavigator.Automation.MessageType.ETHERNET)
			{
				return 8; // always return 8 Bytes
			}
			else
			{
				return Math.Min(message.Length, ((IBnMessageVariableInfo)message.TXVariableInfo).RawBytes == null ? 0 : ((IBnMessageVariableInfo)message.TXVariableInfo).RawBytes.Count);
			}
		}
		public static IBnVariable GetControllerInfo(this IBnCANMessage message) 
		{

			if (message.MessageType == torneTec.BusNavigator.Automation.MessageType.ETHERNET)
			{
				// For Ethernet messages the controller information always comes from the RX side.
				return message.RXVariableInfo.CEn; // always return rx controller info
			}
			else
			{
				return ObjectModelHelper.GetControllerInfo(message);
			}
		}
		public static double GetCommMatrixVarValue(this IBnCANMessage message) 
		{
			if (message.MessageType == torneTec.BusNavigator.Automation.MessageType.ETHERNET)
			{
				// Ethernet messages get the value 1 instead of the value computed by
				// ObjectModelHelper.
				return 1; // always set ethernet messages to raw
			}
			else
			{
				return ObjectModelHelper.GetCommMatrixVarValue(message);
			}
		}

		#endregion
	}
}
