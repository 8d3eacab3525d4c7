// The WMI reads that 030's WMI provider calls (WmiUtility.GetWmiRows, GetWmiClass) and that no file holds: a WQL query's
// objects and a class's definition, through System.Management on the local machine's default namespace.
using System.Management;
using Draritix.Basics;

namespace Draritix.Data.Windows.Providers.Os
{
    internal static class WmiUtility
    {
        /// <summary>
        /// The objects that the WQL query selects.
        /// </summary>
        internal static ManagementObjectCollection GetWmiRows(GlobalState owner, ExecutionOptions executionOptions, string objectQuery)
        {
            using var searcher = new ManagementObjectSearcher(objectQuery);
            return searcher.Get();
        }

        /// <summary>
        /// The class of the name, with its properties.
        /// </summary>
        internal static ManagementClass GetWmiClass(GlobalState owner, ExecutionOptions executionOptions, string className)
        {
            var managementClass = new ManagementClass(className);
            managementClass.Get();
            return managementClass;
        }
    }
}
