using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Security.Principal;

#if !NETCF
#endif

namespace Draritix.Data
{
    /// <summary>
    /// Simple message encoding types.
    /// </summary>
    public static class WebserviceMessageEncoding
    {
        /// <summary>
        /// So actually base64-encoded (text!) data
        /// </summary>
        public const string Binary = "binary";

        /// <summary>
        /// No encoding: pure text.
        /// </summary>
        public const string Text = "text";
    }

    /// <summary>
    /// Types which are understood by the webservice level, for logging.
    /// </summary>
    public enum WebserviceActionType
    {
        /// <summary>
        /// See Wiki - we can't use 0 because that is the default value.
        /// </summary>
        None = 0,

        /// <summary>
        /// See Wiki.
        /// </summary>
        Initialize,
        Connect,
        Disconnect,
        BeginTransaction,
        EndTransaction,
        ExecuteAction,
        ExecuteActionScalar,
        ExecuteActionTable,
        SqlAction,
        SqlActionScalar,
        SqlActionTable,
        Fetch,
        Insert,
        InsertReturnAffectedCount,
        Update,
        Delete,
        GetQueryMetadata,
        GetAvailableConnections,
    }
}
