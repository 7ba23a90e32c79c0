using System.Linq;
using Xunit;

namespace BusNavigatorInstrument.Tests
{
    public class StartTest
    {
        [Fact]
        public void DroppingEveryItemGivesOneNamedTabPerItem()
        {
            var array = InstrumentHost.CreateArray(out var window);
            using (window)
            {
                InstrumentHost.Drop(array, InstrumentHost.Sample.ViewItems.ToArray());
                var names = Enumerable.Range(0, array.SubInstruments.Count).Select(i => InstrumentHost.Tab(array, i).SubInstrumentDisplayName).OrderBy(n => n);
                Assert.Equal(InstrumentHost.Sample.ViewItems.Select(i => i.ToString()).OrderBy(n => n), names);
            }
        }
    }
}
