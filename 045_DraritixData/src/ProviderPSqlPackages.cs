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
    }
}
