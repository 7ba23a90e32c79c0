// Stand-in for the host's platform variable access (torneTec.Common.VariableAccessLib): an in-memory store of values by path.
using System;
using System.Collections.Generic;

namespace torneTec.Common.VariableAccessLib
{
    public enum VaVariableCharacteristicsConstants
    {
        VA_CHARACTERISTIC_SCALAR = 0,
        Scalar = 0,
        VA_CHARACTERISTIC_VALUEBLOCK = 1,
        VA_CHARACTERISTIC_STRUCT = 2,
        VaArrayVariable = 3,
        VaImplicitArrayVariable = 4,
        Read = 5,
        avcReadable = 5,
        Write = 6,
        avcWriteable = 6,
        avcFrameConsistent = 7,
    }

    public enum VaVariableAccessType
    {
        VaReadVariable,
        VaWriteVariable,
    }

    public interface IVaVariableInfo
    {
        string VariablePath { get; }
        VaVariableCharacteristicsConstants VariableCharacteristics { get; }
        void ShowVariableInfo();
    }

    public interface IVaVariableInfos
    {
        int Count { get; }
        IVaVariableInfo Item(int index);
    }

    public interface IVaVariableAccessor
    {
        IVaVariableInfo GetVariableInfo();
        object Value { get; set; }
    }

    /// <summary>
    /// The values of the platform, by variable path. A write is seen by every reader of the same path.
    /// </summary>
    public static class VariableStore
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static event Action<string> ValueChanged;

        public static object Read(string path)
        {
            lock (values)
            {
                object v;
                return path != null && values.TryGetValue(path, out v) ? v : 0.0;
            }
        }

        public static void Write(string path, object value)
        {
            if (path == null)
                return;
            lock (values)
            {
                values[path] = value;
            }
            ValueChanged?.Invoke(path);
        }
    }

    [Serializable]
    public class VaVariableInfo : IVaVariableInfo
    {
        public VaVariableInfo(string path, VaVariableCharacteristicsConstants characteristics = VaVariableCharacteristicsConstants.Scalar)
        {
            VariablePath = path;
            VariableCharacteristics = characteristics;
        }

        public string VariablePath { get; private set; }

        public VaVariableCharacteristicsConstants VariableCharacteristics { get; private set; }

        public void ShowVariableInfo()
        {
            System.Windows.Forms.MessageBox.Show(VariablePath + " = " + VariableStore.Read(VariablePath), "Variable");
        }

        public override string ToString()
        {
            return VariablePath;
        }
    }

    public class VaVariableInfos : List<IVaVariableInfo>, IVaVariableInfos
    {
        public VaVariableInfos(IEnumerable<IVaVariableInfo> infos)
            : base(infos)
        {
        }

        public IVaVariableInfo Item(int index)
        {
            return this[index];
        }
    }

    [Serializable]
    public class VaVariableAccessor : IVaVariableAccessor
    {
        private readonly IVaVariableInfo info;

        public VaVariableAccessor(IVaVariableInfo info)
        {
            this.info = info;
        }

        public IVaVariableInfo GetVariableInfo()
        {
            return info;
        }

        public object Value
        {
            get { return VariableStore.Read(info.VariablePath); }
            set { VariableStore.Write(info.VariablePath, value); }
        }
    }

    /// <summary>
    /// Resolves variable paths of the platform to infos and accessors.
    /// </summary>
    public class VaVariableAccessManager
    {
        public static readonly VaVariableAccessManager Instance = new VaVariableAccessManager();

        public IVaVariableInfo GetVariableInfo(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentException("no variable path given", "path");
            return new VaVariableInfo(path);
        }

        public IVaVariableAccessor GetVariableAccessor(IVaVariableInfo info, VaVariableAccessType type)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            return new VaVariableAccessor(info);
        }
    }
}

/// <summary>How a cell converts the variable's value before showing or writing it.</summary>
public enum ValueConversionMode
{
    Converted,
    None,
}

/// <summary>The number base a cell shows its value in.</summary>
public enum DisplayFormatMode
{
    Dec,
    Hex,
    Bin,
}
