/*
 * LIN version of the signal row generator, with one method per column, each taking the LIN
 * physical signal.
 */
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.LINImplementation
{
    public interface ILINSignalRowGenerator
    {

        void GenerateMessageName(IBnLINPhysicalSignal phySignal);
        /// <summary>
        /// Unlike the CAN generator, there is no freeRaw flag and no gateway or gateway-source
        /// column.
        /// </summary>
        void GenerateName(IBnLINPhysicalSignal phySignal);
        void GenerateSrcSelection(IBnLINPhysicalSignal phySignal);
        void GenerateConst(IBnLINPhysicalSignal phySignal);
        void GenerateValue(IBnLINPhysicalSignal phySignal);

        void GenerateErr(IBnLINPhysicalSignal phySignal);
        void GenerateDynCnt(IBnLINPhysicalSignal phySignal);
        void GenerateDynError(IBnLINPhysicalSignal phySignal);
        void GenerateVNPSelection(IBnLINPhysicalSignal signal);
        void GenerateVNP(IBnLINPhysicalSignal signal);
    }
}
