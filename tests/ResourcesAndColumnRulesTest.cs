/*
 * Checks the generated resources and the rules for signal grid columns. It covers two resource
 * strings, an icon 16 wide and a bitmap that is not null, the difference and the ordered superset
 * of two column lists, and the display text of a column type.
 */
using System.Collections.Generic;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Common;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Generator.Configuration;
using torneTec.Visualization.Instruments.BusNavigatorInstrument.Properties;
using Xunit;

namespace BusNavigatorInstrument.Tests
{
    public class ResourcesAndColumnRulesTest
    {
        [Fact]
        public void ResourcesGiveStringsAndTheIcon()
        {
            Assert.Equal("CRC", Resources.CANMessageTXLayoutGenerator_GenerateLayout_CRC);
            Assert.Equal("Bus Navigator Array Instrument", Resources.INSTRUMENT_DISPLAYNAME_BusNavigatorArrayInstrument);
            Assert.Equal(16, Resources._021469_16.Width);
            Assert.NotNull(Resources.VariableGrid);
        }

        [Fact]
        public void DifferenceRemovesOneCopyPerItem()
        {
            // Only one copy is removed per item of the second list. From Name, Constant, Name the
            // first Name goes, MessageName is not in the first list and is ignored, and Constant,
            // Name stay in their order.
            var result = DragNDropHelper.GetDifference(
                new List<SignalColumnType> { SignalColumnType.Name, SignalColumnType.Constant, SignalColumnType.Name },
                new List<SignalColumnType> { SignalColumnType.Name, SignalColumnType.MessageName });
            Assert.Equal(new List<SignalColumnType> { SignalColumnType.Constant, SignalColumnType.Name }, result);
        }

        [Fact]
        public void SupersetMergesAndOrdersByColumnOrder()
        {
            // Name is in both lists but appears once, and the comparer, not the input order, sets
            // the result: MessageName, Name, Constant.
            var result = DragNDropHelper.GetSuperset(
                new List<SignalColumnType> { SignalColumnType.Constant, SignalColumnType.Name },
                new List<SignalColumnType> { SignalColumnType.Name, SignalColumnType.MessageName },
                new SignalColumnComparer());
            Assert.Equal(new List<SignalColumnType> { SignalColumnType.MessageName, SignalColumnType.Name, SignalColumnType.Constant }, result);
        }

        [Fact]
        public void DisplayStringComesFromTheAttribute()
        {
            Assert.Equal("Message Name", SignalColumnType.MessageName.GetDisplayString());
        }
    }
}
