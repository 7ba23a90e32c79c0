// Stand-in for the host's VariableGrid: the variable managers that bind cells to platform variables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using torneTec.Common.Automation.Enums;
using torneTec.Common.VariableAccessLib;
using torneTec.Visualization.Automation;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.VariableGrid.Instrument.Automation;

namespace torneTec.Visualization.Instruments.VariableGrid.API
{
    [Serializable]
    public abstract class VariableManagerBase : IVariableManager
    {
        [NonSerialized]
        private IVaVariableAccessor mainVariable;

        private string savedPath;

        public bool Disposed { get; private set; }

        public IVaVariableAccessor MainVariable
        {
            get { return mainVariable; }
        }

        public bool IsConnected
        {
            get { return mainVariable != null; }
        }

        /// <summary>Raised when the variable or its value changes.</summary>
        [field: NonSerialized]
        public event EventHandler Changed;

        public virtual void SetMainConnection(IVaVariableAccessor accessor)
        {
            mainVariable = accessor;
            savedPath = accessor == null ? null : accessor.GetVariableInfo().VariablePath;
            OnChanged();
        }

        [NonSerialized]
        private object owner;

        /// <summary>The instrument the manager works for, as Initialize last named it.</summary>
        protected object Owner
        {
            get { return owner; }
        }

        public void Initialize(object clientComponentAccessProvider, object owningInstrumentsAttributes, object globalDisplayFormat, object owner)
        {
            this.owner = owner ?? this.owner;
            VariableStore.ValueChanged -= StoreValueChanged;
            VariableStore.ValueChanged += StoreValueChanged;
        }

        public void SaveConnections()
        {
            savedPath = mainVariable == null ? null : mainVariable.GetVariableInfo().VariablePath;
        }

        public void LoadConnections()
        {
            mainVariable = savedPath == null ? null : VaVariableAccessManager.Instance.GetVariableAccessor(
                VaVariableAccessManager.Instance.GetVariableInfo(savedPath), VaVariableAccessType.VaReadVariable);
            OnChanged();
        }

        [OnDeserialized]
        private void Restored(StreamingContext context)
        {
            Initialize(null, null, null, null);
            LoadConnections();
        }

        public void Dispose()
        {
            VariableStore.ValueChanged -= StoreValueChanged;
            Disposed = true;
        }

        private void StoreValueChanged(string path)
        {
            if (mainVariable != null && mainVariable.GetVariableInfo().VariablePath == path)
                OnChanged();
        }

        protected void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class VariableManagerCollection : List<VariableManagerBase>
    {
    }

    /// <summary>
    /// The variable side of one cell or caption: its main variable and how its value is converted and shown.
    /// </summary>
    [Serializable]
    public class VariableManager : VariableManagerBase, IValueAccessAsObject, ISupportsMainVariableInternal, ICustomValueConversionInternal, IViCustomValueConversion
    {
        public VariableManager()
        {
            Initialize(null, null, null, null);
            Accessor = new VariableAccessor(this);
        }

        /// <summary>The instrument that resolves paths to variables; none for a stand-alone grid.</summary>
        [NonSerialized]
        internal AdapterInterface.IInstrumentAccess InstrumentAccess;

        public VariableAccessor Accessor { get; private set; }

        public WriteMode WriteMode { get; set; }

        public ValueConversionMode ConversionMode { get; set; }

        public DisplayFormatMode DisplayFormatMode { get; set; }

        public UnitAccessor Unit { get; } = new UnitAccessor();

        public Increments Increments { get; } = new Increments();

        public DecDisplayFormat DecDisplayFormat { get; } = new DecDisplayFormat();

        public RangeCheck RangeCheck { get; } = new RangeCheck();

        public ICustomValueConversionInternal CustomValueConversion
        {
            get { return this; }
        }

        public IViValueAdjustmentAndIncrements ValueAdjustmentAndIncrementsAccessor
        {
            get { return Increments; }
        }

        public IViDisplaySettingsAndFormats DisplaySettingsAndFormatsAccessor
        {
            get { return DecDisplayFormat; }
        }

        public IViDisplaySettings DisplaySettingsAccessor
        {
            get { return DecDisplayFormat; }
        }

