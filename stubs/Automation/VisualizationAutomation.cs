// Stand-in for the host's visualization automation value interfaces and the internal "supports" interfaces behind them.
using torneTec.Common.Automation.Enums;

namespace torneTec.Visualization.Automation
{
    public interface IViCustomValueConversion
    {
    }

    public interface IViDisplaySettings
    {
    }

    public interface IViDisplaySettingsAndFormats : IViDisplaySettings
    {
    }

    public interface IViValueAdjustmentAndIncrements
    {
    }

    public interface IViRangeCheck
    {
    }

    public interface IViBorder
    {
    }

    public interface IRectangle
    {
    }

    public interface IBackground
    {
    }

    public interface IViSortedSubInstruments
    {
    }
}

namespace torneTec.Visualization.Automation.Internal
{
    public interface ICustomValueConversionInternal
    {
    }

    public interface ISupportsMainVariableInternal
    {
        object MainVariable { get; set; }
        ICustomValueConversionInternal CustomValueConversion { get; }
    }

    public interface ISupportsValueAdjustmentAndIncrementsInternal
    {
        IViValueAdjustmentAndIncrements ValueAdjustment { get; }
    }

    public interface ISupportsValueAsObjectInternal
    {
        object Value { get; set; }
    }

    public interface ISupportsWriteModeInternal
    {
        WriteMode WriteMode { get; set; }
    }

    public interface ISupportsDisplaySettingsInternal
    {
        IViDisplaySettings DisplaySettings { get; }
    }

    public interface ISupportsDisplaySettingsAndFormatsInternal
    {
        IViDisplaySettingsAndFormats DisplaySettings { get; }
    }

    public interface ISupportsBorderInternal
    {
        IViBorder Border { get; }
    }

    public interface ISupportsCustomColorInternal
    {
        bool UseCustomColors { get; set; }
    }

    public interface ISupportsHeaderInternal
    {
        object Header { get; }
    }

    public interface IZOrderInternal
    {
        void MoveDown();
        void MoveUp();
        void MoveToTop();
        void MoveToBottom();
    }

    public interface IRangeBaseInternal
    {
        double RangeMinSource { get; set; }
        double RangeMaxSource { get; set; }
        double RangeMinConverted { get; set; }
        double RangeMaxConverted { get; set; }
    }

    public interface IRangeIncludeMinMaxInternal
    {
        bool IncludeMin { get; set; }
        bool IncludeMax { get; set; }
    }
}
