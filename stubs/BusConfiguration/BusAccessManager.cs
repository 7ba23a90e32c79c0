// Stand-in for the host's bus access: accessors of bus items, drag payloads and the service provider.
namespace torneTec.BusNavigator.BusConfigurationDocument
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using torneTec.BusNavigator.Accessor;
    using torneTec.BusNavigator.Automation.Internal;
    using torneTec.BusNavigator.BusConfigurationDocument.InternalInterfaces;
    using torneTec.BusNavigator.BusNavigatorCommonTypes;

    /// <summary>
    /// The one access manager of the loaded files. An item is named by its path (the names from its bus
    /// configuration down to it); a drag payload holds the paths of the dragged items.
    /// </summary>
    public class BusAccessManager : IBusAccessManager
    {
        public const string DataFormat = "BusNavigatorItems";

        internal static readonly BusAccessManager Instance = new BusAccessManager();

        private readonly Dictionary<string, BnObject> items = new Dictionary<string, BnObject>();

        private BusAccessManager()
        {
            BusNavigatorServiceProvider.Register(typeof(IBusAccessManager), this);
        }

        /// <summary>The payload the host's bus tree puts on a drag of the given items.</summary>
        public static DataObject CreateDataObject(IEnumerable<object> dragged)
        {
            var data = new DataObject();
            data.SetData(DataFormat, dragged.Cast<BnObject>().Select(i => i.Path).ToArray());
            return data;
        }

        /// <summary>A file loaded again replaces the items of its bus configurations; accessors of items it lacks no longer resolve.</summary>
        internal void Add(BusConfigurationFile file)
        {
            var reloaded = file.Configurations.Cast<BnObject>().Select(c => c.Path + "/").ToList();
            foreach (string path in items.Keys.Where(p => reloaded.Any(p.StartsWith)).ToList())
            {
                items.Remove(path);
            }
            foreach (BnObject item in file.AllObjects)
            {
                items[item.Path] = item;
            }
        }

        /// <summary>The project wraps messages in classes of its own; such a message is found by its name under its parent.</summary>
        public IItemAccessor GetAccessor(object item)
        {
            BnObject known = item as BnObject ?? items[((BnObject)((IChildInternal)item).Parent).Path + "/" + ((IBnMessage)item).Name];
            return new ItemAccessor(this, known.Path);
        }

        /// <summary>An accessor of the path whether or not its item is loaded; its Item is null until a configuration that holds the item is.</summary>
        public IItemAccessor GetAccessor(string serializationString)
        {
            return new ItemAccessor(this, serializationString);
        }

        public IEnumerable<IItemAccessor> GetAccessors<T>(IDataObject data)
        {
            var paths = data != null && data.GetDataPresent(DataFormat) ? (string[])data.GetData(DataFormat) : new string[0];
            return paths.Select(GetAccessor).Where(a => a.Item is T).ToList();
        }

        public string CreateConnectionString(IBnVariable variable)
        {
            return variable.TrcPath;
        }

        /// <summary>Names an item by its path and finds it again on each use, so it follows a reloaded configuration.</summary>
        private class ItemAccessor : IItemAccessor
        {
            private readonly BusAccessManager manager;
            private readonly string path;

            public ItemAccessor(BusAccessManager manager, string path)
            {
                this.manager = manager;
                this.path = path;
            }

            public object Item => manager.items.TryGetValue(path, out BnObject item) ? item : null;

            /// <summary>The item's name; for an item that is not loaded, the last name of its path.</summary>
            public string DisplayString => (Item as BnObject)?.Name ?? path.Substring(path.LastIndexOf('/') + 1);

            public string SerializationString => path;

            public override bool Equals(object obj) => obj is ISerializationInfo other && other.SerializationString == SerializationString;

            public override int GetHashCode() => SerializationString.GetHashCode();

            public override string ToString() => DisplayString;
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes
{
    using System;
    using System.Collections.Generic;

    /// <summary>Hands out the services the host registered (the bus access manager).</summary>
    public class BusNavigatorServiceProvider
    {
        private static readonly Dictionary<Type, object> Services = new Dictionary<Type, object>();

        internal static void Register(Type serviceType, object service)
        {
            Services[serviceType] = service;
        }

        public object TryGetService(Type serviceType)
        {
            return Services.TryGetValue(serviceType, out object service) ? service : null;
        }
    }
}
