// Stand-in for the host's variable grid automation: reading and writing a variable's value as an object.
namespace torneTec.Visualization.Instruments.VariableGrid.Instrument.Automation
{
    public interface IValueAccessAsObject
    {
        object Value { get; set; }
    }
}
