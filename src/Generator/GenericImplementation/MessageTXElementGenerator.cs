/*
 * Adds the controls for a transmitted bus message to a grid. Each Create method asks the renderer
 * for a label, numeric or hex input, checkbox, selection box, LED or push button bound to an
 * IBnVariable, and moves the shared tracker cursor between them. Most methods place a label, step
 * the tracker vertically and then add the control, so the control lands in the next vertical cell;
 * a few step horizontally instead, putting the control beside its label. The renderer and tracker
 * are inherited from MessageRXElementGenerator. This class declares no fields, so the caller
 * decides which elements appear and in what order.
 */
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;
using System;
using System.Collections.Generic;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.GenericImplementation
{
  public class MessageTXElementGenerator : MessageRXElementGenerator
  {

    /// <summary>
    /// Both constructors only forward their arguments to the base; the second also passes
    /// incrementAxis through.
    /// </summary>
    public MessageTXElementGenerator( IRenderer c, IGridAccessor t ) : base( c, t ) { }
    public MessageTXElementGenerator( IRenderer c, IGridAccessor t, int incrementAxis ) : base( c, t, incrementAxis ) { }


    #region Add Message

    #region Raw Bus
    public void CreateFreeRawInput( IBnVariable var )
    {
      renderer.AddAlphaNumericHexInput( var );
    }

    public void CreateAdjustPrioSW( IBnVariable var )
    {
      renderer.AddCheckBox( var );
    }

    /// <summary>
    /// The label and the input sit in consecutive vertical cells. The input accepts 0 to 0x800
    /// (2048) in steps of 1, the same bounds used for the PS, SA and message ID inputs.
    /// </summary>
    public void CreateAdjustPrioInput( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateAdjustPrioInput_Message_Prio_ );//Message Prio  

      tracker.IncrementVerticalPosition();

      renderer.AddAlphaNumericInput( var, 0, 0x800, 1 );
    }

    public void CreateIDSwitch( IBnVariable var )
    {
      renderer.AddCheckBox( var );
    }

    public void CreateDPPFBoth( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateDPPFBoth_Message_DPPF );

      tracker.IncrementVerticalPosition();

      renderer.AddAlphaNumericDisplayNoneUnit( var );
    }

    /// <summary>
    /// Produces the same output as CreateDPPFBoth, with the same label resource and a unitless
    /// display, so neither variant offers an editable field.
    /// </summary>
    public void CreateDPPFINPORT( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateDPPFBoth_Message_DPPF );

      tracker.IncrementVerticalPosition();

      renderer.AddAlphaNumericDisplayNoneUnit( var );
    }

    public void CreatePSBOTH( IBnVariable var, int J1939PDU )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreatePSBOTH_Message_PS );

      tracker.IncrementVerticalPosition();

      // A J1939PDU of 2 shows PS as a display only. Any other value, for example 1, gives an
      // editable input from 0 to 0x800.
      if ( J1939PDU == 2 )
      {
        renderer.AddAlphaNumericDisplayNoneUnit( var );
      }
      else
      {
        renderer.AddAlphaNumericInput( var, 0, 0x800, 1 );
      }
    }

    public void CreatePSINPORT( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreatePSBOTH_Message_PS );

      tracker.IncrementVerticalPosition();

      renderer.AddAlphaNumericDisplayNoneUnit( var );
    }

    public void CreateSAINPORT( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateSAINPORT_Message_SA );

      tracker.IncrementVerticalPosition();

      renderer.AddAlphaNumericDisplayNoneUnit( var );
    }

    /// <summary>
    /// Uses the same label as CreateSAINPORT, but adds an editable 0 to 0x800 input instead of a
    /// display.
    /// </summary>
    public void CreateSABOTH( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateSAINPORT_Message_SA );

      tracker.IncrementVerticalPosition();

      renderer.AddAlphaNumericInput( var, 0, 0x800, 1 );
    }

    public void CreateCS( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCS_CS );

      tracker.IncrementVerticalPosition();

      renderer.AddCheckBox( var );
    }
    #endregion

    #region Generic TX

    /// <summary>
    /// The caption is passed together with the checkbox, so this method makes no separate label and
    /// no tracker step.
    /// </summary>
    public void CreateCCa( IBnVariable var )
    {
      renderer.AddCheckBox( var,
        Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCCa_CCa );
    }

    public void CreateCCp( IBnVariable var )
    {
      renderer.AddCheckBox( var,
        Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCCp_CCp );
    }
    public void CreateCyclic( IBnVariable var )
    {
      renderer.AddCheckBox( var,
        Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCyclic_Cyclic );
    }
    /// <summary>
    /// CreateCyclicLabel and CreateCyclicWithoutLabel split CreateCyclic into a caption and a bare
    /// checkbox, so the caller can move the tracker between the two.
    /// </summary>
    public void CreateCyclicLabel()
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCyclic_Cyclic );
    }
    public void CreateCyclicWithoutLabel( IBnVariable var )
    {
      renderer.AddCheckBox( var );
    }

    public void CreateMessageEnable( IBnVariable var )
    {
      renderer.AddCheckBox( var,
         Resources.DISPLAYNAME_MessageTXElementGenerator_CreateMessageEnable_Enable );
    }
    /// <summary>
    /// CreateMessageEnableLabel and CreateMessageEnableWithoutLabel split CreateMessageEnable in
    /// the same way as the Cyclic pair.
    /// </summary>
    public void CreateMessageEnableLabel()
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateMessageEnable_Enable );
    }
    public void CreateMessageEnableWithoutLabel( IBnVariable var )
    {
      renderer.AddCheckBox( var );
    }
    /// <summary>
    /// A null ecuName falls back to the generic ECU enable caption. An empty string is not null, so
    /// it is kept and used as the caption.
    /// </summary>
    public void CreateECUEnable( IBnVariable var, string ecuName )
    {
      renderer.AddCheckBox( var, ecuName ??
        Resources.DISPLAYNAME_MessageTXElementGenerator_CreateECUEnable_ECUEnable );
    }
    public void CreateGlobalEnableTX( IBnVariable var )
    {
      renderer.AddCheckBox( var,
        Resources.DISPLAYNAME_MessageTXElementGenerator_CreateGlobalEnableTX_GlobalEnableTX );
    }
    public void CreateGlobalEnable( IBnVariable var )
    {
      renderer.AddCheckBox( var,
        Resources.DISPLAYNAME_MessageTXElementGenerator_CreateGlobalEnable_GlobalEnable );
    }

    public void CreateCRCDynCount( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCRCDynCount_CRC_Dyn_Cnt_ );//CRC Dyn Cnt

      tracker.IncrementVerticalPosition();

      // Accepts integers from 0 to 10.
      renderer.AddAlphaNumericInput( var, 0, 10, 1 );
    }

    /// <summary>
    /// The caller supplies both lists. CreateSourceInput and CreateGWInput build such lists by
    /// adding name i and value i together.
    /// </summary>
    public void CreateCRCAlg( IBnVariable var, List<string> crcNames, List<double> crcValues )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCRCAlg_CRC_Alg_ );

      tracker.IncrementVerticalPosition();

      renderer.AddSelectionBox( var, crcNames, crcValues );
    }

    public void CreateCRC( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCRC_CRC );

      tracker.IncrementVerticalPosition();

      renderer.AddAlphaNumericInput( var );
    }

    /// <summary>
    /// Reuses the CRC label from CreateCRC but binds a checkbox instead of an input.
    /// </summary>
    public void CreateCRCSw( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCRC_CRC );

      tracker.IncrementVerticalPosition();

      renderer.AddCheckBox( var );
    }

    /// <summary>
    /// Unlike most methods here, the input goes beside its label because the tracker steps
    /// horizontally. It accepts 0 to 100000 in steps of 0.01.
    /// </summary>
    public void CreateTimeOut( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateTimeOut_Time_Out );

      tracker.IncrementHorizontalPosition();

      renderer.AddAlphaNumericInput( var, 0, 100000, 0.01 );
    }

    public void CreateKickOut( IBnVariable var )
    {
      renderer.AddPushButton( var, Resources.DISPLAYNAME_MessageTXElementGenerator_CreateKickOut_Kickout );
    }

    /// <summary>
    /// Type is compared case-sensitively with "Display" and "Input", unlike CreateCycleTime. Any
    /// other Type still steps the tracker and reads txvar.TrcPath, but adds neither a label nor a
    /// control.
    /// </summary>
    public void CreateDelay( IBnVariable txvar, IBnVariable rxvar, string Type )
    {
      IBnVariable var = null;
      if (Type == "Display"){
          renderer.AddLabel(Resources.DISPLAYNAME_MessageTXElementGenerator_CreateDelay_Delay_Time);//Delay Time
      }
      else if (Type == "Input"){
          renderer.AddLabel(Resources.DISPLAYNAME_MessageTXElementGenerator_CreateDelay_Delay_Time__ms_);//Delay Time[ms]
      }

      tracker.IncrementHorizontalPosition();

      // The transmit variable is used when it has a TRC path; otherwise the receive variable is
      // used, even if its own path is empty.
      if ( !string.IsNullOrEmpty( txvar.TrcPath ) )
      {
        var = txvar;
      }
      else
      {
        var = rxvar;
      }

      if ( Type == "Display" )
      {
        renderer.AddAlphaNumericDisplayTRCUnit( var, 3 );
      }
      else if ( Type == "Input" )
      {
        // With Double.MaxValue as the upper bound, the input has no practical upper limit and
        // steps by 1.
        renderer.AddAlphaNumericInput( var, 0, Double.MaxValue, 1, 2 );
      }
    }

    /// <summary>
    /// Type is upper-cased before comparing, so "input" and "Input" both match; a null Type throws
    /// at ToUpper. Only INPUT gets the label with [s]; every other Type gets the plain Cycle Time
    /// label.
    /// </summary>
    public void CreateCycleTime( IBnVariable var, string Type )
    {
      if ( Type.ToUpper() == "INPUT" )
        renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCycleTime_Cycle_Time__s_ );//Cycle Time[s]
      else
        renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCycleTime_Cycle_Time );//Cycle Time

      tracker.IncrementVerticalPosition();

      // The control itself comes from CreateCycleTimeWithoutLabel. For a Type that is neither
      // DISPLAY nor INPUT, only the label and the vertical step remain.
      CreateCycleTimeWithoutLabel( var, Type );

    }

    public void CreateCycleTimeWithoutLabel( IBnVariable var, string Type )
    {
      if ( Type.ToUpper() == "DISPLAY" )
      {
        renderer.AddAlphaNumericDisplayTRCUnit( var, 3 );
      }
      else if ( Type.ToUpper() == "INPUT" )
      {
        renderer.AddAlphaNumericInput( var, 0, Double.MaxValue, 0.1, 2 );
      }
    }

    /// <summary>
    /// Makes the same label and control choices as CreateCycleTime, but steps horizontally so the
    /// control sits to the right of the label, and repeats the control selection inline instead of
    /// delegating.
    /// </summary>
    public void CreateCycleTimeWithLabel( IBnVariable var, string Type )
    {
      string displayName;

      if ( Type.ToUpper() == "INPUT" )
        displayName = Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCycleTime_Cycle_Time__s_;//Cycle Time[s]
      else
        displayName = Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCycleTime_Cycle_Time;//Cycle Time

      renderer.AddLabel( displayName );

      tracker.IncrementHorizontalPosition();

      if ( Type.ToUpper() == "DISPLAY" )
      {
        renderer.AddAlphaNumericDisplayTRCUnit( var, 3 );
      }
      else if ( Type.ToUpper() == "INPUT" )
      {
        renderer.AddAlphaNumericInput( var, 0, Double.MaxValue, 0.1, 2 );
      }
    }

    public void CreateUTimeN( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateUTimeN_Update_Number );//Update Number

      tracker.IncrementVerticalPosition();

      // Accepts integers from 0 to 255.
      renderer.AddAlphaNumericInput( var, 0, 255, 1 );
    }

    public void CreateUTime( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateUTime_Update_Time );

      tracker.IncrementVerticalPosition();

      // Accepts 0 to 10 in steps of 0.01; CreateBaseUpdateTime uses the same range.
      renderer.AddAlphaNumericInput( var, 0, 10, 0.01, 2 );
    }

    public void CreateBaseUpdateTime( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateBaseUpdateTime_Base_Time );

      tracker.IncrementVerticalPosition();

      renderer.AddAlphaNumericInput( var, 0, 10, 0.01, 2 );
    }

    /// <summary>
    /// The branches are tested in order. INPORT only matches when rxvar has a TRC path, so an
    /// INPORT call with an empty rxvar path matches no branch and adds nothing. svar is read only
    /// in the BOTH branch, and rxvar only for INPORT.
    /// </summary>
    public void CreateID( IBnVariable txvar, IBnVariable rxvar, string Type, IBnVariable svar )
    {
      if ( Type.ToUpper() == "INPORT" && !string.IsNullOrEmpty( rxvar.TrcPath ) )
      {
        renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateID_Message_ID );//Message ID

        tracker.IncrementVerticalPosition();

        renderer.AddAlphaNumericDisplayNoneUnit( rxvar );
      }
      else if ( Type.ToUpper() == "TRC" || Type.ToUpper() == "INPUT" )
      {
        renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateID_Message_ID );//Message ID

        tracker.IncrementVerticalPosition();

        renderer.AddAlphaNumericInput( txvar, 0, 0x800, 1 );
      }
      else if ( Type.ToUpper() == "BOTH" )
      {
        // When the switch variable has a TRC path, a selection box offering Inport (0) or Trc (1)
        // is placed before the Message ID label and input.
        if ( !string.IsNullOrEmpty( svar.TrcPath ) )
        {
          renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateID_ID_Sw_ );//ID_Sw_

          List<string> signalValueNames = new List<string>();
          signalValueNames.Add( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateID_Inport );//Inport
          signalValueNames.Add( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateID_Trc );//Trc
          List<double> signalValues = new List<double>();
          signalValues.Add( 0 );
          signalValues.Add( 1 );

          tracker.IncrementVerticalPosition();

          renderer.AddSelectionBox( svar, signalValueNames, signalValues );

          tracker.Position.Offset( 1, -1 );
        }

        renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateID_Message_ID );//Message ID

        tracker.IncrementVerticalPosition();

        renderer.AddAlphaNumericInput( txvar, 0, 0x800, 1 );
      }
    }

    public void CreateMsgLenInput( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateMsgLenInput_Length );//Length

      tracker.IncrementVerticalPosition();

      // The length input accepts 1 to 8. CreateMsgLenDynValInput uses the same bounds, while the
      // countdown input below allows 0 to 200000.
      renderer.AddAlphaNumericInput( var, 1, 8, 1 );
    }

    public void CreateMsgLenDynValInput( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateMsgLenDynValInput_Dyn__Length );//Dyn Length

      tracker.IncrementVerticalPosition();

      renderer.AddAlphaNumericInput( var, 1, 8, 1 );
    }

    public void CreateMsgLenDynCdInput( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateMsgLenDynCdInput_Countdown );//Countdown

      tracker.IncrementVerticalPosition();

      renderer.AddAlphaNumericInput( var, 0, 200000, 1 );
    }

    public void CreateIDFormatInput( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateIDFormatInput_XTD_ID_Format );//XTD ID Format

      tracker.IncrementVerticalPosition();

      renderer.AddCheckBox( var );
    }

    public void CreateRawSwitchName()
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateRawSwitchName_Rawbytes );// "Rawbytes";
    }

    public void CreateRawSwitchInput( IBnVariable var )
    {
      renderer.AddCheckBox( var );
    }

    public void CreateVarSwitch( IBnVariable var )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateVarSwitch_Message_Variations );//Message Variations
      tracker.IncrementVerticalPosition();

      renderer.AddCheckBox( var );
    }

    public void CreateHeaderSourceInput()
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateHeaderSourceInput_Source );//"Source";
    }

    public void CreateHeaderConstantInput()
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateHeaderConstantInput_Constant );//"Constant";
    }

    /// <summary>
    /// Shows the same Constant caption as CreateHeaderConstantInput.
    /// </summary>
    public void CreateHeaderVNPInput()
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateHeaderConstantInput_Constant );
    }

    public void CreateHeaderGWInput()
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateHeaderGWInput_Gateway );//"Gateway";
    }

    public void CreateHeaderErrorDisplay()
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateHeaderErrorDisplay_Error );//"Error";
    }

    public void CreateHeaderDynCntDisplay()
    {
      // Reuses the Countdown caption from CreateMsgLenDynCdInput.
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateMsgLenDynCdInput_Countdown );//"Countdown";
    }

    public void CreateHeaderDynErrorDisplay()
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateHeaderDynErrorDisplay_Dyn__Value );//"Dyn Value";
    }

    public void CreateDynCntInput( IBnVariable var )
    {
      renderer.AddAlphaNumericInput( var, 0, 10000, 1 );
    }

    public void CreateDynErrorInput( IBnVariable var, double min, double max, int stepSize )
    {
      renderer.AddAlphaNumericInput( var, min, max );
    }

    public void CreateSourceInput( IBnVariable var, IBnDataSources dataSources )
    {
      if ( dataSources.Count > 1 )
      {
        List<string> sourceNames = new List<string>();
        List<double> sourceValues = new List<double>();

        foreach ( IBnDataSource dataSource in dataSources )
        {
            if (!string.IsNullOrEmpty(dataSource.Name))
            {
                sourceNames.Add(dataSource.Name);
                sourceValues.Add(System.Convert.ToDouble(dataSource.Value));
            }
        }

        renderer.AddSelectionBox( var, sourceNames, sourceValues );
      }
    }

    /// <summary>
    /// A 1-bit signal becomes a checkbox and ignores min, max and increment. Any other bit length,
    /// for example 8, gets a numeric input bounded by min and max.
    /// </summary>
    public void CreateConstantInput( IBnVariable var,
      int BitLength, double min, double max, double increment )
    {
      string trcpath = var.TrcPath;

      if ( BitLength == 1 )
      {
        renderer.AddCheckBox( var );
      }
      else
      {
        renderer.AddAlphaNumericInput( var, min, max, increment );
      }
    }

    /// <summary>
    /// This overload takes no bounds, so a non-1-bit signal gets an input with only an increment.
    /// </summary>
    public void CreateConstantInput( IBnVariable var,
      int BitLength, double increment )
    {
      string trcpath = var.TrcPath;

      if ( BitLength == 1 )
      {
        renderer.AddCheckBox( var );
      }
      else
      {
        renderer.AddAlphaNumericInput( var, increment );
      }
    }

    /// <summary>
    /// Null pairs are skipped, and each pair's ConvertedValue becomes its choice value. The list
    /// goes to AddSourceSelectionBox rather than AddSelectionBox.
    /// </summary>
    public void CreateVNPInput( IBnVariable var,
      IBnPhysicalSignalVNPairs ValueNamePairs )
    {
      string trcpath = var.TrcPath;

      List<string> signalValueNames = new List<string>();
      List<double> signalValues = new List<double>();

      foreach ( IBnPhysicalSignalVNPair ValueNamePair in ValueNamePairs )
      {
        if ( ValueNamePair != null )
        {
          signalValueNames.Add( ValueNamePair.Name );
          signalValues.Add( ValueNamePair.ConvertedValue );
        }
      }

      renderer.AddSourceSelectionBox( var, signalValueNames, signalValues );
    }

    /// <summary>
    /// A fixed two-entry box where off maps to 0 and auto maps to 1.
    /// </summary>
    public void CreateGWInput( IBnVariable var )
    {
      string trcpath = var.TrcPath;

      List<string> signalValueNames = new List<string>();
      signalValueNames.Add( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateGWInput_off );
      signalValueNames.Add( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateGWInput_auto );
      List<double> signalValues = new List<double>();
      signalValues.Add( 0 );
      signalValues.Add( 1 );

      renderer.AddSelectionBox( var, signalValueNames, signalValues );
    }

    public void CreateErrorDisplay( IBnVariable var, double onValue )
    {
      renderer.AddLED( var, onValue );
    }

    public void CreateDynCntDisplay( IBnVariable var )
    {
      renderer.AddAlphaNumericInput( var );
    }

    public void CreateDynErrorDisplay( IBnVariable var, int bitLength, double stepSize )
    {
      renderer.AddAlphaNumericInput( var );
    }
    #endregion

    #region Multibyte TX

    /// <summary>
    /// Reads RawBytes.Item(0) through Item(length - 1) into one row of hex inputs, stepping right
    /// after each. For example, a length of 8 adds eight inputs and eight horizontal steps, and a
    /// length of 0 adds nothing.
    /// </summary>
    public void CreateRawBytesInput( IBnVariablePaths RawBytes, int length )
    {
      for ( int i = 0; i < length; i++ )
      {
        IBnVariable rawVariable = RawBytes.Item( i );

        renderer.AddAlphaNumericHexInput( rawVariable );

        tracker.IncrementHorizontalPosition();
      }
    }

    #endregion

    #region Multibyte CRC

    /// <summary>
    /// Works like CreateCRCAlg, but with the CRC Dyn Alg caption.
    /// </summary>
    public void CreateCRCDynAlg( IBnVariable var, List<string> crcNames, List<double> crcValues )
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateCRCDynAlg_CRC_Dyn__Alg_ );//CRC Dyn Alg

      tracker.IncrementVerticalPosition();

      renderer.AddSelectionBox( var, crcNames, crcValues );
    }

    public void CreateHeaderGWSource()
    {
      renderer.AddLabel( Resources.DISPLAYNAME_MessageTXElementGenerator_CreateHeaderGWSource_Gateway_Source );//"Gateway Source";
    }

    #endregion

    #endregion
  }
}
