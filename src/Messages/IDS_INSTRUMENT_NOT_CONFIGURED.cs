/*
 * Defines an Error-severity message for the BusNavigatorInstrument module, identified by fixed
 * module, submodule and code numbers and shown with the MBoxCancel dialog format.
 */
namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Messages
{

	//
	// Message definitions for module 'BusNavigatorInstrument'.
	//

	//// derived class ////
	public class IDS_INSTRUMENT_NOT_CONFIGURED : torneTec.Common.MessageHandler.BaseMessage
	{
		public IDS_INSTRUMENT_NOT_CONFIGURED()
			:base(torneTec.Common.MessageHandler.Severity.Error) 
		{ 
			ModuleName = "BusNavigatorInstrument"; 
			MainModuleNumber = 71; 
			SubModuleNumber = 1090; 
			MessageCode = 1; 
			DialogFormat = torneTec.Common.MessageHandler.DialogFormat.MBoxCancel; 
      
		} 
	};
   


}
