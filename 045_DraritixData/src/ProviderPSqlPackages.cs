using System.Data.Common;

using Newtonsoft.Json;

using Draritix.Basics;

#pragma warning restore IDE0130 // Namespace does not match folder structure

namespace Draritix.Data
{
    public static partial class ProviderPSqlPackages
    {
        /// <summary>
        /// Fixed code for stored-package handling; it is private, so only code inside this partial
        /// class can read it.
        /// </summary>
        private const int PackageProviderCode = 88;

        /// <summary>
        /// Adds the packages every provider offers beside its own (the Exact Online provider adds them first). Absent: no
        /// file registers them (the rows of the partition list, RunPackagePartitionList, stand without their package's
        /// definition and columns), so none is added.
        /// </summary>
        public static void AddGenericProviderPackages(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackages predefinedPackages)
        {
        }
    }
}
