/*
 * Contract for emitting the cells of one CAN signal row, with one method per column kind, each
 * taking the physical signal being laid out.
 */
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.CANImplementation
{
    public interface ICANSignalRowGenerator
    {

        void GenerateMessageName(IBnCANPhysicalSignal phySignal);

        /// <summary>
        /// Only the name, constant, value and dynamic-error methods take the freeRaw flag; the
        /// other column methods take the signal alone.
        /// </summary>
        void GenerateName(IBnCANPhysicalSignal phySignal, bool freeRaw);
        void GenerateSrcSelection(IBnCANPhysicalSignal phySignal);
        void GenerateConst(IBnCANPhysicalSignal phySignal, bool freeRaw);
        void GenerateVNPSelection(IBnCANPhysicalSignal phySignal);
        void GenerateValue(IBnCANPhysicalSignal phySignal, bool freeRaw);
        void GenerateVNP(IBnCANPhysicalSignal phySignal);

        void GenerateGw(IBnCANPhysicalSignal phySignal);
        void GenerateGwSrc(IBnCANPhysicalSignal phySignal);

        void GenerateErr(IBnCANPhysicalSignal phySignal);
        void GenerateDynCnt(IBnCANPhysicalSignal phySignal);
        void GenerateDynError(IBnCANPhysicalSignal phySignal, bool freeRaw);

    }
}
