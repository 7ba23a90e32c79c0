// Stand-in for the host's automation event support: names the interface whose events an instrument offers to scripts.
using System;

namespace torneTec.Common.Types.Automation.Events
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class CLRAutomationEventInterfaceAttribute : Attribute
    {
        public CLRAutomationEventInterfaceAttribute(Type eventInterface)
        {
            EventInterface = eventInterface;
        }

        public Type EventInterface { get; }
    }
}
