#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument.InternalInterfaces;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.InternalInterface;

#endregion

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common
{
    /// <summary>
    /// Helper methods for navigating the BusNavigator object model.
    /// </summary>
    public static class ObjectModelHelper
    {
        static string m_SDFFilePath;
        readonly static string[] m_DataSourceName = new string[] { "Manip", "Cnt", "Tgl", "Par", "Err", "DynVal", "IN" };
        static string UnderScore = "_";

        /// <summary>
        /// Gets the names and indices of the network nodes of the message's communication matrix.
        /// </summary>
        /// <param name="bnMessage">The bn message.</param>
        /// <param name="ecuNames">Receives the node names.</param>
        /// <param name="ecuValues">Receives the node indices.</param>
        public static void GetECUInfo(IBnMessage bnMessage, List<string> ecuNames, List<double> ecuValues)
        {
            // Returns without touching either list when the message is null or no communication
            // matrix is found.
            IBnCommunicationMatrix iBnCommunicationMatrix = GetMessageCommMatrix(bnMessage);
            if (iBnCommunicationMatrix == null)
                return;

            if (iBnCommunicationMatrix.NetworkNodes != null)
            {
                if (iBnCommunicationMatrix.NetworkNodes.Count > 0)
                {
                    IBnNetworkNodes iBnNetworkNodes = iBnCommunicationMatrix.NetworkNodes;

                    // ecuNames and ecuValues are filled in step, so index i in both lists refers
                    // to the same node. Null nodes are skipped in both lists.
                    foreach (IBnNetworkNode iBnNetworkNode in iBnNetworkNodes)
                    {
                        if (iBnNetworkNode == null)
                            continue;


                        // The node index is widened to double so it can sit next to the other
                        // numeric value lists used by the grid.
                        double netNodeIndex = Convert.ToDouble(iBnNetworkNode.NetworkNodeIndex);

                        ecuNames.Add(iBnNetworkNode.Name);
                        ecuValues.Add(netNodeIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the list.
        /// </summary>
        /// <param name="strings">The strings.</param>
        /// <returns></returns>
        public static List<string> GetList(IBnStrings strings)
        {
            List<string> list = new List<string>();
            // Copies the strings in enumeration order. Duplicates are kept as they are.
            foreach (string str in strings)
            {
                list.Add(str);
            }

            return list;
        }

        /// <summary>
        /// Gets the variation switch values 1 to sourceCount.
        /// </summary>
        /// <param name="sourceCount">The source count.</param>
        /// <returns></returns>
        public static List<double> GetVarSwitchValue(int sourceCount)
        {
            List<double> sourceInfo = new List<double>();
            // Produces 1..sourceCount. For example, 3 gives [1, 2, 3]. Zero or a negative count
            // gives an empty list, not null.
            for (int i = 0; i < sourceCount; i++)
                sourceInfo.Add(i + 1);
            return sourceInfo;
        }

        /// <summary>
        /// Gets the data source.
        /// </summary>
        /// <param name="iBnDataSources">The i bn data sources.</param>
        /// <param name="sourceName">Name of the source.</param>
        /// <returns></returns>
        public static IBnDataSource GetDataSource(this IBnDataSources iBnDataSources, string sourceName)
        {
            IBnDataSource iBnDataSource = null;
            // The name comparison ignores case. The loop never breaks, so when several sources
            // match, the last one wins. With no match the result is null.
            foreach(IBnDataSource iBnSource in iBnDataSources)
            {
                if(string.Compare(iBnSource.Name, sourceName, true) == 0)
                    iBnDataSource = iBnSource;
            }
            return iBnDataSource;   
        }

        /// <summary>
        /// Message Layout Caption generation
        /// </summary>
        /// <param name="messageName"></param>
        /// <param name="messageID"></param>
        /// <returns></returns>
        public static string MsgLayoutCaptionName(string messageName, uint messageID)
        {
            string messageIdStr = GetMessageIdentifierString(messageName, messageID);
            // For example, name "EngData" with ID 291 gives "MESSAGE : EngData    ID : 0x123",
            // with four spaces before ID.
            return "MESSAGE : " + messageName + "    ID : " + messageIdStr;
        }

        /// <summary>
        /// Get Message Identifier
        /// </summary>
        /// <param name="messageName"></param>
        /// <param name="messageID"></param>
        /// <returns></returns>
        public static string GetMessageIdentifierString(string messageName, uint messageID)
        {
            // A fixed en-US culture keeps the hex digits the same on every machine culture. "X"
            // gives uppercase hex with no padding, so 291 becomes "0x123".
            NumberFormatInfo numberFormatInfo = new CultureInfo("en-US", false).NumberFormat;
            return "0x" + messageID.ToString("X", numberFormatInfo);
        }

        /// <summary>
        /// Message Layout CaptionName
        /// </summary>
        /// <param name="messageName"></param>
        /// <param name="messageID"></param>
        /// <returns></returns>
        public static String GetMssageLayoutCaptionName(string messageName, uint messageID)
        {
            return MsgLayoutCaptionName(messageName, messageID);
        }

        /// <summary>
        /// TX Status Layout Captionname
        /// </summary>
        /// <param name="databaseName"></param>
        /// <returns></returns>
        public static string GetTXStatusLayoutCaptionName(string databaseName)
        {
            return "_all_msg_" + databaseName;
        }

        /// <summary>
        /// SDF File Path
        /// </summary>
        /// <param name="sdfFilePath"></param>
        public static void SetSDFFilePath(string sdfFilePath)
        {
            m_SDFFilePath = sdfFilePath;
        }

        /// <summary>
        /// Gets the network node.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <returns>Network node</returns>
        public static IBnNetworkNode GetNetworkNode(ICANMessage m)
        {
            // Only a channel parent is accepted. Any other parent type gives null instead of
            // throwing.
            IBnChannel bnChannel = m.Parent as IBnChannel;
            if (bnChannel == null)
                return null;

            // This is a hard cast, so a channel whose parent is not a network node throws
            // InvalidCastException rather than returning null.
            IBnNetworkNode bnNetworkNode = (IBnNetworkNode)bnChannel.Parent;
            if (bnNetworkNode == null)
                return null;

            return bnNetworkNode;
        }

        /// <summary>
        /// Get IBnMessage
        /// </summary>
        /// <param name="signal"></param>
        /// <returns></returns>
        public static IBnMessage GetMessage(IBnPhysicalSignal signal)
        {
            return (IBnMessage)signal.Parent;
        }

        /// <summary>
        /// Gets the network node.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <returns>Network node</returns>
        public static IBnNetworkNode GetNetworkNode(ILINMessage m)
        {
            IBnNetworkNode node = null;
            IBnCommunicationMatrix comm = m.Parent as IBnCommunicationMatrix;
            if (comm != null)
            {
                IBnNetworkNodes networkNodes = comm.NetworkNodes;
                if (networkNodes != null && networkNodes.Count > 0)
                {
                    // SendECU is used only when it is an ArrayList. Any other collection type
                    // gives null.
                    ArrayList array = m.SendECU as ArrayList;

                    if (array != null && array.Count > 0)
                    {
                        // break leaves only the inner node loop, so every sending ECU is checked.
                        // The node matched by the last ECU in the list wins. Names are compared
                        // ignoring case.
                        foreach (string ecu in array)
                        {
                            foreach (IBnNetworkNode n in networkNodes)
                            {
                                if (string.Compare(ecu, n.Name, true) == 0)
                                {
                                    node = n;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return node;
        }

        /// <summary>
        /// Gets the controller.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns>Controller</returns>
        public static IBnController GetController(IBnNetworkNode node)
        {
            // Hard casts. A parent of another type throws, while a null parent returns null.
            IBnCommunicationMatrix comm = (IBnCommunicationMatrix)node.Parent;
            if (comm == null)
                return null;

            IBnController con = (IBnController)comm.Parent;
            if (con == null)
                return null;

            return con;
        }

        /// <summary>
        /// Gets the controller.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <returns>Controller</returns>
        public static IBnController GetController(IBnCommunicationMatrix m)
        {
            IBnController con = (IBnController)m.Parent;
            if (con == null)
                return null;

            return con;
        }

        /// <summary>
        /// Gets the controller variable.
        /// </summary>
        /// <param name="bnMessage">The bn message.</param>
        /// <returns>Bn Variable</returns>
        public static IBnVariable GetControllerInfo(IBnMessage bnMessage)
        {
            IBnVariable iBnVar = null;
            IBnCommunicationMatrix iBnCommunicationMatrix = null;
            // Any exception from the lookup, including a null matrix from GetMessageCommMatrix, is
            // swallowed and yields null.
            try
            {
                iBnCommunicationMatrix = GetMessageCommMatrix(bnMessage);
                if (iBnCommunicationMatrix.VariableInfo != null)
                {
                    if (iBnCommunicationMatrix.VariableInfo.VariationRead != null)
                    {
                        iBnVar = iBnCommunicationMatrix.VariableInfo.VariationRead;
                    }
                }
            }
            catch (System.Exception)
            {
                // Ignore exception and return null value as controller not present
            }

            return iBnVar;
        }

        /// <summary>
        /// Gets the com matrix var value.
        /// </summary>
        /// <param name="bnMessage">The bn message.</param>
        /// <returns>Comm Matrix Value</returns>
        public static double GetCommMatrixVarValue(IBnMessage bnMessage)
        {
            // GetParent can return null here, and nothing is checked before VariationValue is
            // read.
            IBnCommunicationMatrix matrix = GetParent<IBnCommunicationMatrix>(bnMessage);
            return Convert.ToDouble(matrix.VariationValue);
        }

        /// <summary>
        /// Gets the com matrix var value.
        /// </summary>
        /// <param name="bnCommunicationMatrix">The communication matrix.</param>
        /// <returns>Comm Matrix Value</returns>
        public static double GetCommMatrixVarValue(IBnCommunicationMatrix bnCommunicationMatrix)
        {
            // -1 is the result for a null matrix.
            double value = -1;
            if (bnCommunicationMatrix != null)
            {
                value = Convert.ToDouble(bnCommunicationMatrix.VariationValue);
            }
            return value;
        }

        /// <summary>
        /// Gets the com matrix TRC path info.
        /// </summary>
        /// <param name="bnMessage">The bn message.</param>
        /// <returns>TRC path info</returns>
        public static string GetCommMatrixTRCPathInfo(ICANMessage bnMessage, string instName)
        {
            IBnCommunicationMatrix matrix = GetParent<IBnCommunicationMatrix>(bnMessage);
            return GetCommMatrixTRCPathInfo(matrix, instName);
        }

        /// <summary>
        /// Gets the com matrix TRC path info.
        /// </summary>
        /// <param name="bnCommMatrix">The communication matrix.</param>
        /// <returns>TRC path info</returns>
        public static string GetCommMatrixTRCPathInfo(IBnCommunicationMatrix bnCommMatrix, string instName)
        {
            string value = string.Empty;
            // Returns an empty string when there is no variable info, for an unknown instName, or
            // when the matching variable is null.
            if (bnCommMatrix.VariableInfo == null)
                return value;
            // The match ignores case because instName is upper-cased before the switch.
            switch (instName.ToUpper())
            {
                case "GLOBALENABLE":
                    if (bnCommMatrix.VariableInfo.GlobalEnable != null)
                        value = bnCommMatrix.VariableInfo.GlobalEnable.TrcPath;
                    break;
                case "GLOBALENABLETX":
                    if (bnCommMatrix.VariableInfo.GlobalEnableTx != null)
                        value = bnCommMatrix.VariableInfo.GlobalEnableTx.TrcPath;
                    break;
            }
            return value;
        }

        /// <summary>
        /// Determines whether [is VNP present] [the specified bn message].
        /// </summary>
        /// <param name="bnMessage">The bn message.</param>
        /// <returns>
        /// <c>true</c> if [is VNP present] [the specified bn message];
        /// otherwise, <c>false</c>.
        /// </returns>
        public static bool IsVNPPresent(ICANMessage bnMessage)
        {
            bool value = false;

            if (bnMessage.PhysicalSignals != null && bnMessage.PhysicalSignals.Count > 0)
            {
                IBnPhysicalSignals signals = bnMessage.PhysicalSignals;
                
                // Stops at the first signal that has at least one value/name pair. No signals, or
                // a null collection, gives false.
                foreach (IBnCANPhysicalSignal signal in signals)
                {
                    if (GetVNPDetails(signal))
                    {
                        value = true;
                        break;
                    }

                }

            }
            return value;
        }

        /// <summary>
        /// Gets the mode.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <param name="p">The p.</param>
        /// <param name="isFreeRaw">if set to <c>true</c> [is free raw].</param>
        /// <returns>signal mode</returns>
        public static SignalMode GetMode(IBnCANMessage m, IBnCANPhysicalSignal p, bool isFreeRaw)
        {
            // The mode signal is matched by name ignoring case, and that check comes first. So a
            // mode signal is ModeManager even in a free raw message or with ModeIndex -1.
            if (m.ModeSignal != null && p.Name.ToLower() == m.ModeSignal.Name.ToLower())
            {
                return SignalMode.ModeManager;
            }
            else if (isFreeRaw || p.ModeIndex == -1)
            {
                return SignalMode.ModeIndependet;
            }

            return SignalMode.ModeDependent;
        }

        /// <summary>
        /// Gets the first parent.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="o">object</param>
        /// <returns></returns>
        public static T GetFirstParent<T>(object o) where T : class
        {
            // Climbs the parent chain until it reaches an object of type T, or an object that is
            // not IChildInternal, or null. The object passed in counts as its own first candidate,
            // so an object that is already T is returned unchanged.
            while (o != null && !(o is T)
                   && o is IChildInternal)
            {
                o = (o as IChildInternal).Parent;
            }
            if (o is T)
                return (T)o;
            return null;
        }


        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="o">The o.</param>
        /// <returns></returns>
        public static T GetParent<T>(this object o) where T : class
        {
            // Unlike GetFirstParent, this keeps climbing past the first T ancestor and returns the
            // outermost T in an unbroken run of T parents. For example, if a matrix is nested in a
            // matrix, the outer one is returned.
            while (o != null && o is IChildInternal)
            {
                IChildInternal child = (IChildInternal)o;

                if (child is T)
                {
                    // The climb stops at the first parent that is not T, or whose parent is null,
                    // so the result is always a T and never null once a T has been found.
                    while (child != null && child.Parent != null && child.Parent is T)
                    {
                        // If the parent is T but not IChildInternal, child becomes null and
                        // (T)null is returned.
                        child = (IChildInternal)(child.Parent is IChildInternal ? child.Parent : null);
                    }
                    return (T)child;
                }
                // Objects that are not T are skipped here. If the chain leaves IChildInternal
                // before a T appears, the loop ends and null is returned.
                o = (o as IChildInternal).Parent;
            }
            return null;
        }
        /// <summary>
        ///  Get parent comm Matrix for capture message
        /// </summary>
        /// <param name="bnMessage"></param>
        /// <returns></returns>
        static IBnCommunicationMatrix GetCommMatrixForCaptureMsg(IBnMessage bnMessage)
        {
            IBnCommunicationMatrix bnCommMatrix = null;

            // Returns a matrix only when it is the immediate parent. Any deeper ancestor is
            // ignored and null is returned.
            if (bnMessage.Parent is IBnCommunicationMatrix)
            {
                bnCommMatrix = (bnMessage.Parent) as IBnCommunicationMatrix;
            }

            return bnCommMatrix;
        }

        /// <summary>
        /// Gets the parent comm Matrix
        /// </summary>
        /// <param name="bnMessage"></param>
        /// <returns></returns>
        public static IBnCommunicationMatrix GetMessageCommMatrix(IBnMessage bnMessage)
        {
            IBnCommunicationMatrix bnCommMatrix = null;
            if (bnMessage != null)
            {
                // Capture messages are looked up only through their direct parent. Every other
                // message type uses GetParent, which returns the outermost matrix in a nested
                // chain.
                if (bnMessage.MessageType == MessageType.CaptureMessage)
                {
                    bnCommMatrix = GetCommMatrixForCaptureMsg(bnMessage);
                }
                else
                {
                    bnCommMatrix = GetParent<IBnCommunicationMatrix>(bnMessage);
                }
            }
            return bnCommMatrix;
        }

        /// <summary>
        /// Gets the CRC source values.
        /// </summary>
        /// <param name="sourceMessageCount">The source message count.</param>
        /// <returns></returns>
        public static List<double> GetCRCSourceValues(int sourceMessageCount)
        {
            // Unlike GetVarSwitchValue, a count below 1 gives null here, not an empty list.
            // Otherwise the result is 1..count.
            if (sourceMessageCount < 1)
                return null;
            List<double> sourceInfo = new List<double>();

            for (int i = 0; i < sourceMessageCount; i++)
                sourceInfo.Add(i + 1);
            return sourceInfo;
        }

        /// <summary>
        /// Gets the com matrix CR cs.
        /// </summary>
        /// <param name="bnMessage">The bn message.</param>
        /// <returns></returns>
        public static List<string> GetCommMatrixCRCs(IBnMessage bnMessage)
        {
            List<string> names = new List<string>();
            // Any failure while enumerating, such as a null CheckSumAlgorithm, gives whatever
            // names were collected so far, possibly an empty list.
            try
            {
                foreach (IBnDataSource ds in bnMessage.CheckSumAlgorithm)
                {
                    names.Add(ds.Name);
                }
            }
            catch
            { 
            }

            return names;
        }

        /// <summary>
        /// Gets the VNP details.
        /// </summary>
        /// <param name="phySignal">The phy signal.</param>
        public static bool GetVNPDetails(IBnCANPhysicalSignal phySignal)
        {
            return (phySignal.ValueNamePairs != null && phySignal.ValueNamePairs.Count > 0);
        }

        /// <summary>
        /// Determines whether free raw message.
        /// </summary>
        public static bool IsFreeRawMessage(IBnMessage bnMessage)
        {
            return bnMessage.MessageType == MessageType.FreeRawMessage;

        }

        /// <summary>
        /// Determines whether capture message.
        /// </summary>
        public static bool IsCaptureMessage(IBnMessage bnMessage)
        {
            return bnMessage.MessageType == MessageType.CaptureMessage;

        }

        /// <summary>
        /// Checks the const.
        /// </summary>
        /// <param name="phySignals">The phy signals.</param>
        /// <returns></returns>
        public static bool IsConstPresent(IBnPhysicalSignals phySignals)
        {
            // These flag checks return true on the first signal that has the flag set. An empty
            // collection gives false.
            foreach (IBnPhysicalSignal physignal in phySignals)
            {
                if (physignal.IsConstantInputEnabled)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the dyn val.
        /// </summary>
        /// <param name="physicalSignals">The phy signals.</param>
        /// <returns>If Dynamic value is present</returns>
        public static bool IsDynValPresent(IBnPhysicalSignals physicalSignals)
        {
            foreach (IBnPhysicalSignal physignal in physicalSignals)
            {
                if (physignal.IsDynamicValueEnabled)
                    return true;
            }
            return false;

        }

        /// <summary>
        /// Check Is error present.
        /// </summary>
        /// <param name="physicalSignals">The phy signals.</param>
        /// <returns>Is Error is present</returns>
        public static bool IsErrPresent(IBnPhysicalSignals physicalSignals)
        {
            foreach (IBnPhysicalSignal physignal in physicalSignals)
            {
                if (physignal.IsErrorEnabled)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Check Data Source Present.
        /// </summary>
        /// <param name="physicalSignals">The phy signals.</param>
        /// <returns>If data source is present</returns>
        public static bool IsDataSourcePresent(IBnPhysicalSignals physicalSignals)
        {
            foreach (IBnPhysicalSignal physignal in physicalSignals)
            {
                if (physignal.IsDataSourceSelectionEnabled)
                    return true;
            }
            return false;

        }

        /// <summary>
        /// Checks whether gateway is enabled for any signal.
        /// </summary>
        /// <param name="physicalSignals">The phy signals.</param>
        /// <returns>Is gateway present</returns>
        public static bool IsGatewayPresent(IBnPhysicalSignals physicalSignals)
        {
            // Each element is cast to IBnCANPhysicalSignal by foreach, so a non-CAN signal in the
            // collection throws InvalidCastException.
            foreach (IBnCANPhysicalSignal physignal in physicalSignals)
            {
                if (physignal.IsGatewayEnabled)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Is Gateway Source Present
        /// </summary>
        /// <param name="bnMessage"></param>
        public static bool IsGatewaySourcePresent(ICANMessage bnMessage)
        {
            // Uses the outermost communication matrix. A message with no matrix counts as having
            // no gateway source.
            IBnCommunicationMatrix commMatrix = GetParent<IBnCommunicationMatrix>(bnMessage);

            if (commMatrix == null)
            {
                return false;
            }

            return commMatrix.IsGatewayEnabled;
        }

        /// <summary>
        /// Is Gateway Present
        /// </summary>
        /// <param name="physicalSignal"></param>
        public static bool IsGatewayPresent(IBnPhysicalSignal physicalSignal)
        {
            // Names are compared ignoring case. The signal has a gateway if any of its data
            // sources matches either name.
            string[] dataSourceNames = new string[2] { "Input/Gateway", "Constant/Gateway" };

            return CheckDataSources(physicalSignal.DataSources, dataSourceNames);
        }

        /// <summary>
        /// Is Dynamic Value Present
        /// </summary>
        /// <param name="datasources"></param>
        public static bool IsDynValPresent(IBnDataSources datasources)
        {
            bool isDynValPresent = false;

            foreach (IBnDataSource dataSource in datasources)
            {
                // Both spellings are accepted, ignoring case.
                if (string.Compare(dataSource.Name, "DynValue", true) == 0 ||
                    string.Compare(dataSource.Name, "DynVal", true) == 0)
                {
                    isDynValPresent = true;
                    break;
                }
            }


            return isDynValPresent;
        }

        /// <summary>
        /// Check Data Sources
        /// </summary>
        /// <param name="physicalSignals"></param>
        private static bool CheckDataSources(IBnPhysicalSignals physicalSignals, string[] dataSourceNames)
        {
            bool isDataSourcePresent = false;

            // A signal whose DataSources is empty is skipped. A null DataSources still reaches the
            // inner check.
            foreach (IBnPhysicalSignal phySignal in physicalSignals)
            {
                if (phySignal.DataSources != null)
                {
                    if (phySignal.DataSources.Count < 1)
                        continue;
                }

                if (CheckDataSources(phySignal.DataSources, dataSourceNames))
                {
                    isDataSourcePresent = true;
                    break;
                }
            }
            return isDataSourcePresent;
        }

        /// <summary>
        /// Check Data Sources
        /// </summary>
        /// <param name="bnDataSources"></param>
        private static bool CheckDataSources(IBnDataSources bnDataSources, string[] dataSourceNames)
        {
            bool bDataSourcePresent = false;

            #region check_Manip_Datasource

            // break leaves only the inner loop, but once the flag is set it stays true, so the
            // result is true if any name matches any source.
            foreach (string dataSourceName in dataSourceNames)
            {
                foreach (IBnDataSource bSource in bnDataSources)
                {
                    if (bSource.Name.ToUpper() == dataSourceName.ToUpper())
                    {
                        bDataSourcePresent = true;
                        break;
                    }
                }
            }
            #endregion

            return bDataSourcePresent;
        }

        /// <summary>
        /// Check Const Data Sources
        /// </summary>
        /// <param name="physicalSignals"></param>
        private static bool CheckConstSources(IBnPhysicalSignals physicalSignals, string[] dataSourceNames)
        {
            bool isDataSourcePresent = false;

            foreach (IBnPhysicalSignal phySignal in physicalSignals)
            {
                // A signal with no "IN" source counts as present straight away.
                if (CheckIfINNotPresent(phySignal))
                {
                    isDataSourcePresent = true;
                    break;
                }
                if (CheckConstSources(phySignal.DataSources, dataSourceNames))
                {
                    isDataSourcePresent = true;
                    break;
                }
            }

            return isDataSourcePresent;
        }

        private static bool CheckIfINNotPresent(IBnPhysicalSignal phySignal)
        {
            bool retVal = true;
            string[] arry = new string[] { "IN" };
            // Uses the same case-insensitive name match as CheckDataSources.
            if (CheckDataSources(phySignal.DataSources, arry)) // if in is present this method will not return true.
            {
                retVal = false;
            }

            return retVal;
        }
        /// <summary>
        /// Check Const Data Sources
        /// </summary>
        /// <param name="bnDataSources"></param>
        private static bool CheckConstSources(IBnDataSources bnDataSources, string[] dataSourceNames)
        {
            bool bDataSourcePresent = false;
            foreach (string dataSourceName in dataSourceNames)
            {
                foreach (IBnDataSource bSource in bnDataSources)
                {
                    if (dataSourceName.ToUpper() == "IN" && bSource.Name.ToUpper() != dataSourceName.ToUpper())
                    {
                        bDataSourcePresent = true;
                        break;
                    }
                    else if (bSource.Name.ToUpper() == dataSourceName.ToUpper())
                    {
                        bDataSourcePresent = true;
                        break;
                    }
                }
            }
            return bDataSourcePresent;
        }

        /// <summary>
        /// Get Layout names
        /// </summary>
        /// <param name="bnMessage"></param>
        /// <param name="messageDirection"></param>
        /// <returns></returns>
        public static string GetLayoutName(IBnMessage bnMessage, Direction messageDirection)
        {
            string name = string.Empty;
            // Any direction other than Transmit or Receive gives an empty name.
            if (messageDirection == Direction.Transmit)
            {
                name = GetTXLayoutName(bnMessage);
            }
            if (messageDirection == Direction.Receive)
            {
                name = GetRXLayoutName(bnMessage);
            }

            return name;
        }
        /// <summary>
        /// Get TX Layoutname
        /// </summary>
        /// <param name="bnMessage"></param>
        /// <returns></returns>
        private static string GetTXLayoutName(IBnMessage bnMessage)
        {
            string name = string.Empty;
            name += "tx";
            name += GetLayoutRemainingString(bnMessage);
            return name;
        }

        /// <summary>
        /// Get RX LayoutName
        /// </summary>
        /// <param name="bnMessage"></param>
        /// <returns></returns>
        private static string GetRXLayoutName(IBnMessage bnMessage)
        {
            string name = string.Empty;
            name += "rx";
            name += GetLayoutRemainingString(bnMessage);
            return name;
        }
        /// <summary>
        /// Get Layout names
        /// </summary>
        /// <param name="bnMessage"></param>
        /// <returns></returns>
        private static string GetLayoutRemainingString(IBnMessage bnMessage)
        {
            string name = string.Empty;
            // For example, a transmit message "EngData" with ID 291 under matrix "Body" gives
            // "tx_0x123_EngData_Body".
            name = name + UnderScore + GetMessageIdentifierString(bnMessage.Name, Convert.ToUInt32(bnMessage.ID));
            name = name + UnderScore + bnMessage.Name;
            // A message whose parent is not a channel (a capture or LIN message under its matrix),
            // or a null parent, ends the name early without the matrix part.
            IBnChannel bnChannel = bnMessage.Parent as IBnChannel;
            if (bnChannel == null)
                return name;
            IBnNetworkNode bnNetworkNode = (IBnNetworkNode)bnChannel.Parent;
            if (bnNetworkNode == null)
                return name;

            IBnCommunicationMatrix bnCommunicationMatrix = (IBnCommunicationMatrix)bnNetworkNode.Parent;
            if (bnCommunicationMatrix == null)
                return name;
            name = name + UnderScore + bnCommunicationMatrix.Name;
            return name;
        }

        public static void CloseMessageLayout(IBnMessage bnMessage, Direction direction)
        {
            try
            {
                // The computed name is not used. The only effect is that exceptions from building
                // the name reach the caller.
                GetLayoutName(bnMessage, direction);
            }
            catch 
            {
                throw;
            }
        }

        /// <summary>
        /// Gets the SDF file path.
        /// </summary>
        public static string SDFFilePath
        {
            // Null until SetSDFFilePath is called. The value is static, so it is shared by all
            // callers.
            get { return m_SDFFilePath; }
        }

        public static  string[] DataSourceNames
        {
            // Returns the shared static array itself, so any change a caller makes to it is seen
            // by every later caller.
            get { return m_DataSourceName; }
        }

    }
}
