// Stand-in for the host's automation enums (cell, caption and unit kinds of the bus instrument, write mode, selection border).
namespace torneTec.ToolAutomation.ControlDeskNG
{
    /// <summary>
    /// Kind of a bus grid cell as automation sees it; one member per kind of grid cell.
    /// </summary>
    public enum BusCellType
    {
        Empty,
        Text,
        MultiStateLED,
        MultiStateBackgroundLED,
        AlphaNumericInput,
        AlphaNumericDisplay,
        SelectionBox,
        CheckBox,
        PushButton,
        SelectionDisplay
    }

    /// <summary>
    /// Kind of a grid or global caption; each kind has several names of the same value.
    /// </summary>
    public enum BusCaptionType
    {
        SimpleText = 0,
        BusText = 0,
        btStandardTextLED = 0,
        MultiStateLEDFromScript = 1,
        biCapMultiStateLed = 1
    }

    public enum BusUnitMode
    {
        Physical,
        Raw,
        Percent
    }
}

namespace torneTec.Common.Automation.Enums
{
    public enum WriteMode
    {
    }

    public enum SelectionBorderStyle
    {
    }
}