        /// <summary>The current value of the main variable (0 while none is connected).</summary>
        public double NumericValue
        {
            get
            {
                object v = MainVariable == null ? null : MainVariable.Value;
                try
                {
                    return v == null ? 0.0 : Convert.ToDouble(v, CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                    return 0.0;
                }
            }
        }

        /// <summary>Writes the main variable; does nothing while none is connected.</summary>
        public bool Write(object value)
        {
            if (MainVariable == null)
                return false;
            MainVariable.Value = value;
            return true;
        }

        /// <summary>The value as the cell shows it: number base, precision and unit applied.</summary>
        public string FormatValue(double value)
        {
            string text;
            if (DisplayFormatMode == DisplayFormatMode.Hex)
                text = "0x" + ((long)value).ToString("X");
            else if (DisplayFormatMode == DisplayFormatMode.Bin)
                text = Convert.ToString((long)value, 2);
            else if (DecDisplayFormat.UsePrecision)
                text = value.ToString("F" + DecDisplayFormat.Precision, CultureInfo.InvariantCulture);
            else
                text = value.ToString(CultureInfo.InvariantCulture);

            string unit = Unit.Text;
            return string.IsNullOrEmpty(unit) ? text : text + " " + unit;
        }

        /// <summary>Parses a text typed by the user in the current number base.</summary>
        public double ParseValue(string text)
        {
            text = (text ?? string.Empty).Trim();
            string unit = Unit.Text;
            if (!string.IsNullOrEmpty(unit) && text.EndsWith(unit))
                text = text.Substring(0, text.Length - unit.Length).Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return Convert.ToInt64(text.Substring(2), 16);
            if (DisplayFormatMode == DisplayFormatMode.Hex)
                return Convert.ToInt64(text, 16);
            if (DisplayFormatMode == DisplayFormatMode.Bin)
                return Convert.ToInt64(text, 2);
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        object IValueAccessAsObject.Value
        {
            get { return MainVariable == null ? null : MainVariable.Value; }
            set { Write(value); }
        }

        object ISupportsMainVariableInternal.MainVariable
        {
            get { return MainVariable == null ? null : MainVariable.GetVariableInfo().VariablePath; }
            set
            {
                // an automation client connects through the owning instrument's connection object, where there is one
                var instrument = Owner as torneTec.Visualization.Layouter.ConnectableInstrument;
                var support = instrument == null ? null : instrument.ConnectionObject as torneTec.Visualization.Layouter.IAutomationMainVariableSupport;
                if (support != null)
                    support.ConnectMainVariable(value, this);
                else
                    Accessor.ChangePath(value == null ? null : value is IVaVariableInfo ? ((IVaVariableInfo)value).VariablePath : value.ToString());
            }
        }
    }

    [Serializable]
    public class VariableAccessor : IVariableAccessor
    {
        private readonly VariableManager manager;

        public VariableAccessor(VariableManager manager)
        {
            this.manager = manager;
        }

        public IVaVariableInfo VariableInfo
        {
            get { return manager.MainVariable == null ? null : manager.MainVariable.GetVariableInfo(); }
        }

        /// <summary>Connects the variable of the given path; the hosting instrument resolves it when there is one.</summary>
        public void ChangePath(string path)
        {
            if (string.IsNullOrEmpty(path))
                manager.SetMainConnection(null);
            else if (manager.InstrumentAccess != null)
                manager.InstrumentAccess.EnqeueConnection(manager, path);
            else
                ChangeVariable(VaVariableAccessManager.Instance.GetVariableInfo(path));
        }

        public void ChangeVariable(IVaVariableInfo info)
        {
            manager.SetMainConnection(info == null ? null : VaVariableAccessManager.Instance.GetVariableAccessor(info, VaVariableAccessType.VaReadVariable));
        }
    }

    [Serializable]
    public class UnitAccessor : IUnitAccessor
    {
        public UnitMode Mode { get; set; }

        public string Unit { get; set; }

        /// <summary>The unit text shown behind the value.</summary>
        public string Text
        {
            get
            {
                switch (Mode)
                {
                    case UnitMode.UserDefinedUnit: return Unit;
                    case UnitMode.Percent: return "%";
                    case UnitMode.TCRResolution: return "s";
                    default: return null;
                }
            }
        }
    }

    [Serializable]
    public class Increments : IIncrements, IViValueAdjustmentAndIncrements
    {
        public bool UseCustomIncrements { get; set; }

        public double ConvertedSmall { get; set; } = 1;

        public double ConvertedBig { get; set; } = 10;
    }

    [Serializable]
    public class DecDisplayFormat : IDecDisplayFormat, IViDisplaySettingsAndFormats
    {
        public bool UsePrecision { get; set; }

        public int Precision { get; set; }
    }

    [Serializable]
    public class RangeCheck : IViRangeCheck
    {
    }
}
