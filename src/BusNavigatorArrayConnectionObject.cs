using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using torneTec.Visualization.Instruments.ArrayInstruments;
using torneTec.Visualization.Layouter;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.Visualization.Instruments.VariableGrid.API;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Messages;




namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
    [Serializable]
    public class BusNavigatorArrayConnectionObject : ArrayConnectionObject, ISerializable
    {
        public BusNavigatorArrayConnectionObject(ConnectableInstrument owner) : base(owner) { }

        #region Serialisation/Deserialisation

        //constructor for deserialisation
        protected BusNavigatorArrayConnectionObject(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // do not serialise here!!! use GetObjectData instead!
        }

        // override this function to add classmember values to serialise at derived class levels
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data must be written first; the version entry lets later loaders tell this
            // layout apart from others.
            base.GetObjectData(info, context);
            info.AddValue("BusNavigatorArrayConnectionObjectVersion", 1);
        }

        #endregion

        #region virtual method overrides
        /// <summary>
        /// Left empty so the array object offers no context menu items of its own.
        /// </summary>
        protected override void FillContextMenu(ref ContextMenuStrip toFill, Point point, DragEventArgs e)
        {
        }

        //this function encapsulates the use of dynamic_cast within the active dTool
        private ConnectionObject ActiveSubInstrumentConnectionObject
        {
            // Every call forwards to the connection object of the sub-instrument active at that
            // moment, so results follow the active tab.
            get
            {
                return ((BusNavigatorInstrumentConnectionObject)
                                                ((ConnectableInstrument)((BusNavigatorArrayInstrument)ArrayInstrument).ActiveSubInstrument).ConnectionObject);
            }
        }

        /// <summary>
        /// Check whether ourself can connect to given VarInfos (ReadVars/WriteVars DragDrop to us)
        /// Overload this method to check for special requirements of your instrument
        /// e.g.: We need all vars to be of same datatype (because of a graph with fixed datatype)
        /// </summary>
        /// <param name="keyState"></param>
        /// <param name="xCoord"></param>
        /// <param name="yCoord"></param>
        /// <param name="variables"></param>
        /// <returns>true, if we can support all variables</returns>
        protected override bool VariablesAreSupported(int keyState, int xCoord, int yCoord, torneTec.Common.VariableAccessLib.IVaVariableInfos variables)
        {
            //BusNavigatorRXInstrument variables can be connected disregarding the InstrumentID
            return true;
        }
        /// <summary>
        /// Check whether ourself can connect to given VarInfos (ReadVars/WriteVars DragDrop to us)
        /// Overload this method to check for special requirements of your instrument
        /// e.g.: We need all vars to be of same datatype (because of a graph with fixed datatype)
        /// </summary>
        /// <param name="variables"></param>
        /// <returns>true, if we can support all variables</returns>
        public override bool VariablesAreSupported(torneTec.Common.VariableAccessLib.IVaVariableInfos variables)
        {
            //BusNavigatorRXInstrument variables can be connected disregarding the InstrumentID
            return true;
        }
        /// <summary>
        /// Return all VariableManagers that are associated with this ArrayConnectionObject
        /// </summary>
        /// <returns></returns>
        protected override VariableManagerCollection GetAllVariableManagers()
        {
            // Returns only the active sub-instrument's managers, not those of every
            // sub-instrument.
            return ActiveSubInstrumentConnectionObject.GetAllVariableManagersInternal();
        }


        /// <summary>
        /// For some special cases you need to know the selection state of your single instruments.
        /// Let your SubInstrumentConnectionObjects attach to the SelectedChanged event of your SubInstrument!
        /// But this method is useful for retrieving all VariableManagers that are selected at the moment.
        /// </summary>
        /// <returns></returns>
        protected override VariableManagerCollection GetSelectedVariableManagers()
        {
            return ActiveSubInstrumentConnectionObject.GetSelectedVariableManagersInternal();
        }

        /// <summary>
        /// Connect with variables given by VarInfos structure (ReadVars/WriteVars DragDrop)
        /// Attention!!! Only use AssignVariable here! (no AssignCandidate,...)
        /// </summary>
        /// <param name="variables"></param>
        public override void ConnectWithVariables(torneTec.Common.VariableAccessLib.IVaVariableInfos variables)
        {
            // Variables go only to the active sub-instrument.
            ActiveSubInstrumentConnectionObject.ConnectWithVariables(variables);
        }

        /// <summary>
        /// Connect with variables given by VarInfos structure (ReadVars/WriteVars DragDrop)
        /// Attention!!! Only use AssignVariable here! (no AssignCandidate,...)
        /// </summary>
        /// <param name="keyState"></param>
        /// <param name="xCoord"></param>
        /// <param name="yCoord"></param>
        /// <param name="variables"></param>
        /// <returns>possible drag result</returns>
        protected override DragDropEffects ConnectWithVariables(int keyState, int xCoord, int yCoord, torneTec.Common.VariableAccessLib.IVaVariableInfos variables)
        {
            //the handling of DragDrop has been performed in the instruments already
            return DragDropEffects.Link;
        }
        #endregion
    }
}
