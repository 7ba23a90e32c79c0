// Stand-in for the host's property grid: list rows, change notifications, localized names, cell editors.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>A list the property grid shows as rows.</summary>
    public interface IPropertyGridBaseList
    {
        int Count { get; }
        void Clear();
        object Item(int index);
        Type ListItemType { get; }
    }

    /// <summary>An object that shows as one row in the property grid when several are selected.</summary>
    public interface IPropertyGridBaseListSupport
    {
        object Item { get; }
    }

    public interface INotifyListChanged
    {
        event EventHandler ListChanged;
    }

    public interface INotifyListItemChanged
    {
        event EventHandler ListItemChanged;
    }

    public delegate void ObjectChangedEventHandler(object sender, EventArgs e);

    public interface INotifyObjectChanged
    {
        event ObjectChangedEventHandler ObjectChanged;
    }

    /// <summary>Reads a string from a named resource of a named assembly.</summary>
    internal static class LocalizedResource
    {
        public static string Get(string key, string baseName, string assemblyName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.GetName().Name == assemblyName)
                {
                    try
                    {
                        return new ResourceManager(baseName, assembly).GetString(key) ?? key;
                    }
                    catch (MissingManifestResourceException)
                    {
                        return key;
                    }
                }
            }
            return key;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class LocalizableDisplayName : DisplayNameAttribute
    {
        private readonly string key;
        private readonly string baseName;
        private readonly string assemblyName;

        public LocalizableDisplayName(string key, string baseName, string assemblyName)
        {
            this.key = key;
            this.baseName = baseName;
            this.assemblyName = assemblyName;
        }

        public override string DisplayName
        {
            get { return LocalizedResource.Get(key, baseName, assemblyName); }
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class LocalizableDescription : DescriptionAttribute
    {
        private readonly string key;
        private readonly string baseName;
        private readonly string assemblyName;

        public LocalizableDescription(string key, string baseName, string assemblyName)
        {
            this.key = key;
            this.baseName = baseName;
            this.assemblyName = assemblyName;
        }

        public override string Description
        {
            get { return LocalizedResource.Get(key, baseName, assemblyName); }
        }
    }

    /// <summary>The property opens an extended grid of its own value.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ExtendedPropertyGrid : Attribute
    {
    }

    /// <summary>The property is shown only while the named boolean property has the given value.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DependencyInvokeBinding : Attribute
    {
        public DependencyInvokeBinding(string propertyName, bool value)
        {
            PropertyName = propertyName;
            Value = value;
        }

        public string PropertyName { get; private set; }
        public bool Value { get; private set; }

        /// <summary>True when the owner's bound property has the required value.</summary>
        public bool IsVisible(object owner)
        {
            PropertyInfo property = owner.GetType().GetProperty(PropertyName);
            return property != null && Equals(property.GetValue(owner, null), Value);
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class EditControlCell : Attribute
    {
        public EditControlCell(Type cellType)
        {
            CellType = cellType;
        }

        public Type CellType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OwnerDrawCell : Attribute
    {
        public OwnerDrawCell(Type cellType)
        {
            CellType = cellType;
        }

        public Type CellType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SortOrder : Attribute
    {
        public SortOrder(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class TableCellDefaultWidth : Attribute
    {
        public TableCellDefaultWidth(int width)
        {
            Width = width;
        }

        public int Width { get; private set; }
    }

    public delegate void MacroValueChangedEventHandler(string newValue);

    /// <summary>The editable value of a macro text property; edits raise ValueChanged.</summary>
    [TypeConverter(typeof(MacroEditorProviderConverter))]
    public class MacroEditorProvider
    {
        private string value = string.Empty;

        public virtual string[] IntelliSenseList
        {
            get { return new string[0]; }
        }

        /// <summary>Set by the owner; does not raise ValueChanged.</summary>
        public string Value
        {
            get { return value; }
            set { this.value = value ?? string.Empty; }
        }

        /// <summary>An edit by the user: stores the text and raises ValueChanged.</summary>
        public void Edit(string newValue)
        {
            Value = newValue;
            if (ValueChanged != null)
            {
                ValueChanged(Value);
            }
        }

        public event MacroValueChangedEventHandler ValueChanged;

        public override string ToString()
        {
            return value;
        }
    }

    /// <summary>The host's editor control of a MacroEditorProvider cell.</summary>
    public class MacroEditorControlCell : TextBox
    {
    }

    /// <summary>The host's painter of a MacroEditorProvider cell.</summary>
    public class MacroEditorOwnerDrawCell
    {
    }

    /// <summary>Lets a property grid edit a MacroEditorProvider as text: the edit goes to the provider in place.</summary>
    public class MacroEditorProviderConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            MacroEditorProvider provider = context != null && context.PropertyDescriptor != null && context.Instance != null
                ? context.PropertyDescriptor.GetValue(context.Instance) as MacroEditorProvider
                : null;
            if (provider == null || !(value is string))
            {
                return base.ConvertFrom(context, culture, value);
            }
            provider.Edit((string)value);
            return provider;
        }
    }
}
