using System.Data.Common;

using Newtonsoft.Json;

using Draritix.Data.ADO.Base;
using Draritix.Basics;
using Draritix.Basics.Penetration;
using Draritix.Exceptions;
using Draritix.Host.Security;
using Draritix.QueryExpander;
using Draritix.Sql.Parser;
using Draritix.Util.Log;
using Draritix.Util.String;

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
