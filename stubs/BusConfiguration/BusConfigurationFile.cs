// Stand-in for the host's bus configuration: the loader of a bus-configuration file and the configuration helper.
namespace torneTec.BusNavigator.BusConfigurationDocument
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using torneTec.BusNavigator.Accessor;
    using torneTec.BusNavigator.Automation.Internal;
    using torneTec.BusNavigator.BusConfigurationDocument.InternalInterfaces;
    using torneTec.BusNavigator.BusNavigatorCommonTypes;
    using torneTec.BusNavigator.Internal;

    /// <summary>
    /// A loaded bus-configuration file: a root element holding BusConfiguration elements, one element per
    /// object of the model below them. Each element becomes one object, made once.
    /// </summary>
    public class BusConfigurationFile
    {
        private static readonly Dictionary<string, Func<XElement, BusConfigurationFile, object>> Factories =
            new Dictionary<string, Func<XElement, BusConfigurationFile, object>>
            {
                { "BusConfiguration", (e, f) => new BnBusConfiguration(e, f) },
                { "Controller", (e, f) => new BnController(e, f) },
                { "CommunicationMatrix", (e, f) => new BnCommunicationMatrix(e, f) },
                { "NetworkNode", (e, f) => new BnNetworkNode(e, f) },
                { "Channel", (e, f) => new BnChannel(e, f) },
                { "CANMessage", (e, f) => new BnCANMessage(e, f) },
                { "LINMessage", (e, f) => new BnLINMessage(e, f) },
                { "FlexRayMessage", (e, f) => new BnFlexRayMessage(e, f) },
                { "SubPDU", (e, f) => new BnFlexRayMessage(e, f) },
                { "AbsolutelyScheduledTiming", (e, f) => new BnFlexRayTiming(e, f) },
                { "CANSignal", (e, f) => new BnCANPhysicalSignal(e, f) },
                { "LINSignal", (e, f) => new BnLINPhysicalSignal(e, f) },
                { "FlexRaySignal", (e, f) => new BnFlexRayPhysicalSignal(e, f) },
                { "SubSignal", (e, f) => new BnFlexRayPhysicalSignal(e, f) },
                { "DataSource", (e, f) => new BnDataSource(e, f) },
                { "CheckSumAlgorithm", (e, f) => new BnDataSource(e, f) },
                { "DynamicAlgorithm", (e, f) => new BnDataSource(e, f) },
                { "ValueNamePair", (e, f) => new BnValueNamePair(e, f) },
                { "CompuScale", (e, f) => new BnCompuScale(e, f) },
                { "Gateway", (e, f) => new BnGateway(e, f) },
                { "GWController1", (e, f) => new BnGWController(e, f) },
                { "GWController2", (e, f) => new BnGWController(e, f) },
                { "GWCommunicationMatrix", (e, f) => new BnGWCommunicationMatrix(e, f) },
                { "GWNetworkNode", (e, f) => new BnGWNetworkNode(e, f) },
                { "CANFilter", (e, f) => new BnGWCANFilter(e, f) },
                { "J1939Filter", (e, f) => new BnGWJ1939Filter(e, f) },
            };

        private readonly Dictionary<XElement, object> objects = new Dictionary<XElement, object>();
        private readonly XElement root;

        private BusConfigurationFile(XElement root)
        {
            this.root = root;
        }

        /// <summary>
        /// Loads the file and makes its items known to the one bus access manager, which
        /// BusNavigatorServiceProvider hands out.
        /// </summary>
        public static BusConfigurationFile Load(string path)
        {
            var file = new BusConfigurationFile(XDocument.Load(path).Root);
            BusAccessManager.Instance.Add(file);
            return file;
        }

        public IList<IBnBusConfiguration> Configurations => root.Elements("BusConfiguration").Select(Wrap).Cast<IBnBusConfiguration>().ToList();

        /// <summary>
        /// Every item a view is made for: each message, each gateway and each communication matrix
        /// of a CAN configuration (the status view is a CAN view), in file order.
        /// </summary>
        public IList<object> ViewItems => AllObjects.Where(o => (o is IBnMessage && !(o is BnFlexRayMessage f && f.IsSubPDU)) || o is IBnGateway
            || (o is IBnCommunicationMatrix && ConfigurationHelper.GetBusConfiguration(o).SystemType == SystemType.mtCAN)).ToList();

        internal IEnumerable<object> AllObjects => root.Descendants().Select(Wrap);

        /// <summary>The object of an element of this file; variables are the elements with a Type, variable infos the rest.</summary>
        internal object Wrap(XElement element)
        {
            if (element == null || element == root)
            {
                return null;
            }

            if (!objects.TryGetValue(element, out object item))
            {
                string name = element.Name.LocalName;
                if (Factories.TryGetValue(name, out var factory))
                {
                    item = factory(element, this);
                }
                else if (element.Attribute("Type") != null)
                {
                    item = element.Elements("CompuScale").Any() ? new BnVariableComputation(element, this) : new BnVariable(element, this);
                }
                else if (name.EndsWith("Group"))
                {
                    item = new BnVariableGroup(element, this);
                }
                else
                {
                    item = new BnVariableInfo(element, this);
                }

                objects.Add(element, item);
            }

            return item;
        }
    }

    public static class ConfigurationHelper
    {
        /// <summary>The nearest ancestor of type T, climbing the Parent links.</summary>
        public static T GetParent<T>(object item) where T : class
        {
            object parent = (item as IChildInternal)?.Parent;
            while (parent != null && !(parent is T))
            {
                parent = (parent as IChildInternal)?.Parent;
            }

            return parent as T;
        }

        public static IBnBusConfiguration GetBusConfiguration(object item)
        {
            return GetParent<IBnBusConfiguration>(item);
        }
    }
}
