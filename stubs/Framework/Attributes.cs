// Stand-in for the host's instrument framework: the attributes that describe an instrument type to the layouter and its catalogue.
using System;
using System.Reflection;
using System.Resources;
using torneTec.Common.VariableAccessLib;

namespace torneTec.Visualization.Layouter
{
    /// <summary>
    /// Catalogue entry of an instrument type: names, default extent, icon and the array it lives in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class InstrumentAttributes : Attribute
    {
        public InstrumentAttributes(Type instrumentType)
        {
            InstrumentType = instrumentType;
        }

        public Type InstrumentType { get; private set; }
        public bool CanRead { get; set; }
        public bool CanWrite { get; set; }
        public int DefaultWidth { get; set; }
        public int DefaultHeight { get; set; }
        public int DefaultPositionX { get; set; }
        public int DefaultPositionY { get; set; }
        public string DisplayNameResourceKey { get; set; }
        public string DescriptionResourceKey { get; set; }
        public bool Hidden { get; set; }
        public Type Icon { get; set; }
        public int MaxConnections { get; set; }
        public string Name { get; set; }
        public bool NeedsOwnLayout { get; set; }
        public string RequiredArrayInstrument { get; set; }
        public bool SupportsBitVariables { get; set; }
        public bool SupportsIncrements { get; set; }
        public string UniqName { get; set; }

        /// <summary>The display name, read from the "Properties.Resources" of the instrument's assembly.</summary>
        public string DisplayName
        {
            get { return GetResourceString(DisplayNameResourceKey) ?? UniqName; }
        }

        public string Description
        {
            get { return GetResourceString(DescriptionResourceKey); }
        }

        private string GetResourceString(string key)
        {
            if (key == null)
            {
                return null;
            }
            Assembly assembly = InstrumentType.Assembly;
            foreach (string name in assembly.GetManifestResourceNames())
            {
                if (name.EndsWith(".Properties.Resources.resources"))
                {
                    return new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly).GetString(key);
                }
            }
            return null;
        }

        /// <summary>The attributes declared on the type itself (not inherited).</summary>
        public static InstrumentAttributes Get(Type type)
        {
            return (InstrumentAttributes)GetCustomAttribute(type, typeof(InstrumentAttributes), false);
        }

        /// <summary>Finds the instrument type of an assembly by its catalogue name.</summary>
        public static Type FindType(Assembly assembly, string name)
        {
            foreach (Type type in assembly.GetTypes())
            {
                InstrumentAttributes attributes = Get(type);
                if (attributes != null && attributes.Name == name)
                {
                    return type;
                }
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequiredUDOs : Attribute
    {
        public RequiredUDOs(params string[] udos)
        {
            UDOs = udos;
        }

        public string[] UDOs { get; private set; }
    }

    public enum DSTEnumSupportedDataType
    {
        dstfNonComplex,
        dstfComplex,
        VA_SCALAR_32_BIT,
        VA_SCALAR_64_BIT,
        Enum,
        Numeric
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SupportedDataType : Attribute
    {
        public SupportedDataType(params DSTEnumSupportedDataType[] types)
        {
            Types = types;
        }

        public DSTEnumSupportedDataType[] Types { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class VariableCharacteristic : Attribute
    {
        public VariableCharacteristic(params VaVariableCharacteristicsConstants[] characteristics)
        {
            Characteristics = characteristics;
        }

        public VaVariableCharacteristicsConstants[] Characteristics { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ConversionTableSupport : Attribute
    {
        public bool SupportsSortedRepresentation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class SupportedDisplayFormats : Attribute
    {
        public bool SupportsBin { get; set; }
        public bool SupportsDec { get; set; }
        public bool SupportsHex { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class InstrumentSupportsConverted : Attribute
    {
        public bool SupportsConverted { get; set; }
        public bool SupportsConvertedForVerbalConversion { get; set; }
    }

    /// <summary>Names the type of the property grid row the instrument shows when it is one of a list.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PropertyGridBaseListSupport : Attribute
    {
        public PropertyGridBaseListSupport(Type itemType)
        {
            ItemType = itemType;
        }

        public Type ItemType { get; private set; }
    }
}

namespace torneTec.Visualization
{
    /// <summary>Help topic of an instrument or property.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class HelpID : Attribute
    {
        public HelpID(int id)
        {
            ID = id;
        }

        public int ID { get; private set; }
    }

    /// <summary>Feature set of the running application.</summary>
    public static class VisualizationFeatures
    {
        public static bool Full = true;
    }
}
