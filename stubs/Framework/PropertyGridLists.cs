// Stand-in for the host's property grid: the rows it shows for the items of a list property (IPropertyGridBaseList).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace torneTec.Visualization.PropertyGrid
{
    /// <summary>
    /// Lets a Windows Forms property grid show the items of the IPropertyGridBaseList values of an
    /// object as the list's rows, each expandable to the item's own properties.
    /// </summary>
    public static class PropertyGridBaseLists
    {
        private static readonly ConditionalWeakTable<object, object> Registered = new ConditionalWeakTable<object, object>();

        /// <summary>Makes the list values among the object's properties show their items.</summary>
        public static void Register(object owner)
        {
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(owner))
            {
                object list = typeof(IPropertyGridBaseList).IsAssignableFrom(property.PropertyType) ? property.GetValue(owner) : null;
                object registered;
                if (list != null && !Registered.TryGetValue(list, out registered))
                {
                    Registered.Add(list, list);
                    TypeDescriptor.AddProvider(new ListProvider(TypeDescriptor.GetProvider(list)), list);
                }
            }
        }

        private class ListProvider : TypeDescriptionProvider
        {
            public ListProvider(TypeDescriptionProvider parent)
                : base(parent)
            {
            }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                return new ListDescriptor(base.GetTypeDescriptor(objectType, instance), (IPropertyGridBaseList)instance);
            }
        }

        private class ListDescriptor : CustomTypeDescriptor
        {
            private readonly IPropertyGridBaseList list;

            public ListDescriptor(ICustomTypeDescriptor parent, IPropertyGridBaseList list)
                : base(parent)
            {
                this.list = list;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                List<PropertyDescriptor> rows = new List<PropertyDescriptor>();
                for (int i = 0; list != null && i < list.Count; i++)
                {
                    rows.Add(new ItemDescriptor(list, i));
                }
                return new PropertyDescriptorCollection(rows.ToArray());
            }
        }

        /// <summary>One row: the item at an index, shown by its text and expandable to its properties.</summary>
        private class ItemDescriptor : PropertyDescriptor
        {
            private readonly IPropertyGridBaseList list;
            private readonly int index;

            public ItemDescriptor(IPropertyGridBaseList list, int index)
                : base("Item" + index, new Attribute[] { new TypeConverterAttribute(typeof(ExpandableObjectConverter)) })
            {
                this.list = list;
                this.index = index;
            }

            public override string DisplayName => Convert.ToString(list.Item(index));

            public override Type ComponentType => list.GetType();

            public override bool IsReadOnly => true;

            public override Type PropertyType => list.ListItemType;

            public override bool CanResetValue(object component) => false;

            public override object GetValue(object component) => list.Item(index);

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
            }

            public override bool ShouldSerializeValue(object component) => false;
        }
    }
}
